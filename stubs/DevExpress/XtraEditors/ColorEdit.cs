// Stand-in for DevExpress.XtraEditors.ColorEdit (DevExpress WinForms): a PopupBaseEdit choosing its Color through System.Windows.Forms.ColorDialog.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
  public class ColorEdit : PopupBaseEdit
  {
    public ColorEdit() { EditValue = Color.Black; }

    public new RepositoryItemColorEdit Properties => (RepositoryItemColorEdit)base.Properties;

    public override string EditorTypeName => "ColorEdit";

    public Color Color { get => EditValue is Color lColor ? lColor : Color.Empty; set => EditValue = value; }

    /// <summary>
    /// This stub opens the modal ColorDialog, not DevExpress's drop-down colour palette.
    /// </summary>
    public override void ShowPopup()
    {
      if (Properties.ReadOnly) return;
      using (ColorDialog lDialog = new ColorDialog { Color = Color, FullOpen = true })
        if (lDialog.ShowDialog(FindForm()) == DialogResult.OK) Color = lDialog.Color;
    }

    protected override void EditValueShow()
    {
      base.EditValueShow();
      if (MaskBox != null) { MaskBox.BackColor = Color.IsEmpty ? BackColor : Color; MaskBox.ForeColor = Color.GetBrightness() < 0.5f ? Color.White : Color.Black; }
    }
  }
}
