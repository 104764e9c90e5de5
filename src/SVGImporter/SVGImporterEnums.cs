/*
 * Import option enums for asset format, mesh compression level, shape kind and gradient usage.
 */
namespace SVGImporter
{
    public enum SVGAssetFormat
    {
        Opaque,
        Transparent,
        uGUI,
    }

    public enum SVGMeshCompression
    {
        Off,
        Low,
        Medium,
        High,
    }

    public enum SVGShapeType
    {
        /// <summary>
        /// NONE is 0, the default shape type.
        /// </summary>
        NONE,
        FILL,
        STROKE,
        ANTIALIASING,
    }

    public enum SVGUseGradients
    {
        Always,
        Auto,
        Never,
    }
}
