// Stand-in for DevExpress.XtraEditors.Controls.ImageComboBoxItemCollection (DevExpress WinForms).
namespace DevExpress.XtraEditors.Controls
{
  public class ImageComboBoxItemCollection : ComboBoxItemCollection
  {
    public new ImageComboBoxItem this[int aIndex] { get => (ImageComboBoxItem)base[aIndex]; set => base[aIndex] = value; }

    public ImageComboBoxItem GetItem(object aValue)
    {
      foreach (ImageComboBoxItem lItem in this) if (Equals(lItem.Value, aValue)) return lItem;
      return null;
    }
  }
}
