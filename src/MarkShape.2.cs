using System;
using System.Collections.Generic;
using System.Text;

using Oblelor.McLibs;

namespace Oblelor.RecipeFile
{
    /// <summary>
    /// Corner mark given by two points and a polarity; the outside region is centred on the origin.
    /// </summary>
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

            // The outside region spans twice the point distance on each side, e.g. start (0,0) and
            // end (3,1) give min (-6,-2) and max (6,2).
            OutsideRegion.Min.SetXY(-Math.Abs(Start.X - End.X) * 2, -Math.Abs(Start.Y - End.Y) * 2);
            OutsideRegion.Max.SetXY(Math.Abs(Start.X - End.X) * 2, Math.Abs(Start.Y - End.Y) * 2);
        }

        public CornerShape(CornerShape corner)
        {
            Start = new OblelorPointD(corner.Start);
            End = new OblelorPointD(corner.End);

            Polarity = corner.Polarity;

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

        /// <summary>
        /// The cast assumes base.Equals has already rejected a shape of another type.
        /// </summary>
        public override bool Equals(MarkShape shape)
        {
            if (base.Equals(shape) == false)
                return false;

            CornerShape cs = (CornerShape)shape;

            if (this.Start.X != cs.Start.X || this.Start.Y != cs.Start.Y
                || this.End.X != cs.End.X || this.End.Y != cs.End.Y
                || this.Polarity != cs.Polarity)
                return false;

            return true;
        }
    }

    /// <summary>
    /// Cross mark with a bounding box, arm width and height, and polarity.
    /// </summary>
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
            Width = width;
            Height = height;

            Polarity = polarity;

            // The outside region is the box size mirrored about the origin, e.g. box (1,2)-(4,6)
            // gives (-3,-4) to (3,4); width and height do not affect it.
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

            if (this.Min.X != cs.Min.X || this.Min.Y != cs.Min.Y
                || this.Max.X != cs.Max.X || this.Max.Y != cs.Max.Y
                || this.Width != cs.Width || this.Height != cs.Height
                || this.Polarity != cs.Polarity)
                return false;

            return true;
        }
    }

    /// <summary>
    /// Edge mark; unlike the other shapes its outside region is the absolute bounding box of the
    /// two points, not one centred on the origin.
    /// </summary>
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

            // Min and max are taken per axis so the region stays ordered whichever point is given
            // first, e.g. (5,1)-(2,4) gives (2,1) to (5,4).
            OutsideRegion.Min.SetXY(Math.Min(start_x, end_x), Math.Min(start_y, end_y));
            OutsideRegion.Max.SetXY(Math.Max(start_x, end_x), Math.Max(start_y, end_y));
        }

        public EdgeShape(EdgeShape edge)
        {
            Start = new OblelorPointD(edge.Start);
            End = new OblelorPointD(edge.End);

            Polarity = edge.Polarity;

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

            if (this.Start.X != es.Start.X || this.Start.Y != es.Start.Y
                || this.End.X != es.End.X || this.End.Y != es.End.Y
                || this.Polarity != es.Polarity)
                return false;

            return true;
        }
    }

    /// <summary>
    /// Light levels for MaxNumLight channels, each checked against an allowed range on write.
    /// </summary>
    public class LightInfo
    {
        //////////////////////////////////////////////////
        // class constants

        public const int MaxLightValue = 100;

        //////////////////////////////////////////////////
        // class members
        OblelorRange range = new OblelorRange(0, MaxLightValue);
        /// <summary>
        /// MaxNumLight is a const, so declaring it below this field still gives the array its four
        /// slots.
        /// </summary>
        int[] light = new int[MaxNumLight];

        //////////////////////////////////////////////////
        // class constants
        public const int MaxNumLight = 4;

        //////////////////////////////////////////////////
        // constructors and destructor

        public LightInfo() : this(0, MaxLightValue)
        { }

        /// <summary>
        /// The range bounds only the indexer setter; channels start at zero even when zero lies
        /// outside the range.
        /// </summary>
        public LightInfo(int min, int max)
        {
            range.Min = min;
            range.Max = max;

            Initialize();
        }

        //////////////////////////////////////////////////
        // operations

        public void Initialize()
        {
            for (int i = 0; i < light.Length; i++)
                light[i] = 0;
        }

        //--------------------------------------------------

        private bool CheckIndex(int idx)
        {
            if (idx < 0 || idx >= MaxNumLight)
                return false;

            return true;
        }

        private bool CheckValue(int v)
        {
            if (range.InRange(v) == false)
                return false;

            return true;
        }

        /// <summary>
        /// Reads and writes throw on a channel outside 0 to MaxNumLight - 1, and writes throw on a
        /// value outside the range.
        /// </summary>
        public int this[int idx]
        {
            get
            {
                if (CheckIndex(idx) == false)
                    throw new IndexOutOfRangeException("LightInfo idx=" + idx);

                return light[idx];
            }

            set
            {
                if (CheckIndex(idx) == false)
                    throw new IndexOutOfRangeException("LightInfo idx=" + idx);

                if (CheckValue(value) == false)
                    throw new InvalidValueException("LightInfo light=" + value);

                light[idx] = value;
            }
        }

        //

        public override string ToString()
        {
            return ToString("LightInfo");
        }

        /// <summary>
        /// A null or empty label leaves out the " = " prefix, e.g. "10, 0, 0, 0".
        /// </summary>
        public string ToString(string label)
        {
            string str = string.Empty;

            if (label != null && label.Length > 0)
                str = label + " = ";

            for (int i = 0; i < light.Length; i++)
            {
                if (i > 0)
                    str += ", ";

                str += light[i];
            }

            return str;
        }

        /// <summary>
        /// A non-empty caret replaces " = " as the separator; " = " is added only when there is a
        /// label and no caret.
        /// </summary>
        public string ToString(string label, string caret)
        {
            string str = string.Empty;

            if (!string.IsNullOrEmpty(label))
            {
                str = label;
            }

            if (!string.IsNullOrEmpty(caret))
            {
                str += caret;
            }
            else
            {
                if (!string.IsNullOrEmpty(str))
                {
                    str += " = ";
                }
            }

            for (int i = 0; i < light.Length; i++)
            {
                if (i > 0)
                    str += ", ";

                str += light[i];
            }

            return str;
        }

        /// <summary>
        /// Writes one line per channel as label, "= ", channel index and value, e.g. "Light= 0,
        /// 10".
        /// </summary>
        public string ToStringWithChannel(string label)
        {
            StringBuilder sb = new StringBuilder(64);

            for (int i = 0; i < light.Length; i++)
            {
                sb.AppendLine(label + "= " + i + ", " + light[i]);
            }

            string s = sb.ToString();
            sb = null;

            return s;
        }

        //--------------------------------------------------

        public int Length
        {
            get { return light.Length; }
        }

        public void CopyFrom(LightInfo src)
        {
            if (src == null)
                return;

            // Copying onto itself is skipped, since there is nothing to change.
            if (Object.ReferenceEquals(this, src))
                return;

            for (int i = 0; i < light.Length; i++)
            {
                light[i] = src.light[i];
            }

            // The range is copied too, so later writes are checked against the source's bounds.
            range.CopyFrom(src.range);
        }
    }

    /// <summary>
    /// Line mark; the parameterless constructor leaves the outside region as MarkShape sets it.
    /// </summary>
    public class LineMarkShape : MarkShape
    {
        public OblelorPointD Start;
        public OblelorPointD End;

        //////////////////////////////////////////////////
        // constructors and destructor

        public LineMarkShape()
        {
            Start = new OblelorPointD(0.0, 0.0);
            End = new OblelorPointD(0.0, 0.0);
        }

        public LineMarkShape(double sx, double sy, double ex, double ey)
        {
            Start = new OblelorPointD(sx, sy);
            End = new OblelorPointD(ex, ey);

            // The outside region is the line's extent mirrored about the origin, e.g. (1,1)-(4,3)
            // gives (-3,-2) to (3,2).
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

            if (this.Start.X != ls.Start.X || this.Start.Y != ls.Start.Y
                || this.End.X != ls.End.X || this.End.Y != ls.End.Y)
                return false;

            return true;
        }
    }

    /// <summary>
    /// Recipe data for a group of marks; Init clears shapes, count and ids but keeps position, row,
    /// column and average mode.
    /// </summary>
    public class MultiMarkList
    {
        //////////////////////////////////////////////////
        // class members
        protected List<MarkShape> shapes = new List<MarkShape>();
        protected int cnt = 0;
        protected double xPos = 0;
        protected double yPos = 0;
        protected List<int> id = new List<int>();

        protected bool markAvemode = false;
        protected int row = 0;
        protected int col = 0;

        //////////////////////////////////////////////////
        // constructors and destructor

        public MultiMarkList()
        { }

        //////////////////////////////////////////////////
        // properties

        public List<MarkShape> Shapes
        {
            set
            {
                this.shapes = value;
            }
            get
            {
                return shapes;
            }
        }

        public int Cnt
        {
            set
            {
                this.cnt = value;
            }
            get
            {
                return cnt;
            }
        }

        public double XPos
        {
            set
            {
                this.xPos = value;
            }
            get
            {
                return xPos;
            }
        }

        public double YPos
        {
            set
            {
                this.yPos = value;
            }
            get
            {
                return yPos;
            }
        }

        public List<int> Id
        {
            set
            {
                this.id = value;
            }
            get
            {
                return id;
            }
        }

        public int Row
        {
            get
            {
                return this.row;
            }

            set
            {
                this.row = value;
            }
        }

        public int Col
        {
            get
            {
                return this.col;
            }

            set
            {
                this.col = value;
            }
        }

        public bool MarkAveMode
        {
            get
            {
                return markAvemode;
            }

            set
            {
                markAvemode = value;
            }
        }

        //////////////////////////////////////////////////
        // operations

        public void Init()
        {
            shapes.Clear();
            cnt = 0;
            id.Clear();
        }
    }

    /// <summary>
    /// A mark made of circles and polygons, each group with its own enable flag.
    /// </summary>
    public class MultiShapes : MarkShape
    {
        //////////////////////////////////////////////////
        // class members
        public bool CircleShapeEnable = true;
        public double CircleRadiusOffset = 0.0;
        public List<CircleMarkShape> Circles = new List<CircleMarkShape>();

        public bool PolygonShapeEnable = true;
        public List<PolygonShape> Polygons = new List<PolygonShape>();

        //////////////////////////////////////////////////
        // constructors and destructor

        public MultiShapes()
        { }

        /// <summary>
        /// Circles and polygons are copied one by one so the new object shares no shape with the
        /// source.
        /// </summary>
        public MultiShapes(MultiShapes multi)
        {
            // circle shape
            CircleShapeEnable = multi.CircleShapeEnable;
            CircleRadiusOffset = multi.CircleRadiusOffset;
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
            return "Multi Shape, Circles = " + Circles.Count + ", Polygons = " + Polygons.Count + ", CircleRadiusOffset = " + CircleRadiusOffset;
        }

        //-------------------
        public string ToString(int mno)
        {
            // Writes the recipe lines for this mark; every line ends with mno so several marks can
            // share one file.
            StringBuilder sb = new StringBuilder(1024 * 1024);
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
            sb.AppendLine("CircleRadiusOffset = " + (CircleRadiusOffset).ToString("F3") + ", " + mno);

            for (int i = 0; i < Circles.Count; i++)
            {
                // The file holds the diameter, so the radius is doubled, e.g. radius 1.5 is
                // written as 3.0000.
                sb.AppendLine("CircleMark = " + (Circles[i].Center.X).ToString("F4") + ", " + ((Circles[i].Center.Y)).ToString("F4") + ", " + (Circles[i].Radius * 2).ToString("F4") + ", " + Circles[i].Polarity + ", " + mno);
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
                for (int j = 0; j < Polygons[i].Vertices.Count; j++)
                {
                    // Vertices are tagged S for the first, E for the last and C between; a
                    // single-vertex polygon gets only S, and an empty one writes nothing.
                    if (j == 0)
                    {
                        sb.AppendLine("PolyMark = S, " + (Polygons[i].Vertices[j].X).ToString("F4") + ", " + ((Polygons[i].Vertices[j].Y)).ToString("F4") + ", " + Polygons[i].Polarity + ", " + mno);
                    }
                    else if (j == (Polygons[i].Vertices.Count - 1))
                    {
                        sb.AppendLine("PolyMark = E, " + (Polygons[i].Vertices[j].X).ToString("F4") + ", " + ((Polygons[i].Vertices[j].Y)).ToString("F4") + ", " + Polygons[i].Polarity + ", " + mno);
                    }
                    else
                    {
                        sb.AppendLine("PolyMark = C, " + (Polygons[i].Vertices[j].X).ToString("F4") + ", " + ((Polygons[i].Vertices[j].Y)).ToString("F4") + ", " + Polygons[i].Polarity + ", " + mno);
                    }
                }
            }

            sb.AppendLine("MultiShapeModelName = " + ModelName + ", " + mno);
            return sb.ToString();
        }

        /// <summary>
        /// Regions are compared exactly, but the radius offset only to three decimals, matching the
        /// F3 precision it is written with.
        /// </summary>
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
            if (Math.Round(this.CircleRadiusOffset, 3) != Math.Round(ms.CircleRadiusOffset, 3))
                return false;
            if (this.Circles.Count != ms.Circles.Count)
                return false;
            // Order matters: the same circles or polygons in another order compare unequal.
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
