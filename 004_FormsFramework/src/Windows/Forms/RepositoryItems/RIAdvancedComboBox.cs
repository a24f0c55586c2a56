using System.Collections;
using System.ComponentModel;
using System.Reflection;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using FormsFramework.Windows.Forms.Editors;

namespace FormsFramework.Windows.Forms.RepositoryItems
{
    /// <summary>
    /// Properties of AdvancedComboBox: image combo items filled from a dictionary (key = value
    /// of the item, DataMember = property of the entry's value shown as text).
    /// </summary>
    public class RIAdvancedComboBox : RepositoryItemImageComboBox
    {
        private IDictionary _dataSource;
        private string _dataMember = string.Empty;

        protected override EditorClassInfo EditorClassInfo
        {
            get { return RegistrationInfoEditor.Default.Editors[EditorTypeName]; }
        }

        [Browsable(false)]
        public override string EditorTypeName
        {
            get { return "AdvancedComboBox"; }
        }

        [Browsable(false)]
        public IDictionary DataSource
        {
            get { return _dataSource; }
            set { _dataSource = value; }
        }

        public string DataMember
        {
            get { return _dataMember; }
            set { _dataMember = value ?? string.Empty; }
        }

        /// <summary>
        /// Replaces the items by the entries of DataSource.
        /// </summary>
        public void DataBind()
        {
            Items.BeginUpdate();
            try
            {
                Items.Clear();
                if (_dataSource != null)
                    foreach (DictionaryEntry entry in _dataSource)
                        Items.Add(new ImageComboBoxItem(TextGet(entry.Value, _dataMember), entry.Key));
            }
            finally
            {
                Items.EndUpdate();
            }
        }

        /// <summary>
        /// The text of a value: its DataMember property when one is named, else the value itself.
        /// </summary>
        internal static string TextGet(object aValue, string aDataMember)
        {
            if (aValue != null && aDataMember.Length > 0)
            {
                PropertyInfo property = aValue.GetType().GetProperty(aDataMember);
                if (property != null)
                    aValue = property.GetValue(aValue, null);
            }
            return aValue == null ? string.Empty : aValue.ToString();
        }
    }
}
