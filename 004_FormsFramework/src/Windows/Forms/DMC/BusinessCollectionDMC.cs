using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Schema;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.Utils;
using FormsFramework.Common;
using FormsFramework.Common.Actions;
using FormsFramework.Common.EventArguments;
using FrameworkBase.Business;
using FrameworkBase.Collections;
using FrameworkBase.Exceptions;
using FrameworkBase.Utils;
using System.Text;
using System.Drawing;
using DevExpress.XtraEditors.Repository;
using System.Collections;

namespace FormsFramework.Windows.Forms.DMC
{
	[ToolboxItem(true)]
	public sealed class BusinessCollectionDMC : BusinessCollectionDMCBase
	{
		/// <summary>
		/// The view bound as the grid's main view; nearly every method reads focus, rows or columns
		/// from it.
		/// </summary>
		private           BusinessGridView   _dmcView           = null;
		private           DMCGridControl        _dmcGrid           = null;
		/// <summary>
		/// Set on each right-click so that disposing the view can hide a menu that is still open.
		/// </summary>
		private           PopupMenu             _popupMenu         = null;
		/// <summary>
		/// Key for this handler in the component's Events list; the custom add/remove accessors
		/// below store subscribers there.
		/// </summary>
		private static readonly object          _EventCellValueChanging   = new object();
		#region Constructors

		public BusinessCollectionDMC()
		{
			this.InitializeComponent();
			// Forces the grid to create its view infrastructure now, so configuration and data can
			// be applied before the control is first shown.
			this._dmcGrid.ForceInitialize();
		}
		
		public BusinessCollectionDMC(String aConfigurationFile,
									 Assembly aResourceAssembly)
		: this()
		{
			// Runs after the parameterless constructor, so the grid and view already exist when
			// the ResourceAssembly setter pushes the assembly to the view.
			this.ConfigurationFile = aConfigurationFile;
			this.ResourceAssembly  = aResourceAssembly;
		}

		#endregion Constructors
		#region Inicialization/destruction methods

