/*
 * Tessellator vocabulary: a combine callback, a vertex struct carrying arbitrary data, and enums
 * for orientation, output element type and winding rule.
 */
namespace SVGImporter.LibTessDotNet
{
    public delegate object CombineCallback(Vec3 position, object[] data, float[] weights);

    public enum ContourOrientation
    {
        Original,
        Clockwise,
        CounterClockwise,
    }

    public struct ContourVertex
    {
        public Vec3 Position;
        public object Data;
    }

    public enum ElementType
    {
        Polygons,
        ConnectedPolygons,
        BoundaryContours,
    }

    public enum WindingRule
    {
        /// <summary>
        /// EvenOdd is 0, so it is the default WindingRule.
        /// </summary>
        EvenOdd,
        NonZero,
        Positive,
        Negative,
        AbsGeqTwo,
    }
}
