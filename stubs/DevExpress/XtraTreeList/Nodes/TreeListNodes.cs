// Stand-in for DevExpress.XtraTreeList.Nodes.TreeListNodes (DevExpress WinForms): the child nodes of a node or of the tree list, kept in step with a TreeNodeCollection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        private readonly List<TreeListNode> mList = new List<TreeListNode>();

        internal TreeListNodes(TreeList aTreeList, TreeListNode aParentNode)
        {
            TreeList = aTreeList;
            ParentNode = aParentNode;
        }

        public TreeList TreeList { get; private set; }
        public TreeListNode ParentNode { get; private set; }

        public int Count
        {
            get { return mList.Count; }
        }

        public TreeListNode this[int aIndex]
        {
            get { return mList[aIndex]; }
        }

        public TreeListNode FirstNode
        {
            get { return (mList.Count > 0) ? mList[0] : null; }
        }

        private TreeNodeCollection TreeNodes
        {
            get { return (ParentNode == null) ? TreeList.View.Nodes : ParentNode.TreeNode.Nodes; }
        }

        public int IndexOf(TreeListNode aNode)
        {
            return mList.IndexOf(aNode);
        }

        public void Remove(TreeListNode aNode)
        {
            int index = mList.IndexOf(aNode);
            if (index >= 0) RemoveAt(index);
        }

        public void RemoveAt(int aIndex)
        {
            TreeListNode node = mList[aIndex];
            mList.RemoveAt(aIndex);
            TreeNodeDetach(node);
            node.Owner = null;
            if (ParentNode != null) ParentNode.PlaceholderUpdate();
            TreeList.FocusCheck();
        }

        public void Clear()
        {
            foreach (TreeListNode node in mList)
                node.Owner = null;
            mList.Clear();
            TreeNodes.Clear();
            if (ParentNode != null) ParentNode.PlaceholderUpdate();
            else TreeList.Data.DataList.Clear();
            TreeList.FocusCheck();
        }

        public IEnumerator<TreeListNode> GetEnumerator()
        {
            return mList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return mList.GetEnumerator();
        }

        internal void NodeInsert(int aIndex, TreeListNode aNode)
        {
            mList.Insert(Math.Max(0, Math.Min(aIndex, mList.Count)), aNode);
            aNode.Owner = this;
            if (ParentNode != null) ParentNode.PlaceholderUpdate();
            TreeNodePlace(aNode);
            aNode.DisplayUpdate();
        }

        internal void NodeMove(TreeListNode aNode, int aIndex)
        {
            mList.Remove(aNode);
            mList.Insert(Math.Max(0, Math.Min(aIndex, mList.Count)), aNode);
            TreeNodePlace(aNode);
        }

        internal void Sort(Comparison<TreeListNode> aComparison)
        {
            mList.Sort(aComparison);
            foreach (TreeListNode node in mList)
            {
                TreeNodePlace(node);
                if (node.Nodes.Count > 1) node.Nodes.Sort(aComparison);
            }
        }

        /// <summary>Puts a visible node's TreeNode at its place among the visible siblings, or takes a hidden one out.</summary>
        internal void TreeNodePlace(TreeListNode aNode)
        {
            TreeNodeDetach(aNode);
            if (!aNode.Visible) return;
            int position = 0;
            for (int i = 0; i < mList.Count && mList[i] != aNode; i++)
                if (mList[i].Visible) position++;
            TreeNodes.Insert(position, aNode.TreeNode);
        }

        private static void TreeNodeDetach(TreeListNode aNode)
        {
            if (aNode.TreeNode.Parent != null || aNode.TreeNode.TreeView != null) aNode.TreeNode.Remove();
        }
    }
}
