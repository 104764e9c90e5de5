/*
 * Error codes for DOM and SVG exceptions, and the SVG element kinds the document model names.
 */
namespace SVGImporter.Document
{
    public enum DOMExceptionType
    {
        /// <summary>
        /// Members are numbered implicitly from 0 in declaration order, so IndexSizeErr is 0 and
        /// reordering changes every cast value.
        /// </summary>
        IndexSizeErr,
        DomstringSizeErr,
        HierarchyRequestErr,
        WrongDocumentErr,
        InvalidCharacterErr,
        NoDataAllowedErr,
        NoModificationAllowedErr,
        NotFoundErr,
        NotSupportedErr,
        InuseAttributeErr,
        InvalidStateErr,
        SyntaxErr,
        InvalidModificationErr,
        NamespaceErr,
        InvalidAccessErr,
    }

    public enum SVGExceptionType
    {
        WrongType,
        InvalidValue,
        MatrixNotInvertable,
    }

    public enum SVGNodeName
    {
        /// <summary>
        /// Rect is 0, so an uninitialized SVGNodeName reads as Rect rather than as a missing node.
        /// </summary>
        Rect,
        Line,
        Circle,
        Ellipse,
        PolyLine,
        Polygon,
        Path,
        SVG,
        G,
        LinearGradient,
        RadialGradient,
        ConicalGradient,
        Defs,
        Title,
        Desc,
        Stop,
        Symbol,
        ClipPath,
        Mask,
        Image,
        Use,
        Style,
    }
}
