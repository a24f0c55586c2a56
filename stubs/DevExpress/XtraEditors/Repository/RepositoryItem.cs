// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItem (DevExpress WinForms): the settings (Properties) of an editor.
using System;
using System.ComponentModel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Registrator;

namespace DevExpress.XtraEditors.Repository
{
  /// <summary>Holds an editor's settings; changes made outside BeginUpdate/EndUpdate (or
  /// BeginInit/EndInit) are passed on to the owning editor at once, the others at the end.</summary>
  public class RepositoryItem : Component, ISupportInitialize
  {
    private int fLockCount;
    private bool fReadOnly, fEnabled = true;
    private BorderStyles fBorderStyle;

    public RepositoryItem()
    {
      Appearance.Changed += (aSender, aArgs) => OnPropertiesChanged();
    }

    public event EventHandler PropertiesChanged;
    public event EventHandler EditValueChanged;
    public event ChangingEventHandler EditValueChanging;

    public string Name { get; set; }
    public object Tag { get; set; }
    public BaseEdit OwnerEdit { get; internal set; }
    public AppearanceObject Appearance { get; } = new AppearanceObject();
    public AppearanceObject AppearanceDisabled { get; } = new AppearanceObject();
    public AppearanceObject AppearanceFocused { get; } = new AppearanceObject();
    public AppearanceObject AppearanceReadOnly { get; } = new AppearanceObject();
    public FormatInfo DisplayFormat { get; } = new FormatInfo();
    public FormatInfo EditFormat { get; } = new FormatInfo();
    public bool AutoHeight { get; set; } = true;
    public bool AllowFocused { get; set; } = true;
    public string NullText { get; set; } = string.Empty;
    public ExceptionMode InvalidValueMode { get; set; }
    public bool ReadOnly { get => fReadOnly; set { fReadOnly = value; OnPropertiesChanged(); } }
    public bool Enabled { get => fEnabled; set { fEnabled = value; OnPropertiesChanged(); } }
    public BorderStyles BorderStyle { get => fBorderStyle; set { fBorderStyle = value; OnPropertiesChanged(); } }
    public bool IsLockUpdate => fLockCount > 0;

    [Browsable(false)]
    public virtual string EditorTypeName => "TextEdit";

    protected virtual EditorClassInfo EditorClassInfo => EditorRegistrationInfo.Default.Editors[EditorTypeName];

    /// <summary>A new editor of this item's kind carrying a copy of these settings.</summary>
    public virtual BaseEdit CreateEditor()
    {
      BaseEdit lEdit = (BaseEdit)Activator.CreateInstance(EditorClassInfo?.EditorType ?? typeof(TextEdit));
      lEdit.Properties.Assign(this);
      return lEdit;
    }

    /// <summary>The editor's displayed text for a value.</summary>
    public virtual string GetDisplayText(object aValue) => DisplayFormat.GetDisplayText(aValue);

    public virtual void Assign(RepositoryItem aItem)
    {
      BeginUpdate();
      Appearance.Assign(aItem.Appearance); AppearanceDisabled.Assign(aItem.AppearanceDisabled); AppearanceFocused.Assign(aItem.AppearanceFocused);
      DisplayFormat.Assign(aItem.DisplayFormat); EditFormat.Assign(aItem.EditFormat);
      fReadOnly = aItem.ReadOnly; fEnabled = aItem.Enabled; fBorderStyle = aItem.BorderStyle;
      AutoHeight = aItem.AutoHeight; AllowFocused = aItem.AllowFocused; NullText = aItem.NullText;
      EndUpdate();
    }

    public virtual void BeginUpdate() => fLockCount++;
    public virtual void EndUpdate() { if (fLockCount > 0 && --fLockCount == 0) OnPropertiesChanged(); }
    public virtual void CancelUpdate() { if (fLockCount > 0) fLockCount--; }
    public virtual void BeginInit() => BeginUpdate();
    public virtual void EndInit() => EndUpdate();

    /// <summary>Passes a change on to the owning editor, unless updates are locked.</summary>
    protected internal virtual void OnPropertiesChanged()
    {
      if (fLockCount > 0) return;
      OwnerEdit?.PropertiesApply();
      PropertiesChanged?.Invoke(this, EventArgs.Empty);
    }

    protected internal virtual void RaiseEditValueChanged(EventArgs aArgs) => EditValueChanged?.Invoke(OwnerEdit ?? (object)this, aArgs);
    protected internal virtual void RaiseEditValueChanging(ChangingEventArgs aArgs) => EditValueChanging?.Invoke(OwnerEdit ?? (object)this, aArgs);
  }
}
