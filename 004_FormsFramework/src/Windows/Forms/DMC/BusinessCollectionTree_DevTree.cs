/*
 * Wraps a DevExpress TreeList for business collections. The setters only store state, and
 * PrepareDataSource turns the configuration into columns and rebinds the data. Each column is a
 * configured name that is a property of the collection's item type. Columns are built only while
 * none exist, so SetConfiguration clears them to force a rebuild. The read-only flag from
 * SetOptions reaches both the columns already built and those built later, and the tooltip is set
 * from outside and given for any point.
 */
using System.Drawing;
using System.Reflection;
using DevExpress.Utils;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using FormsFramework.Common.Actions;
using FormsFramework.Windows.Forms.DMC.Configuration;
using FormsFramework.Windows.Forms.DMC.Configuration.Description;
using FormsFramework.Windows.Forms.RepositoryItems;
using FrameworkBase.Business;
using FrameworkBase.Utils;

namespace FormsFramework.Windows.Forms.DMC
{
    /// <summary>
    /// Tree list of a BusinessCollectionTree: shows a business collection as a tree (ID/ParentID)
    /// with the columns and editors of its BCConfiguration.
    /// </summary>
    internal sealed class BusinessCollectionTree_DevTree : TreeList, IToolTipControlClient
    {
        private BCConfiguration objConfiguration;
        private IBusinessCollection objDataSource;
        private Assembly objResourceAssembly;
        private bool bolReadOnly;
        private ToolTipControlInfo objToolTip;

        public BusinessCollectionTree_DevTree()
        {
            // Items nest by these fields: an item goes under the one whose ID equals its ParentID.
            KeyFieldName = "ID";
            ParentFieldName = "ParentID";
        }

        /// <summary>
        /// Tooltip shown for the node under the mouse; null shows none.
        /// </summary>
        public ToolTipControlInfo ActiveToolTipControlInfo
        {
            get { return objToolTip; }
            set { objToolTip = value; }
        }

        /// <summary>
        /// The business object a node shows; null for no node.
        /// </summary>
        public IBusinessObject GetBusinessObject(TreeListNode aNode)
        {
            // Records that are not IBusinessObject give null as well.
            return aNode == null ? null : GetDataRecordByNode(aNode) as IBusinessObject;
        }

        public void SetConfiguration(BCConfiguration aConfiguration)
        {
            objConfiguration = aConfiguration;
            Columns.Clear();
        }

        public void SetDataSource(IBusinessCollection aDataSource)
        {
            objDataSource = aDataSource;
        }

        public void SetResourceAssembly(Assembly aResourceAssembly)
        {
            objResourceAssembly = aResourceAssembly;
        }

        /// <summary>
        /// Editing follows the configuration unless the tree is read-only.
        /// </summary>
        public void SetOptions(bool aReadOnly)
        {
            bolReadOnly = aReadOnly;
            // Without a configuration editing stays off, so SetOptions called before
            // SetConfiguration must be called again to allow it.
            OptionsBehavior.Editable = !aReadOnly && objConfiguration != null && objConfiguration.AllowGridEdit;
            foreach (TreeListColumn column in Columns)
                if (column.ColumnEdit != null)
                    column.ColumnEdit.ReadOnly = aReadOnly;
        }

        /// <summary>
        /// Builds the configured columns (once per configuration) and binds the collection again.
        /// </summary>
        public void PrepareDataSource(ActionCollection anActions, EventHandlerLookupPrepare anEventHandlerLookupPrepare)
        {
            BeginUpdate();
            try
            {
                // Without both a configuration and a data source, or once columns exist, only the
                // rebinding below runs.
                if (Columns.Count == 0 && objConfiguration != null && objDataSource != null)
                {
                    int index = 0;
                    foreach (BCColumnDescription description in objConfiguration.Columns)
                    {
                        // Names with no matching property are skipped without advancing index, so
                        // visible positions stay consecutive: A, Missing, B become 0 and 1.
                        PropertyInfo propertyInfo = objDataSource.ItemType.GetProperty(description.Name);
                        if (propertyInfo == null)
                            continue;
                        TreeListColumn column = Columns.Add();
                        column.Name = description.Name;
                        column.FieldName = description.Name;
                        column.Caption = ResourceUtils.StringGet(description.CaptionResourceID, objResourceAssembly);
                        column.VisibleIndex = index++;
                        column.ColumnEdit = RIBusinessObject.InstanceGet(propertyInfo, description, anActions, objResourceAssembly, anEventHandlerLookupPrepare);
                        // The |= keeps any read-only the editor already has and adds the tree's
                        // flag and the column's own.
                        column.ColumnEdit.ReadOnly |= bolReadOnly || description.ReadOnly;
                        // A width of 0 or less keeps the default column width.
                        if (description.Width > 0)
                            column.Width = description.Width;
                    }
                    OptionsView.ShowColumns = objConfiguration.HeaderVisible;
                }
                // Clearing first makes the tree bind again even when the same collection is set
                // twice.
                DataSource = null;
                DataSource = objDataSource;
            }
            finally
            {
                // In finally, so the tree leaves update mode even if building a column throws.
                EndUpdate();
            }
        }

        /// <summary>
        /// Leaves no node focused.
        /// </summary>
        public void ResetKeyboardSelection()
        {
            FocusedNode = null;
            Selection.Clear();
        }

        #region IToolTipControlClient Members

        ToolTipControlInfo IToolTipControlClient.GetObjectInfo(Point point)
        {
            // The point is ignored: the one stored tooltip answers everywhere.
            return objToolTip;
        }

        bool IToolTipControlClient.ShowToolTips
        {
            get { return objToolTip != null; }
        }

        #endregion
    }
}
