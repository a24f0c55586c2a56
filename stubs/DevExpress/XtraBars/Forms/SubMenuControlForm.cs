// Stand-in for DevExpress.XtraBars.Forms.SubMenuControlForm (DevExpress WinForms): the borderless System.Windows.Forms.Form a popup control is shown in.
using System.Windows.Forms;

namespace DevExpress.XtraBars.Forms
{
    public class SubMenuControlForm : Form
    {
        public SubMenuControlForm(Control aContainedControl)
        {
            FormBorderStyle = FormBorderStyle.FixedSingle;
            ControlBox = false;
            Text = string.Empty;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            ContainedControl = aContainedControl;
            aContainedControl.Dock = DockStyle.Fill;
            Controls.Add(aContainedControl);
        }

        public Control ContainedControl { get; private set; }

        protected override void OnDeactivate(System.EventArgs e)
        {
            base.OnDeactivate(e);
            Close();
        }
    }
}
