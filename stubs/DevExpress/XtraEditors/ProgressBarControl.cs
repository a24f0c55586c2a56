// Stand-in for DevExpress.XtraEditors.ProgressBarControl (DevExpress WinForms), built on System.Windows.Forms.ProgressBar: EditValue is the int Position.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
  public class ProgressBarControl : BaseEdit
  {
    private readonly ProgressBar fBar;

    public ProgressBarControl()
    {
      fBar = new ProgressBar { Dock = DockStyle.Fill };
      Controls.Add(fBar);
      Size = new System.Drawing.Size(100, 18);
      base.EditValue = 0;
      PropertiesApply();
    }

    public new RepositoryItemProgressBar Properties => (RepositoryItemProgressBar)base.Properties;

    public override string EditorTypeName => "ProgressBarControl";

    public int Position
    {
      get => EditValue == null ? Properties.Minimum : Convert.ToInt32(EditValue);
      set => EditValue = Math.Max(Properties.Minimum, Math.Min(Properties.Maximum, value));
    }

    public void Increment(int aValue) => Position += aValue;
    public void PerformStep() => Position += Properties.Step;

    protected override void EditValueShow() { if (fBar != null) fBar.Value = Math.Max(fBar.Minimum, Math.Min(fBar.Maximum, Position)); }

    protected internal override void PropertiesApply()
    {
      base.PropertiesApply();
      if (fBar == null) return;
      fBar.Minimum = Math.Min(Properties.Minimum, Properties.Maximum);
      fBar.Maximum = Properties.Maximum;
      fBar.Step = Properties.Step;
      fBar.Style = Properties.ProgressViewStyle == ProgressViewStyle.Broken ? ProgressBarStyle.Blocks : ProgressBarStyle.Continuous;
      EditValueShow();
    }

    protected override void OnPaint(PaintEventArgs aArgs) { }
  }
}
