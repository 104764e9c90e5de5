/*
 * Interface for SVG elements that expose attributes, paint, a transform matrix, and their outline
 * and clip path as lists of Vector2 lists.
 */
using System.Collections.Generic;
using UnityEngine;
using SVGImporter.Document;

namespace SVGImporter.Rendering
{
    public interface ISVGElement
    {
        AttributeList attrList { get; }
        SVGPaintable paintable { get; }
        SVGMatrix transformMatrix { get; }
        List<List<Vector2>> GetPath();
        List<List<Vector2>> GetClipPath();
    }
}
