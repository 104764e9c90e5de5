/*
 * A PolyNode root that also keeps a flat list of every node in the tree. Total counts that list,
 * and GetFirst returns the first top-level child or null.
 */
using System.Collections.Generic;

namespace SVGImporter.ClipperLib
{
    public class PolyTree : PolyNode
    {
        internal List<PolyNode> m_AllPolys = new List<PolyNode>();

        public PolyTree() { }

        ~PolyTree()
        {
            Clear();
        }

        /// <summary>
        /// Empties both the flat node list and the child list; the finalizer runs it too.
        /// </summary>
        public void Clear()
        {           
            for (int i = 0; i < m_AllPolys.Count; i++)
                m_AllPolys[i] = null;
            m_AllPolys.Clear();
            m_Childs.Clear();
        }

        public PolyNode GetFirst()
        {
            if (m_Childs.Count > 0)
                return m_Childs[0]; else return null;
        }
        public int Total
        {
            get { return m_AllPolys.Count; }
        }

    }//end PolyTree

} //end ClipperLib namespace
