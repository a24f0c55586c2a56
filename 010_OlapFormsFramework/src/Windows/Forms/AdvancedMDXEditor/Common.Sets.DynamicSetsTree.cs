/*
 * Shows a DynamicSets model as a read-only DevExpress tree and lets the user drag single sets out
 * of it. DataBind clears the nodes and rebuilds them from DataSource.Sets, with DataBindFolder and
 * appendChildren calling each other, and stores each DynamicSet in its node's Tag. Later steps
 * read the item back through that Tag: tooltips and SelectedGet use a set's Value, and OnMouseDown
 * records a drag object for a pressed set that a following left-button OnMouseMove hands to
 * DoDragDrop. DataSource must be assigned before DataBind is called.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using FormsFramework.Utils;
using OlapFormsFramework.Common;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using FormsFramework.Windows.Forms;
using FrameworkBase.Log;

namespace OlapFormsFramework.Windows.Forms.AdvancedMDXEditor
{
    public class DynamicSetsTree : TreeList, IToolTipControlClient, IMDXTree
    {
        /// <summary>
        /// Row and empty-area colours for the enabled and disabled states; setColors picks one pair
        /// from these each time Enabled changes.
        /// </summary>
        private static readonly Color _disabledForeColor = Color.FromArgb(128, 128, 128);
        private static readonly Color _forecolor = Color.FromArgb(0, 0, 0);
        private static readonly Color _disabledBackcolor = Color.FromArgb(224, 224, 224);
        private static readonly Color _backcolor = Color.FromArgb(236, 230, 242);

        private bool _canDrag = true;
        private DynamicSets _datasource;
        /// <summary>
        /// Set by OnMouseDown when a set node is pressed and read by OnMouseMove to start the drag;
        /// null means no drag is pending.
        /// </summary>
        private MDXItemDragDropObject _dragObject;
        /// <summary>
        /// Shared by every instance: it is the node image list and also supplies the drag cursor
        /// image, indexed by each item's ImageIndex.
        /// </summary>
        private static readonly ImageCollection _images;
        private bool _rootAlwaysExpanded;

        static DynamicSetsTree()
        {
            _images = AdvancedImageCollection.ImageCollectionGet(typeof(DynamicSetsTree), "OlapTree.png", new Size(16, 16)); 
        }

        public DynamicSetsTree()
        {
            setAppearence();
            // Runs after setAppearence, so the row and empty colours set there are replaced by the
            // enabled or disabled pair.
            setColors();
            RootValue = -1;
            SelectImageList = _images;
            GiveFeedback += DragCursorHelper.SetCursorFeedback;
        }

        ToolTipControlInfo IToolTipControlClient.GetObjectInfo(Point aPoint)
        {
            lock (this)
            {
                // Only nodes whose Tag is a DynamicSet get a tooltip; empty space or any other Tag
                // returns null, so no tooltip is shown.
                TreeListNode aNode = Handler.GetHitTest(aPoint).Node;
                if (aNode != null)
                {
                    var o = aNode.Tag as DynamicSet;
                    if (o != null)
                    {
                        // The DynamicSet is the tooltip's identity object and its Value is the
                        // text shown.
                        return new ToolTipControlInfo(o, o.Value);
                    }
                }
                return null;
            }
        }

        bool IToolTipControlClient.ShowToolTips
	    {
            get { return true;}
	    }

        /// <summary>
        /// reference to <see cref="TreeList.CalcHitInfo(System.Drawing.Point)"/>
        /// </summary>
        /// <param name="aPoint">The location at which to calculate
        /// information about the current mouse location.</param>
        /// <returns>A <see cref="TreeListHitInfo"/> object that holds information about the specified location.</returns>
        TreeListHitInfo IMDXTree.CalcHitInfo(Point aPoint)
        {
            return base.CalcHitInfo(aPoint);
        }

        private void setColors()
        {
            if (Enabled)
            {
                Appearance.Empty.BackColor = Appearance.Row.BackColor = _backcolor;
                Appearance.Empty.ForeColor = Appearance.Row.ForeColor = _forecolor;
            }
            else
            {
                Appearance.Empty.BackColor = Appearance.Row.BackColor = _disabledBackcolor;
                Appearance.Empty.ForeColor = Appearance.Row.ForeColor = _disabledForeColor;
            }
        }

        /// <summary>
        /// Rebuilt on every DataBind. Column 0 shows Caption; the ID column has no VisibleIndex set
        /// here and holds each item's Name, matching the two values appendChildren passes to
        /// AppendNode in column order.
        /// </summary>
        private void setColumns()
        {
            // create columns
            Columns.Clear();
            var aColCaption = new TreeListColumn();
            aColCaption.Name = "Caption";
            aColCaption.Caption = "Caption";
            aColCaption.FieldName = "Caption";
            aColCaption.VisibleIndex = 0;
            aColCaption.ColumnEdit = new RepositoryItemTextEdit();
            var aColID = new TreeListColumn();
            aColID.Name = "ID";
            aColID.Caption = "ID";
            aColID.FieldName = "ID";
            Columns.AddRange(new[] { aColCaption, aColID });
        }

        /// <summary>
        /// Applies the fixed look and behaviour between BeginInit and EndInit so the control takes
        /// the settings as one batch: nodes are not editable, headers, grid lines, indicator and
        /// focus frame are off, and typing searches incrementally.
        /// </summary>
        private void setAppearence()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // set color
            Appearance.Empty.BackColor = Color.FromArgb(230, 236, 242);
            Appearance.Empty.ForeColor = Color.FromArgb(0, 0, 0);
            Appearance.Empty.Options.UseBackColor = true;
            Appearance.Empty.Options.UseForeColor = true;
            Appearance.Row.BackColor = Color.FromArgb(230, 236, 242);
            Appearance.Row.ForeColor = Color.FromArgb(0, 0, 0);
            Appearance.Row.Options.UseBackColor = true;
            Appearance.Row.Options.UseForeColor = true;
            OptionsBehavior.AllowIncrementalSearch = true;
            OptionsBehavior.Editable = false;
            OptionsView.ShowColumns = false;
            OptionsView.ShowFocusedFrame = false;
            OptionsView.ShowHorzLines = false;
            OptionsView.ShowIndicator = false;
            OptionsView.ShowVertLines = false;
            OptionsSelection.EnableAppearanceFocusedCell = false;
            TreeLineStyle = LineStyle.Percent50;
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }

        /// <summary>
        /// Adds one node under x, or at top level when x is null; items that are not DynamicSet are
        /// skipped. The same ImageIndex serves as normal and selected image. For an item with
        /// children it calls DataBindFolder, which calls back here, so the whole subtree is built
        /// at once rather than when a node is expanded.
        /// </summary>
        private void appendChildren(TreeListNode x, object y)
        {
            var aChild = y as DynamicSet;
            if (aChild != null)
            {
                var aNode = AppendNode(new object[] { aChild.Caption, aChild.Name }, x, aChild.ImageIndex, aChild.ImageIndex, 0);
                aNode.HasChildren = aChild.HasChildren;
                aNode.Tag = y;
                if (aChild.HasChildren)
                {
                    DataBindFolder(aNode, aChild.Children);
                }
            }
        }

        private void DataBindFolder(TreeListNode x, IList y)
        {
            foreach (object o in y)
            {
                appendChildren(x, o);
            }
        }

        /// <summary>
        /// Base handling runs first. Then Return toggles the focused node, Left collapses it or, if
        /// already collapsed, moves focus to its parent, and Right expands it or, if already
        /// expanded, moves focus to its first child. With no focused node nothing extra happens.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs aEventArgs)
        {
            base.OnKeyDown(aEventArgs);
            if (FocusedNode == null)
            {
                return;
            }
            switch (aEventArgs.KeyData)
            {
                case Keys.Return:
                    FocusedNode.Expanded = !FocusedNode.Expanded;
                    break;
                case Keys.Left:
                    if (FocusedNode.Expanded)
                    {
                        FocusedNode.Expanded = false;
                    }
                    else if (FocusedNode.ParentNode != null)
                    {
                        FocusedNode = FocusedNode.ParentNode;
                    }
                    break;
                case Keys.Right:
                    if (FocusedNode.Expanded)
                    {
                        FocusedNode = FocusedNode.FirstNode;
                    }
                    else
                    {
                        FocusedNode.Expanded = true;
                    }
                    break;
                case Keys.Up:
                    break;
            }
        }

        protected override void OnMouseDown(MouseEventArgs aEventArgs)
        {
            base.OnMouseDown(aEventArgs);
            if (CanDrag)
            {
                // Cleared on every press so an object from an earlier press cannot start a drag.
                _dragObject = null;
                TreeListNode aNode = Handler.GetHitTest(new Point(aEventArgs.X, aEventArgs.Y)).Node;
                if (aNode != null && aNode.Tag is DynamicSet)
                {
                    var o = (DynamicSet)aNode.Tag;
                    // Only dstSet items are draggable; a press on a folder leaves _dragObject null
                    // and sets no drag cursor.
                    _dragObject = o.Type == DynamicSetType.dstSet ? 
                        new MDXItemDragDropObject(o) : null;
                }
                if (_dragObject != null)
                {
                    // The drag cursor shows the set's caption and its image from the shared
                    // collection.
                    DragCursorHelper.SetDragCursor(_dragObject.Item.Caption, _images.Images[_dragObject.Item.ImageIndex]);
                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs aEventArgs)
        {
            const string msig = "DynamicSetsTree.OnMouseMove()";
            Tracer.Write(TraceLevel.Verbose, msig, TraceComment.Enter);
            Tracer.Write(TraceLevel.Verbose, msig, "Calling TreeList.OnMouseMove()");
            base.OnMouseMove(aEventArgs);
            Tracer.Write(TraceLevel.Verbose, msig, "Checking _dragObject");
            if (_dragObject == null)
            {
                Tracer.Write(TraceLevel.Verbose, msig, TraceComment.Exit);
                return;
            }
            Tracer.Write(TraceLevel.Verbose, msig, "Checking aEventArgs.Button");
            // A move with any button state other than left alone cancels the pending drag; a new
            // press must record another one.
            if (aEventArgs.Button != MouseButtons.Left)
            { 
                Tracer.Write(TraceLevel.Verbose, msig, "Nulling _dragObject");
                _dragObject = null;
            }
            else
            {
                Tracer.Write(TraceLevel.Verbose, msig, "Calling Control.DoDragDrop()");
                // DoDragDrop returns only when the drag finishes. If the drag object then carries
                // an Exception, it is wrapped in ExceptionFramework and rethrown here, on the
                // source control's side.
                DoDragDrop(_dragObject, DragDropEffects.Move);
                Tracer.Write(TraceLevel.Verbose, msig, "Checking _dragObject.Exception");
                if (_dragObject != null && _dragObject.Exception != null)
                {
                    Tracer.Write(TraceLevel.Verbose, msig, "Wrapping and Rethrowing _dragObject.Exception");
                    throw new FrameworkBase.Exceptions.ExceptionFramework("An exception occured while performing DoDragDrop().", _dragObject.Exception);
                }
            }
            Tracer.Write(TraceLevel.Verbose, msig, TraceComment.Exit);
        }

        /// <summary>
        /// Throws if DataSource is null, since Sets is read without a check. BeginUpdate and
        /// EndUpdate hold repainting until the rebuild ends. With RootAlwaysExpanded only top-level
        /// nodes are expanded; deeper folders stay collapsed.
        /// </summary>
        public void DataBind()
        {
            BeginUpdate();
            Nodes.Clear();
            setColumns();
            DataBindFolder(null, DataSource.Sets);
            if (RootAlwaysExpanded)
            {
                foreach (TreeListNode aNode in Nodes)
                {
                    aNode.Expanded = true;
                }
            }
            EndUpdate();
        }

        /// <summary>
        /// Returns the focused set's Value, or an empty string when nothing is focused or the
        /// focused item is a folder, so callers cannot tell those two cases apart.
        /// </summary>
        public string SelectedGet()
        {
            if (FocusedNode != null)
            {
                var aDynamicSet = FocusedNode.Tag as DynamicSet;
                if (aDynamicSet != null && aDynamicSet.Type == DynamicSetType.dstSet)
                {
                    return aDynamicSet.Value;
                }
            }
            return string.Empty;
        }

        [System.ComponentModel.DefaultValue(true)]
        public bool CanDrag
        {
            get
            {
                return _canDrag;
            }
            set
            {
                _canDrag = value;
            }
        }

        [System.ComponentModel.DefaultValue(null)]
        [System.ComponentModel.Browsable(false)]
        public DynamicSets DataSource
        {
            get
            {
                return _datasource;
            }
            set
            {
                _datasource = value;
            }
        }

        /// <summary>
        /// Wraps base.Enabled so that each change also swaps the row and empty-area colours through
        /// setColors.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
                setColors();
            }
        }

        [System.ComponentModel.DefaultValue(false)]
        public bool RootAlwaysExpanded
        {
            get
            {
                return _rootAlwaysExpanded;
            }
            set
            {
                // Turning the flag on expands the current top-level nodes at once; turning it off
                // collapses nothing. DataBind applies the flag again after every rebuild.
                if (_rootAlwaysExpanded != value)
                {
                    _rootAlwaysExpanded = value;
                    if (_rootAlwaysExpanded)
                    {
                        foreach (TreeListNode aNode in Nodes)
                        {
                            aNode.Expanded = true;
                        }
                    }
                }
            }
        }
    }
}
