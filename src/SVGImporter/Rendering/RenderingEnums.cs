/*
 * Rendering enums: fill blending and type, gradient kinds, and SVG style properties such as clip
 * and fill rules, display, overflow, paint method, spread, stroke caps and joins, and visibility.
 */
namespace SVGImporter.Rendering
{
    /// <summary>
    /// Byte-backed, so only values 0 to 255 fit; the four members use 0 to 3.
    /// </summary>
    public enum FILL_BLEND : byte
    {
        OPAQUE,
        ALPHA_BLENDED,
        ADDITIVE,
        MULTIPLY,
    }

    public enum FILL_TYPE : byte
    {
        SOLID,
        GRADIENT,
        TEXTURE,
    }

    public enum GRADIENT_TYPE : byte
    {
        LINEAR,
        RADIAL,
        CONICAL,
    }

    public enum SVGClipPathUnits
    {
        UserSpaceOnUse,
        ObjectBoundingBox,
    }

    /// <summary>
    /// Numbered like SVGFillRule below, with nonzero as 0 and evenodd as 1, so a cast between the
    /// two keeps the meaning.
    /// </summary>
    public enum SVGClipRule
    {
        nonzero,
        evenodd,
    }

    public enum SVGDisplay
    {
        Inline,
        Block,
        Flex,
        InlineBlock,
        InlineFlex,
        InlineTable,
        ListItem,
        RunIn,
        Table,
        TableCaption,
        TableColumnGroup,
        TableHeaderGroup,
        TableFooterGroup,
        TableRowGroup,
        TableCell,
        TableColumn,
        TableRow,
        /// <summary>
        /// None is last, with value 17; the default is Inline (0), not None.
        /// </summary>
        None,
    }

    public enum SVGFillRule
    {
        NonZero,
        EvenOdd,
    }

    /// <summary>
    /// ushort-backed, unlike the int-backed clip path unit enum above that has the same members.
    /// </summary>
    public enum SVGGradientUnit : ushort
    {
        UserSpaceOnUse,
        ObjectBoundingBox,
    }

    public enum SVGOverflow
    {
        visible,
        hidden,
        scroll,
        auto,
    }

    public enum SVGPaintMethod
    {
        SolidFill,
        LinearGradientFill,
        RadialGradientFill,
        ConicalGradientFill,
        PathDraw,
        NoDraw,
    }

    public enum SVGSpreadMethod : ushort
    {
        /// <summary>
        /// Unknown is 0 and so is the default of an unset field; the stroke cap and join enums
        /// below follow the same pattern.
        /// </summary>
        Unknown,
        Pad,
        Reflect,
        Repeat,
    }

    public enum SVGStrokeLineCapMethod
    {
        Unknown,
        Butt,
        Round,
        Square,
    }

    public enum SVGStrokeLineJoinMethod
    {
        Unknown,
        Miter,
        MiterClip,
        Round,
        Bevel,
    }

    public enum SVGVisibility
    {
        Visible,
        Hidden,
        Collapse,
    }
}
