// Stand-in for the maker's library Oblelor.McLibs, written from what src/ calls: the machine's
// value enums. The readers compare file words with these member names.
namespace Oblelor.McLibs.Values
{
    public enum MachineType
    {
        Unknown, FDi1, FDi3, FDi5, FDi5GM, FDi10, ORPHIS_PP, DL750, DL775, DL777, DL1000,
        OBLELOR6O, OBLELOR6N, OBLELOR6R, OBLELOR6Z, PCBDI, FPDDI, EDDI, MLa
    }

    public enum EdacType
    {
        Unknown, UNKNOWN = Unknown, NotDefine = Unknown, Light, Lacs, Livera, BOTH, HSEngineering
    }

    public enum DmdType { Unknown, XGA }

    public enum MidLineMode { Unknown, MLM192x4 }

    public enum LightPosition { High = 0, Low = 1, Coaxial = 2, Trans = 3, Max = 4 }

    public enum AlignType
    {
        NONE, GLOBAL, MarkAlign, RectCMM, LaminateCMM, Advanced, UV_Marking, Trapezoid, DieByDie, Edge,
        MultiOverlap, ParallelOverlap
    }

    public enum ScaleType { AUTO, NoConfirm }

    public enum PlotDirection { Forward, Backward, Spiral, NormalXy }

    public enum PlotMode { Normal }

    public enum ClampOperationMode { Recipe }

    public enum DataCodeOutputType { PlotCount }

    public enum PlotOperation { Normal }

    public enum ML4orML8 { ML4, ML8 }

    public enum SpeedChangeMode { SFC, Speed }
}

namespace Oblelor.McLibs.Functions
{
    // src/ names this namespace in using lines and calls nothing in it.
    internal static class NamespaceMarker
    {
    }
}

namespace Oblelor.ReVectors.VelComp
{
    // src/ names this namespace in using lines and calls nothing in it.
    internal static class NamespaceMarker
    {
    }
}

namespace Oblelor.ReVectors.Domain
{
    // src/ names this namespace in using lines and calls nothing in it.
    internal static class NamespaceMarker
    {
    }
}
