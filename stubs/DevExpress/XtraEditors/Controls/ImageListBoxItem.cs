// Stand-in for DevExpress.XtraEditors.Controls.ImageListBoxItem (DevExpress WinForms): a value with its image index.
namespace DevExpress.XtraEditors.Controls
{
  public class ImageListBoxItem
  {
    public ImageListBoxItem(object aValue, int aImageIndex) { Value = aValue; ImageIndex = aImageIndex; }

    public object Value { get; set; }
    public int ImageIndex { get; set; }

    public override string ToString() => Value?.ToString() ?? string.Empty;
  }
}
