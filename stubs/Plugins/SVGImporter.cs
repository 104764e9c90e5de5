// Stand-in for the missing parts of the SVGImporter asset: SVGRenderer, SVGAsset and the types its fragments name in signatures.
using System.Collections.Generic;
using UnityEngine;

namespace SVGImporter
{
	[RequireComponent(typeof(MeshRenderer))]
	public class SVGRenderer : MonoBehaviour
	{
		public Color color = Color.white;
		public SVGAsset vectorGraphics;
	}

	public class SVGAsset : ScriptableObject { }

	public class SVGPath { }
}

namespace SVGImporter.Document
{
	public class AttributeList { }
}

namespace SVGImporter.Rendering
{
	public class SVGTransformList { }
	public class SVGPaintable { }
	public struct SVGMatrix { }
}

namespace SVGImporter.ClipperLib
{
	public struct IntPoint
	{
		public long X;
		public long Y;
		public IntPoint(long x, long y) { X = x; Y = y; }
	}

	public class PolyNode
	{
		protected internal List<PolyNode> m_Childs = new List<PolyNode>();
	}
}

namespace SVGImporter.LibTessDotNet
{
	public struct Vec3 { }
}
