/*
 * Combines circle and polygon marks into one mark shape, with an enable flag for each group, a
 * radius offset for circles, the inherited inside and outside regions and a model name. The copy
 * constructor rebuilds every circle, polygon and region as a new object. ToString(int) writes the
 * whole shape as recipe lines that each end with a mark number. Equals compares the same fields,
 * and compares the offset after rounding.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Oblelor.McLibs;

namespace Oblelor.RecipeFile
{
    public class MultiShapes : MarkShape
    {
        //////////////////////////////////////////////////
        // class members
        public bool CircleShapeEnable = true;
        public double CircleRadiusOffset = 0.0;
        /// <summary>
        /// Circles and Polygons start empty and are filled by callers directly, in the order in
        /// which they are later written and compared.
        /// </summary>
        public List<CircleMarkShape> Circles = new List<CircleMarkShape>();

        public bool PolygonShapeEnable = true;
        public List<PolygonShape> Polygons = new List<PolygonShape>();

        //////////////////////////////////////////////////
        // constructors and destructor

        public MultiShapes()
        { }

        public MultiShapes(MultiShapes multi)
        {
            // circle shape
            CircleShapeEnable = multi.CircleShapeEnable;
            CircleRadiusOffset = multi.CircleRadiusOffset;
            // Copies keep the list order, which Equals depends on because it compares by index.
            for (int i = 0; i < multi.Circles.Count; i++)
            {
                Circles.Add(new CircleMarkShape(multi.Circles[i]));
            }

            // polygon shape
            PolygonShapeEnable = multi.PolygonShapeEnable;
            for (int i = 0; i < multi.Polygons.Count; i++)
            {
                Polygons.Add(new PolygonShape(multi.Polygons[i]));
            }

            InsideRegion = new OblelorRegionD(multi.InsideRegion);
            OutsideRegion = new OblelorRegionD(multi.OutsideRegion);

            ModelName = multi.ModelName;
        }

        //////////////////////////////////////////////////
        // operations

        public override string ToString()
        {
            // The one-line summary gives only the counts and the offset, not the shapes
            // themselves.
            return "Multi Shape, Circles = " + Circles.Count + ", Polygons = " + Polygons.Count + ", CircleRadiusOffset = " + CircleRadiusOffset;
        }

        //-------------------
        public string ToString(int mno)
        {
            // Reserves 1024 * 1024 characters up front.
            StringBuilder sb = new StringBuilder(1024 * 1024);
            // Each line ends with the mark number mno. F4 formatting uses the current culture, so
            // the decimal separator follows that culture.
            sb.AppendLine("MarkArea = outside, " +
                  OutsideRegion.Min.X.ToString("F4") + ", " +
                  OutsideRegion.Min.Y.ToString("F4") + ", " +
                  OutsideRegion.Max.X.ToString("F4") + ", " +
                  OutsideRegion.Max.Y.ToString("F4") + ", " +
                  mno);
            sb.AppendLine("MarkArea = inside, " +
                  InsideRegion.Min.X.ToString("F4") + ", " +
                  InsideRegion.Min.Y.ToString("F4") + ", " +
                  InsideRegion.Max.X.ToString("F4") + ", " +
                  InsideRegion.Max.Y.ToString("F4") + ", " +
                  mno);

            // circle
            if (CircleShapeEnable)
            {
                sb.AppendLine("CircleMarkEnable = true, " + mno);
            }
            else
            {
                sb.AppendLine("CircleMarkEnable = false, " + mno);
            }
            // The offset is written with three decimals, the same precision that Equals rounds it
            // to.
            sb.AppendLine("CircleRadiusOffset = " + (CircleRadiusOffset).ToString("F3") + ", " + mno);

            for (int i = 0; i < Circles.Count; i++)
            {
                // Circles are written with their diameter, not their radius: radius 1.25 becomes
                // "2.5000".
                sb.AppendLine("CircleMark = " + (Circles[i].Center.X).ToString("F4") + ", " + (Circles[i].Center.Y).ToString("F4") + ", " + (Circles[i].Radius * 2).ToString("F4") + ", " + Circles[i].Polarity + ", " + mno);
            }

            // polygon
            if (PolygonShapeEnable)
            {
                sb.AppendLine("PolyMarkEnable = true, " + mno);
            }
            else
            {
                sb.AppendLine("PolyMarkEnable = false, " + mno);
            }

            for (int i = 0; i < Polygons.Count; i++)
            {
                // Each vertex gets one line: the first is tagged S, the last E and the rest C. A
                // one-vertex polygon yields only an S line because j == 0 is tested first, and an
                // empty polygon writes nothing.
                for (int j = 0; j < Polygons[i].Vertices.Count; j++)
                {
                    if (j == 0)
                    {
                        sb.AppendLine("PolyMark = S, " + (Polygons[i].Vertices[j].X).ToString("F4") + ", " + (Polygons[i].Vertices[j].Y).ToString("F4") + ", " + Polygons[i].Polarity + ", " + mno);
                    }
                    else if (j == (Polygons[i].Vertices.Count - 1))
                    {
                        sb.AppendLine("PolyMark = E, " + (Polygons[i].Vertices[j].X).ToString("F4") + ", " + (Polygons[i].Vertices[j].Y).ToString("F4") + ", " + Polygons[i].Polarity + ", " + mno);
                    }
                    else
                    {
                        sb.AppendLine("PolyMark = C, " + (Polygons[i].Vertices[j].X).ToString("F4") + ", " + (Polygons[i].Vertices[j].Y).ToString("F4") + ", " + Polygons[i].Polarity + ", " + mno);
                    }
                }
            }

            // A null model name concatenates as empty, giving "MultiShapeModelName = , 1" for mno
            // 1.
            sb.AppendLine("MultiShapeModelName = " + ModelName + ", " + mno);
            return sb.ToString();
        }

        public override bool Equals(MarkShape sh)
        {
            if (base.Equals(sh) == false)
                return false;

            MultiShapes ms = (MultiShapes)sh;

            // inside, outside
            if (this.InsideRegion.Min.X != ms.InsideRegion.Min.X || this.InsideRegion.Min.Y != ms.InsideRegion.Min.Y)
                return false;
            if (this.InsideRegion.Max.X != ms.InsideRegion.Max.X || this.InsideRegion.Max.Y != ms.InsideRegion.Max.Y)
                return false;
            if (this.OutsideRegion.Min.X != ms.OutsideRegion.Min.X || this.OutsideRegion.Min.Y != ms.OutsideRegion.Min.Y)
                return false;
            if (this.OutsideRegion.Max.X != ms.OutsideRegion.Max.X || this.OutsideRegion.Max.Y != ms.OutsideRegion.Max.Y)
                return false;

            // circle
            if (this.CircleShapeEnable != ms.CircleShapeEnable)
                return false;
            // The offset is compared to three decimals, so 0.1234 and 0.1231 both round to 0.123
            // and count as equal.
            if (Math.Round(this.CircleRadiusOffset, 3) != Math.Round(ms.CircleRadiusOffset, 3))
                return false;
            if (this.Circles.Count != ms.Circles.Count)
                return false;
            // Circles are matched by index, so the same circles in a different order are unequal.
            for (int i = 0; i < ms.Circles.Count; i++)
            {
                if (this.Circles[i].Equals(ms.Circles[i]) == false)
                    return false;
            }

            // polygon
            if (this.PolygonShapeEnable != ms.PolygonShapeEnable)
                return false;
            if (this.Polygons.Count != ms.Polygons.Count)
                return false;
            for (int i = 0; i < ms.Polygons.Count; i++)
            {
                if (this.Polygons[i].Equals(ms.Polygons[i]) == false)
                    return false;
            }

            // model name
            if (this.ModelName != ms.ModelName)
                return false;

            return true;
        }
    }
}
