/*
 * Provides a drop-down editor for picking an OLAP measure. Its popup hosts a measures tree, and
 * focusing a measure node copies that measure's ID, format, value type and caption into the
 * editor. The constructor builds the buttons and popup. DataInit must bind a measure collection
 * before MeasureID is set, because the setter looks measures up in that collection.
 */
using System;
using System.Windows;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using OlapFramework.Olap.Metadata;
using System.ComponentModel;
using DevExpress.XtraTreeList;

namespace OlapFormsFramework.Windows.Forms.Editors
{
    public class MeasureEdit : PopupContainerEdit
    {
        public MeasureEdit()
        {
            InitButtons();
            InitPopupControl();
        }

        /// <summary>
        /// Removes the default buttons and hides the text box, so the editor shows only the chosen
        /// caption, a drop-down button and a close button.
        /// </summary>
        private void InitButtons()
        {
            Properties.Buttons.Clear();
            Properties.TextEditStyle = TextEditStyles.HideTextEditor;
            Properties.Buttons.Add(new EditorButton("Combo", ButtonPredefines.Combo));

            var button = new EditorButton("Close", ButtonPredefines.Close) { Visible = true };
            Properties.Buttons.Add(button);
        }

        private void InitPopupControl()
        {
            this.__olapTree = new OlapTree();
            this.__olapTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.__olapTree.TreeType = OlapTreeType.ottMeasures;
            __olapTree.CanDrag = false;

            __olapTree.FocusedNode = null;
            Properties.PopupControl = new DevExpress.XtraEditors.PopupContainerControl();
            Properties.PopupControl.Visible = true;
            Properties.PopupControl.Controls.Add(__olapTree);
        }

        protected override void OnSizeChanged(EventArgs aEventArgs)
        {
            base.OnSizeChanged(aEventArgs);
            if (this.Properties.PopupControl != null)
            {
                // Keeps the popup a little narrower than the editor. For example, a 200-pixel-wide
                // editor gets a 196-pixel popup.
                this.Properties.PopupControl.Width = this.Width - 4;
            }
        }

        public void DataInit(OlapMeasureCollectionBase aMeasures)
        {
            var tree = this.__olapTree;
            var dataSource = this.__measures = aMeasures;
            tree.DataSource = dataSource;
            this.__olapTree.DataBind();

            this.__olapTree.FocusedNodeChanged +=
                (x, y) =>
                {
                    // Folder nodes and untagged nodes are ignored, so focusing a folder leaves the
                    // current measure and text unchanged and keeps the popup open.
                    if (y.Node == null || y.Node.Tag == null || y.Node.Tag is OlapTreeFolderObjectBase)
                        return;
                  
                    var tag = (OlapMeasureObjectBase)y.Node.Tag;
                    __mesureId = tag.ID;
                    __measureFormat = tag.MeasureFormat;
                    __measureValueType = tag.MeasureValueType;
                    Text = tag.Caption;
                    ClosePopup();
                    Invalidate();
                };
        }

        private OlapTree __olapTree;

        private OlapMeasureFormat __measureFormat;
        [Browsable(false)]
        public OlapMeasureFormat MeasureFormat
        {
            get { return __measureFormat; }
        }

        private string __mesureId;
        [Browsable(false)]
        public string MeasureID
        {
            get { return __mesureId; }
            set
            {
                __mesureId = value;
                // A null or empty ID falls back to the first measure in the collection; otherwise
                // the measure is looked up by the given ID.
                var measure = (OlapMeasureObjectBase)(string.IsNullOrEmpty(value) ? __measures[0] : __measures[__mesureId]);
                __olapTree.SelectNode(measure);
                
                // The field is reassigned from the found measure, so the stored ID comes from the
                // collection rather than from the value passed in.
                __mesureId = measure.ID;
                __measureFormat = measure.MeasureFormat;
                __measureValueType = measure.MeasureValueType;
                this.Text = measure.Caption;
            }
        }

        private OlapMeasureValueType __measureValueType;
        [Browsable(false)]
        public OlapMeasureValueType MeasureValueType
        {
            get { return __measureValueType; }
        }

        /// <summary>
        /// Set by DataInit and null until then, so MeasureID must not be set before binding.
        /// </summary>
        private OlapMeasureCollectionBase __measures;
    }
}
