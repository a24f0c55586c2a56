// Stand-in for DevExpress.XtraEditors.Controls.ImageComboBoxItem (DevExpress WinForms): a value with its caption and image index.
namespace DevExpress.XtraEditors.Controls
{
  public class ImageComboBoxItem
  {
    public ImageComboBoxItem() : this(string.Empty, null, -1) { }
    public ImageComboBoxItem(object aValue) : this(aValue?.ToString(), aValue, -1) { }
    public ImageComboBoxItem(string aDescription, object aValue) : this(aDescription, aValue, -1) { }
    public ImageComboBoxItem(string aDescription, object aValue, int aImageIndex) { Description = aDescription; Value = aValue; ImageIndex = aImageIndex; }
    public ImageComboBoxItem(string aDescription, int aImageIndex) : this(aDescription, aDescription, aImageIndex) { }

    public string Description { get; set; }
    public object Value { get; set; }
    public int ImageIndex { get; set; }

    public override string ToString() => Description ?? string.Empty;
  }
}
