// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox (DevExpress WinForms): the settings of an ImageComboBoxEdit, whose items carry a value, caption and image.
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
  public class RepositoryItemImageComboBox : RepositoryItemComboBox
  {
    public RepositoryItemImageComboBox() : base(new ImageComboBoxItemCollection()) { TextEditStyle = TextEditStyles.DisableTextEditor; }

    public new ImageComboBoxItemCollection Items => (ImageComboBoxItemCollection)base.Items;
    public object SmallImages { get; set; }
    public object LargeImages { get; set; }

    public override string EditorTypeName => "ImageComboBoxEdit";

    public override string GetDisplayText(object aValue)
    {
      ImageComboBoxItem lItem = Items.GetItem(aValue);
      return lItem != null ? lItem.Description : base.GetDisplayText(aValue);
    }
  }
}
