// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit (DevExpress WinForms): the settings of a PictureEdit.
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
  public class RepositoryItemPictureEdit : RepositoryItem
  {
    private PictureSizeMode fSizeMode;

    public bool ShowMenu { get; set; } = true;
    public PictureSizeMode SizeMode { get => fSizeMode; set { fSizeMode = value; OnPropertiesChanged(); } }

    public override string EditorTypeName => "PictureEdit";

    /// <summary>An image has no text (its editor's Text is empty, not the image's type name).</summary>
    public override string GetDisplayText(object aValue) => aValue is System.Drawing.Image ? string.Empty : base.GetDisplayText(aValue);
  }
}
