/*
 * Describes a single circular mark by center, radius and polarity, with outer bounds derived from
 * the radius, a copy constructor, a line-format ToString and value equality.
 */
using Oblelor.McLibs;

namespace Oblelor.RecipeFile
{
    public class CircleMarkShape : MarkShape
    {
        #region member variable
        public OblelorPointD Center;
        public double Radius = 0;
        public int Polarity = 0;
        #endregion

        //constructor
        public CircleMarkShape()
        {
            // Radius and Polarity stay 0, and OutsideRegion keeps the base default of -1 to 1.
            Center = new OblelorPointD(0, 0);
        }

        public CircleMarkShape(double r, double x, double y, int p)
        {
            Center = new OblelorPointD(x, y);
            Radius = r;
            Polarity = p;
            // The bounds are centered on the origin, not on the given center; a radius of 2 gives
            // -2 to 2 on both axes.
            OutsideRegion.Min.SetXY(-r, -r);
            OutsideRegion.Max.SetXY(r, r);
        }

        /// <summary>
        /// InsideRegion and ModelName are not copied.
        /// </summary>
        public CircleMarkShape(CircleMarkShape cir)
        {
            Center = new OblelorPointD(cir.Center.X, cir.Center.Y);
            Radius = cir.Radius;
            Polarity = cir.Polarity;
            OutsideRegion = new OblelorRegionD(cir.OutsideRegion);
        }

        #region virtual methods
        public override string ToString()
        {
            // Writes the diameter, not the radius, so a radius of 1.5 prints as 3, under the
            // FreeMark label that getShapeType reports for this class.
            double dia = Radius*2;
            return "FreeMark = " + Center.X.ToString() + ", " + Center.Y.ToString() + ", " + dia.ToString() + ", " + Polarity.ToString();
        }
        public override bool Equals(MarkShape shape)
        {
            if (!base.Equals(shape))
                return false;

            CircleMarkShape circle = (CircleMarkShape)shape;

            // The center is compared with != on OblelorPointD, so the result depends on how that
            // type defines the operator.
            if (this.Center != circle.Center || Radius != circle.Radius || Polarity != circle.Polarity)
                return false;

            return true;
        }
        #endregion
    }
}
