/*
 * Describes a cross mark by a bounding box, a width, a height and a polarity, derives the
 * inherited outside region from the box alone, and supports copying and exact value comparison.
 */
using Oblelor.McLibs;

namespace Oblelor.RecipeFile
{
    public class CrossMarkShape : MarkShape
    {
        public OblelorPointD Min;
        public OblelorPointD Max;
        public double Width;
        public double Height;
        public int Polarity = 0;

        //////////////////////////////////////////////////
        // constructors and destructor

        public CrossMarkShape(double xmin, double ymin, double xmax, double ymax,
            double width, double height, int polarity)
        {
            Min = new OblelorPointD(xmin, ymin);
            Max = new OblelorPointD(xmax, ymax);
            // Width and Height are stored as given and take no part in the outside region.
            Width = width;
            Height = height;

            Polarity = polarity;

            // The region is centred on the origin, and each half-size equals the box's full size:
            // Min (1,2) and Max (4,6) give (-3,-4) to (3,4). There is no Math.Abs, so the order of
            // the given min and max sets the signs.
            OutsideRegion.Min.SetXY(-(Max.X - Min.X), -(Max.Y - Min.Y));
            OutsideRegion.Max.SetXY(Max.X - Min.X, Max.Y - Min.Y);
        }

        public CrossMarkShape(CrossMarkShape cross)
        {
            Min = new OblelorPointD(cross.Min);
            Max = new OblelorPointD(cross.Max);
            Width = cross.Width;
            Height = cross.Height;

            Polarity = cross.Polarity;

            OutsideRegion = new OblelorRegionD(cross.OutsideRegion);
        }

        //////////////////////////////////////////////////
        // operations

        public override string ToString()
        {
            return "CrossMark = " + Min.X + ", " + Min.Y + ", " + Max.X + ", " + Max.Y + ", " 
                + Width + ", " + Height + ", " + Polarity;
        }

        public override bool Equals(MarkShape shape)
        {
            if (base.Equals(shape) == false)
                return false;

            CrossMarkShape cs = (CrossMarkShape)shape;

            // All seven values must match exactly.
            if (this.Min.X != cs.Min.X || this.Min.Y != cs.Min.Y
                || this.Max.X != cs.Max.X || this.Max.Y != cs.Max.Y
                || this.Width != cs.Width || this.Height != cs.Height
                || this.Polarity != cs.Polarity)
                return false;

            return true;
        }
    }
}
