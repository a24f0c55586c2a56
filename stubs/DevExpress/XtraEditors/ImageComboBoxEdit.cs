// Stand-in for DevExpress.XtraEditors.ImageComboBoxEdit (DevExpress WinForms): a ComboBoxEdit whose items carry a value, caption and image index.
using System.ComponentModel;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
  public class ImageComboBoxEdit : ComboBoxEdit
  {
    public new RepositoryItemImageComboBox Properties => (RepositoryItemImageComboBox)base.Properties;

    [Browsable(false)]
    public override string EditorTypeName => "ImageComboBoxEdit";

    protected override EditorClassInfo EditorClassInfo => base.EditorClassInfo;

    protected override object ItemValueGet(object aItem) => aItem is ImageComboBoxItem lItem ? lItem.Value : aItem;
  }
}
