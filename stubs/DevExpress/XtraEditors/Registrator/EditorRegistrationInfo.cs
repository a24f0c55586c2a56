// Stand-in for DevExpress.XtraEditors.Registrator.EditorRegistrationInfo (DevExpress WinForms): the registered editors; Default holds the built-in ones.
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors.Registrator
{
  public class EditorRegistrationInfo
  {
    private static EditorRegistrationInfo sDefault;

    protected readonly EditorClassInfoCollection fEditors = new EditorClassInfoCollection();

    public static EditorRegistrationInfo Default
    {
      get
      {
        if (sDefault != null) return sDefault;
        sDefault = new EditorRegistrationInfo();
        // Only the seventeen editors below are registered, so lookups by any other name find
        // nothing; the DevExpress registry also lists its other editors, such as LookUpEdit and
        // CalcEdit.
        EditorClassInfoCollection lEditors = sDefault.fEditors;
        lEditors.Add(new EditorClassInfo("TextEdit", typeof(TextEdit), typeof(RepositoryItemTextEdit), typeof(BaseEditViewInfo)));
        lEditors.Add(new EditorClassInfo("ButtonEdit", typeof(ButtonEdit), typeof(RepositoryItemButtonEdit), typeof(ButtonEditViewInfo)));
        lEditors.Add(new EditorClassInfo("ComboBoxEdit", typeof(ComboBoxEdit), typeof(RepositoryItemComboBox), typeof(ComboBoxViewInfo)));
        lEditors.Add(new EditorClassInfo("ImageComboBoxEdit", typeof(ImageComboBoxEdit), typeof(RepositoryItemImageComboBox), typeof(ImageComboBoxEditViewInfo)));
        lEditors.Add(new EditorClassInfo("MRUEdit", typeof(MRUEdit), typeof(RepositoryItemMRUEdit), typeof(ComboBoxViewInfo)));
        lEditors.Add(new EditorClassInfo("PopupContainerEdit", typeof(PopupContainerEdit), typeof(RepositoryItemPopupContainerEdit), typeof(PopupContainerEditViewInfo)));
        lEditors.Add(new EditorClassInfo("MemoExEdit", typeof(MemoExEdit), typeof(RepositoryItemMemoExEdit), typeof(MemoExEditViewInfo)));
        lEditors.Add(new EditorClassInfo("MemoEdit", typeof(MemoEdit), typeof(RepositoryItemMemoEdit), typeof(BaseEditViewInfo)));
        lEditors.Add(new EditorClassInfo("SpinEdit", typeof(SpinEdit), typeof(RepositoryItemSpinEdit), typeof(ButtonEditViewInfo)));
        lEditors.Add(new EditorClassInfo("TimeEdit", typeof(TimeEdit), typeof(RepositoryItemTimeEdit), typeof(ButtonEditViewInfo)));
        lEditors.Add(new EditorClassInfo("DateEdit", typeof(DateEdit), typeof(RepositoryItemDateEdit), typeof(ButtonEditViewInfo)));
        lEditors.Add(new EditorClassInfo("ColorEdit", typeof(ColorEdit), typeof(RepositoryItemColorEdit), typeof(ButtonEditViewInfo)));
        lEditors.Add(new EditorClassInfo("CheckEdit", typeof(CheckEdit), typeof(RepositoryItemCheckEdit), typeof(BaseEditViewInfo)));
        lEditors.Add(new EditorClassInfo("RadioGroup", typeof(RadioGroup), typeof(RepositoryItemRadioGroup), typeof(RadioGroupViewInfo)));
        lEditors.Add(new EditorClassInfo("TrackBarControl", typeof(TrackBarControl), typeof(RepositoryItemTrackBar), typeof(TrackBarViewInfo)));
        lEditors.Add(new EditorClassInfo("ProgressBarControl", typeof(ProgressBarControl), typeof(RepositoryItemProgressBar), typeof(BaseEditViewInfo)));
        lEditors.Add(new EditorClassInfo("PictureEdit", typeof(PictureEdit), typeof(RepositoryItemPictureEdit), typeof(BaseEditViewInfo)));
        return sDefault;
      }
    }

    public EditorClassInfoCollection Editors => fEditors;
  }
}
