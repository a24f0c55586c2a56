/*
 * Radio group repository item that keeps DevExpress's behavior and only names its own editor type.
 */
using System.ComponentModel;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using FormsFramework.Windows.Forms.Editors;

namespace FormsFramework.Windows.Forms.RepositoryItems
{
    /// <summary>
    /// Properties of AdvancedRadioGroup, registered under its own editor name.
    /// </summary>
    public class RIAdvancedRadioGroup : RepositoryItemRadioGroup
    {
        protected override EditorClassInfo EditorClassInfo
        {
            // The editor class is found in the default registry by EditorTypeName, so
            // AdvancedRadioGroup must be registered there.
            get { return RegistrationInfoEditor.Default.Editors[EditorTypeName]; }
        }

        [Browsable(false)]
        public override string EditorTypeName
        {
            get { return "AdvancedRadioGroup"; }
        }
    }
}
