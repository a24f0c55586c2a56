// Stand-in for DevExpress.XtraEditors.CheckEdit (DevExpress WinForms), built on System.Windows.Forms.CheckBox: EditValue is ValueChecked, ValueUnchecked or ValueGrayed.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
  public class CheckEdit : BaseEdit
  {
    private readonly CheckBox fBox;
    private bool fStateShowing;

    public CheckEdit()
    {
      fBox = new CheckBox { Dock = DockStyle.Fill, AutoCheck = false, Text = Properties.Caption };
      fBox.Click += (aSender, aArgs) => { if (!Properties.ReadOnly) Toggle(); OnClick(aArgs); };
      fBox.KeyDown += (aSender, aArgs) => OnKeyDown(aArgs);
      fBox.MouseDown += (aSender, aArgs) => OnMouseDown(aArgs);
      fBox.MouseUp += (aSender, aArgs) => OnMouseUp(aArgs);
      Controls.Add(fBox);
      Size = new System.Drawing.Size(75, 19);
      base.EditValue = false;
      PropertiesApply();
    }

    public event EventHandler CheckedChanged;
    public event EventHandler CheckStateChanged;

    public new RepositoryItemCheckEdit Properties => (RepositoryItemCheckEdit)base.Properties;

    public override string EditorTypeName => "CheckEdit";

    public override string Text { get => Properties.Caption ?? ""; set => Properties.Caption = value; }

    public CheckState CheckState
    {
      get => Equals(EditValue, Properties.ValueChecked) ? CheckState.Checked : Properties.AllowGrayed && Equals(EditValue, Properties.ValueGrayed) ? CheckState.Indeterminate : CheckState.Unchecked;
      set => EditValue = value == CheckState.Checked ? Properties.ValueChecked : value == CheckState.Indeterminate ? Properties.ValueGrayed : Properties.ValueUnchecked;
    }

    public bool Checked { get => CheckState == CheckState.Checked; set => CheckState = value ? CheckState.Checked : CheckState.Unchecked; }

    /// <summary>Moves to the next check state, as a click does.</summary>
    public void Toggle()
    {
      if (Properties.CheckStyle == CheckStyles.Radio || Properties.RadioGroupIndex >= 0) { Checked = true; return; }
      CheckState = CheckState == CheckState.Unchecked ? CheckState.Checked : CheckState == CheckState.Checked && Properties.AllowGrayed ? CheckState.Indeterminate : CheckState.Unchecked;
    }

    protected override void EditValueShow()
    {
      if (fBox == null || fStateShowing) return;
      fStateShowing = true;
      fBox.CheckState = CheckState;
      fStateShowing = false;
    }

    protected override void OnEditValueChanged()
    {
      if (Checked && Properties.RadioGroupIndex >= 0 && Parent != null)
        foreach (Control lControl in Parent.Controls)
          if (lControl != this && lControl is CheckEdit lOther && lOther.Properties.RadioGroupIndex == Properties.RadioGroupIndex) lOther.Checked = false;
      base.OnEditValueChanged();
      CheckedChanged?.Invoke(this, EventArgs.Empty);
      CheckStateChanged?.Invoke(this, EventArgs.Empty);
    }

    protected internal override void PropertiesApply()
    {
      base.PropertiesApply();
      if (fBox == null) return;
      fBox.Text = Properties.Caption;
      fBox.Appearance = Appearance.Normal;
      fBox.TabStop = Properties.AllowFocused;
      fBox.ForeColor = ForeColor;
      fBox.Font = Font;
      EditValueShow();
    }

    /// <summary>
    /// The editor paints nothing itself: the WinForms CheckBox filling it draws the box and caption
    /// in the system style, not with DevExpress's skinned glyph.
    /// </summary>
    protected override void OnPaint(PaintEventArgs aArgs) { }

    protected override void OnGotFocus(EventArgs aArgs) { base.OnGotFocus(aArgs); fBox.Focus(); }
    protected override void OnFontChanged(EventArgs aArgs) { base.OnFontChanged(aArgs); if (fBox != null) fBox.Font = Font; }
    protected override void OnForeColorChanged(EventArgs aArgs) { base.OnForeColorChanged(aArgs); if (fBox != null) fBox.ForeColor = ForeColor; }
  }
}
