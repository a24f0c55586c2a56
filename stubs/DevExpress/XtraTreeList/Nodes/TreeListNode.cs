// Stand-in for DevExpress.XtraTreeList.Nodes.TreeListNode (DevExpress WinForms), shown as a System.Windows.Forms.TreeNode.
using System.Windows.Forms;

namespace DevExpress.XtraTreeList.Nodes
{
    /// <summary>A node of a tree list: values per column, images, children; its TreeNode shows it.</summary>
    public class TreeListNode
    {
        private bool mHasChildren;
        private bool mVisible = true;
        private int mImageIndex = -1;
        private int mSelectImageIndex = -1;
        private int mStateImageIndex = -1;
        private TreeListNodes mNodes;

        internal TreeListNode(TreeList aTreeList, int aId, object aData)
        {
            TreeList = aTreeList;
            Id = aId;
            Data = aData;
            TreeNode = new TreeNode();
            TreeNode.Tag = this;
        }

        public TreeList TreeList { get; private set; }
        public int Id { get; private set; }
        public object Tag { get; set; }

        /// <summary>The UnboundDataRow of an appended node, else the data source's object.</summary>
        internal object Data { get; private set; }
        internal TreeNode TreeNode { get; private set; }
        internal TreeListNodes Owner { get; set; }

        public TreeListNodes Nodes
        {
            get { return mNodes ?? (mNodes = new TreeListNodes(TreeList, this)); }
        }

        public TreeListNode ParentNode
        {
            get { return (Owner == null) ? null : Owner.ParentNode; }
        }

        public TreeListNode FirstNode
        {
            get { return (Nodes.Count > 0) ? Nodes[0] : null; }
        }

        public int Level
        {
            get { return (ParentNode == null) ? 0 : ParentNode.Level + 1; }
        }

        /// <summary>True shows an expand button before any child exists; BeforeExpand may then add them.</summary>
        public bool HasChildren
        {
            get { return mHasChildren || (mNodes != null && mNodes.Count > 0); }
            set
            {
                mHasChildren = value;
                PlaceholderUpdate();
            }
        }

        public bool Expanded
        {
            get { return TreeNode.IsExpanded; }
            set
            {
                if (value && !TreeNode.IsExpanded) TreeNode.Expand();
                else if (!value && TreeNode.IsExpanded) TreeNode.Collapse(true);
            }
        }

        /// <summary>Expands or collapses as Expanded does: BeforeExpand still comes, so a handler may fetch the children (the member selector counts on it).</summary>
        public bool ExpandedInternal
        {
            get { return Expanded; }
            set { Expanded = value; }
        }

        public bool Visible
        {
            get { return mVisible; }
            set
            {
                if (mVisible == value) return;
                mVisible = value;
                if (Owner != null) Owner.TreeNodePlace(this);
            }
        }

        public bool Focused
        {
            get { return TreeList.FocusedNode == this; }
        }

        public int ImageIndex
        {
            get { return mImageIndex; }
            set { mImageIndex = value; DisplayUpdate(); }
        }

        public int SelectImageIndex
        {
            get { return mSelectImageIndex; }
            set { mSelectImageIndex = value; DisplayUpdate(); }
        }

        public int StateImageIndex
        {
            get { return mStateImageIndex; }
            set { mStateImageIndex = value; DisplayUpdate(); }
        }

        public TreeListNode NextVisibleNode
        {
            get
            {
                for (TreeNode node = TreeNode.NextVisibleNode; node != null; node = node.NextVisibleNode)
                    if (node.Tag is TreeListNode) return (TreeListNode)node.Tag;
                return null;
            }
        }

        public TreeListNode PrevVisibleNode
        {
            get
            {
                for (TreeNode node = TreeNode.PrevVisibleNode; node != null; node = node.PrevVisibleNode)
                    if (node.Tag is TreeListNode) return (TreeListNode)node.Tag;
                return null;
            }
        }

        /// <summary>The value in a column given as TreeListColumn, field name or column index.</summary>
        public object this[object aColumn]
        {
            get { return GetValue(aColumn); }
            set { SetValue(aColumn, value); }
        }

        public object GetValue(object aColumn)
        {
            return TreeList.NodeValueGet(this, aColumn);
        }

        public void SetValue(object aColumn, object aValue)
        {
            TreeList.NodeValueSet(this, aColumn, aValue);
        }

        public void ExpandAll()
        {
            Expanded = true;
            if (mNodes != null)
                foreach (TreeListNode node in mNodes)
                    node.ExpandAll();
        }

        internal void DisplayUpdate()
        {
            if (Owner != null) TreeList.NodeDisplayUpdate(this);
        }

        /// <summary>Keeps one empty TreeNode under a node that has children to come, so that it shows an expand button.</summary>
        internal void PlaceholderUpdate()
        {
            bool needed = mHasChildren && (mNodes == null || mNodes.Count == 0);
            bool present = TreeNode.Nodes.Count > 0 && TreeNode.Nodes[0].Tag == null;
            if (needed && !present) TreeNode.Nodes.Insert(0, new TreeNode());
            else if (!needed && present) TreeNode.Nodes.RemoveAt(0);
        }
    }
}
