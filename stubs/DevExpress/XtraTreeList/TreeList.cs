// Stand-in for DevExpress.XtraTreeList.TreeList (DevExpress WinForms), built on a System.Windows.Forms.TreeView that fills it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Container;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Data;
using DevExpress.XtraTreeList.Handler;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.ViewInfo;

namespace DevExpress.XtraTreeList
{
    /// <summary>
    /// A tree of nodes with values per column. Nodes come from AppendNode (unbound), from a
    /// DataSource list (bound by KeyFieldName/ParentFieldName) or from an IVirtualTreeListData.
    /// The first visible column is the node text, further visible columns are drawn beside it.
    /// </summary>
    public class TreeList : EditorContainer, INavigatableControl
    {
        /// <summary>A data source that gives children and cell values of its node objects.</summary>
        public interface IVirtualTreeListData
        {
            void VirtualTreeGetChildNodes(VirtualTreeGetChildNodesInfo info);
            void VirtualTreeGetCellValue(VirtualTreeGetCellValueInfo info);
            void VirtualTreeSetCellValue(VirtualTreeSetCellValueInfo info);
        }

        private readonly Dictionary<long, int> mImageIndexes = new Dictionary<long, int>();
        private object currentSetFocus;
        private object mDataSource;
        private TreeListNode mFocusedNode;
        private object mSelectImageList;
        private object mStateImageList;
        private ImageList mCombinedImages;
        private LineStyle mTreeLineStyle = LineStyle.Percent50;
        private BorderStyles mBorderStyle;
        private int mUpdateCount;
        private bool mDisplayDirty;

        public TreeList()
        {
            View = new TreeListView(this);
            Nodes = new TreeListNodes(this, null);
            Columns = new TreeListColumnCollection(this);
            Data = new TreeListData();
            Handler = new TreeListHandler(this);
            ViewInfo = new TreeListViewInfo(this);
            Selection = new TreeListMultiSelection(this);
            Appearance = new TreeListAppearanceCollection();
            OptionsView = new TreeListOptionsView();
            OptionsBehavior = new TreeListOptionsBehavior();
            OptionsSelection = new TreeListOptionsSelection();
            OptionsMenu = new TreeListOptionsMenu();
            KeyFieldName = "ID";
            ParentFieldName = "ParentID";
            OptionsView.Changed += (s, e) => { View.ShowRootLines = OptionsView.ShowRoot; View.ShowPlusMinus = OptionsView.ShowButtons; };
            Appearance.Empty.Changed += (s, e) => AppearanceApply();
            Appearance.Row.Changed += (s, e) => AppearanceApply();
            ViewEventsHook();
            // Editing here is only the tree view's label edit of the first visible column, as
            // ViewAfterLabelEdit shows; DevExpress edits each editable cell with its own in-place
            // editor.
            View.LabelEdit = true;
            Controls.Add(View);
        }

        public event FocusedNodeChangedEventHandler FocusedNodeChanged;
        public event BeforeExpandEventHandler BeforeExpand;
        public event NodeEventHandler AfterExpand;
        public event BeforeCollapseEventHandler BeforeCollapse;
        public event NodeEventHandler AfterCollapse;
        public event CellValueChangedEventHandler CellValueChanged;
        public event CellValueChangedEventHandler CellValueChanging;
        public event CompareNodeValuesEventHandler CompareNodeValues;
        public event ValidateNodeEventHandler ValidateNode;
        public event InvalidNodeExceptionEventHandler InvalidNodeException;

        internal TreeListView View { get; private set; }
        internal int EventsLock { get; set; }

        public TreeListNodes Nodes { get; private set; }
        public TreeListColumnCollection Columns { get; private set; }
        public TreeListData Data { get; private set; }
        public TreeListHandler Handler { get; private set; }
        public TreeListViewInfo ViewInfo { get; private set; }
        public TreeListMultiSelection Selection { get; private set; }
        public TreeListAppearanceCollection Appearance { get; private set; }
        public TreeListOptionsView OptionsView { get; private set; }
        public TreeListOptionsBehavior OptionsBehavior { get; private set; }
        public TreeListOptionsSelection OptionsSelection { get; private set; }
        public TreeListOptionsMenu OptionsMenu { get; private set; }
        /// <summary>
        /// In this stub FocusedColumn only stores a value: setting it moves no focus and nothing
        /// here reads it. In DevExpress, setting it moves the focused cell to that column.
        /// </summary>
        public TreeListColumn FocusedColumn { get; set; }
        public string KeyFieldName { get; set; }
        public string ParentFieldName { get; set; }

