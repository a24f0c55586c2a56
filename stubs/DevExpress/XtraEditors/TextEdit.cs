// Stand-in for DevExpress.XtraEditors.TextEdit (DevExpress WinForms), built on System.Windows.Forms.TextBox (its MaskBox).
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
  /// <summary>A text editor: the MaskBox shows the display text of EditValue, and typing sets EditValue.</summary>
  public class TextEdit : BaseEdit
  {
    private bool fTextShowing;
    private bool fBackColorSet;

    public TextEdit()
    {
      Padding = new Padding(3, 3, 2, 2);
      CreateMaskBox();
      PropertiesApply();
    }

    public new RepositoryItemTextEdit Properties => (RepositoryItemTextEdit)base.Properties;

    public override string EditorTypeName => "TextEdit";

    /// <summary>The window colour (a text field's white) until a colour is set, not the parent's.</summary>
    public override Color BackColor { get => fBackColorSet ? base.BackColor : SystemColors.Window; set { fBackColorSet = !value.IsEmpty; base.BackColor = value; } }

    public TextBoxMaskBox MaskBox { get; private set; }
    public bool IsMaskBoxAvailable => MaskBox != null && Controls.Contains(MaskBox) && MaskBox.Visible;
    public int SelectionStart { get => MaskBox.SelectionStart; set => MaskBox.SelectionStart = value; }
    public int SelectionLength { get => MaskBox.SelectionLength; set => MaskBox.SelectionLength = value; }
    public string SelectedText { get => MaskBox.SelectedText; set => MaskBox.SelectedText = value; }

    public override string Text
    {
      get => MaskBox != null ? MaskBox.Text : base.Text;
      set => EditValue = value;
    }

    protected virtual void CreateMaskBox()
    {
      MaskBox = new TextBoxMaskBox(this) { Dock = DockStyle.Fill };
      MaskBox.TextChanged += MaskBoxTextChanged;
      MaskBox.KeyDown += (aSender, aArgs) => OnKeyDown(aArgs);
      MaskBox.KeyUp += (aSender, aArgs) => OnKeyUp(aArgs);
      MaskBox.KeyPress += (aSender, aArgs) => OnKeyPress(aArgs);
      MaskBox.MouseDown += (aSender, aArgs) => OnMouseDown(aArgs);
      MaskBox.MouseUp += (aSender, aArgs) => OnMaskBoxMouseUp(aArgs);
      MaskBox.Click += (aSender, aArgs) => OnMaskBoxClick(aArgs);
      MaskBox.DoubleClick += (aSender, aArgs) => OnDoubleClick(aArgs);
      Controls.Add(MaskBox);
    }

    public void SelectAll() => MaskBox.SelectAll();
    public void Select(int aStart, int aLength) => MaskBox.Select(aStart, aLength);
    public virtual void Paste() => MaskBox.Paste();
    public void Copy() => MaskBox.Copy();
    public void Cut() => MaskBox.Cut();
    public void DeselectAll() => MaskBox.DeselectAll();

    protected virtual void OnMaskBoxMouseUp(MouseEventArgs aArgs) => OnMouseUp(aArgs);
    protected virtual void OnMaskBoxClick(EventArgs aArgs) => OnClick(aArgs);

    protected override void EditValueShow()
    {
      if (MaskBox == null || fTextShowing) return;
      fTextShowing = true;
      MaskBox.Text = Properties.GetDisplayText(EditValue);
      fTextShowing = false;
      Invalidate();
    }

    /// <summary>The value typed text stands for: a number under a numeric mask (of the type of the number it replaces), a date under a date mask, else the text.</summary>
    protected virtual object ParseEditText(string aText)
    {
      if (aText.Length == 0 && Properties.AllowNullInput != DefaultBoolean.False && !(EditValue is string)) return null;
      if (Properties.Mask.MaskType == MaskType.Numeric)
        return decimal.TryParse(aText, NumberStyles.Any, CultureInfo.CurrentCulture, out decimal lNumber) ? (EditValue is ValueType && EditValue is IConvertible ? Convert.ChangeType(lNumber, EditValue.GetType()) : lNumber) : EditValue;
      if (Properties.Mask.MaskType == MaskType.DateTime)
        return DateTime.TryParse(aText, out DateTime lDate) ? (object)lDate : EditValue;
      return aText;
    }

    private void MaskBoxTextChanged(object aSender, EventArgs aArgs)
    {
      if (!fTextShowing)
      {
        fTextShowing = true;
        try { EditValue = ParseEditText(MaskBox.Text); }
        finally { fTextShowing = false; }
      }
      OnTextChanged(aArgs);
    }

    protected internal override void PropertiesApply()
    {
      base.PropertiesApply();
      if (MaskBox == null) return;
      MaskBox.ReadOnly = Properties.ReadOnly;
      // A MaxLength of 0 caps typing at 32767 characters here, while in DevExpress 0 means no
      // limit.
      MaskBox.MaxLength = Properties.MaxLength > 0 ? Properties.MaxLength : 32767;
      MaskBox.PasswordChar = Properties.PasswordChar;
      MaskBox.CharacterCasing = Properties.CharacterCasing;
      MaskBox.HideSelection = Properties.HideSelection;
      MaskBox.BackColor = BackColor;
      MaskBox.ForeColor = ForeColor;
      MaskBox.Font = Font;
      HorzAlignment lAlignment = Properties.Appearance.TextOptions.HAlignment;
      MaskBox.TextAlign = lAlignment == HorzAlignment.Far ? HorizontalAlignment.Right : lAlignment == HorzAlignment.Center ? HorizontalAlignment.Center : HorizontalAlignment.Left;
      Padding = Properties.BorderStyle == global::DevExpress.XtraEditors.Controls.BorderStyles.NoBorder ? new Padding(1) : new Padding(3, 3, 2, 2);
    }

    protected override void OnBackColorChanged(EventArgs aArgs) { base.OnBackColorChanged(aArgs); if (MaskBox != null) MaskBox.BackColor = BackColor; }
    protected override void OnForeColorChanged(EventArgs aArgs) { base.OnForeColorChanged(aArgs); if (MaskBox != null) MaskBox.ForeColor = ForeColor; }
    protected override void OnFontChanged(EventArgs aArgs) { base.OnFontChanged(aArgs); if (MaskBox != null) MaskBox.Font = Font; }
    protected override void OnEnabledChanged(EventArgs aArgs) { base.OnEnabledChanged(aArgs); Invalidate(); }

    protected override void OnGotFocus(EventArgs aArgs)
    {
      base.OnGotFocus(aArgs);
      if (IsMaskBoxAvailable) MaskBox.Focus();
    }
  }
}
