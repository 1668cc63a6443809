using Oblelor.McLibs;

namespace Oblelor.RecipeFile
{
    public enum MarkShapeConstant
    {
        Unknown = -1,

        // Class type setup value
        FreeMark = 0,
        RingMark = 1,
        BoxMark = 2,
        BoxRingMark = 3,
        LineMark = 4,
        ArcMark = 5,
        CrossMark = 6,

        // ID type setup value
        Corner = 7,
        Edge = 8,
        MultiShapes = 9
    }
}
