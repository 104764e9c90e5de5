/*
 * Interface for objects that expose their geometry as an array of SVG paths.
 */
namespace SVGImporter
{
    public interface ISVGShape
    {
        SVGPath[] shape { get; }
    }
}
