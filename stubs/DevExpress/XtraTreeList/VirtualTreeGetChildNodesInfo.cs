// Stand-in for DevExpress.XtraTreeList.VirtualTreeGetChildNodesInfo (DevExpress WinForms): asks a virtual data source for a node's children.
using System.Collections;

namespace DevExpress.XtraTreeList
{
    public class VirtualTreeGetChildNodesInfo
    {
        public VirtualTreeGetChildNodesInfo(object aNode)
        {
            Node = aNode;
        }

        public object Node { get; private set; }
        public IList Children { get; set; }
    }
}
