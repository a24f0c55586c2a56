/*
 * Shows a metadata tree inside the drop-down of a DevExpress popup editor and uses the object
 * picked there as the control's value. The constructor builds the tree in its own popup container.
 * DataInit binds the tree and handles focus changes: focusing a node with a non-folder tag stores
 * that object, shows its caption and closes the popup. Setting SelectedItem works the other way
 * round, selecting the matching node in the tree.
 */
using System;
using OlapFramework.Olap.Metadata;
using OlapFormsFramework.Windows.Forms.Editors;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;

namespace OlapFormsFramework.Windows.Forms
{
    public class OlapComboBox : PopupContainerEdit
    {
        private OlapTree mOlapTree;
        private OlapMetadataObjectBase mSelectedItem;

        public OlapComboBox()
        {
            // The text part is hidden, so a value can only be chosen from the tree.
            Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;

            CreateMetadataTree();
        }

        private void CreateMetadataTree()
        {
            mOlapTree = new OlapTree();
            mOlapTree.Dock = System.Windows.Forms.DockStyle.Fill;
            mOlapTree.CanDrag = false;
            mOlapTree.FocusedNode = null;
            Properties.PopupControl = new DevExpress.XtraEditors.PopupContainerControl();
            Properties.PopupControl.Visible = true;
            Properties.PopupControl.Controls.Add(mOlapTree);
        }

        protected override void OnSizeChanged(EventArgs aEventArgs)
        {
            base.OnSizeChanged(aEventArgs);
            if (Properties.PopupControl != null)
                Properties.PopupControl.Width = Width - 4;
        }

        public void DataInit(OlapMetadataCollectionBase aItems)
        {
            mOlapTree.DataSource = aItems;
            mOlapTree.DataBind();
            // Each DataInit call adds one more handler. Nodes without a tag or with a folder tag
            // are ignored, so only metadata objects can be chosen.
            mOlapTree.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler((x, y) =>
            {
                if (y.Node == null || y.Node.Tag == null || (y.Node.Tag is OlapTreeFolderObjectBase))
                    return;
                mSelectedItem = (OlapMetadataObjectBase)y.Node.Tag;
                Text = mSelectedItem.Caption;
                ClosePopup();
                Invalidate();
            });
        }

        [System.ComponentModel.Browsable(false)]
        public OlapMetadataObjectBase SelectedItem
        {
            get { return mSelectedItem; }
            set
            {
                mSelectedItem = value;
                mOlapTree.SelectNode(mSelectedItem, true);
                // The value must be non-null, because its Caption is read here.
                Text = mSelectedItem.Caption;
            }
        }
        
        public bool ShowRoot
        {
            get { return mOlapTree.OptionsView.ShowRoot; }
            set { mOlapTree.OptionsView.ShowRoot = value; }
        }
    }
}
