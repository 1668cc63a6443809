/*
 * Describes an edge mark by start and end points and a polarity, derives the inherited outside
 * region from the points, and supports copying and exact value comparison.
 */
using System;

using Oblelor.McLibs;

namespace Oblelor.RecipeFile
{
    public class EdgeShape : MarkShape
    {
        public OblelorPointD Start;
        public OblelorPointD End;
        public int Polarity = 0;

        //////////////////////////////////////////////////
        // constructors and destructor

        public EdgeShape(double start_x, double start_y, double end_x, double end_y,
            int polarity)
        {
            Start = new OblelorPointD(start_x, start_y);
            End = new OblelorPointD(end_x, end_y);

            Polarity = polarity;

            // Unlike the other marks, the outside region is the edge's own bounding box at its
            // real coordinates and is not centred on the origin: start (5,1) and end (2,4) give
            // Min (2,1) and Max (5,4).
            OutsideRegion.Min.SetXY(Math.Min(start_x, end_x), Math.Min(start_y, end_y));
            OutsideRegion.Max.SetXY(Math.Max(start_x, end_x), Math.Max(start_y, end_y));
        }

        public EdgeShape(EdgeShape edge)
        {
            Start = new OblelorPointD(edge.Start);
            End = new OblelorPointD(edge.End);

            Polarity = edge.Polarity;

            // The copy gets its own region object, built from the source's region.
            OutsideRegion = new OblelorRegionD(edge.OutsideRegion);
        }

        //////////////////////////////////////////////////
        // operations

        public override string ToString()
        {
            return "Edge = " + Start.X + ", " + Start.Y + ", "
                + End.X + ", " + End.Y + ", "
                + Polarity;
        }

        public override bool Equals(MarkShape shape)
        {
            if (base.Equals(shape) == false)
                return false;

            EdgeShape es = (EdgeShape)shape;

            // Both points and the polarity are compared exactly.
            if (this.Start.X != es.Start.X || this.Start.Y != es.Start.Y
                || this.End.X != es.End.X || this.End.Y != es.End.Y
                || this.Polarity != es.Polarity)
                return false;

            return true;
        }
    }
}
