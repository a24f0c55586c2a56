/*
 * Shows a DevExpress tree in which each node carries a check state, drawn as a 13x13 state image
 * and stored in a Checked column. The constructor loads the images, sets the root value, applies
 * view options and builds the Caption, ID and Checked columns; the check logic and TreeBC both
 * find cells through those names. A left click on a state image runs ProcessCheck, which flips the
 * node, pushes the new value down to every descendant and then recomputes its ancestors, all
 * inside one BeginUpdate/EndUpdate pair. RaiseGetStateImage then picks each node's image from its
 * Checked value.
 */
using System.Collections.Generic;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;
using System.Drawing;
using DevExpress.XtraEditors.Repository;
using System.Windows.Forms;

namespace FormsFramework.Windows.Forms.TreeListControl {
    public class AdvancedTreeList : TreeList {

        #region Constructor

        public AdvancedTreeList() {
            this.StateImageList = AdvancedImageCollection.ImageCollectionGet(typeof(AdvancedTreeList), "AdvancedTreeListStates.png", new Size(13, 13));
            this.RootValue = @"root";
            this.InitOptions();
            this.InitColumns();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Recursively writes aChecked into every descendant's Checked cell, depth first.
        /// </summary>
        private void CheckNodeAndChildren(TreeListNode aNode, bool aChecked) {
            // Expanding and collapsing an unexpanded node makes the tree create its child nodes,
            // so the loop below finds them; layout is suspended so the brief expansion is not laid
            // out.
            if (!aNode.Expanded) {
                try {
                    this.SuspendLayout();
                    aNode.Expanded = true;
                    aNode.Expanded = false;
                } finally {
                    this.ResumeLayout();
                }
            }
            for (int i = 0; i < aNode.Nodes.Count; i++) {
                aNode.Nodes[i][@"Checked"] = aChecked;
                this.CheckNodeAndChildren(aNode.Nodes[i], aChecked);
            }
        }
        private void InitColumns() {
            this.Columns.Clear();
            TreeListColumn CaptionColumn = new TreeListColumn();
            // Name, caption and field name share one string because TreeBC matches columns by
            // caption, while the check code reads cells by field name.
            CaptionColumn.Name = CaptionColumn.Caption = CaptionColumn.FieldName = @"Caption";
            // Only Caption is given a visible index; the other two columns just hold data.
            CaptionColumn.VisibleIndex = 0;
            CaptionColumn.ColumnEdit = new RepositoryItemTextEdit();
            TreeListColumn IDColumn = new TreeListColumn();
            IDColumn.Name = IDColumn.Caption = IDColumn.FieldName = @"ID";
            TreeListColumn CheckedColumn = new TreeListColumn();
            CheckedColumn.Name = CheckedColumn.Caption = CheckedColumn.FieldName = @"Checked";
            this.Columns.AddRange(new TreeListColumn[] {
                CaptionColumn,
                IDColumn,
                CheckedColumn
            });
        }
        private void InitOptions() {
            this.OptionsBehavior.AllowIncrementalSearch = true;
            this.OptionsBehavior.Editable = false;
            this.OptionsView.ShowColumns = false;
            this.OptionsView.ShowFocusedFrame = false;
            this.OptionsView.ShowHorzLines = false;
            this.OptionsView.ShowIndicator = false;
            this.OptionsView.ShowVertLines = false;
            this.OptionsSelection.EnableAppearanceFocusedCell = false;
        }
        private void ProcessCheck(TreeListNode aNode) {
            try {
                this.BeginUpdate();
                // The Checked cell must hold a bool, or these casts throw.
                aNode[@"Checked"] = !(bool)aNode[@"Checked"];
                // Children follow the node first, so that the parent pass below sees the siblings'
                // final values.
                this.CheckNodeAndChildren(aNode, (bool)aNode[@"Checked"]);
                this.ProcessCheckParent(aNode, (bool)aNode[@"Checked"]);
            } finally {
                this.EndUpdate();
            }
        }
        private void ProcessCheckedColumn(TreeListNode aNode) {
            // Moves focus to the clicked node's Checked cell.
            this.FocusedColumn = this.Columns[@"Checked"];
            this.FocusedNode = aNode;
        }
        /// <summary>
        /// Recomputes ancestors after aNode changed, walking up until a parent's value is settled
        /// or the root is passed.
        /// </summary>
        private void ProcessCheckParent(TreeListNode aNode, bool aChecked) {
            TreeListNode parent = aNode.ParentNode;
            if (parent == null) {
                return;
            }
            // Unchecking clears every ancestor, since none can have all its children checked any
            // longer.
            if (!aChecked) {
                parent[@"Checked"] = false;
                this.ProcessCheckParent(parent, aChecked);
                return;
            }
            // Checking marks the parent only if all its children are checked: with children A
            // checked and B just checked, the parent becomes true and the walk moves up; if A were
            // unchecked, the parent is set false and the walk stops.
            for (int i = 0; i < parent.Nodes.Count; i++) {
                if (!(bool)parent.Nodes[i][@"Checked"]) {
                    parent[@"Checked"] = false;
                    return;
                }
            }
            parent[@"Checked"] = true;
            this.ProcessCheckParent(parent, aChecked);
        }

        #endregion

        #region Events

        protected override void OnMouseDown(MouseEventArgs aEventArgs) {
            base.OnMouseDown(aEventArgs);
            if (aEventArgs.Button == MouseButtons.Left) {
                TreeListHitInfo TreeListHitInfo = this.CalcHitInfo(new Point(aEventArgs.X, aEventArgs.Y));
                // A left click on the state image toggles the node and focuses its Checked cell.
                if (TreeListHitInfo.HitInfoType == HitInfoType.StateImage) {
                    this.ProcessCheck(TreeListHitInfo.Node);
                    this.ProcessCheckedColumn(TreeListHitInfo.Node);
                }
            }
        }
        protected override void RaiseGetStateImage(TreeListNode aNode, ref int aNodeImageIndex) {
            base.RaiseGetStateImage(aNode, ref aNodeImageIndex);
            // Index 1 shows a checked node and index 2 an unchecked one, overriding whatever the
            // base call chose; a non-bool Checked value throws here.
            aNodeImageIndex = (bool)aNode.GetValue(@"Checked") ? 1 : 2;
        }

        #endregion

    }
}
