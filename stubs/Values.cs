// Stand-in for the maker's library Oblelor.McLibs, written from what src/ calls: points, ranges,
// regions and sizes. Numbers are written with the invariant culture, as "x, y" so that the readers
// split them back into tokens.
using System;
using System.Globalization;

namespace Oblelor.McLibs
{
    internal static class Num
    {
        public static string Text(double v)
        {
            return v.ToString("R", CultureInfo.InvariantCulture);
        }

        public static string Text(double v, int digits)
        {
            return v.ToString("F" + digits, CultureInfo.InvariantCulture);
        }

        public static double Parse(string s)
        {
            return double.Parse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>A point; == and Equals compare the coordinates.</summary>
    public class OblelorPointD
    {
        public double X;
        public double Y;

        public OblelorPointD() { }
        public OblelorPointD(double x, double y) { X = x; Y = y; }
        public OblelorPointD(string x, string y) : this(Num.Parse(x), Num.Parse(y)) { }
        public OblelorPointD(OblelorPointD src) : this(src.X, src.Y) { }

        public void CopyFrom(OblelorPointD src) { X = src.X; Y = src.Y; }
        public void SetXY(double x, double y) { X = x; Y = y; }
        public void Zero() { X = 0; Y = 0; }

        public override string ToString() { return Num.Text(X) + ", " + Num.Text(Y); }
        public string ToString(int digits) { return Num.Text(X, digits) + ", " + Num.Text(Y, digits); }

        public override bool Equals(object obj)
        {
            OblelorPointD p = obj as OblelorPointD;
            return p != null && p.X == X && p.Y == Y;
        }

        public override int GetHashCode() { return X.GetHashCode() ^ Y.GetHashCode(); }

        public static bool operator ==(OblelorPointD a, OblelorPointD b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return false;
            return a.Equals(b);
        }

        public static bool operator !=(OblelorPointD a, OblelorPointD b) { return !(a == b); }
    }

    /// <summary>An x/y pair of values such as an offset or a scale.</summary>
    public class OblelorXYD
    {
        public double X;
        public double Y;

        public OblelorXYD() { }
        public OblelorXYD(double x, double y) { X = x; Y = y; }
        public OblelorXYD(string x, string y) : this(Num.Parse(x), Num.Parse(y)) { }

        public void CopyFrom(OblelorXYD src) { X = src.X; Y = src.Y; }
        public void SetXY(double x, double y) { X = x; Y = y; }
        public void Zero() { X = 0; Y = 0; }

        public override string ToString() { return Num.Text(X) + ", " + Num.Text(Y); }
        public string ToString(int digits) { return XToString(digits) + ", " + YToString(digits); }
        public string XToString(int digits) { return Num.Text(X, digits); }
        public string YToString(int digits) { return Num.Text(Y, digits); }
        public string XToPercentString(int digits) { return Num.Text(X * 100.0, digits); }
        public string YToPercentString(int digits) { return Num.Text(Y * 100.0, digits); }
    }

    /// <summary>An integer range, bounds included.</summary>
    public class OblelorRange
    {
        public int Min;
        public int Max;

        public OblelorRange(int min, int max) { Min = min; Max = max; }

        public void CopyFrom(OblelorRange src) { Min = src.Min; Max = src.Max; }
        public bool InRange(int v) { return v >= Min && v <= Max; }
    }

    /// <summary>A range of doubles, bounds included; one value is a lower bound only.</summary>
    public class OblelorRangeD
    {
        public double Min;
        public double Max;

        public OblelorRangeD(double limit) { Min = limit; Max = double.MaxValue; }
        public OblelorRangeD(double min, double max) { Set(min, max); }
        public OblelorRangeD(string min, string max) : this(Num.Parse(min), Num.Parse(max)) { }

        /// <summary>Sets the bounds, the smaller one first.</summary>
        public void Set(double min, double max) { Min = Math.Min(min, max); Max = Math.Max(min, max); }
        public void CopyFrom(OblelorRangeD src) { Min = src.Min; Max = src.Max; }
        public bool InRange(double v) { return v >= Min && v <= Max; }
        public string MaxToString(int digits) { return Num.Text(Max, digits); }
        public override string ToString() { return Num.Text(Min) + ", " + Num.Text(Max); }
    }

    /// <summary>A rectangle given by its lower and upper corners.</summary>
    public class OblelorRegionD
    {
        public OblelorPointD Min;
        public OblelorPointD Max;

        public OblelorRegionD() : this(0, 0, 0, 0) { }
        public OblelorRegionD(double xmin, double ymin, double xmax, double ymax)
        {
            Min = new OblelorPointD(xmin, ymin);
            Max = new OblelorPointD(xmax, ymax);
        }
        public OblelorRegionD(string xmin, string ymin, string xmax, string ymax)
            : this(Num.Parse(xmin), Num.Parse(ymin), Num.Parse(xmax), Num.Parse(ymax)) { }
        public OblelorRegionD(OblelorRegionD src) : this(src.Min.X, src.Min.Y, src.Max.X, src.Max.Y) { }

        public override string ToString() { return Min.ToString() + ", " + Max.ToString(); }
        public string ToString(int digits) { return Min.ToString(digits) + ", " + Max.ToString(digits); }
    }

    /// <summary>A size in x and y.</summary>
    public class OblelorRectD
    {
        public double X;
        public double Y;

        public void SetXY(double x, double y) { X = x; Y = y; }
        public void Zero() { X = 0; Y = 0; }
        public string ToString(int digits) { return Num.Text(X, digits) + ", " + Num.Text(Y, digits); }
    }

    /// <summary>A board's width, height and thickness.</summary>
    public class BoardSizeD
    {
        public double Width;
        public double Height;
        public double Thick;

        public BoardSizeD() { }
        public BoardSizeD(double w, double h, double t) { Width = w; Height = h; Thick = t; }
        public BoardSizeD(string w, string h, string t) : this(Num.Parse(w), Num.Parse(h), Num.Parse(t)) { }

        public void CopyFrom(BoardSizeD src) { Width = src.Width; Height = src.Height; Thick = src.Thick; }
        public override string ToString() { return Num.Text(Width) + ", " + Num.Text(Height) + ", " + Num.Text(Thick); }
        public string ToString(int digits)
        {
            return Num.Text(Width, digits) + ", " + Num.Text(Height, digits) + ", " + Num.Text(Thick, digits);
        }
    }
}