        /// <summary>The parent field value of the bound rows shown at the top level.</summary>
        public object RootValue { get; set; }

        public object DataSource
        {
            get { return mDataSource; }
            set
            {
                IBindingList oldList = mDataSource as IBindingList;
                if (oldList != null) oldList.ListChanged -= DataSourceListChanged;
                mDataSource = value;
                IBindingList newList = value as IBindingList;
                if (newList != null && !(value is IVirtualTreeListData)) newList.ListChanged += DataSourceListChanged;
                DataBind();
            }
        }

        public new BorderStyles BorderStyle
        {
            get { return mBorderStyle; }
            set
            {
                mBorderStyle = value;
                // Every style other than NoBorder gives the same single-line border in this stub,
                // while DevExpress draws each border style in its own way.
                View.BorderStyle = (value == BorderStyles.NoBorder) ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
            }
        }

        public LineStyle TreeLineStyle
        {
            get { return mTreeLineStyle; }
            set
            {
                mTreeLineStyle = value;
                // Only None versus any other value matters here: the tree view just shows or hides
                // its lines. DevExpress draws each LineStyle value differently.
                View.ShowLines = value != LineStyle.None;
            }
        }

        /// <summary>The images of ImageIndex/SelectImageIndex: an ImageCollection or ImageList.</summary>
        public object SelectImageList
        {
            get { return mSelectImageList; }
            set { mSelectImageList = value; ImagesUpdate(); }
        }

        /// <summary>The state images (e.g. check boxes) shown left of the node image: an ImageCollection or ImageList.</summary>
        public object StateImageList
        {
            get { return mStateImageList; }
            set { mStateImageList = value; ImagesUpdate(); }
        }

        public TreeListNode FocusedNode
        {
            get { return (View.SelectedNode == null) ? null : View.SelectedNode.Tag as TreeListNode; }
            set
            {
                currentSetFocus = value;
                View.SelectedNode = (value == null) ? null : value.TreeNode;
                FocusCheck();
            }
        }

        /// <summary>The position of the focused node among the shown rows; -1 when none is focused.</summary>
        protected virtual int FocusedRowIndex
        {
            get
            {
                TreeListNode focused = FocusedNode;
                int index = 0;
                foreach (TreeListNode node in ViewRowsGet())
                {
                    if (node == focused) return index;
                    index++;
                }
                return -1;
            }
            set
            {
                List<TreeListNode> rows = ViewRowsGet();
                FocusedNode = (value >= 0 && value < rows.Count) ? rows[value] : null;
            }
        }

        public void BeginUpdate()
        {
            if (mUpdateCount++ == 0) View.BeginUpdate();
        }

        public void EndUpdate()
        {
            if (mUpdateCount == 0 || --mUpdateCount > 0) return;
            if (mDisplayDirty) NodesDisplayUpdate();
            View.EndUpdate();
        }

        public TreeListNode AppendNode(object aNodeData, TreeListNode aParentNode, int aImageIndex, int aSelectImageIndex, int aStateImageIndex)
        {
            UnboundDataRow row = new UnboundDataRow(aNodeData as object[] ?? new object[] { aNodeData });
            TreeListNode node = NodeCreate(row);
            node.ImageIndex = aImageIndex;
            node.SelectImageIndex = aSelectImageIndex;
            node.StateImageIndex = aStateImageIndex;
            TreeListNodes nodes = (aParentNode == null) ? Nodes : aParentNode.Nodes;
            nodes.NodeInsert(nodes.Count, node);
            return node;
        }

        /// <summary>The data row (bound list item or appended data) behind the node.</summary>
        public object GetDataRecordByNode(TreeListNode aNode)
        {
            return aNode == null ? null : aNode.Data;
        }

        public TreeListNode AppendNode(object aNodeData, int aParentNodeId, int aImageIndex, int aSelectImageIndex, int aStateImageIndex)
        {
            return AppendNode(aNodeData, FindNodeByID(aParentNodeId), aImageIndex, aSelectImageIndex, aStateImageIndex);
        }

