// Stand-in for DevExpress.XtraBars.BarDockControl (DevExpress WinForms), a System.Windows.Forms.Panel at a form edge holding the bars' strips.
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public class BarDockControl : Panel
    {
        public BarDockControl()
        {
            Size = new System.Drawing.Size(0, 0);
            CausesValidation = false;
        }

        /// <summary>Fits the panel to the visible strips it holds.</summary>
        internal void SizeUpdate()
        {
            int size = 0;
            foreach (Control control in Controls)
                if (control.Visible || !IsHandleCreated) size += (Dock == DockStyle.Left || Dock == DockStyle.Right) ? control.Width : control.Height;
            if (Dock == DockStyle.Left || Dock == DockStyle.Right) Width = size;
            else if (Dock != DockStyle.Fill) Height = size;
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            e.Control.SizeChanged += (s, a) => SizeUpdate();
            e.Control.VisibleChanged += (s, a) => SizeUpdate();
            SizeUpdate();
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            SizeUpdate();
        }
    }
}
