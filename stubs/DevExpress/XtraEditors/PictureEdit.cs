// Stand-in for DevExpress.XtraEditors.PictureEdit (DevExpress WinForms), built on System.Windows.Forms.PictureBox: EditValue is the Image.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
  public class PictureEdit : BaseEdit
  {
    private readonly PictureBox fBox;

    public PictureEdit()
    {
      fBox = new PictureBox { Dock = DockStyle.Fill };
      Controls.Add(fBox);
      PropertiesApply();
    }

    public new RepositoryItemPictureEdit Properties => (RepositoryItemPictureEdit)base.Properties;

    public override string EditorTypeName => "PictureEdit";

    public Image Image { get => EditValue as Image; set => EditValue = value; }

    protected override void EditValueShow() { if (fBox != null) fBox.Image = Image; }

    protected internal override void PropertiesApply()
    {
      base.PropertiesApply();
      if (fBox == null) return;
      switch (Properties.SizeMode)
      {
        case PictureSizeMode.Stretch: fBox.SizeMode = PictureBoxSizeMode.StretchImage; break;
        // Squeeze is shown as Zoom, which also enlarges small images; in DevExpress, Squeeze keeps
        // an image that fits at its own size.
        case PictureSizeMode.Zoom: case PictureSizeMode.Squeeze: fBox.SizeMode = PictureBoxSizeMode.Zoom; break;
        default: fBox.SizeMode = PictureBoxSizeMode.Normal; break;
      }
    }
  }
}
