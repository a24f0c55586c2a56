// Stand-in for DevExpress.XtraEditors.BaseEdit (DevExpress WinForms), built on System.Windows.Forms.Control: an editor keeping its value in EditValue, with its settings in Properties.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors
{
  /// <summary>Base of the editors: creates its Properties from the registered repository item
  /// type of EditorTypeName, keeps EditValue and raises EditValueChanging/EditValueChanged.</summary>
  public class BaseEdit : BaseControl
  {
    private readonly RepositoryItem fProperties;
    private BaseEditViewInfo fViewInfo;
    private object fEditValue;

    public BaseEdit()
    {
      EditorClassInfo lInfo = EditorClassInfo;
      fProperties = lInfo != null ? (RepositoryItem)Activator.CreateInstance(lInfo.RepositoryType) : new RepositoryItem();
      fProperties.OwnerEdit = this;
    }

    /// <summary>The size an editor starts with; taken without raising SizeChanged, as a control's default size is.</summary>
    protected override Size DefaultSize => new Size(100, 20);

    public event EventHandler EditValueChanged;
    public event ChangingEventHandler EditValueChanging;

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public RepositoryItem Properties => fProperties;

    [Browsable(false)]
    public virtual string EditorTypeName => "TextEdit";

    protected virtual EditorClassInfo EditorClassInfo => EditorRegistrationInfo.Default.Editors[EditorTypeName];

    public BaseEditViewInfo ViewInfo
    {
      get
      {
        if (fViewInfo == null)
        {
          Type lType = EditorClassInfo?.ViewInfoType ?? typeof(BaseEditViewInfo);
          fViewInfo = (BaseEditViewInfo)Activator.CreateInstance(lType, fProperties);
        }
        return fViewInfo;
      }
    }

    [Bindable(true)]
    public virtual object EditValue
    {
      get => fEditValue;
      set
      {
        if (Equals(fEditValue, value)) return;
        ChangingEventArgs lArgs = new ChangingEventArgs(fEditValue, value);
        OnEditValueChanging(lArgs);
        if (lArgs.Cancel) { EditValueShow(); return; }
        fEditValue = lArgs.NewValue;
        EditValueShow();
        OnEditValueChanged();
      }
    }

    public object OldEditValue { get; private set; }
    public bool EnterMoveNextControl { get; set; }
    public bool IsModified { get; set; }
    public BorderStyles BorderStyle { get => fProperties.BorderStyle; set => fProperties.BorderStyle = value; }

    public override string Text
    {
      get => fProperties.GetDisplayText(EditValue);
      set => EditValue = value;
    }

    /// <summary>
    /// The stub's best size is the measured text plus 8 pixels wide, and the text height plus 6 but
    /// at least 20 high; DevExpress computes it from the editor's view info and skin.
    /// </summary>
    public virtual Size CalcBestSize()
    {
      Size lText = TextRenderer.MeasureText(Text ?? string.Empty, Font);
      return new Size(lText.Width + 8, Math.Max(20, lText.Height + 6));
    }

    protected virtual void OnEditValueChanging(ChangingEventArgs aArgs)
    {
      fProperties.RaiseEditValueChanging(aArgs);
      EditValueChanging?.Invoke(this, aArgs);
    }

    protected virtual void OnEditValueChanged()
    {
      // OldEditValue takes the new value here, so after any change it equals EditValue; in
      // DevExpress it holds the value from before the change.
      OldEditValue = fEditValue;
      IsModified = true;
      fProperties.RaiseEditValueChanged(EventArgs.Empty);
      EditValueChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Shows the current EditValue in the editor's controls.</summary>
    protected virtual void EditValueShow() => Invalidate();

    /// <summary>Applies the Properties (appearance, read-only state, items, buttons) to the editor.</summary>
    protected internal virtual void PropertiesApply()
    {
      if (fProperties.Appearance.Options.UseBackColor) BackColor = fProperties.Appearance.BackColor;
      if (fProperties.Appearance.Options.UseForeColor) ForeColor = fProperties.Appearance.ForeColor;
      if (fProperties.Appearance.Options.UseFont) Font = fProperties.Appearance.Font;
      Invalidate();
    }

    protected override void OnKeyDown(KeyEventArgs aArgs)
    {
      base.OnKeyDown(aArgs);
      if (!aArgs.Handled && EnterMoveNextControl && aArgs.KeyCode == Keys.Enter && aArgs.Modifiers == Keys.None)
      {
        Parent?.SelectNextControl(this, true, true, true, true);
        aArgs.Handled = true;
      }
    }

    protected override void OnPaint(PaintEventArgs aArgs)
    {
      base.OnPaint(aArgs);
      // The stub draws a plain sunken 3D border unless the style is NoBorder; DevExpress paints
      // the border from the look and feel.
      if (fProperties.BorderStyle != BorderStyles.NoBorder)
        ControlPaint.DrawBorder3D(aArgs.Graphics, ClientRectangle, Border3DStyle.SunkenOuter);
    }

    protected override void Dispose(bool aDisposing)
    {
      if (aDisposing) fProperties.Dispose();
      base.Dispose(aDisposing);
    }
  }
}