        public TreeListNode FindNodeByID(int aId)
        {
            foreach (TreeListNode node in NodesAllGet(Nodes))
                if (node.Id == aId) return node;
            return null;
        }

        public TreeListNode FindNodeByKeyID(object aKeyID)
        {
            return FindNodeByFieldValue(KeyFieldName, aKeyID);
        }

        public TreeListNode FindNodeByFieldValue(string aFieldName, object aValue)
        {
            foreach (TreeListNode node in NodesAllGet(Nodes))
                if (Equals(NodeValueGet(node, aFieldName), aValue)) return node;
            return null;
        }

        public void SetNodeIndex(TreeListNode aNode, int aIndex)
        {
            if (aNode.Owner != null) aNode.Owner.NodeMove(aNode, aIndex);
        }

        public void ExpandAll()
        {
            BeginUpdate();
            try
            {
                foreach (TreeListNode node in Nodes)
                    node.ExpandAll();
            }
            finally
            {
                EndUpdate();
            }
        }

        public void CollapseAll()
        {
            View.CollapseAll();
        }

        /// <summary>Widens the visible columns to their longest text.</summary>
        public void BestFitColumns()
        {
            foreach (TreeListColumn column in VisibleColumnsGet())
            {
                int width = TextRenderer.MeasureText(column.Caption ?? string.Empty, Font).Width;
                foreach (TreeListNode node in NodesAllGet(Nodes))
                    width = Math.Max(width, TextRenderer.MeasureText(NodeTextGet(node, column), Font).Width + ((column.VisibleIndex == 0) ? View.Indent * (node.Level + 2) : 0));
                column.Width = width + 8;
            }
            View.Invalidate();
        }

        public TreeListHitInfo CalcHitInfo(Point aPoint)
        {
            Point point = View.PointToClient(PointToScreen(aPoint));
            if (point.X >= View.ClientSize.Width && point.Y < View.ClientSize.Height) return new TreeListHitInfo(null, HitInfoType.VScrollBar, null);
            if (point.Y >= View.ClientSize.Height && point.X < View.ClientSize.Width) return new TreeListHitInfo(null, HitInfoType.HScrollBar, null);
            TreeNode treeNode = null;
            for (TreeNode row = View.TopNode; row != null && row.Bounds.Top <= point.Y; row = row.NextVisibleNode)
                if (point.Y < row.Bounds.Top + View.ItemHeight) treeNode = row;
            TreeListNode node = (treeNode == null) ? null : treeNode.Tag as TreeListNode;
            if (node == null) return new TreeListHitInfo(null, HitInfoType.Empty, null);
            int left = treeNode.Bounds.Left;
            int imageWidth = (View.ImageList == null) ? 0 : View.ImageList.ImageSize.Width + 3;
            int stateWidth = (mCombinedImages == null) ? 0 : ImageListGet(mStateImageList).ImageSize.Width;
            if (point.X >= left)
            {
                List<TreeListColumn> columns = VisibleColumnsGet();
                TreeListColumn column = (columns.Count > 0) ? columns[0] : null;
                for (int i = 1, x = (column == null) ? 0 : column.Width; i < columns.Count && point.X >= x; x += columns[i].Width, i++)
                    column = columns[i];
                return new TreeListHitInfo(node, HitInfoType.Cell, column);
            }
            if (point.X >= left - imageWidth + stateWidth) return new TreeListHitInfo(node, HitInfoType.SelectImage, null);
            if (point.X >= left - imageWidth) return new TreeListHitInfo(node, (treeNode.StateImageIndex >= 0 || stateWidth > 0) ? HitInfoType.StateImage : HitInfoType.SelectImage, null);
            if (point.X >= left - imageWidth - View.Indent && node.HasChildren) return new TreeListHitInfo(node, HitInfoType.Button, null);
            return new TreeListHitInfo(node, HitInfoType.RowIndent, null);
        }

