using System.ComponentModel;

using DevExpress.Accessibility;
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Drawing;

using FormsFramework.Windows.Forms.RepositoryItems;

namespace FormsFramework.Windows.Forms.Editors
{
  /// <summary>
  /// Třída <see cref="RegistrationInfoEditor" /> definuje registraci editorů.
  /// </summary>
  public class RegistrationInfoEditor : EditorRegistrationInfo
  {
    #region Fields

    /// <summary>Instance třídy.</summary>
    private static RegistrationInfoEditor fInstance;

    #endregion

    #region Constructors and destructors

    /// <summary>
    /// Inicializace třídy.
    /// </summary>
    static RegistrationInfoEditor()
    {
      // The static constructor builds the one instance that Default returns, on first use of the
      // type. The public constructor can still make more instances, and each call registers the
      // same five editors again.
      fInstance = new RegistrationInfoEditor();
    }

    /// <summary>
    /// Konstruktor třídy <see cref="RegistrationInfoEditor" />.
    /// </summary>
    public RegistrationInfoEditor()
    {
      // Each entry ties a name to the editor, repository item, view info, painter and accessible
      // types. DevExpress creates and paints the editor from this set, so the types in one entry
      // must belong together. Every entry gets its own new painter instance.
      fEditors.Add(new EditorClassInfo(                                           // REGISTRACE TEXTOVÉHO EDITOR S MOZNOSTÍ VOLBY ŘÁDKOVÁNÍ
                                       "AdvancedMemoExEdit",                      // Name
                                       typeof(AdvancedMemoExEdit),                // Editor type
                                       typeof(RIMemoExEdit),                      // Repository item type
                                       typeof(MemoExEditViewInfo),                // View info type
                                       new BlobBaseEditPainter(),                 // Painter
                                       true,
                                       EditImageIndexes.MemoExEdit,
                                       typeof(PopupEditAccessible)));             // Accessible type

      // The tree combo reuses the popup container view info and the plain button edit painter.
      fEditors.Add(new EditorClassInfo(                                           // REGISTRACE COMBOBOXTREE
                                       "AdvancedComboBoxTree",                    // Name
                                       typeof(AdvancedComboBoxTree),              // Editor type
                                       typeof(RIAdvancedComboBoxTree),            // Repository item type
                                       typeof(PopupContainerEditViewInfo),        // View info type
                                       new ButtonEditPainter(),                   // Painter
                                       true,
                                       EditImageIndexes.TreeListEdit,             // Image index in the standard image list
                                       typeof(PopupEditAccessible)));             // Accessible type
                                     

      fEditors.Add(new EditorClassInfo(                                           // REGISTRACE COMBOBOX
                                       "AdvancedComboBoxEdit",                    // Name
                                       typeof(AdvancedComboBoxEdit),              // Editor type
                                       typeof(RIAdvancedComboBoxEdit),            // Repository item type
                                       typeof(ComboBoxViewInfo),                  // View info type
                                       new ButtonEditPainter(),                   // Painter
                                       true,
                                       EditImageIndexes.ComboBoxEdit,             // Image index in the standard image list
                                       typeof(PopupEditAccessible)));             // Accessible type
      
      fEditors.Add(new EditorClassInfo(                                           // REGISTRACE IMAGECOMBOBOX
                                       "AdvancedComboBox",                        // Name
                                       typeof(AdvancedComboBox),                  // Editor type
                                       typeof(RIAdvancedComboBox),                // Repository item type
                                       typeof(ImageComboBoxEditViewInfo),         // View info type
                                       new ImageComboBoxEditPainter(),            // Painter
                                       true,
                                       EditImageIndexes.ImageComboBox,            // Image index in the standard image list
                                       typeof(PopupEditAccessible)));             // Accessible type

      // This is the only entry with a view info type of its own, and the only one using
      // BaseAccessible instead of PopupEditAccessible.
      fEditors.Add(new EditorClassInfo(                                           // REGISTRACE ADVANCEDRADIOGROUP
                                       "AdvancedRadioGroup",                      // Name
                                       typeof(AdvancedRadioGroup),                // Editor type
                                       typeof(RIAdvancedRadioGroup),              // Repository item type
                                       typeof(AdvancedRadioGroupViewInfo),        // View info type
                                       new RadioGroupPainter(),                   // Painter
                                       true,
                                       EditImageIndexes.RadioGroup,               // Image index in the standard image list
                                       typeof(BaseAccessible)));                  // Accessible type
    }

    #endregion

    #region Properties

    /// <summary>
    /// Vrací instanci třídy <see cref="RegistrationInfoEditor" />.
    /// </summary>
    public static RegistrationInfoEditor Default
    {
      // Never null, because the static constructor has already assigned it before any access.
      get
      {
        // Vrací instanci třídy.
        return fInstance;
      }
    }

    #endregion
  }
}
