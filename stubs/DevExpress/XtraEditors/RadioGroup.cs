// Stand-in for DevExpress.XtraEditors.RadioGroup (DevExpress WinForms), built on System.Windows.Forms.RadioButton: one radio button per item of Properties.Items; EditValue is the chosen item's Value.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors
{
  public class RadioGroup : BaseEdit
  {
    private readonly List<RadioButton> fButtons = new List<RadioButton>();
    private int fSelectedIndex = -1;
    private bool fShowing;

    public RadioGroup() { Size = new Size(100, 96); PropertiesApply(); }

    public event EventHandler SelectedIndexChanged;

    public new RepositoryItemRadioGroup Properties => (RepositoryItemRadioGroup)base.Properties;

    public new RadioGroupViewInfo ViewInfo => (RadioGroupViewInfo)base.ViewInfo;

    [Browsable(false)]
    public override string EditorTypeName => "RadioGroup";

    protected override EditorClassInfo EditorClassInfo => base.EditorClassInfo;

    public int SelectedIndex
    {
      get => fSelectedIndex;
      set
      {
        if (value < -1 || value >= Properties.Items.Count) value = -1;
        EditValue = value < 0 ? null : Properties.Items[value].Value;
        SelectedIndexSet(value);
      }
    }

    private void SelectedIndexSet(int aIndex)
    {
      if (fSelectedIndex == aIndex) return;
      fSelectedIndex = aIndex;
      EditValueShow();
      Properties.RaiseSelectedIndexChanged(EventArgs.Empty);
      SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
    }

    protected override void OnEditValueChanged()
    {
      int lIndex = Properties.Items.GetItemIndexByValue(EditValue);
      if (lIndex >= 0 || fSelectedIndex >= 0 && !Equals(Properties.Items[fSelectedIndex].Value, EditValue)) SelectedIndexSet(lIndex);
      base.OnEditValueChanged();
    }

    protected override void EditValueShow()
    {
      fShowing = true;
      for (int i = 0; i < fButtons.Count; i++) fButtons[i].Checked = i == fSelectedIndex;
      fShowing = false;
    }

    protected internal override void PropertiesApply()
    {
      base.PropertiesApply();
      if (fButtons == null) return;
      SuspendLayout();
      foreach (RadioButton lButton in fButtons) { Controls.Remove(lButton); lButton.Dispose(); }
      fButtons.Clear();
      for (int i = 0; i < Properties.Items.Count; i++)
      {
        RadioGroupItem lItem = Properties.Items[i];
        RadioButton lButton = new RadioButton { Text = lItem.Description, Tag = i, AutoCheck = false, Enabled = lItem.Enabled && !Properties.ReadOnly, BackColor = Color.Transparent };
        lButton.Click += (aSender, aArgs) => { if (!fShowing && !Properties.ReadOnly) SelectedIndex = (int)((Control)aSender).Tag; };
        fButtons.Add(lButton);
        Controls.Add(lButton);
      }
      int lIndex = Properties.Items.GetItemIndexByValue(EditValue);
      if (lIndex >= 0 && EditValue != null) fSelectedIndex = lIndex; else if (fSelectedIndex >= Properties.Items.Count) fSelectedIndex = -1;
      ItemsArrange();
      EditValueShow();
      ResumeLayout();
    }

    /// <summary>Lays the items out in Properties.Columns columns; 0 puts them in one column when they fit the editor's height, else in one row.</summary>
    private void ItemsArrange()
    {
      if (fButtons.Count == 0) return;
      int lItemHeight = ViewInfo.ItemHeightGet();
      Rectangle lArea = ClientRectangle;
      lArea.Inflate(-3, -2);
      int lColumns = Properties.Columns > 0 ? Properties.Columns : fButtons.Count * lItemHeight <= ClientSize.Height ? 1 : fButtons.Count;
      int lRows = (fButtons.Count + lColumns - 1) / lColumns;
      int lWidth = Math.Max(1, lArea.Width / lColumns), lHeight = Math.Max(lItemHeight, lArea.Height / Math.Max(1, lRows));
      for (int i = 0; i < fButtons.Count; i++)
        fButtons[i].Bounds = new Rectangle(lArea.Left + i % lColumns * lWidth, lArea.Top + i / lColumns * lHeight, lWidth, Math.Min(lHeight, Math.Max(lItemHeight, lArea.Height)));
    }

    protected override void OnSizeChanged(EventArgs aArgs) { base.OnSizeChanged(aArgs); ItemsArrange(); }
  }
}