        /// <summary>Shows an error of a column on the focused node, as its tooltip; a null column stands for the node.</summary>
        public void SetColumnError(TreeListColumn aColumn, string aErrorText)
        {
            TreeListNode node = FocusedNode;
            if (node == null) return;
            string text = string.IsNullOrEmpty(aErrorText) ? string.Empty : ((aColumn == null) ? string.Empty : (aColumn.Caption ?? aColumn.FieldName) + ": ") + aErrorText;
            // Each call adds its text to the node's tooltip, so errors on several columns, or
            // repeated calls, pile up until ClearColumnErrors runs. DevExpress instead keeps one
            // error per cell, and a new call replaces the old error for that column.
            node.TreeNode.ToolTipText = string.IsNullOrEmpty(node.TreeNode.ToolTipText) || string.IsNullOrEmpty(text) ? text : node.TreeNode.ToolTipText + Environment.NewLine + text;
            View.ShowNodeToolTips = true;
        }

        public void ClearColumnErrors()
        {
            TreeListNode node = FocusedNode;
            if (node != null) node.TreeNode.ToolTipText = string.Empty;
        }

        /// <summary>Lets a subclass choose the state image of a node; the index starts as the node's StateImageIndex.</summary>
        protected virtual void RaiseGetStateImage(TreeListNode aNode, ref int aNodeImageIndex)
        {
        }

        /// <summary>Called when the tree list takes the mouse capture on a button press.</summary>
        protected virtual void OnGotCapture()
        {
        }

        /// <summary>Rebuilds the nodes from DataSource.</summary>
        protected void UpdateDataSource(bool aColumnsUpdate)
        {
            DataBind();
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            View.Focus();
        }

        #region Internal

        internal List<TreeListColumn> VisibleColumnsGet()
        {
            List<TreeListColumn> columns = new List<TreeListColumn>();
            foreach (TreeListColumn column in Columns)
                if (column.VisibleIndex >= 0) columns.Add(column);
            columns.Sort((a, b) => a.VisibleIndex.CompareTo(b.VisibleIndex));
            if (columns.Count == 0 && Columns.Count > 0) columns.Add(Columns[0]);
            return columns;
        }

        internal string NodeTextGet(TreeListNode aNode, TreeListColumn aColumn)
        {
            object value = NodeValueGet(aNode, aColumn);
            return (aColumn.ColumnEdit != null) ? aColumn.ColumnEdit.GetDisplayText(value) : Convert.ToString(value);
        }

        internal bool NodeTextClipped(TreeListNode aNode)
        {
            return aNode.TreeNode.Bounds.Right > View.ClientSize.Width;
        }

        internal object NodeValueGet(TreeListNode aNode, object aColumn)
        {
            TreeListColumn column = ColumnGet(aColumn);
            UnboundDataRow row = aNode.Data as UnboundDataRow;
            if (row != null)
                return (column != null && column.AbsoluteIndex < row.ItemArray.Count) ? row.ItemArray[column.AbsoluteIndex] : null;
            IVirtualTreeListData source = VirtualSourceGet(aNode.Data);
            if (source != null)
            {
                if (column == null) return null;
                VirtualTreeGetCellValueInfo info = new VirtualTreeGetCellValueInfo(aNode.Data, column);
                source.VirtualTreeGetCellValue(info);
                return info.CellData;
            }
            PropertyDescriptor property = PropertyGet(aNode.Data, (column != null) ? column.FieldName : aColumn as string);
            return (property == null) ? null : property.GetValue(aNode.Data);
        }

        internal void NodeValueSet(TreeListNode aNode, object aColumn, object aValue)
        {
            TreeListColumn column = ColumnGet(aColumn);
            UnboundDataRow row = aNode.Data as UnboundDataRow;
            IVirtualTreeListData source = VirtualSourceGet(aNode.Data);
            if (row != null)
            {
                if (column == null) return;
                while (row.ItemArray.Count <= column.AbsoluteIndex) row.ItemArray.Add(null);
                row.ItemArray[column.AbsoluteIndex] = aValue;
            }
            else if (source != null)
            {
                if (column == null) return;
                VirtualTreeSetCellValueInfo info = new VirtualTreeSetCellValueInfo(NodeValueGet(aNode, column), aValue, aNode.Data, column);
                source.VirtualTreeSetCellValue(info);
                if (info.Cancel) return;
            }
            else
            {
                PropertyDescriptor property = PropertyGet(aNode.Data, (column != null) ? column.FieldName : aColumn as string);
                if (property == null) return;
                property.SetValue(aNode.Data, aValue);
            }
            aNode.DisplayUpdate();
            CellValueChangedEventHandler handler = CellValueChanged;
            if (handler != null) handler(this, new CellValueChangedEventArgs(aNode, column, aValue));
        }

