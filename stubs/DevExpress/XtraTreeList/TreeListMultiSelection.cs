// Stand-in for DevExpress.XtraTreeList.TreeListMultiSelection (DevExpress WinForms): the selected nodes, i.e. the focused one.
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public class TreeListMultiSelection
    {
        private readonly TreeList mTreeList;

        internal TreeListMultiSelection(TreeList aTreeList)
        {
            mTreeList = aTreeList;
        }

        public int Count
        {
            get { return (mTreeList.FocusedNode == null) ? 0 : 1; }
        }

        /// <summary>Unselects the nodes, i.e. takes the focus off the focused one.</summary>
        public void Clear()
        {
            mTreeList.FocusedNode = null;
        }

        public TreeListNode this[int aIndex]
        {
            get { return (aIndex == 0) ? mTreeList.FocusedNode : null; }
        }
    }
}
