/*
 * Holds a dictionary as the combo's list source, and on DataBind refills the items with its values
 * only, leaving the keys out; the editor class comes from the DevExpress editor registry under the
 * name that EditorTypeName returns.
 */
using System.Collections;
using System.ComponentModel;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using FormsFramework.Windows.Forms.Editors;

namespace FormsFramework.Windows.Forms.RepositoryItems
{
    /// <summary>
    /// Properties of AdvancedComboBoxEdit: a text combo whose list is the values of a dictionary.
    /// </summary>
    public class RIAdvancedComboBoxEdit : RepositoryItemComboBox
    {
        /// <summary>
        /// Read only by DataBind, so a newly assigned dictionary shows in the list only after the
        /// next DataBind call.
        /// </summary>
        private IDictionary _dataSource;

        protected override EditorClassInfo EditorClassInfo
        {
            get { return RegistrationInfoEditor.Default.Editors[EditorTypeName]; }
        }

        [Browsable(false)]
        public override string EditorTypeName
        {
            get { return "AdvancedComboBoxEdit"; }
        }

        [Browsable(false)]
        public IDictionary DataSource
        {
            get { return _dataSource; }
            set { _dataSource = value; }
        }

        /// <summary>
        /// Replaces the list by the values of DataSource.
        /// </summary>
        public void DataBind()
        {
            // EndUpdate sits in finally so the batched update is closed even if enumerating the
            // dictionary throws.
            Items.BeginUpdate();
            try
            {
                Items.Clear();
                // A null source leaves the list cleared rather than failing.
                if (_dataSource != null)
                    foreach (DictionaryEntry entry in _dataSource)
                        Items.Add(entry.Value);
            }
            finally
            {
                Items.EndUpdate();
            }
        }
    }
}