        internal void NodesDisplayUpdate()
        {
            if (mUpdateCount > 0)
            {
                mDisplayDirty = true;
                return;
            }
            mDisplayDirty = false;
            View.DrawMode = (VisibleColumnsGet().Count > 1) ? TreeViewDrawMode.OwnerDrawText : TreeViewDrawMode.Normal;
            foreach (TreeListNode node in NodesAllGet(Nodes))
                NodeDisplayUpdate(node);
        }

        internal void NodeDisplayUpdate(TreeListNode aNode)
        {
            if (mUpdateCount > 0)
            {
                mDisplayDirty = true;
                return;
            }
            List<TreeListColumn> columns = VisibleColumnsGet();
            aNode.TreeNode.Text = (columns.Count > 0) ? NodeTextGet(aNode, columns[0]) : string.Empty;
            int state = aNode.StateImageIndex;
            // RaiseGetStateImage has an empty body in this stub, so unless a subclass overrides it
            // the state image stays the node's StateImageIndex. It is also called only while
            // StateImageList is set. In DevExpress this method raises the GetStateImage event.
            if (mStateImageList != null) RaiseGetStateImage(aNode, ref state);
            aNode.TreeNode.ImageIndex = ImageIndexGet(state, aNode.ImageIndex);
            aNode.TreeNode.SelectedImageIndex = ImageIndexGet(state, aNode.SelectImageIndex);
        }

        /// <summary>Raises FocusedNodeChanged when the focused node differs from the one last reported.</summary>
        internal void FocusCheck()
        {
            TreeListNode node = FocusedNode;
            if (node == mFocusedNode) return;
            TreeListNode oldNode = mFocusedNode;
            mFocusedNode = node;
            FocusedNodeChangedEventHandler handler = FocusedNodeChanged;
            if (handler != null) handler(this, new FocusedNodeChangedEventArgs(oldNode, node));
        }

        private TreeListColumn ColumnGet(object aColumn)
        {
            if (aColumn is TreeListColumn) return (TreeListColumn)aColumn;
            if (aColumn is string) return Columns[(string)aColumn];
            if (aColumn is int) return ((int)aColumn >= 0 && (int)aColumn < Columns.Count) ? Columns[(int)aColumn] : null;
            return null;
        }

        private IVirtualTreeListData VirtualSourceGet(object aNodeData)
        {
            return (aNodeData as IVirtualTreeListData) ?? ((aNodeData == null) ? null : mDataSource as IVirtualTreeListData);
        }

        private static PropertyDescriptor PropertyGet(object aRow, string aFieldName)
        {
            return (aRow == null || string.IsNullOrEmpty(aFieldName)) ? null : TypeDescriptor.GetProperties(aRow)[aFieldName];
        }

        private static IEnumerable<TreeListNode> NodesAllGet(TreeListNodes aNodes)
        {
            foreach (TreeListNode node in aNodes)
            {
                yield return node;
                foreach (TreeListNode child in NodesAllGet(node.Nodes))
                    yield return child;
            }
        }

        private List<TreeListNode> ViewRowsGet()
        {
            List<TreeListNode> rows = new List<TreeListNode>();
            for (TreeNode node = (View.Nodes.Count > 0) ? View.Nodes[0] : null; node != null; node = node.NextVisibleNode)
                if (node.Tag is TreeListNode) rows.Add((TreeListNode)node.Tag);
            return rows;
        }

        private TreeListNode NodeCreate(object aData)
        {
            Data.DataList.Add(aData);
            return new TreeListNode(this, Data.DataList.Count - 1, aData);
        }

