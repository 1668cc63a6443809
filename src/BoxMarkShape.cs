/*
 * Describes a grid of round marks by pitch, count, mark radius and polarity. The outer bounds are
 * derived from those values, which are also rendered as a line of text and compared for equality.
 */
using Oblelor.McLibs;


namespace Oblelor.RecipeFile
{
    public class BoxMarkShape : MarkShape
    {
        #region member value
        public double MarkRadius;
        public double PitchX;
        public double PitchY;
        public int NumX;
        public int NumY;
        public int Polarity = 0;
        #endregion

        // constructor
        public BoxMarkShape(double r, double x, double y, int nx, int ny, int polarity)
        {
            MarkRadius = r;
            PitchX = x;
            PitchY = y;
            NumX = nx;
            NumY = ny;
            Polarity = polarity;
            // The bounds are symmetric about the origin, with a half-width of pitch times (count
            // minus 1) plus the radius. For example, PitchX 2, NumX 3 and r 0.5 give X from -4.5
            // to 4.5.
            OutsideRegion.Min.SetXY(-(PitchX * (NumX - 1) + r), -(PitchY * (NumY - 1) + r));
            OutsideRegion.Max.SetXY((PitchX * (NumX - 1) + r), (PitchY * (NumY - 1) + r));
        }
        /// <summary>
        /// Copies the grid values and a new copy of OutsideRegion; InsideRegion and ModelName keep
        /// their defaults.
        /// </summary>
        public BoxMarkShape(BoxMarkShape box)
        {
            MarkRadius = box.MarkRadius;
            PitchX = box.PitchX;
            PitchY = box.PitchY;
            NumX = box.NumX;
            NumY = box.NumY;
            Polarity = box.Polarity;
            OutsideRegion = new OblelorRegionD(box.OutsideRegion);
        }

        #region virtual method
        /// <summary>
        /// The field order differs from the constructor's: pitches and counts come first, radius
        /// and polarity last.
        /// </summary>
        public override string ToString()
        {
            return "BoxMark = " + PitchX.ToString() + ", " + PitchY.ToString() + ", " + NumX + ", " +
                NumY + ", " + MarkRadius.ToString() + ", " + Polarity.ToString();
        }

        /// <summary>
        /// Only the grid values are compared; the regions and ModelName are not.
        /// </summary>
        public override bool Equals(MarkShape shape)
        {
            if (!base.Equals(shape))
                return false;

            BoxMarkShape box = (BoxMarkShape)shape;

            if (PitchX != box.PitchX || PitchY != box.PitchY || MarkRadius != box.MarkRadius)
                return false;

            if (NumX != box.NumX || NumY != box.NumY || Polarity != box.Polarity)
                return false;

            return true;
        }
        #endregion
    }
}
