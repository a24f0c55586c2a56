/*
 * A user control that hosts an inner tree list and connects it to the business-collection base
 * class. Tree events such as focus changes, cell edits, validation, drag and drop, and mouse and
 * key input are passed on as the base class's events, carrying the business object behind each
 * node. Prepare binds the data source and builds the nodes. Delete and edit-finish rebuild the
 * nodes again and then refocus the affected object. The tree's focused node is the shared state:
 * current-object lookup, display data and changed-data writes all read it.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

using FormsFramework.Common.EventArguments;

using FrameworkBase.Business;
using FrameworkBase.Collections;
using FrameworkBase.Exceptions;
using FrameworkBase.Utils;

namespace FormsFramework.Windows.Forms.DMC {
    [ToolboxItem(true)]
    public sealed class BusinessCollectionTree : BusinessCollectionDMCBase {
        /// <summary>
        /// Inner tree that shows the collection. It is created in InitializeComponent, so every
        /// other member relies on the constructor having run.
        /// </summary>
        private BusinessCollectionTree_DevTree _dmcTree;

        public BusinessCollectionTree() {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor so the tree exists before ResourceAssembly
        /// forwards the assembly to it.
        /// </summary>
        public BusinessCollectionTree(string aConfigurationFile, Assembly aResourceAssembly) : this() {
            ConfigurationFile = aConfigurationFile;
            ResourceAssembly = aResourceAssembly;
        }

        #region Event handling
        /// <summary>
        /// Focus given to this user control is passed to the inner tree, so keyboard input reaches
        /// the nodes.
        /// </summary>
        private void BusinessCollectionTreeGotFocus(object aSender, EventArgs aEventArgs) {
            _dmcTree.Focus();
        }

        private void DmcTreeCellValueChanging(object aSender, CellValueChangedEventArgs aEventArgs) {
            OnEventCellValueChanged(_dmcTree.GetBusinessObject(aEventArgs.Node), aEventArgs.Column.Name, aEventArgs.Value);
        }

        /// <summary>
        /// The dragged object comes either from a node dragged inside this tree or from a wrapper
        /// object supplied from elsewhere. If neither is present, or the drop point hits no node,
        /// the drop is rejected.
        /// </summary>
        private void DmcTreeDragDrop(object aSender, DragEventArgs aEventArgs) {
            IBusinessObject sourceBusinessObject = null;

            if (aEventArgs.Data.GetDataPresent(typeof(TreeListNode))) {
                sourceBusinessObject = _dmcTree.GetBusinessObject((TreeListNode)aEventArgs.Data.GetData(typeof(TreeListNode)));
            } else {
                BusinessCollectionTreeDragDragObject dragDragObject = aEventArgs.Data.GetData(typeof(BusinessCollectionTreeDragDragObject)) as BusinessCollectionTreeDragDragObject;

                if (dragDragObject != null) {
                    sourceBusinessObject = dragDragObject.BusinessObjectGet();
                }
            }

            // Drag event coordinates are in screen space, so they are converted to tree client
            // coordinates before the hit test.
            TreeListNode destinationNode = _dmcTree.CalcHitInfo(_dmcTree.PointToClient(new Point(aEventArgs.X, aEventArgs.Y))).Node;

            if ((sourceBusinessObject != null) && (destinationNode != null)) {
                // KeyState bit 4 is the Shift key. With Shift held, the object is dropped onto the
                // hit node's parent instead of onto the node itself.
                OnEventDragDrop(sourceBusinessObject, _dmcTree.GetBusinessObject((aEventArgs.KeyState & 4) != 0 ? destinationNode.ParentNode : destinationNode));
            } else {
                aEventArgs.Effect = DragDropEffects.None;
            }
        }

        private void DmcTreeDragOver(object aSender, DragEventArgs aEventArgs) {
            // Dropping is refused when there is no grid configuration, the configuration disallows
            // drops, or the control is read-only.
            if ((ConfigurationGrid == null) || !ConfigurationGrid.AllowDrop || ReadOnly) {
                aEventArgs.Effect = DragDropEffects.None;
                return;
            }

            // A node dragged inside the tree keeps Move only if the effect is already Move.
            if ((aEventArgs.Data.GetDataPresent(typeof(TreeListNode))) && (aEventArgs.Effect == DragDropEffects.Move)) {
                aEventArgs.Effect = DragDropEffects.Move;
            } else if ((aEventArgs.Data.GetData(typeof(BusinessCollectionTreeDragDragObject)) is BusinessCollectionTreeDragDragObject) && ((aEventArgs.KeyState & 4) == 0)) {
                aEventArgs.Effect = DragDropEffects.Move;
            } else {
                aEventArgs.Effect = DragDropEffects.None;
            }
        }

        private void DmcTreeFocusedNodeChanged(object aSender, FocusedNodeChangedEventArgs aEventArgs) {
            OnEventRowChanged(_dmcTree.GetBusinessObject(aEventArgs.Node), _dmcTree.GetBusinessObject(aEventArgs.OldNode));
        }

        /// <summary>
        /// Warnings are suppressed without any message. Framework exceptions either mark the
        /// failing columns or become joined error text. Any other exception shows only its own
        /// message.
        /// </summary>
        private void DmcTreeInvalidNodeException(object aSender, InvalidNodeExceptionEventArgs aEventArgs) {
            if (aEventArgs.Exception is WarningException) {
                aEventArgs.ExceptionMode = ExceptionMode.NoAction;

                return;
            }

            if (aEventArgs.Exception is ExceptionFramework) {
                // The errors are read from the focused node's object, because validation reported
                // them there.
                IBusinessObject businessObject = _dmcTree.GetBusinessObject(_dmcTree.FocusedNode);

                // Error keys are column names, so each message lands on its own column and no
                // dialog is shown. For example, an entry with key "Name" marks the Name column.
                if (businessObject.HasErrors) {
                    foreach (DictionaryEntry error in businessObject.ErrorMessagesGet()) {
                        _dmcTree.SetColumnError(_dmcTree.Columns[(string)error.Key], (string)error.Value);
                    }

                    aEventArgs.ExceptionMode = ExceptionMode.NoAction;
                } else {
                    StringBuilder builder = new StringBuilder();

                    // Each processed message is followed by the "\n\r" separator, so the error
                    // text also ends with one.
                    foreach (string errorString in SystemUtils.ExceptionProcess((ExceptionFramework)aEventArgs.Exception)) {
                        builder.Append(errorString);
                        builder.Append("\n\r");
                    }

                    aEventArgs.ErrorText = builder.ToString();
                }
            } else {
                aEventArgs.ErrorText = aEventArgs.Exception.Message;

                return;
            }
        }

        private void DmcTreeKeyDown(object aSender, KeyEventArgs aEventArgs) {
            OnKeyDown(aEventArgs);
        }

        private void DmcTreeKeyPress(object aSender, KeyPressEventArgs aEventArgs) {
            OnKeyPress(aEventArgs);
        }

        private void DmcTreeKeyUp(object aSender, KeyEventArgs aEventArgs) {
            OnKeyUp(aEventArgs);
        }

        private void DmcTreeMouseDoubleClick(object aSender, MouseEventArgs aEventArgs) {
            Point hitHelper = new Point(aEventArgs.X, aEventArgs.Y);

            // The event is raised only when exactly one node is selected and the double-click
            // actually hit that node. A double-click on empty space or with a multiple selection
            // is ignored.
            if (_dmcTree.Selection.Count == 1 && _dmcTree.CalcHitInfo(hitHelper).Node == _dmcTree.Selection[0]) {
                EventDoubleClickRaise(new EventArgsBOAfter(_dmcTree.GetBusinessObject(_dmcTree.Selection[0])));
            }
        }

        private void DmcTreeMouseDown(object aSender, MouseEventArgs aEventArgs) {
            TreeListNode hitNode = _dmcTree.CalcHitInfo(new Point(aEventArgs.X, aEventArgs.Y)).Node;

            // A right-click focuses the clicked node first, so the popup menu opened on mouse-up
            // works on that node.
            if ((aEventArgs.Button == MouseButtons.Right) && (hitNode != null)) {
                _dmcTree.FocusedNode = hitNode;
            }
        }

        private void DmcTreeMouseMove(object aSender, MouseEventArgs aEventArgs) {
            // Tooltips are handled only when the grid configuration defines a hint.
            if ((ConfigurationGrid != null) && (ConfigurationGrid.Hint != null)) {
                TreeListNode node = _dmcTree.CalcHitInfo(new Point(aEventArgs.X, aEventArgs.Y)).Node;

                if (node != null) {
                    // A new tooltip is built only when the pointer moves onto a different node, so
                    // moving within one node does not rebuild the text.
                    if ((_dmcTree.ActiveToolTipControlInfo == null) || !(_dmcTree.ActiveToolTipControlInfo.Object.Equals(node))) {
                        _dmcTree.ActiveToolTipControlInfo = new ToolTipControlInfo(node, ToolTipGet(_dmcTree.GetBusinessObject(node)));
                    }
                } else {
                    // Leaving all nodes clears the tooltip.
                    _dmcTree.ActiveToolTipControlInfo = null;
                }
            }
        }

        private void DmcTreeMouseUp(object aSender, MouseEventArgs aEventArgs) {
            Point hitHelper = new Point(aEventArgs.X, aEventArgs.Y);

            // The context menu opens on the right mouse button's release, only when the
            // configuration defines a popup. The point is converted to screen coordinates for
            // display.
            if ((aEventArgs.Button == MouseButtons.Right) && (ConfigurationGrid != null) && (ConfigurationGrid.Popup != null)) {
                Rectangle bounds = this.ClientRectangle;

                if (bounds.Contains(hitHelper)) {
                    PopupMenu menu = new PopupMenu(this.BarManager);

                    menu.AddItems(PopupItemsGet());
                    menu.ShowPopup(this.BarManager, PointToScreen(hitHelper));
                }

            }
        }

        /// <summary>
        /// Errors from a previously validated node are cleared first, so only the current node's
        /// errors remain visible.
        /// </summary>
        private void DmcTreeValidateNode(object aSender, ValidateNodeEventArgs aEventArgs) {
            _dmcTree.ClearColumnErrors();

            IBusinessObject businessObject = _dmcTree.GetBusinessObject(aEventArgs.Node);

            // When row validation fails, the node is kept invalid and each error is attached to
            // its column.
            if (!DmcValidateRow(businessObject, aEventArgs.Node.Id)) {
                aEventArgs.Valid = false;

                foreach (DictionaryEntry error in businessObject.ErrorMessagesGet()) {
                    _dmcTree.SetColumnError(_dmcTree.Columns[(string)error.Key], (string)error.Value);
                }
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Creates the tree, docks it to fill the control, and wires every tree event to the
        /// handlers above.
        /// </summary>
        private void InitializeComponent() {
            _dmcTree = new BusinessCollectionTree_DevTree();
            ((ISupportInitialize)_dmcTree).BeginInit();
            SuspendLayout();
            // 
            // _dmcTree
            // 
            _dmcTree.Dock = DockStyle.Fill;
            _dmcTree.Location = new Point(0, 0);
            _dmcTree.Name = "_dmcTree";
            _dmcTree.OptionsBehavior.UseTabKey = true;
            _dmcTree.OptionsMenu.EnableColumnMenu = false;
            _dmcTree.OptionsMenu.EnableFooterMenu = false;
            _dmcTree.RootValue = int.MinValue;
            _dmcTree.Size = new Size(248, 152);
            _dmcTree.TabIndex = 7;
            _dmcTree.CellValueChanging += DmcTreeCellValueChanging;
            _dmcTree.FocusedNodeChanged += DmcTreeFocusedNodeChanged;
            _dmcTree.InvalidNodeException += DmcTreeInvalidNodeException;
            _dmcTree.ValidateNode += DmcTreeValidateNode;
            _dmcTree.DragDrop += DmcTreeDragDrop;
            _dmcTree.DragOver += DmcTreeDragOver;
            _dmcTree.KeyDown += DmcTreeKeyDown;
            _dmcTree.KeyPress += DmcTreeKeyPress;
            _dmcTree.KeyUp += DmcTreeKeyUp;
            _dmcTree.MouseDoubleClick += DmcTreeMouseDoubleClick;
            _dmcTree.MouseDown += DmcTreeMouseDown;
            _dmcTree.MouseUp += DmcTreeMouseUp;
            _dmcTree.MouseMove += DmcTreeMouseMove;
            // 
            // BusinessCollectionTree
            // 
            Controls.Add(_dmcTree);
            Name = "BusinessCollectionTree";
            Size = new Size(248, 172);
            Controls.SetChildIndex(_dmcTree, 0);
            GotFocus += BusinessCollectionTreeGotFocus;
            ((ISupportInitialize)_dmcTree).EndInit();
            ResumeLayout(false);
        }
        #endregion

        #region Protected methods
        /// <summary>
        /// Writes only entries whose key matches a column name into the focused node. Other keys
        /// are ignored, and nothing happens when no node is focused.
        /// </summary>
        protected override void ChangedDataSet(NameValueCollectionEx aChangedData) {
            if (_dmcTree.FocusedNode == null) {
                return;
            }

            foreach (DictionaryEntry entry in aChangedData) {
                foreach (TreeListColumn column in _dmcTree.Columns) {
                    if (column.Name == (string)entry.Key) {
                        _dmcTree.FocusedNode.SetValue(column.Name, entry.Value);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// With no focused node, an empty collection is returned instead of a lookup.
        /// </summary>
        protected override NameValueCollectionEx DisplayDataGet() {
            if (_dmcTree.FocusedNode == null) {
                return new NameValueCollectionEx(0);
            }

            return DisplayDataGet(_dmcTree.FocusedNode.Id);
        }

        /// <summary>
        /// Collects values only from editable columns. For example, with three columns of which one
        /// is read-only, the result holds two entries. Its capacity is sized to the full column
        /// count.
        /// </summary>
        protected override NameValueCollectionEx DisplayDataGet(int aNodeID) {
            NameValueCollectionEx result = new NameValueCollectionEx(_dmcTree.Columns.Count);
            TreeListNode node = _dmcTree.FindNodeByID(aNodeID);

            foreach (TreeListColumn column in _dmcTree.Columns) {
                if (!column.ReadOnly) {
                    result.Add(column.Name, node.GetValue(column));
                }
            }

            return result;
        }

        protected override IBusinessObject CurrentBusinessObjectGet() {
            return _dmcTree.GetBusinessObject(_dmcTree.FocusedNode);
        }

        /// <summary>
        /// New yields a fresh object from the data source. Clone yields a fresh object initialized
        /// from the current one. Every other command acts on the focused object.
        /// </summary>
        protected override IBusinessObject CurrentBusinessObjectForCommandGet(FixedCommand aCommandType) {
            switch (aCommandType) {
                case FixedCommand.New:
                    return DataSource.New();

                case FixedCommand.Clone:
                    IBusinessObject businessObject = CurrentBusinessObjectGet();
                    IBusinessObject result = DataSource.New();

                    result.Initialize(businessObject);
                    return result;
            }

            return CurrentBusinessObjectGet();
        }

        /// <summary>
        /// Objects that support deferred deletion are marked rather than deleted at once. Either
        /// way, the source is refetched and the tree rebuilt so the node reflects the change.
        /// </summary>
        protected override IBusinessObject OnDeleteCommand() {
            IBusinessObject result = _dmcTree.GetBusinessObject(_dmcTree.FocusedNode);

            if (result is IDeferredDeletableObject) {
                ((IDeferredDeletableObject)result).DeferredDelete();
            } else {
                result.Delete();
            }

            DataSource.Fetch();
            _dmcTree.PrepareDataSource(Actions, EventLookupPrepareDelegate);

            return result;
        }

        /// <summary>
        /// Nodes are rebuilt and the edited object refocused only when something changed. A newly
        /// created object also raises the added event.
        /// </summary>
        protected override void OnEditFinish(IBusinessObject aBusinessObject, bool aChanged, bool aCreated) {
            if (aChanged) {
                _dmcTree.PrepareDataSource(Actions, EventLookupPrepareDelegate);
                BusinessObjectSelect(aBusinessObject);
            }

            if (aCreated) {
                EventObjectAddedRaise(aBusinessObject);
            }
        }

        protected override void Prepare() {
            base.Prepare();

            // Tree options and configuration are reapplied only when the data source type changed.
            // A plain refresh keeps them.
            if (IsDataSourceTypeChanged) {
                _dmcTree.SetOptions(ReadOnly);
                _dmcTree.SetConfiguration(ConfigurationGrid);
            }

            // The focus handler is detached while rebinding, so intermediate focus moves do not
            // raise row changes. It is then called once by hand with a null old node.
            _dmcTree.FocusedNodeChanged -= DmcTreeFocusedNodeChanged;
            _dmcTree.SetDataSource(DataSource);
            _dmcTree.PrepareDataSource(Actions, EventLookupPrepareDelegate);
            _dmcTree.FocusedNodeChanged += DmcTreeFocusedNodeChanged;
            DmcTreeFocusedNodeChanged(_dmcTree, new FocusedNodeChangedEventArgs(null, _dmcTree.FocusedNode));
        }

        protected override void ReadOnlyChanged(bool aReadOnly) {
            base.ReadOnlyChanged(aReadOnly);
            _dmcTree.SetOptions(aReadOnly);
        }
        #endregion

        #region Protected properties
        protected override INavigatableControl NavigatableControl {
            get { return _dmcTree; }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// A null object resets the keyboard selection instead of focusing a node.
        /// </summary>
        public void BusinessObjectSelect(IBusinessObject aBusinessObject) {
            if (aBusinessObject != null) {
                BusinessObjectSelect(aBusinessObject.ID);
            } else {
                BusinessObjectSelect((int?)null);
            }
        }

        public void BusinessObjectSelect(int? aBusinessObjectID) {
            if (aBusinessObjectID != null) {
                _dmcTree.FocusedNode = _dmcTree.FindNodeByKeyID(aBusinessObjectID);
            } else {
                _dmcTree.ResetKeyboardSelection();
            }
        }
        #endregion

        #region Public properties
        [DefaultValue(null)]
        public ImageList ImageList {
            get { return (ImageList)_dmcTree.SelectImageList; }
            set { _dmcTree.SelectImageList = value; }
        }

        /// <summary>
        /// The assembly is handed to the tree before the base stores it.
        /// </summary>
        public override Assembly ResourceAssembly {
            get { return base.ResourceAssembly; }
            set {
                Assembly assembly = value;

                _dmcTree.SetResourceAssembly(value);
                base.ResourceAssembly = assembly;
            }
        }
        #endregion

        #region Public events
        /// <summary>
        /// Subscriptions are forwarded straight to the inner tree's event.
        /// </summary>
        public event CompareNodeValuesEventHandler CompareNodeValues {
            add { _dmcTree.CompareNodeValues += value; }
            remove { _dmcTree.CompareNodeValues -= value; }
        }
        #endregion
    }
}