        private void DataBind()
        {
            BeginUpdate();
            try
            {
                Nodes.Clear();
                IVirtualTreeListData source = mDataSource as IVirtualTreeListData;
                IList list = mDataSource as IList ?? ((mDataSource is IListSource) ? ((IListSource)mDataSource).GetList() : null);
                if (source != null)
                {
                    if (list == null)
                    {
                        VirtualTreeGetChildNodesInfo info = new VirtualTreeGetChildNodesInfo(mDataSource);
                        source.VirtualTreeGetChildNodes(info);
                        list = info.Children;
                    }
                    VirtualNodesAppend(Nodes, list);
                }
                else if (list != null)
                    BoundNodesAppend(list);
            }
            finally
            {
                EndUpdate();
            }
        }

        private void VirtualNodesAppend(TreeListNodes aNodes, IList aChildren)
        {
            if (aChildren == null) return;
            foreach (object child in aChildren)
            {
                TreeListNode node = NodeCreate(child);
                aNodes.NodeInsert(aNodes.Count, node);
                VirtualTreeGetChildNodesInfo info = new VirtualTreeGetChildNodesInfo(child);
                VirtualSourceGet(child).VirtualTreeGetChildNodes(info);
                // All descendants are fetched eagerly and recursively while binding, so
                // VirtualTreeGetChildNodes runs for every node before anything is shown.
                // DevExpress asks for a node's children only when it needs them, such as when the
                // node is expanded.
                VirtualNodesAppend(node.Nodes, info.Children);
            }
        }

        /// <summary>Makes a node of every row, under the node whose key is the row's parent value; rows whose parent is RootValue or unknown are top nodes.</summary>
        private void BoundNodesAppend(IList aList)
        {
            Dictionary<object, TreeListNode> nodesByKey = new Dictionary<object, TreeListNode>();
            List<TreeListNode> nodes = new List<TreeListNode>();
            foreach (object row in aList)
            {
                TreeListNode node = NodeCreate(row);
                nodes.Add(node);
                object key = NodeValueGet(node, KeyFieldName);
                if (key != null && !nodesByKey.ContainsKey(key)) nodesByKey.Add(key, node);
            }
            foreach (TreeListNode node in nodes)
            {
                object parentKey = NodeValueGet(node, ParentFieldName);
                TreeListNode parent;
                if (parentKey == null || Equals(parentKey, RootValue) || !nodesByKey.TryGetValue(parentKey, out parent) || parent == node) parent = null;
                TreeListNodes target = (parent == null) ? Nodes : parent.Nodes;
                target.NodeInsert(target.Count, node);
            }
            foreach (TreeListColumn column in Columns)
                if (column.SortOrder != SortOrder.None)
                {
                    TreeListColumn sortColumn = column;
                    // Only the top-level nodes are reordered here, only by the first column with a
                    // SortOrder, and only when bound to a list; appended or virtual nodes and
                    // child levels keep their insertion order. DevExpress sorts the nodes on every
                    // level.
                    Nodes.Sort((a, b) => NodesCompare(a, b, sortColumn));
                    break;
                }
        }

        private int NodesCompare(TreeListNode aNode1, TreeListNode aNode2, TreeListColumn aColumn)
        {
            object value1 = NodeValueGet(aNode1, aColumn);
            object value2 = NodeValueGet(aNode2, aColumn);
            CompareNodeValuesEventArgs args = new CompareNodeValuesEventArgs(aNode1, aNode2, value1, value2, aColumn, Comparer.Default.Compare(value1, value2));
            CompareNodeValuesEventHandler handler = CompareNodeValues;
            if (handler != null) handler(this, args);
            return (aColumn.SortOrder == SortOrder.Descending) ? -args.Result : args.Result;
        }

        private void DataSourceListChanged(object aSender, ListChangedEventArgs aEventArgs)
        {
            if (aEventArgs.ListChangedType != ListChangedType.ItemChanged) DataBind();
            else if (aEventArgs.NewIndex >= 0 && aEventArgs.NewIndex < Data.DataList.Count)
            {
                TreeListNode node = FindNodeByID(aEventArgs.NewIndex);
                if (node != null) node.DisplayUpdate();
            }
        }

        private static ImageList ImageListGet(object aImages)
        {
            ImageCollection collection = aImages as ImageCollection;
            return (collection != null) ? collection.ImageList : aImages as ImageList;
        }

