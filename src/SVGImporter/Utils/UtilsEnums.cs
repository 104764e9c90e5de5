/*
 * Utility enums for CSS selector kind, path closing rule, SVG color kind, and stroke cap and join
 * styles.
 */
namespace SVGImporter.Utils
{
    public enum CSSSelector
    {
        None,
        Element,
        Id,
        Class,
    }

    public enum ClosePathRule
    {
        ALWAYS,
        NEVER,
        AUTO,
    }

    public enum SVGColorType : ushort
    {
        /// <summary>
        /// ushort-backed; Unknown (0) is the default.
        /// </summary>
        Unknown,
        RGB,
        Current,
        None,
    }

    public enum StrokeLineCap
    {
        butt,
        round,
        square,
    }

    public enum StrokeLineJoin
    {
        miter,
        miterClip,
        round,
        bevel,
    }
}
