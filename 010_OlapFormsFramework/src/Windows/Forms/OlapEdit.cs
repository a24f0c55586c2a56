/*
 * Provides a drop-down picker whose popup holds an OlapTree and an ActionPanel, whose OK and Close
 * commands are handled here; the box shows only the chosen item's text. DataInit fills the tree
 * and sets the mode and level limit. Focusing a node records a candidate in FCurrentItem and
 * enables or disables OK. OK or a double-click commits that candidate to FSelectedItem through
 * SelectNode, while Close leaves the selection untouched.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using OlapFramework.Olap.Metadata;
using OlapFormsFramework.Windows.Forms;
using OlapFormsFramework.Windows.Forms.Editors;
using FormsFramework.Windows.Forms.DMC;
using System.Windows.Forms;
using DevExpress.XtraTreeList;

namespace OlapFormsFramework.Windows.Forms
{
    /// <summary>
    /// oemHierarchies changes how UpdateText builds the text, oemMeasures picks the measures tree
    /// type, and oemMemberSelector adds the level check on focus change.
    /// </summary>
    public enum OlapEditMode
    {
        oemDefault,
        oemHierarchies,
        oemMeasures,
        oemMemberSelector
    }

    public class OlapEdit : PopupContainerEdit
    {
        private ActionPanel _apButtons;
        /// <summary>
        /// Only DataInit sets this; the two-argument overload passes -1.
        /// </summary>
        private int FMemberLevel = 0;
        private OlapEditMode FEditMode = OlapEditMode.oemDefault;
        private OlapMetadataObjectBase FCurrentItem = null;
        private OlapTree _treeSelect;
        private OlapMetadataObjectBase FSelectedItem = null;

        public OlapEdit()
        {
            Properties.TextEditStyle = TextEditStyles.HideTextEditor;
            // A Delete-kind button clears the selection through the SelectedItem setter, which
            // also resets the candidate and the text.
            ButtonClick += new ButtonPressedEventHandler(delegate(object sender, ButtonPressedEventArgs e)
            {
                if (e.Button.Kind == ButtonPredefines.Delete)
                    SelectedItem = null;
            });

            // OnSizeChanged and DataInit use the popup and tree created here.
            BuildComponentSelf();
        }
        /// <summary>
        /// Sets Text to null when nothing is selected. In hierarchy mode the item is cast to
        /// OlapHierarchyObjectBase, which throws for other types. A parent dimension with a
        /// different caption is prefixed, so hierarchy Calendar under dimension Date shows
        /// Date/Calendar, while hierarchy Date under Date shows just Date.
        /// </summary>
        private void UpdateText()
        {
            string result = null;
            if (FSelectedItem != null)
            {
                result = FSelectedItem.Caption;
                if (FEditMode == OlapEditMode.oemHierarchies)
                {
                    OlapHierarchyObjectBase _hierarchy = (OlapHierarchyObjectBase)FSelectedItem;
                    OlapDimensionObjectBase dimension = _hierarchy.ParentObject as OlapDimensionObjectBase;
                    if (dimension != null && !_hierarchy.Caption.Equals(dimension.Caption))
                        result = dimension.Caption + "/" + _hierarchy.Caption;
                    else
                        result = _hierarchy.Caption;
                }
            }
            Text = result;
        }
        /// <summary>
        /// OK is enabled only for a node whose tag is neither null, a folder nor a dimension. In
        /// member-selector mode the tag must also be a member, or the cast throws, and its level
        /// number must be below the configured limit; a negative limit sets no limit.
        /// </summary>
        private void _treeSelect_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            bool CurentObjFlag = true;
            if (e.Node == null || e.Node.Tag == null ||
                e.Node.Tag is OlapTreeFolderObjectBase || e.Node.Tag is OlapDimensionObjectBase)
                CurentObjFlag = false;
            else if (FEditMode == OlapEditMode.oemMemberSelector)
            {
                OlapMemberObjectBase member = (OlapMemberObjectBase)e.Node.Tag;
                // Example: with a limit of 2, a level 1 member enables OK and a level 2 member
                // disables it.
                if (FMemberLevel >= 0 && member.LevelNumber >= FMemberLevel)
                    CurentObjFlag = false;
            }
            // A rejected node leaves the earlier candidate in FCurrentItem instead of clearing it.
            if (CurentObjFlag)
                FCurrentItem = (OlapMetadataObjectBase)e.Node.Tag;
            _apButtons.Actions.Enable(FormsFramework.FixedCommand.OK, CurentObjFlag);
        }
        private void _treeSelect_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Gated on the OK state, so a double-click follows the same rule as the OK button.
            if (_apButtons.Actions.IsAllowed(FormsFramework.FixedCommand.OK))
                SelectNode();
        }
        private void OlapEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            if (e.Button.Kind == ButtonPredefines.Delete)
                SelectedItem = null;
        }

        private void BuildComponentSelf()
        {
            _apButtons = new ActionPanel();
            _apButtons.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _apButtons.Border = new Rectangle(8, 0, 0, 0);
            _apButtons.ConfigurationFile = "Windows.Forms.Config.OlapEdit.xml";
            _apButtons.Dock = DockStyle.Bottom;
            _apButtons.Name = "_apButtons";
            _apButtons.ResourceAssembly = GetType().Assembly;
            // OK commits the candidate, Close shuts the popup without changing the selection, and
            // other commands are ignored; null is returned in every case.
            _apButtons.EventButtonClick += new FormsFramework.EventHandlerCustomButtonClick(delegate(FormsFramework.Common.EventArguments.EventArgsCustomButtonClick e)
            {
                if (e.CommandKey.Equals(FormsFramework.FixedCommand.OK))
                    SelectNode();
                else
                    if (e.CommandKey.Equals(FormsFramework.FixedCommand.Close))
                        ClosePopup();
                return null;
            });

            _treeSelect = new OlapTree();
            _treeSelect.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _treeSelect.CanDrag = false;
            _treeSelect.FocusedNode = null;
            _treeSelect.FocusedNodeChanged += new FocusedNodeChangedEventHandler(_treeSelect_FocusedNodeChanged);
            _treeSelect.MouseDoubleClick += new MouseEventHandler(_treeSelect_MouseDoubleClick);
            _treeSelect.Size = new Size(300, 267);
            
            //base init
            Properties.PopupControl = new PopupContainerControl();
            // Keeps the popup at least the edit's width minus 4 and 150 high; an edit 200 wide
            // gives 196 by 150, and OnSizeChanged recomputes it on each resize.
            Properties.PopupControl.MinimumSize = new Size(Width - 4, 150);
            Properties.PopupControl.Width = 300;
            Properties.PopupControl.Height = 300;
            Properties.PopupControl.Controls.Add(_treeSelect);
            Properties.PopupControl.Controls.Add(_apButtons);
            Properties.ShowPopupCloseButton = false;
            Properties.UsePopupControlMinSize = true;

            _apButtons.DataBind();
            
        }

        /// <summary>
        /// Commits whatever FCurrentItem holds; if no node has been accepted since, that is the
        /// last value given to SelectedItem, possibly null.
        /// </summary>
        private void SelectNode()
        {
            FSelectedItem = FCurrentItem;
            UpdateText();
            ClosePopup();
            Invalidate();
        }

        protected override void OnSizeChanged(EventArgs aEventArgs)
        {
            base.OnSizeChanged(aEventArgs);
            Properties.PopupControl.MinimumSize = new Size(Width - 4, 150);
        }

        /// <summary>
        /// Passes -1 as the level limit, so member-selector mode accepts members of any level.
        /// </summary>
        public void DataInit(OlapMetadataCollectionBase aItems, OlapEditMode aMode)
        {
            this.DataInit(aItems, aMode, -1);
        }
        public void DataInit(OlapMetadataCollectionBase aItems, OlapEditMode aMode, int aMaxLevelNumber)
        {
            this.FEditMode = aMode;
            this.FMemberLevel = aMaxLevelNumber;
            // Only measure mode gets the measures tree type; the other three modes use the default
            // type.
            _treeSelect.TreeType = aMode == OlapEditMode.oemMeasures ? OlapTreeType.ottMeasures : OlapTreeType.ottDefault;
            _treeSelect.DataSource = aItems;
            _treeSelect.DataBind();
            // Clears through the setter, so the candidate and the text from an earlier data set
            // don't survive.
            SelectedItem = null;
        }

        [Browsable(false)]
        public OlapMetadataObjectBase SelectedItem
        {
            get { return FSelectedItem; }
            // Also makes the value the candidate, so OK without moving focus keeps it. It then
            // asks the tree to select its node and refreshes the text, which throws in hierarchy
            // mode for a non-hierarchy value.
            set
            {
                FSelectedItem = value;
                FCurrentItem = value;
                _treeSelect.SelectNode(FSelectedItem, true);
                UpdateText();
            }
        }

        public bool ShowRoot
        {
            get { return _treeSelect.OptionsView.ShowRoot; }
            set { _treeSelect.OptionsView.ShowRoot = value; }
        }
    }
}
