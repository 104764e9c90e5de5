/*
 * Option enums for polygon clipping and offsetting: boolean operation, fill rule, subject-or-clip
 * role, and join and end styles. Direction and EdgeSide are internal to the assembly.
 */
namespace SVGImporter.ClipperLib
{
    public enum ClipType
    {
        ctIntersection,
        ctUnion,
        ctDifference,
        ctXor,
    }

    internal enum Direction
    {
        dRightToLeft,
        dLeftToRight,
    }

    internal enum EdgeSide
    {
        esLeft,
        esRight,
    }

    public enum EndType
    {
        etClosedPolygon,
        etClosedLine,
        etOpenButt,
        etOpenSquare,
        etOpenRound,
    }

    public enum JoinType
    {
        jtSquare,
        jtRound,
        jtMiter,
    }

    public enum PolyFillType
    {
        /// <summary>
        /// pftEvenOdd is 0, the default for an unset fill type.
        /// </summary>
        pftEvenOdd,
        pftNonZero,
        pftPositive,
        pftNegative,
    }

    public enum PolyType
    {
        ptSubject,
        ptClip,
    }
}
