/*
 * Repository item for a popup editor whose drop-down is a business tree. DataBind reads
 * DataSource, ConfigurationFile and ResourceAssembly at call time, so they must be set before it;
 * later changes reach GetDisplayText but not the built tree. The value stored is a business
 * object's ID, which GetDisplayText looks up in the same collection to show its DataMember text.
 */
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using FormsFramework.Common.EventArguments;
using FormsFramework.Windows.Forms.DMC;
using FormsFramework.Windows.Forms.Editors;
using FrameworkBase.Business;

namespace FormsFramework.Windows.Forms.RepositoryItems
{
    /// <summary>
    /// Properties of AdvancedComboBoxTree: the drop-down is a BusinessCollectionTree over
    /// DataSource (configured by ConfigurationFile); a double click takes the node's ID as the
    /// value, and DataMember names the property shown as the text.
    /// </summary>
    public class RIAdvancedComboBoxTree : RepositoryItemPopupContainerEdit
    {
        private DataPortableBusinessCollection _dataSource;
        private string _dataMember = string.Empty;
        private string _configurationFile = string.Empty;
        private Assembly _resourceAssembly;

        protected override EditorClassInfo EditorClassInfo
        {
            get { return RegistrationInfoEditor.Default.Editors[EditorTypeName]; }
        }

        [Browsable(false)]
        public override string EditorTypeName
        {
            get { return "AdvancedComboBoxTree"; }
        }

        [Browsable(false)]
        public DataPortableBusinessCollection DataSource
        {
            get { return _dataSource; }
            set { _dataSource = value; }
        }

        public string DataMember
        {
            get { return _dataMember; }
            // Null is stored as empty, so TextGet's Length check never meets null.
            set { _dataMember = value ?? string.Empty; }
        }

        public string ConfigurationFile
        {
            get { return _configurationFile; }
            set { _configurationFile = value ?? string.Empty; }
        }

        [Browsable(false)]
        public Assembly ResourceAssembly
        {
            get { return _resourceAssembly; }
            set { _resourceAssembly = value; }
        }

        /// <summary>
        /// Builds the drop-down tree over DataSource.
        /// </summary>
        public void DataBind()
        {
            // Each call builds a new tree and popup, replacing PopupControl.
            BusinessCollectionTree tree = new BusinessCollectionTree(_configurationFile, _resourceAssembly);
            tree.Dock = DockStyle.Fill;
            tree.DataSource = _dataSource;
            tree.EventDoubleClick += delegate(EventArgsBOAfter aEventArgs)
            {
                PopupBaseEdit edit = OwnerEdit as PopupBaseEdit;
                // Nothing happens when the item has no popup editor as owner or the click hit no
                // business object.
                if (edit == null || aEventArgs.BusinessObject == null)
                    return;
                edit.EditValue = aEventArgs.BusinessObject.ID;
                edit.ClosePopup();
            };
            PopupContainerControl popup = new PopupContainerControl();
            // The drop-down has a fixed size of 250 by 200 pixels, and the docked tree fills it.
            popup.Size = new System.Drawing.Size(250, 200);
            popup.Controls.Add(tree);
            PopupControl = popup;
            // Bound last, once the tree has its data source and sits in the popup.
            tree.DataBind();
        }

        /// <summary>
        /// The DataMember text of the business object with the ID in the value.
        /// </summary>
        public override string GetDisplayText(object aValue)
        {
            IBusinessCollection collection = _dataSource;
            // An empty value, no collection or an ID not in it falls back to the base text.
            if (aValue == null || collection == null || !collection.Contains(aValue))
                return base.GetDisplayText(aValue);
            // Example: with DataMember Name the object's Name property is shown; with an empty
            // DataMember, its ToString.
            return RIAdvancedComboBox.TextGet(collection[aValue], _dataMember);
        }
    }
}