        /// <summary>Without state images the tree view shows the select images; with them it shows images made of state and node image side by side.</summary>
        private void ImagesUpdate()
        {
            mImageIndexes.Clear();
            if (mCombinedImages != null) mCombinedImages.Dispose();
            mCombinedImages = null;
            ImageList stateImages = ImageListGet(mStateImageList);
            ImageList images = ImageListGet(mSelectImageList);
            if (stateImages != null)
            {
                Size size = new Size(stateImages.ImageSize.Width + ((images == null) ? 0 : images.ImageSize.Width), Math.Max(stateImages.ImageSize.Height, (images == null) ? 0 : images.ImageSize.Height));
                mCombinedImages = new ImageList();
                mCombinedImages.ColorDepth = ColorDepth.Depth32Bit;
                mCombinedImages.ImageSize = size;
            }
            View.ImageList = mCombinedImages ?? images;
            NodesDisplayUpdate();
        }

        private int ImageIndexGet(int aStateIndex, int aImageIndex)
        {
            if (mCombinedImages == null) return aImageIndex;
            long key = ((long)aStateIndex << 32) | (uint)aImageIndex;
            int index;
            if (mImageIndexes.TryGetValue(key, out index)) return index;
            ImageList stateImages = ImageListGet(mStateImageList);
            ImageList images = ImageListGet(mSelectImageList);
            Bitmap bitmap = new Bitmap(mCombinedImages.ImageSize.Width, mCombinedImages.ImageSize.Height);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                if (aStateIndex >= 0 && aStateIndex < stateImages.Images.Count) graphics.DrawImage(stateImages.Images[aStateIndex], 0, 0, stateImages.ImageSize.Width, stateImages.ImageSize.Height);
                if (images != null && aImageIndex >= 0 && aImageIndex < images.Images.Count) graphics.DrawImage(images.Images[aImageIndex], stateImages.ImageSize.Width, 0, images.ImageSize.Width, images.ImageSize.Height);
            }
            mCombinedImages.Images.Add(bitmap);
            index = mCombinedImages.Images.Count - 1;
            mImageIndexes.Add(key, index);
            return index;
        }

        private void AppearanceApply()
        {
            if (!Appearance.Empty.BackColor.IsEmpty) View.BackColor = Appearance.Empty.BackColor;
            else if (!Appearance.Row.BackColor.IsEmpty) View.BackColor = Appearance.Row.BackColor;
            if (!Appearance.Row.ForeColor.IsEmpty) View.ForeColor = Appearance.Row.ForeColor;
        }

        private MouseEventArgs MouseArgsGet(MouseEventArgs aEventArgs)
        {
            Point point = PointToClient(View.PointToScreen(aEventArgs.Location));
            return new MouseEventArgs(aEventArgs.Button, aEventArgs.Clicks, point.X, point.Y, aEventArgs.Delta);
        }

        /// <summary>Passes the tree view's input on to this control's On* methods, which subclasses override.</summary>
        private void ViewEventsHook()
        {
            View.MouseDown += (s, e) => { OnGotCapture(); OnMouseDown(MouseArgsGet(e)); };
            View.MouseUp += (s, e) => OnMouseUp(MouseArgsGet(e));
            View.MouseMove += (s, e) => OnMouseMove(MouseArgsGet(e));
            View.MouseClick += (s, e) => OnMouseClick(MouseArgsGet(e));
            View.MouseDoubleClick += (s, e) => OnMouseDoubleClick(MouseArgsGet(e));
            View.MouseWheel += (s, e) => OnMouseWheel(MouseArgsGet(e));
            View.Click += (s, e) => OnClick(e);
            View.DoubleClick += (s, e) => OnDoubleClick(e);
            View.MouseEnter += (s, e) => OnMouseEnter(e);
            View.MouseLeave += (s, e) => OnMouseLeave(e);
            View.MouseHover += (s, e) => OnMouseHover(e);
            View.KeyDown += (s, e) => OnKeyDown(e);
            View.KeyUp += (s, e) => OnKeyUp(e);
            View.KeyPress += (s, e) => OnKeyPress(e);
            View.PreviewKeyDown += (s, e) => OnPreviewKeyDown(e);
            View.GiveFeedback += (s, e) => OnGiveFeedback(e);
            View.QueryContinueDrag += (s, e) => OnQueryContinueDrag(e);
            View.DragEnter += (s, e) => { if (AllowDrop) OnDragEnter(e); else e.Effect = DragDropEffects.None; };
            View.DragOver += (s, e) => { if (AllowDrop) OnDragOver(e); else e.Effect = DragDropEffects.None; };
            View.DragDrop += (s, e) => { if (AllowDrop) OnDragDrop(e); };
            View.DragLeave += (s, e) => { if (AllowDrop) OnDragLeave(e); };
            View.AfterSelect += (s, e) => FocusCheck();
            View.BeforeExpand += ViewBeforeExpand;
            View.AfterExpand += (s, e) => NodeEventRaise(AfterExpand, e.Node);
            View.BeforeCollapse += ViewBeforeCollapse;
            View.AfterCollapse += (s, e) => NodeEventRaise(AfterCollapse, e.Node);
            View.BeforeLabelEdit += (s, e) => e.CancelEdit = !LabelEditAllowed(e.Node.Tag as TreeListNode);
            View.AfterLabelEdit += ViewAfterLabelEdit;
        }

