/*
 * Tree list that builds its columns from a BCConfiguration and the item type of an
 * IBusinessCollection, binds to that collection and maps nodes back to business objects through an
 * "ID" column added after the data columns. Callers set Configuration, BusinessCollection,
 * ResourceAssembly and IsReadOnly, then call Initialize. Initialize applies the configuration
 * switches, rebuilds the columns, binds the data source, expands every node and focuses the first
 * row when needed. Read-only mode turns off dropping and editing and forces every column editor
 * read-only. Captions come from resources and LanguageUpdate reloads them, while tooltips fall
 * back to ToolTipCustom.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using FormsFramework.Common;
using FormsFramework.Common.Actions;
using FormsFramework.Windows.Forms.DMC.Configuration;
using FormsFramework.Windows.Forms.DMC.Configuration.Description;
using DevExpress.Utils;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using FrameworkBase.Business;

namespace FormsFramework.Windows.Forms.RepositoryItems.EditorContainer
{
	#region RETreeListView

	internal sealed class RETreeListView: TreeList, IToolTipControlClient, IMultiLanguage
	{
		public RETreeListView()
		{
			// Lets typing move focus to a matching node.
			OptionsBehavior.AllowIncrementalSearch = true;
		}

		#region Columns

		/// <summary>
		/// The caption is looked up in ResourceAssembly, and the editor is built from the reflected
		/// property plus the action collection and lookup handler that Initialize stores, so those
		/// must be set before columns are created.
		/// </summary>
		private void CreateColumn(TreeListColumn column, System.Reflection.PropertyInfo property, BCColumnDescription columnDescription, int visibleIndex)
		{
			column.Caption = FrameworkBase.Utils.ResourceUtils.StringGet(columnDescription.CaptionResourceID, ResourceAssembly);
			column.Name = columnDescription.Name;
			column.FieldName = columnDescription.Name;
			column.VisibleIndex = visibleIndex;
			column.ColumnEdit = FormsFramework.Windows.Forms.RepositoryItems.RIBusinessObject.InstanceGet(property, columnDescription, _actionCollection, ResourceAssembly, _eventHandlerLookupPrepare);
			// OR-ing keeps an editor that its description already made read-only; the control's
			// IsReadOnly can only add the flag, never clear it.
			column.ColumnEdit.ReadOnly |= IsReadOnly;
		}

		/// <summary>
		/// Unlike data columns, the ID column is given no VisibleIndex here; CreateBusinessObject
		/// reads this field to find a node's item in the collection.
		/// </summary>
		private void CreateIDColumn(TreeListColumn column)
		{
			column.Caption = "ID";
			column.Name = "ID";
			column.FieldName = "ID";
		}

		private void SetColumnSortOrder(TreeListColumn column, BCColumnDescription columnDescription)
		{
			// Ascending and Descending map across directly, and any other value gives no sorting.
			switch (columnDescription.SortOrder)
			{
				case DevExpress.Data.ColumnSortOrder.Ascending:
					column.SortOrder = SortOrder.Ascending;
					break;
				case DevExpress.Data.ColumnSortOrder.Descending:
					column.SortOrder = SortOrder.Descending;
					break;
				default:
					column.SortOrder = SortOrder.None;
					break;
			}
		}

		private void CreateColumns(FrameworkBase.Business.IBusinessCollection businessCollection)
		{
			#region Common columns

            // Clearing first makes repeated calls rebuild the columns rather than append to them;
            // a null collection leaves the list with no columns at all.
            Columns.Clear();

			if (businessCollection == null)
				return;

			int visibleIndex = 0;
			// Only Data-kind descriptions become columns, and visibleIndex counts just those, so
			// three data descriptions mixed with other kinds get indices 0, 1 and 2 in
			// configuration order.
			foreach (BCColumnDescription columnDescription in Configuration.Columns)
			{
				if (columnDescription.Kind == ColumnKind.Data)
				{
					// GetProperty returns null when the item type has no public property of that
					// name; that null is passed to CreateColumn as is.
					System.Reflection.PropertyInfo property = businessCollection.ItemType.GetProperty(columnDescription.Name);
					TreeListColumn column = Columns.Add();
					CreateColumn(column, property, columnDescription, visibleIndex++);
					SetColumnSortOrder(column, columnDescription);
				}
			}

			// The ID column is added last, after all data columns.
			CreateIDColumn(Columns.Add());

			#endregion
		}

		#endregion

		#region Internal

		#region BusinessCollection

		private BCConfiguration _configuration;
		private IBusinessCollection _businessCollection;

		#endregion

		/// <summary>
		/// Applies the configuration switches, rebuilds the columns and fits their widths between
		/// BeginInit and EndInit. The finally block makes EndInit run even if column creation
		/// throws. Configuration is read without a null check, so it must be set.
		/// </summary>
		private void DefaultInitialisation()
		{
			((DevExpress.XtraEditors.Container.EditorContainer)this).BeginInit();
			try
			{
				// Read-only mode overrides the configuration for dropping and editing, but node
				// dragging follows AllowDrag alone.
				this.AllowDrop = Configuration.AllowDrop && !IsReadOnly;
				this.OptionsBehavior.DragNodes = Configuration.AllowDrag;
				this.OptionsBehavior.Editable = !IsReadOnly && Configuration.AllowGridEdit;
				this.OptionsView.ShowIndicator = Configuration.IndicatorVisible;
				this.OptionsView.EnableAppearanceEvenRow = Configuration.EvenOddRowsShow;
				this.OptionsView.EnableAppearanceOddRow = Configuration.EvenOddRowsShow;
				this.OptionsView.ShowColumns = Configuration.HeaderVisible;
				this.OptionsSelection.EnableAppearanceFocusedCell = Configuration.FocusedCellVisible;

				if (BusinessCollection != null)
					CreateColumns(BusinessCollection);

				// The first column is the first data column, or the ID column when there are no
				// data columns.
				if (Columns.Count > 0)
					FocusedColumn = Columns[0];

				BestFitColumns();
			}
			finally
			{
				((DevExpress.XtraEditors.Container.EditorContainer)this).EndInit();
			}
		}

		/// <summary>
		/// Get businessObject for treeListNode
		/// </summary>
		/// <param name="treeListNode">Selected tree list node</param>
		/// <returns>business object</returns>
		public IBusinessObject CreateBusinessObject(TreeListNode treeListNode)
		{
			// The node's ID value is unboxed to int and used as a position in BusinessCollection,
			// so each item's ID must be an int equal to its index; a null node gives null.
			return treeListNode == null ? null : (IBusinessObject)BusinessCollection[(int)treeListNode.GetValue("ID")];
		}

		/// <summary>
		/// Both fields are stored by Initialize and handed to each column editor in CreateColumn.
		/// </summary>
		private ActionCollection _actionCollection;
		private EventHandlerLookupPrepare _eventHandlerLookupPrepare;

		/// <summary>
		/// Initialize control when his initialisation is done
		/// </summary>
		/// <param name="actionCollection">actionCollection</param>
		public void Initialize(FormsFramework.Common.Actions.ActionCollection actionCollection, EventHandlerLookupPrepare eventHandlerLookupPrepare)
		{
			_eventHandlerLookupPrepare = eventHandlerLookupPrepare;

			((DevExpress.XtraEditors.Container.EditorContainer)this).BeginInit();
			// Makes sure the window handle exists before the control is configured and bound.
			if (!IsHandleCreated)
				CreateHandle();

			// Set before DefaultInitialisation, because CreateColumn passes this and
			// _eventHandlerLookupPrepare to each editor it builds.
			_actionCollection = actionCollection;
			DefaultInitialisation();

			// Data binding needs a BindingContext, so a new one is supplied when none is
			// available.
			if (BindingContext == null)
				BindingContext = new System.Windows.Forms.BindingContext();

			// Compared before the assignment, so binding a different collection can be told apart
			// from binding the same one again.
			bool reassigned = (DataSource != BusinessCollection);
			DataSource = BusinessCollection;
			_actionCollection = actionCollection;
			this.UpdateDataSource(true);
			((DevExpress.XtraEditors.Container.EditorContainer)this).EndInit();
			// Runs after EndInit, so the nodes built from the bound data are all expanded.
			ExpandAll();

			// Focus moves to row 0 when the data source changed, or when the collection has items
			// and no row is focused; an existing focus is kept when the same collection is bound
			// again.
			if (reassigned || (BusinessCollection.Count > 0 && FocusedRowIndex < 0))
				FocusedRowIndex = 0;
		}

		/// <summary>
		/// Get node that lie under mouse inside actual cell
		/// </summary>
		/// <param name="p">point where mouse could be pressed</param>
		/// <returns>TreeListNode where mouse was pressed</returns>
		public TreeListNode GetHitNode(Point p)
		{
			// These hit areas lie outside the node's cells and give null; elsewhere the node under the point, if any, is returned.
			TreeListHitTest hitTest = Handler.GetHitTest(p);
			if (hitTest.HitInfoType == DevExpress.XtraTreeList.HitInfoType.StateImage
				|| hitTest.HitInfoType == DevExpress.XtraTreeList.HitInfoType.Button
				|| hitTest.HitInfoType == DevExpress.XtraTreeList.HitInfoType.RowIndicatorEdge
				|| hitTest.HitInfoType == DevExpress.XtraTreeList.HitInfoType.SelectImage
				|| hitTest.HitInfoType == DevExpress.XtraTreeList.HitInfoType.RowFooter
				|| hitTest.HitInfoType == DevExpress.XtraTreeList.HitInfoType.HScrollBar
				|| hitTest.HitInfoType == DevExpress.XtraTreeList.HitInfoType.VScrollBar)
				return null;
			return hitTest.Node;
		}

		/// <summary>
		/// Unselect all rows - only one row in TreeListView is acceptible!
		/// </summary>
		public void ClearSelection()
		{
			// Resets both the index and the node; the index goes through the overriding
			// FocusedRowIndex setter.
			this.FocusedRowIndex = -1;
			this.FocusedNode = null;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Configuration of control - mandatory
		/// </summary>
		[Category("FormsFramework")]
		public BCConfiguration Configuration
		{
			get
			{
				return _configuration;
			}
			set
			{
				_configuration = value;
			}
		}

		/// <summary>
		/// BusinessCollection - mandatory
		/// </summary>
		[Category("ForsmFramework"), DefaultValue(null), Browsable(false)]
		public IBusinessCollection BusinessCollection
		{
			get
			{
				return _businessCollection;
			}
			set
			{
				_businessCollection = value;
			}
		}

		
		/// <summary>
		/// ResourceAssembly is used to resolve captions both when columns are created and in
		/// LanguageUpdate.
		/// </summary>
		System.Reflection.Assembly _resourceAssembly;
		[DefaultValue(null), Browsable(false)]
		public System.Reflection.Assembly ResourceAssembly
		{
			get
			{
				return _resourceAssembly;
			}
			set
			{
				_resourceAssembly = value;
			}
		}

		bool _isReadOnly;
		/// <summary>
		/// Read only control (editing not allowed)
		/// </summary>
		public bool IsReadOnly
		{
			get
			{
				return _isReadOnly;
			}
			set
			{
				_isReadOnly = value;
			}
		}

		/// <summary>
		/// Focused row index(business object index)
		/// </summary>
		[Browsable(false)]
		protected override int FocusedRowIndex
		{
			get
			{
				return base.FocusedRowIndex;
			}
			set
			{
				// When the requested index equals the current one, the non-public TreeList
				// instance field currentSetFocus is set to null by reflection before the base
				// setter runs; GetField returns null if TreeList declares no such field.
				if (base.FocusedRowIndex == value)
				{
					System.Reflection.FieldInfo fieldInfo = typeof(TreeList).GetField("currentSetFocus", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.SetField);
					fieldInfo.SetValue(this, null);
				}
				base.FocusedRowIndex = value;
			}
		}
		#endregion
		#region ToolTip

		private DevExpress.Utils.ToolTipControlInfo _toolTipCustom;
		public DevExpress.Utils.ToolTipControlInfo ToolTipCustom
		{
			get
			{
				return _toolTipCustom;
			}
			set
			{
				_toolTipCustom = value;
			}
		}

		DevExpress.Utils.ToolTipControlInfo IToolTipControlClient.GetObjectInfo(Point point)
		{
			// The handler's tip for the point wins, and ToolTipCustom is returned only where the
			// handler has none.
			DevExpress.Utils.ToolTipControlInfo info = this.Handler.GetObjectTipInfo(point);
			if (info == null)
				return ToolTipCustom;
			return info;
		}

		bool IToolTipControlClient.ShowToolTips
		{
			get
			{
				return this.OptionsBehavior.ShowToolTips;
			}
		}

		#endregion
		#region IMultiLanguage Members

		void IMultiLanguage.LanguageUpdate()
		{
			// Captions are found by column name, which CreateColumn set to the description's name,
			// so this depends on the columns that CreateColumns built; descriptions of other kinds
			// have no column and are skipped.
			if (Configuration != null)
				foreach (BCColumnDescription columnDescription in Configuration.Columns)
				{
					if (columnDescription.Kind == ColumnKind.Data)
						Columns[columnDescription.Name].Caption = FrameworkBase.Utils.ResourceUtils.StringGet(columnDescription.CaptionResourceID, ResourceAssembly);
				}
		}
		#endregion
	}

	#endregion
}
