/*
 * Describes a line mark by its start and end points, derives the inherited outside region from
 * them, and supports copying and exact value comparison.
 */
using System;

using Oblelor.McLibs;

namespace Oblelor.RecipeFile
{
    public class LineMarkShape : MarkShape
    {
        public OblelorPointD Start;
        public OblelorPointD End;

        //////////////////////////////////////////////////
        // constructors and destructor

        public LineMarkShape()
        {
            // The default constructor puts both points at the origin and leaves OutsideRegion as
            // the base class set it.
            Start = new OblelorPointD(0.0, 0.0);
            End = new OblelorPointD(0.0, 0.0);
        }

        public LineMarkShape(double sx, double sy, double ex, double ey)
        {
            Start = new OblelorPointD(sx, sy);
            End = new OblelorPointD(ex, ey);

            // The region is centred on the origin with half-sizes equal to the line's extent, not
            // doubled as for corners: (1,1) to (4,3) gives (-3,-2) to (3,2).
            OutsideRegion.Min.SetXY(-Math.Abs(Start.X - End.X), -Math.Abs(Start.Y - End.Y));
            OutsideRegion.Max.SetXY(Math.Abs(Start.X - End.X), Math.Abs(Start.Y - End.Y));
        }

        public LineMarkShape(LineMarkShape line)
        {
            Start = new OblelorPointD(line.Start);
            End = new OblelorPointD(line.End);

            OutsideRegion = new OblelorRegionD(line.OutsideRegion);
        }

        //////////////////////////////////////////////////
        // operations

        public override string ToString()
        {
            return "LineMark = " + Start.X + ", " + Start.Y + ", "
                + End.X + ", " + End.Y;
        }

        public override bool Equals(MarkShape shape)
        {
            if (base.Equals(shape) == false)
                return false;

            LineMarkShape ls = (LineMarkShape)shape;

            // Both points must match exactly.
            if (this.Start.X != ls.Start.X || this.Start.Y != ls.Start.Y
                || this.End.X != ls.End.X || this.End.Y != ls.End.Y)
                return false;

            return true;
        }
    }
}
