// Stand-in for DevExpress.XtraGrid.Filter.FilterCustomDialog (DevExpress WinForms): a System.Windows.Forms.Form that edits a column's filter text.
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Filter
{
    public class FilterCustomDialog : Form
    {
        private readonly GridColumn mColumn;
        private readonly TextBox mText = new TextBox();

        /// <summary>
        /// The property argument is ignored; one text box gives both the filter string and the
        /// display text, where DevExpress offers operator and value pickers.
        /// </summary>
        public FilterCustomDialog(PropertyInfo aProperty, GridColumn aColumn)
        {
            mColumn = aColumn;
            Text = aColumn.Caption ?? aColumn.FieldName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(300, 70);
            mText.SetBounds(8, 8, 284, 20);
            mText.Text = (aColumn.FilterInfo == null) ? string.Empty : aColumn.FilterInfo.FilterString;
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            ok.SetBounds(136, 38, 75, 23);
            cancel.SetBounds(217, 38, 75, 23);
            Controls.AddRange(new Control[] { mText, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            if (DialogResult == DialogResult.OK) mColumn.FilterInfo = new ColumnFilterInfo(mText.Text, mText.Text);
        }
    }
}
