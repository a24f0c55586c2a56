// Stand-in for DevExpress.XtraBars.BarEditItem (DevExpress WinForms): an editor of its repository item hosted in a System.Windows.Forms.ToolStripControlHost.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    public class BarEditItem : BarItem
    {
        private object mEditValue;

        public event EventHandler EditValueChanged;

        public RepositoryItem Edit { get; set; }

        /// <summary>Width of the hosted editor in pixels; 0 keeps the editor's own width.</summary>
        public int Width { get; set; }

        public object EditValue
        {
            get { return mEditValue; }
            set
            {
                if (Equals(mEditValue, value)) return;
                mEditValue = value;
                foreach (BarItemLink link in Links)
                {
                    ToolStripControlHost host = link.ToolItem as ToolStripControlHost;
                    BaseEdit editor = (host == null) ? null : host.Control as BaseEdit;
                    if (editor != null && !Equals(editor.EditValue, value)) editor.EditValue = value;
                }
                EventHandler handler = EditValueChanged;
                if (handler != null) handler(this, EventArgs.Empty);
            }
        }

        internal override ToolStripItem ToolItemCreate(bool aMenu)
        {
            BaseEdit editor = (Edit == null) ? null : Edit.CreateEditor();
            if (editor == null) return new ToolStripLabel();
            editor.EditValue = EditValue;
            editor.EditValueChanged += (s, e) => EditValue = editor.EditValue;
            if (Width > 0) editor.Width = Width;
            return new ToolStripControlHost(editor);
        }
    }
}