        private void NodeEventRaise(NodeEventHandler aHandler, TreeNode aTreeNode)
        {
            TreeListNode node = aTreeNode.Tag as TreeListNode;
            if (aHandler != null && node != null && EventsLock == 0) aHandler(this, new NodeEventArgs(node));
        }

        private void ViewBeforeExpand(object aSender, TreeViewCancelEventArgs aEventArgs)
        {
            TreeListNode node = aEventArgs.Node.Tag as TreeListNode;
            if (node == null || EventsLock > 0) return;
            BeforeExpandEventArgs args = new BeforeExpandEventArgs(node);
            BeforeExpandEventHandler handler = BeforeExpand;
            if (handler != null) handler(this, args);
            node.PlaceholderUpdate();
            aEventArgs.Cancel = !args.CanExpand || node.Nodes.Count == 0;
        }

        private void ViewBeforeCollapse(object aSender, TreeViewCancelEventArgs aEventArgs)
        {
            TreeListNode node = aEventArgs.Node.Tag as TreeListNode;
            if (node == null || EventsLock > 0) return;
            BeforeCollapseEventArgs args = new BeforeCollapseEventArgs(node);
            BeforeCollapseEventHandler handler = BeforeCollapse;
            if (handler != null) handler(this, args);
            aEventArgs.Cancel = !args.CanCollapse;
        }

        private bool LabelEditAllowed(TreeListNode aNode)
        {
            List<TreeListColumn> columns = VisibleColumnsGet();
            return aNode != null && OptionsBehavior.Editable && columns.Count > 0 && !columns[0].ReadOnly;
        }

        /// <summary>Stores an edited node text in the shown column, then lets ValidateNode refuse it.</summary>
        private void ViewAfterLabelEdit(object aSender, NodeLabelEditEventArgs aEventArgs)
        {
            TreeListNode node = aEventArgs.Node.Tag as TreeListNode;
            aEventArgs.CancelEdit = true;
            if (node == null || aEventArgs.Label == null) return;
            TreeListColumn column = VisibleColumnsGet()[0];
            object oldValue = NodeValueGet(node, column);
            CellValueChangedEventHandler changingHandler = CellValueChanging;
            if (changingHandler != null) changingHandler(this, new CellValueChangedEventArgs(node, column, aEventArgs.Label));
            NodeValueSet(node, column, aEventArgs.Label);
            ValidateNodeEventArgs args = new ValidateNodeEventArgs(node);
            ValidateNodeEventHandler handler = ValidateNode;
            if (handler != null) handler(this, args);
            if (args.Valid) return;
            InvalidNodeExceptionEventArgs invalidArgs = new InvalidNodeExceptionEventArgs(node, new Exception(args.ErrorText), args.ErrorText);
            InvalidNodeExceptionEventHandler invalidHandler = InvalidNodeException;
            if (invalidHandler != null) invalidHandler(this, invalidArgs);
            // Only DisplayError has an effect in this stub, and the old value is restored after
            // any failed validation. With ThrowException nothing is thrown here, whereas
            // DevExpress throws the exception.
            if (invalidArgs.ExceptionMode == ExceptionMode.DisplayError) MessageBox.Show(this, invalidArgs.ErrorText);
            NodeValueSet(node, column, oldValue);
        }

        #endregion
    }
}
