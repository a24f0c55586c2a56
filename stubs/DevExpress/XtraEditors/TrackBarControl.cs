// Stand-in for DevExpress.XtraEditors.TrackBarControl (DevExpress WinForms), built on System.Windows.Forms.TrackBar: EditValue is the int Value.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors
{
  public class TrackBarControl : BaseEdit, System.ComponentModel.ISupportInitialize
  {
    private readonly TrackBar fBar;
    private bool fShowing;

    public TrackBarControl()
    {
      fBar = new TrackBar { Dock = DockStyle.Fill };
      fBar.ValueChanged += (aSender, aArgs) => { if (!fShowing) Value = fBar.Value; };
      fBar.MouseDown += (aSender, aArgs) => OnMouseDown(aArgs);
      fBar.MouseUp += (aSender, aArgs) => OnMouseUp(aArgs);
      fBar.MouseWheel += (aSender, aArgs) => OnMouseWheel(aArgs);
      fBar.KeyDown += (aSender, aArgs) => OnKeyDown(aArgs);
      Controls.Add(fBar);
      Size = new System.Drawing.Size(104, 45);
      base.EditValue = 0;
      Properties.PropertiesChanged += (aSender, aArgs) => PropertiesChanged?.Invoke(this, aArgs);
      PropertiesApply();
    }

    public event EventHandler ValueChanged;
    public event EventHandler PropertiesChanged;

    public new RepositoryItemTrackBar Properties => (RepositoryItemTrackBar)base.Properties;

    public new TrackBarViewInfo ViewInfo => (TrackBarViewInfo)base.ViewInfo;

    public override string EditorTypeName => "TrackBarControl";

    public int Value
    {
      get => EditValue == null ? Properties.Minimum : Convert.ToInt32(EditValue);
      set => EditValue = Math.Max(Properties.Minimum, Math.Min(Properties.Maximum, value));
    }

    protected override void EditValueShow()
    {
      if (fBar == null) return;
      fShowing = true;
      fBar.Value = Math.Max(fBar.Minimum, Math.Min(fBar.Maximum, Value));
      fShowing = false;
    }

    protected override void OnEditValueChanged()
    {
      base.OnEditValueChanged();
      Properties.RaiseValueChanged(EventArgs.Empty);
      ValueChanged?.Invoke(this, EventArgs.Empty);
    }

    protected internal override void PropertiesApply()
    {
      base.PropertiesApply();
      if (fBar == null) return;
      fShowing = true;
      fBar.Orientation = Properties.Orientation;
      fBar.Minimum = Math.Min(Properties.Minimum, Properties.Maximum);
      fBar.Maximum = Properties.Maximum;
      fBar.TickFrequency = Math.Max(1, Properties.TickFrequency);
      fBar.SmallChange = Properties.SmallChange;
      fBar.LargeChange = Properties.LargeChange;
      fBar.TickStyle = Properties.TickStyle;
      fBar.AutoSize = Properties.AutoSize;
      fBar.Enabled = !Properties.ReadOnly;
      fBar.TabStop = Properties.AllowFocused;
      fShowing = false;
      EditValueShow();
    }

    /// <summary>
    /// Draws nothing itself: the docked WinForms TrackBar paints the control, where DevExpress
    /// paints its own skinned track and thumb.
    /// </summary>
    protected override void OnPaint(PaintEventArgs aArgs) { }

    public void BeginInit() { }
    public void EndInit() { }
  }
}
