/*
 * Describes a corner mark by its start and end points and a polarity, derives the inherited
 * outside region from the two points, and supports copying and exact value comparison.
 */
using System;

using Oblelor.McLibs;

namespace Oblelor.RecipeFile
{
    public class CornerShape : MarkShape
    {
        public OblelorPointD Start;
        public OblelorPointD End;
        public int Polarity = 0;

        //////////////////////////////////////////////////
        // constructors and destructor

        public CornerShape(double start_x, double start_y, double end_x, double end_y,
            int polarity)
        {
            Start = new OblelorPointD(start_x, start_y);
            End = new OblelorPointD(end_x, end_y);

            Polarity = polarity;

            // The outside region is centred on the origin and spans twice the corner's extent each
            // way: start (0,0) and end (3,1) give Min (-6,-2) and Max (6,2). Math.Abs makes the
            // order of the points irrelevant.
            OutsideRegion.Min.SetXY(-Math.Abs(Start.X - End.X) * 2, -Math.Abs(Start.Y - End.Y) * 2);
            OutsideRegion.Max.SetXY(Math.Abs(Start.X - End.X) * 2, Math.Abs(Start.Y - End.Y) * 2);
        }

        public CornerShape(CornerShape corner)
        {
            Start = new OblelorPointD(corner.Start);
            End = new OblelorPointD(corner.End);

            Polarity = corner.Polarity;

            // The copy gets its own point and region objects rather than the source's references.
            OutsideRegion = new OblelorRegionD(corner.OutsideRegion);
        }

        //////////////////////////////////////////////////
        // operations

        public override string ToString()
        {
            return "Corner = " + Start.X + ", " + Start.Y + ", "
                + End.X + ", " + End.Y + ", "
                + Polarity;
        }

        public override bool Equals(MarkShape shape)
        {
            if (base.Equals(shape) == false)
                return false;

            CornerShape cs = (CornerShape)shape;

            // Coordinates are compared with exact double equality.
            if (this.Start.X != cs.Start.X || this.Start.Y != cs.Start.Y
                || this.End.X != cs.End.X || this.End.Y != cs.End.Y
                || this.Polarity != cs.Polarity)
                return false;

            return true;
        }
    }
}