		/// <summary>
		/// Inicialize visual components of class
		/// </summary>
		private void InitializeComponent()
		{
			this._dmcGrid = new DMCGridControl();
			this._dmcView = new BusinessGridView();

			((System.ComponentModel.ISupportInitialize)(this._dmcGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._dmcView)).BeginInit();
			this.SuspendLayout();

			// _GridControl
			this._dmcGrid.Dock = DockStyle.Fill;

			this._dmcGrid.EmbeddedNavigator.Buttons.Append.Visible = false;
			this._dmcGrid.EmbeddedNavigator.Buttons.Remove.Visible = false;
			this._dmcGrid.EmbeddedNavigator.Name = "";
			this._dmcGrid.EmbeddedNavigator.TextLocation = NavigatorButtonsTextLocation.None;
			this._dmcGrid.Location = new System.Drawing.Point(0, 0);
			this._dmcGrid.MainView = this._dmcView;
			this._dmcGrid.Name = "_dmcGrid";
			this._dmcGrid.Size = new System.Drawing.Size(248, 152);
			this._dmcGrid.TabIndex = 8;
			this._dmcGrid.ViewCollection.AddRange(new BaseView[] { this._dmcView });
			this._dmcGrid.MouseMove += new MouseEventHandler(this.DmcGridMouseMove);
			this._dmcGrid.DragOver += new DragEventHandler(this.DmcGridDragOver);
			this._dmcGrid.DragDrop += new DragEventHandler(this.DmcGridDragDrop);

			// _DMCView
			this._dmcView.GridControl = this._dmcGrid;
			this._dmcView.Name = "_dmcView";
            this._dmcView.OptionsCustomization.AllowGroup = false;
            this._dmcView.OptionsDetail.AllowZoomDetail = false;
            this._dmcView.OptionsDetail.EnableMasterViewMode = false;
            this._dmcView.OptionsDetail.ShowDetailTabs = false;
            this._dmcView.OptionsDetail.SmartDetailExpand = false;
            this._dmcView.OptionsDetail.SmartDetailExpandButtonMode = DetailExpandButtonMode.AlwaysEnabled;
            this._dmcView.OptionsMenu.EnableColumnMenu = false;
            this._dmcView.OptionsMenu.EnableFooterMenu = false;
            this._dmcView.OptionsMenu.EnableGroupPanelMenu = false;
            this._dmcView.OptionsNavigation.AutoFocusNewRow = true;
            this._dmcView.OptionsSelection.EnableAppearanceHideSelection = false;
            this._dmcView.OptionsView.RowAutoHeight = true;
            this._dmcView.OptionsView.ShowDetailButtons = false;
            this._dmcView.OptionsView.ShowGroupPanel = false;
			this._dmcView.AddFieldChanging(new EventHandler<ChangingEventArgs>(this.DmcView_EventCellValueChanging));
			this._dmcView.CellValueChanging += new CellValueChangedEventHandler(this.DmcViewCellValueChanging);
			this._dmcView.DoubleClick += new System.EventHandler(this.DmcViewDoubleClick);
			this._dmcView.Disposed += new System.EventHandler(this.DmcViewDisposed);
			this._dmcView.FocusedRowChanged += new FocusedRowChangedEventHandler(this.DmcViewFocusedRowChanged);
			this._dmcView.InitNewRow += new InitNewRowEventHandler(this.DmcViewInitNewRow);
			this._dmcView.InvalidRowException += new InvalidRowExceptionEventHandler(this.DmcViewInvalidRowException);
			this._dmcView.MouseUp += new MouseEventHandler(this.DmcViewMouseUp);
			this._dmcView.ValidateRow += new ValidateRowEventHandler(this.DmcViewValidateRow);
			this._dmcView.AddDataControllerRefreshed(new System.EventHandler(this.DmcViewRefreshed));
			this._dmcView.AddPopupHidden(new System.EventHandler(this.DmcViewEventRowDeleted));

			// BusinessObjectDMC
			this.Controls.Add(this._dmcGrid);
			this.Name = "BusinessCollectionDMC";
			this.Size = new System.Drawing.Size(248, 172);
			this.Controls.SetChildIndex(this._dmcGrid, 0);
			((System.ComponentModel.ISupportInitialize)(this._dmcGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._dmcView)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion Inicialization/destruction methods

		public void BusinessObjectSelect(IBusinessObject aBusinessObject)
		{
			// A null object becomes a null ID, so the view is asked to focus nothing rather than
			// throwing.
			BusinessObjectSelect(aBusinessObject != null ? new int?(aBusinessObject.ID) : null);
		}

		public void BusinessObjectSelect(int? aBusinessObjectID)
		{
			this._dmcView.SetFocusedID(aBusinessObjectID);
		}
		#region Event processing

		public event EventHandlerCellValueChanging EventCellValueChanging
		{
			add { Events.AddHandler(_EventCellValueChanging, value); }
			remove { Events.RemoveHandler(_EventCellValueChanging, value); }
		}
		#endregion Event processing
		#region Grid methods

		public void ColumnVisibleSet(String aColumnName, bool aVisible)
		{
			// ColumnByName returns null for an unknown name, so a bad name is ignored.
			var column = this._dmcView.Columns.ColumnByName(aColumnName);

			if (column != null)
				column.Visible = aVisible;
		}

		public void CurrentRowRefresh()
		{
			this._dmcView.RefreshRow(this._dmcView.FocusedRowHandle);
		}

		public override void DataUnbind()
		{
			base.DataUnbind();

			// Clears the view's configuration before removing columns, so nothing is rebuilt from
			// a stale configuration.
			this._dmcView.SetConfiguration(null);

			if (this._dmcView.Columns != null)
				this._dmcView.Columns.Clear();
		}
		#endregion Boundary management methods
        #region Drag and drop event handling methods

        private void DmcGridDragDrop(Object aSender, DragEventArgs aEventArgs)
        {
            // Takes the dragged object out of the wrapper that DmcGridMouseMove put into
            // DoDragDrop; DmcGridDragOver only allows a drop when that wrapper type is present.
            var businessObject = (DataPortableBusinessObject)((BusinessCollectionTreeDragDragObject)aEventArgs.Data.GetData(typeof(BusinessCollectionTreeDragDragObject))).BusinessObjectGet();

            // The target is the row under the drop point, found by hit-testing; the dragged and
            // the target objects go to OnEventDragDrop together.
            this.OnEventDragDrop(businessObject, (DataPortableBusinessObject)this._dmcView.GetRow(this._dmcView.CalcHitInfo(new Point(aEventArgs.X, aEventArgs.Y)).RowHandle));
        }

        private void DmcGridDragOver(Object aSender, DragEventArgs aEventArgs)
        {
            // Drops are refused when there is no grid configuration, dropping is not allowed, the
            // control is read-only, or the source does not offer a move. Only DragDataWrapper data is
            // accepted, as a move.
            if (this.ConfigurationGrid == null || !this.ConfigurationGrid.AllowDrop || this.ReadOnly || (aEventArgs.AllowedEffect & DragDropEffects.Move) == DragDropEffects.None)
                aEventArgs.Effect = DragDropEffects.None;
            else
				if (aEventArgs.Data.GetDataPresent(typeof(BusinessCollectionTreeDragDragObject)))
					aEventArgs.Effect = DragDropEffects.Move;
                else
                    aEventArgs.Effect = DragDropEffects.None;
        }

        private void DmcGridMouseMove(Object aSender, MouseEventArgs aEventArgs)
        {
            if (this.ConfigurationGrid != null)
            {
                // Hit-tests the cursor once and uses the result for both the tooltip and starting
                // a drag.
                GridHitInfo DataRowHit = this._dmcView.CalcHitInfo(new Point(aEventArgs.X, aEventArgs.Y));

                if (DataRowHit.InRow)
                {
                    // The tooltip's Object holds the row handle, so a new tooltip is built only
                    // when the cursor moves onto a different row, not on every mouse move inside
                    // the same row.
                    if (this.ConfigurationGrid.Hint != null)
                        if (DataRowHit.RowHandle == GridControl.InvalidRowHandle)
                            this._dmcView.SetToolTip(null);
                        else
                            if (this._dmcView.GetToolTip() == null || !this._dmcView.GetToolTip().Object.Equals(DataRowHit.RowHandle))
                                this._dmcView.SetToolTip(new ToolTipControlInfo(DataRowHit.RowHandle,
                                                                                           ToolTipGet((DataPortableBusinessObject)this._dmcView.GetRow(DataRowHit.RowHandle))));

                    // Dragging starts on any move with the left button held inside a row, only
                    // when the configuration allows it; the whole object is wrapped so the drop
                    // target can recover it.
                    if (this.ConfigurationGrid.AllowDrag && aEventArgs.Button == MouseButtons.Left)
                    {
                        DataPortableBusinessObject dataPortableBusinessObject = (DataPortableBusinessObject)this._dmcView.GetRow(DataRowHit.RowHandle);

						if (dataPortableBusinessObject != null)
							this._dmcGrid.DoDragDrop(new BusinessCollectionTreeDragDragObject(dataPortableBusinessObject),
													DragDropEffects.Move);
                    }
                }
                else
                    this._dmcView.SetToolTip(null);
            }
        }
        #endregion Drag and drop event handling methods

        #region Grid event handling methods

		private void DmcView_EventCellValueChanging(Object aSender, ChangingEventArgs aEventArgs)
		{
			// Event args are built only if someone subscribed. Cancel is passed in and copied
			// back, so a subscriber can veto the edit of the focused column's field.
			if (Events[_EventCellValueChanging] != null)
			{
				EventArgsCellValueChanging arguments = new EventArgsCellValueChanging(CurrentBusinessObjectGet(),
																					  aEventArgs.Cancel,
																					  this._dmcView.FocusedColumn.FieldName,
																					  aEventArgs.NewValue,
																					  aEventArgs.OldValue);

				((EventHandlerCellValueChanging)(Events[_EventCellValueChanging]))(arguments);
				aEventArgs.Cancel = arguments.Cancel;
			}
		}

        private void DmcViewCellValueChanging(Object aSender, CellValueChangedEventArgs aEventArgs)
        {
            // Passes the row's object, the column Name (not its FieldName) and the new value on to
            // the base class.
            this.OnEventCellValueChanged((DataPortableBusinessObject)this._dmcView.GetRow(aEventArgs.RowHandle), aEventArgs.Column.Name, aEventArgs.Value);
        }

		private void DmcViewDisposed(Object aSender, System.EventArgs aEventArgs)
		{
			// A right-click menu may still be open when the view goes away, so it is hidden here.
			if (this._popupMenu != null)
				this._popupMenu.HidePopup();
		}

        private void DmcViewDoubleClick(Object sender, EventArgs e)
        {
            // A double click counts only when exactly one row is selected; several selected rows
            // raise nothing.
            if (this._dmcView.SelectedRowsCount == 1)
                this.EventDoubleClickRaise(new EventArgsBOAfter(this._dmcView.GetBusinessObject()));
        }

        private void DmcViewFocusedRowChanged(Object aSender, FocusedRowChangedEventArgs aEventArgs)
        {
			// Both handles are turned into objects, so listeners get the new and the previous
			// business object.
			this.OnEventRowChanged((DataPortableBusinessObject)this._dmcView.GetRow(aEventArgs.FocusedRowHandle), (DataPortableBusinessObject)this._dmcView.GetRow(aEventArgs.PrevFocusedRowHandle));
        }

        private void DmcViewInitNewRow(Object aSender, InitNewRowEventArgs aEventArgs)
        {
        }

        private void DmcViewInvalidRowException(Object aSender, InvalidRowExceptionEventArgs aEventArgs)
        {
            // Warnings are dropped silently. Framework exceptions with validation errors on the
            // object are shown as per-column error marks; otherwise their processed messages, or
            // the plain exception message for other types, become the row error text.
            if (aEventArgs.Exception is System.ComponentModel.WarningException)
                aEventArgs.ExceptionMode = DevExpress.XtraEditors.Controls.ExceptionMode.NoAction;
            else 
            if (aEventArgs.Exception is ExceptionFramework)
            {
                DataPortableBusinessObject businessObject = (DataPortableBusinessObject)this._dmcView.GetRow(this._dmcView.FocusedRowHandle);

                if (businessObject.HasErrors)
                {
                    foreach (DictionaryEntry error in businessObject.ErrorMessagesGet())
                        this._dmcView.SetColumnError(this._dmcView.Columns[(String)error.Key], (String)error.Value);

                    // The column error marks already show the problem, so the grid's default error
                    // message is suppressed.
                    aEventArgs.ExceptionMode = DevExpress.XtraEditors.Controls.ExceptionMode.NoAction;
                }
                else
                {
                    StringBuilder messages = new StringBuilder();

                    // Each message from the framework exception is appended with a separator, so
                    // several messages show as separate lines in one error text.
                    foreach (String message in SystemUtils.ExceptionProcess((ExceptionFramework)aEventArgs.Exception))
                    {
                        messages.Append(message);
                        messages.Append("\n\r");
                    }

                    aEventArgs.ErrorText = messages.ToString();
                }
            }
            else
                aEventArgs.ErrorText = aEventArgs.Exception.Message;
        }

        private void DmcViewMouseUp(Object aSender, MouseEventArgs aEventArgs)
        {
            if (aEventArgs.Button == MouseButtons.Right && ConfigurationGrid != null && ConfigurationGrid.Popup != null)
            {
                // A new menu is built on each right-click from PopupItemsGet and shown at the
                // click point converted to screen coordinates.
                this._popupMenu = new PopupMenu(BarManager);
                this._popupMenu.AddItems(this.PopupItemsGet());
                this._popupMenu.ShowPopup(BarManager, this.PointToScreen(new Point(aEventArgs.X, aEventArgs.Y)));
            }
        }

        private void DmcViewRefreshed(Object aSender, System.EventArgs aEventArgs)
        {
			// After a data refresh the current object is reported as the focused row with no
			// previous row.
			this.OnEventRowChanged(this.CurrentBusinessObject, null);
        }

        private void DmcViewEventRowDeleted(Object   aSender, EventArgs aEventArgs)
        {
            // Shows the "object does not exist" message, then runs the Refresh command so the grid
            // reloads from the data source.
            AdvancedMessageBox.Show(this,
                                    ResourceUtils.StringGet(BusinessObjectDMC_Message_BODoesNotExist, Assembly.GetExecutingAssembly()),
                                    null,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);

            ((IActionListener)this).ActionPerform(FixedCommand.Refresh, null);
        }

        private void DmcViewValidateRow(Object aSender, ValidateRowEventArgs aEventArgs)
        {
            // Old marks are cleared first, so errors from an earlier failed validation do not stay
            // once the row is valid.
            this._dmcView.ClearColumnErrors();

            DataPortableBusinessObject businessObject = (DataPortableBusinessObject)aEventArgs.Row;

            // When DmcValidateRow rejects the row, the grid keeps the row in edit mode and every
            // error the object reports is shown on the column keyed by that error.
            if (!this.DmcValidateRow(businessObject, aEventArgs.RowHandle))
            {
                aEventArgs.Valid = false;

                foreach (DictionaryEntry error in businessObject.ErrorMessagesGet())
                    this._dmcView.SetColumnError(this._dmcView.Columns[(String)error.Key], (String)error.Value);
            }
        }
        #endregion Grid event handling methods

        #region Common  methods

        protected override void AfterEditFormOpen()
        {
            // Mouse handling, blocked while the edit form opens, is allowed again.
            this._dmcGrid.BlockMouseMove(false);
        }

        protected override void BeforeEditFormOpen()
        {
            this._dmcGrid.BlockMouseMove(true);
        }

        protected override void ChangedDataSet(NameValueCollectionEx aChangedData)
        {
            // Int32.MinValue is the grid's invalid-row handle; with no focused row there is
            // nowhere to write the values.
            if (this._dmcView.FocusedRowHandle == Int32.MinValue)
                return;

            // Each key is matched to a column by Name, and only the first match is written on the
            // focused row; keys with no such column are ignored.
            foreach (DictionaryEntry Data in aChangedData)
                foreach (GridColumn column in this._dmcView.Columns)
                    if (column.Name == (String)Data.Key)
                    {
                        this._dmcView.SetRowCellValue(this._dmcView.FocusedRowHandle, column, Data.Value);

                        break;
                    }
        }

        protected override IBusinessObject CurrentBusinessObjectGet()
        {
            return this._dmcView.GetBusinessObject();
        }

        protected override IBusinessObject CurrentBusinessObjectForCommandGet(FixedCommand aCommandType)
        {
            switch (aCommandType)
            {
                // With AutoFocusNewRow on, the added row takes focus, so the fall-through return
                // yields the new row's object.
                case FixedCommand.New:
                    {
                        this._dmcView.AddNewRow();
                    }
                    break;
                case FixedCommand.Clone:
                    {
                        // The source is read before AddNewRow, because adding a row moves focus
                        // away from it.
                        IBusinessObject SourceBusinessObject = this.CurrentBusinessObjectGet();

                        this._dmcView.AddNewRow();

                        IBusinessObject Result = (IBusinessObject)this._dmcView.GetRow(this._dmcView.FocusedRowHandle);

                        // The new row's object is filled from the source object and returned in
                        // place of the focused one.
                        Result.Initialize(SourceBusinessObject);
                        return Result;
                    }
                default:
                    break;
            }
            return this.CurrentBusinessObjectGet();
        }

        protected override NameValueCollectionEx DisplayDataGet()
        {
            // With no focused row an empty collection is returned instead of reading cells.
            if (this._dmcView.FocusedRowHandle != Int32.MinValue)
                return this.DisplayDataGet(this._dmcView.FocusedRowHandle);
            else
                return new NameValueCollectionEx(0);
        }

        protected override NameValueCollectionEx DisplayDataGet(int aRowHadle)
        {
            NameValueCollectionEx result = new NameValueCollectionEx(this._dmcView.Columns.Count);

            // Only editable columns are collected, keyed by column Name, the same keys
            // ChangedDataSet matches on.
            foreach (GridColumn Column in this._dmcView.Columns)
                if (!Column.ReadOnly)
                    result.Add(Column.Name, this._dmcView.GetRowCellValue(aRowHadle, Column));

            return result;
        }

        protected override void Dispose(Boolean aDisposing)
        {
            if (aDisposing)
            {
                // Handlers are removed with new delegates for the same methods; delegate equality
                // makes these removals match the ones added in InitializeComponent.
                this._dmcView.RemoveFieldChanging(DmcView_EventCellValueChanging);
				this._dmcView.CellValueChanging -= DmcViewCellValueChanging;
                this._dmcView.Disposed -= DmcViewDisposed;
				this._dmcView.DoubleClick -= DmcViewDoubleClick;
				this._dmcView.FocusedRowChanged -= DmcViewFocusedRowChanged;
				this._dmcView.InitNewRow -= DmcViewInitNewRow;
				this._dmcView.InvalidRowException -= DmcViewInvalidRowException;
				this._dmcView.MouseUp -= DmcViewMouseUp;
				this._dmcView.ValidateRow -= DmcViewValidateRow;
				this._dmcView.RemoveDataControllerRefreshed(DmcViewRefreshed);
				this._dmcView.RemovePopupHidden(DmcViewEventRowDeleted);
                this._dmcGrid.MouseMove -= new MouseEventHandler(this.DmcGridMouseMove);
                this._dmcGrid.DragOver -= new DragEventHandler(this.DmcGridDragOver);
                this._dmcGrid.DragDrop -= new DragEventHandler(this.DmcGridDragDrop);
            }
            base.Dispose(aDisposing);
        }

        protected override void DMCLanguageUpdate()
        {
            base.DMCLanguageUpdate();
            
            ((IMultiLanguage)this._dmcView).LanguageUpdate();

            if (this.DataSource != null)
            {
                this._dmcView.RefreshDataSource(this.DataSource);

                // Row data is refreshed again only when the items are multi-language objects,
                // since only those can show text that depends on the language.
                if (typeof(IMultiLanguage).IsAssignableFrom(this.DataSource.ItemType))
                    this._dmcView.RefreshData();
            }
        }

        protected override IBusinessObject OnDeleteCommand()
        {
			// Pending edits on the current row are discarded before the row is deleted.
			this._dmcView.CancelUpdateCurrentRow();

            int AffectedRow = this._dmcView.FocusedRowHandle;
            DataPortableBusinessObject result = (DataPortableBusinessObject)this._dmcView.GetRow(AffectedRow);

            // Deferred-deletable objects are only taken out of the view; other objects are also
            // removed from DataSource by ID when the delete marked them as deleted and they are
            // still present.
            if (result is IDeferredDeletableObject)
                this._dmcView.DeleteRow(AffectedRow);
            else
            {
                this._dmcView.DeleteRow(AffectedRow);

                if (result.IsDeleted && this.DataSource.Contains(result.ID))
                    this.DataSource.Remove(result.ID);
            }

            this._dmcView.RefreshData();

            return result;
        }

        protected override void OnEditFinish(IBusinessObject aBusinessObject, Boolean aChanged, Boolean aCreated)
        {
            // Detached so that refreshing or cancelling the row does not fire row-changed events;
            // at most one is raised by hand below.
            this._dmcView.FocusedRowChanged -= new FocusedRowChangedEventHandler(this.DmcViewFocusedRowChanged);

            Int32 FocusedRow = this._dmcView.FocusedRowHandle;

            this._dmcView.RefreshRow(this._dmcView.FocusedRowHandle);
            // With rows present, or for a new object, the current row's edit state is cancelled so
            // the grid does not keep it open.
            if (this._dmcView.RowCount > 0 || aBusinessObject.IsNew)
                this._dmcView.CancelUpdateCurrentRow();

            this._dmcView.FocusedRowChanged += new FocusedRowChangedEventHandler(this.DmcViewFocusedRowChanged);

            // If focus moved, for example from handle 3 to another row after a new row was
            // cancelled, the handler runs once with the old and new handles.
            if (FocusedRow != this._dmcView.FocusedRowHandle)
                this.DmcViewFocusedRowChanged(this._dmcView,
                                              new FocusedRowChangedEventArgs(FocusedRow,this._dmcView.FocusedRowHandle));

            if (aCreated)
                this.EventObjectAddedRaise(aBusinessObject);
        }

        protected override void Prepare()
        {
            base.Prepare();

			// DataSource must be set here; its item type tells the view which business type it
			// shows.
			this._dmcView.SetBusinessType(this.DataSource.ItemType);

            // Progress marker reported in hex in the wrapped exception, showing which step failed;
            // 0xFF means every step finished.
            int line = 0;
            try
            {
                line = 1;
                if (this._dmcView.IsEditing)
                {
                    line = 2;
                    this._dmcView.CancelUpdateCurrentRow();
                }

                line = 3;
                // Paired with EndUpdate in the finally block, so the view is never left locked,
                // even when a step throws.
                this._dmcView.BeginUpdate();
                line = 4;
                this._dmcView.SetReadOnly(this.ReadOnly);

                line = 5;
                // Columns and configuration are rebuilt only when the item type changed; otherwise
                // only column read-only states are refreshed.
                if (this.IsDataSourceTypeChanged)
                {
                    line = 6;
                    this._dmcView.SetConfiguration(this.ConfigurationGrid);
                    line = 7;
                    this._dmcView.DataSourceUpdate(this.DataSource, this.Actions, this.EventLookupPrepareDelegate);
                }
                else
                {
                    line = 8;
                    this._dmcView.RefreshColumnsReadOnly(this.DataSource);
                }
                line = 9;
				FocusedRowChangedEventHandler prepareFocusedRowChangedEventHandler = new FocusedRowChangedEventHandler(this.DmcViewFocusedRowChanged);
                line = 10;
				ValidateRowEventHandler prepareValidateRowEventHandler = new ValidateRowEventHandler(this.DmcViewValidateRow);

                line = 11;
                // Row-changed events are held back while views are re-bound and initialized, so
                // listeners do not see the focus moving through the rows in between.
                this._dmcView.FocusedRowChanged -= prepareFocusedRowChangedEventHandler;
                line = 12;
                this._dmcGrid.ViewCollectionSet(this.DataSource);
                line = 13;
                // Dropping is allowed only by configuration and only when the control is editable;
                // ConfigurationGrid must not be null here.
                this._dmcGrid.AllowDrop = this.ConfigurationGrid.AllowDrop && !this.ReadOnly;
                line = 14;
                this._dmcGrid.ViewsInitialize();
                line = 15;
                this._dmcView.FocusedRowChanged += prepareFocusedRowChangedEventHandler;
                line = 16;
                this._dmcView.BestFitColumns();
				line = 17;
				this._dmcView.RefreshData();
                line = 0xFF;
            }
            catch (System.Exception e)
            {
                throw new ExceptionFramework(String.Format("Unexpected exception in BusinessCollectionDMC.Prepare(), line 0x{0:X2}", line),
                                             e,
                                             ExceptionKind.Critical);
            }
            finally
            {
                this._dmcView.EndUpdate();
            }
            // Listeners are told the current row once, with Int32.MinValue as the previous handle,
            // after the view is unlocked.
            this.DmcViewFocusedRowChanged(this._dmcView, new FocusedRowChangedEventArgs(Int32.MinValue,
                                                                                        this._dmcView.FocusedRowHandle));
        }

        protected override void ReadOnlyChanged(Boolean aReadOnly)
        {
            base.ReadOnlyChanged(aReadOnly);
            this._dmcView.SetReadOnly(aReadOnly);
        }

        #endregion Common methods
        #region Common properties

        protected override DevExpress.XtraEditors.INavigatableControl NavigatableControl
        {
            get { return this._dmcGrid; }
        }

        public override Assembly ResourceAssembly
        {
            get { return base.ResourceAssembly; }
            set
            {
                // The view receives the assembly before the base class stores it.
                this._dmcView.SetResourceAssembly(value);
                base.ResourceAssembly = value;
            }
        }

        [Browsable(false)]
        public int SelectedRowIndex
        {
            // Exposes the grid's focused row handle, not a position in the data source.
            get { return this._dmcView.FocusedRowHandle; }
            set { this._dmcView.FocusedRowHandle = value; }
        }
        #endregion Common properties
    }
}
