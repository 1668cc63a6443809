// Stand-in for the maker's library Oblelor.McLibs, written from what src/ calls: the machine's
// device ports, head directions, mask corrections and the wrappers of the value enums.
using System;
using System.Collections.Generic;
using Oblelor.McLibs.Values;

namespace Oblelor.McLibs
{
    /// <summary>A device's connection: the values that follow its key in the boot file.</summary>
    public class OblelorDevicePort
    {
        public object Info { get; set; }

        public OblelorDevicePort() { Init(); }

        public void Init() { Info = new List<string>(); }

        public string Info2String()
        {
            List<string> values = Info as List<string>;
            return values == null ? string.Empty : string.Join(", ", values);
        }
    }

    /// <summary>The scan direction of one head.</summary>
    public class OblelorHeadInstration
    {
        public short Direction { get; set; }

        public OblelorHeadInstration() { }
        public OblelorHeadInstration(short direction) { Direction = direction; }

        public override string ToString() { return Direction.ToString(); }
    }

    /// <summary>A mask correction of head, suction and discharge, written "a, b, c".</summary>
    public struct OblelorMaskCorrect
    {
        public double Head;
        public double Suction;
        public double Discharge;

        public OblelorMaskCorrect(double head, double suction, double discharge)
        {
            Head = head;
            Suction = suction;
            Discharge = discharge;
        }

        public OblelorMaskCorrect(OblelorMaskCorrect src) : this(src.Head, src.Suction, src.Discharge) { }

        public OblelorMaskCorrect Value
        {
            get { return this; }
            set { this = value; }
        }

        public void Init() { Head = 0; Suction = 0; Discharge = 0; }

        public override string ToString()
        {
            return Num.Text(Head) + ", " + Num.Text(Suction) + ", " + Num.Text(Discharge);
        }
    }

    /// <summary>Wraps Values.PlotDirection; written as the member's name.</summary>
    public class OblelorPlotDirection
    {
        public PlotDirection Value { get; set; }

        public OblelorPlotDirection() { }
        public OblelorPlotDirection(PlotDirection value) { Value = value; }

        public void CopyFrom(OblelorPlotDirection src) { Value = src.Value; }
        public override string ToString() { return Value.ToString(); }
    }

    /// <summary>Wraps Values.AlignType; written as the member's name and compared with it.</summary>
    public class OblelorAlignType
    {
        public AlignType Value { get; set; }

        public OblelorAlignType() { }
        public OblelorAlignType(AlignType value) { Value = value; }

        public void CopyFrom(OblelorAlignType src) { Value = src.Value; }
        public override string ToString() { return Value.ToString(); }
        public static implicit operator AlignType(OblelorAlignType v) { return v.Value; }
    }

    /// <summary>Wraps Values.ScaleType; written as the member's name and compared with it.</summary>
    public class OblelorScaleType
    {
        public ScaleType Value { get; set; }

        public OblelorScaleType() { }
        public OblelorScaleType(ScaleType value) { Value = value; }

        public void CopyFrom(OblelorScaleType src) { Value = src.Value; }
        public override string ToString() { return Value.ToString(); }
        public static implicit operator ScaleType(OblelorScaleType v) { return v.Value; }
    }
}
