/*
 * Drawable contract: a pre-render hook given a transform list, and a render call.
 */
namespace SVGImporter.Rendering
{
    public interface ISVGDrawable
    {
        void BeforeRender(SVGTransformList transformList);
        void Render();
    }
}
