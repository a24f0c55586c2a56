/*
 * Shows a drillthrough result table in a banded grid, with the query text read-only on a second
 * tab, and exports the table to xls, xlsx or ods. The constructor builds the controls, stores the
 * table, members, row limit and action name, binds the action panel, builds bands and columns in
 * FillData, hides disallowed export buttons and sets the window title. Button clicks from the
 * action panel reach ActionPanelButtonClick, which dispatches by command key to the export
 * methods. Each export checks the format's size limits, asks for a file name and writes mDataTable
 * using GetColumnOrder, GetExportTitle and GetExportSubject. After a successful write, it offers
 * to open the file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraTab;
using FormsFramework;
using FormsFramework.Common;
using FormsFramework.Common.EventArguments;
using FormsFramework.Utils;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.DMC;
using FrameworkBase.Utils;
using OlapFormsFramework.Windows.Forms.MDXEditor;
using LorsaZo.Utils;

// DrillthroughForm.cs - Enthält die Klasse DrillthroughForm (als Teil von LorsaZo.Windows.Forms.Reportdesigner)

namespace LorsaZo.Windows.Forms.ReportDesigner
{
	/// <summary>
	/// Formular für die Anzeige der Drillthroughdaten.
	/// </summary>
	/// <seealso cref="AdvancedForm"/>
	/// <seealso cref="IMultiLanguage"/>
	public class DrillthroughForm : AdvancedForm, IMultiLanguage
	{
		#region -- Felder ---------------------------------------

		/// <summary>
		/// Name der Drillthrough-Action
		/// </summary>
		private string mActionName;

		/// <summary>
		/// Dtaentabelle mit den zu zeigenden Daten
		/// </summary>
		private DataTable mDataTable;
		
		/// <summary>
		/// Maximale Anzahl Zeilen
		/// </summary>
		private int mMaxRows;

		/// <summary>
		/// Geforderte Drillthroughmember
		/// </summary>
		private string mMembers;

		#endregion
	
		#region -- Konstruktoren ---------------------------------------

		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <param name="aDataTable">Tabelle mit den anzuzeigenden Daten</param>
		/// <param name="aMDX">Mehrdimensionale Abfrage</param>
		/// <param name="aMembers">Member, die der Drillthrough erzeugen sollen</param>
		/// <param name="aMaxRows">Maximale Anzahl Zeilen</param>
		/// <param name="aActionName">Name der Action</param>
		public DrillthroughForm (DataTable aDataTable, string aMDX, string aMembers, int aMaxRows, string aActionName)
		{
			// Must come first: every control field used below is null until InitializeComponent
			// creates it.
			InitializeComponent ();
			mDataTable = aDataTable;
			mMembers = aMembers;
			mMaxRows = aMaxRows;
			mActionName = aActionName;
			// ResourceAssembly goes to the panel before DataBind, and AcceptButton and
			// CancelButton are read from the panel only after binding.
			_aplDrillthrough.ResourceAssembly = ResourceAssembly;
			_aplDrillthrough.DataBind ();
			AcceptButton = _aplDrillthrough.AcceptButton;
			CancelButton = _aplDrillthrough.CancelButton;
			// aDataTable is the same object just stored in mDataTable, which the exports and
			// OnShown read later.
			FillData (aDataTable);
			_meMDXEditor.Text = aMDX;
			// Runs after DataBind and hides actions by command key.
			Populate ();
			((IMultiLanguage) this).LanguageUpdate ();
		}

		#endregion

		#region -- Methoden ---------------------------------------

		/// <summary>
		/// Intern: Rechte der Excel-Buttons setzen
		/// </summary>
		private void Populate ()
		{
			// Each format flag is checked on its own; the key strings match those dispatched in
			// ActionPanelButtonClick.
			if (!MideLia.ExportsAllowed.Excel2000Allowed)
			{
				_aplDrillthrough.Actions.Visible ("ExportExcel", false);
			}
			if (!MideLia.ExportsAllowed.Excel2007Allowed)
			{
				_aplDrillthrough.Actions.Visible ("ExportExcel2007", false);
			}
			if (!MideLia.ExportsAllowed.OpenOfficeAllowed)
			{
				_aplDrillthrough.Actions.Visible ("ExportODS", false);
			}
		}

		/// <summary>
		/// Intern: Grid-Spalte für Drillthrough-Daten anlegen
		/// </summary>
		/// <param name="aColumnName">Neuer Column-Name</param>
		/// <param name="aPropertyName">Beschriftung der Datenspalte</param>
		/// <returns>BandedGridColumn</returns>
		private static BandedGridColumn CreateBandedGridColumn (string aColumnName, string aPropertyName)
		{
			// Header text is the part after the last-level separator, e.g. "[Store].[$City]":
			// IndexOf("].[$") is 6, Substring(10, 15-6-5=4) gives "City"; "[Store].[City]" gives
			// IndexOf("].[") 6, Substring(9, 14-6-4=4), also "City".
			string lHeader = aPropertyName;
			string lOriginal = aPropertyName;
			// "].[$" is tried first so the "$" marker is cut off; the plain "].[" search would
			// also match such captions. A match at index 0 counts as no match, and then the full
			// caption is kept.
			int lIdx = lOriginal.IndexOf ("].[$");
			if (lIdx > 0)
			{
				lHeader = aPropertyName.Substring (lIdx + 4, aPropertyName.Length - lIdx - 5);
			}
			else
			{
				lIdx = lOriginal.IndexOf ("].[");
				if (lIdx > 0)
				{
					lHeader = aPropertyName.Substring (lIdx + 3, aPropertyName.Length - lIdx - 4);
				}
			}
			BandedGridColumn lResult = new BandedGridColumn {Caption = lHeader, FieldName = aColumnName, Name = aColumnName};
			lResult.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
			lResult.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			lResult.OptionsFilter.AllowFilter = true;
			lResult.Visible = true;
			// About 8 pixels per header character, clamped to 80..160: "City" gives 32, raised to
			// 80; a 30-character header gives 240, capped at 160.
			lResult.Width = Math.Min (Math.Max (lHeader.Length * 8, 80), 160);
			return lResult;
		}

		/// <summary>
		/// Intern: Reihenfolge der Spalten ermitteln
		/// </summary>
		/// <returns>Array mit Reihenfolge</returns>
		private int[] GetColumnOrder ()
		{
			// The array is indexed by each column's Ordinal and holds its position in Columns;
			// since Ordinal is that position, three columns yield {0, 1, 2}.
			int[] lOrder = new int [mDataTable.Columns.Count];
			for (int lIdx = 0; lIdx < mDataTable.Columns.Count; lIdx++)
			{
				lOrder [mDataTable.Columns[lIdx].Ordinal] = lIdx;
			}
			return lOrder;
		}

		/// <summary>
		/// Intern: Daten anzeigen
		/// </summary>
		/// <param name="aTable">Datentabelle</param>
		private void FillData (DataTable aTable)
		{
			// Both Begin/EndUpdate pairs wrap the whole build, and the finally block ensures
			// EndUpdate also runs if building throws.
			_grcDrillthrough.BeginUpdate ();
			_grvDrillthrough.BeginUpdate ();
			try
			{
				// Bands are keyed by the caption prefix, so columns with the same prefix share one
				// band; bands enter the view in order of first appearance.
				Dictionary<string, GridBand> lBands = new Dictionary<string, GridBand> ();
				int lColumnCount = 0;
				foreach (DataColumn lColumn in aTable.Columns)
				{
					int lIdx = lColumn.Caption.IndexOf ("].[");
					// "[$Store].[City]" has "].[" at 7, giving Substring(2, 5) = "Store";
					// "[Store].[City]" has it at 6, giving Substring(1, 5) = "Store". Captions
					// without "].[" (or with it at 0) get the empty band name and share one band.
					string lBand = lIdx > 0 ? lColumn.Caption.StartsWith ("[$") ? lColumn.Caption.Substring (2, lIdx - 2) : lColumn.Caption.Substring (1, lIdx - 1) : string.Empty;
					GridBand lGridBand;
					if (lBands.ContainsKey (lBand))
					{
						lGridBand = lBands [lBand];
					}
					else
					{
						lGridBand = new GridBand {Caption = lBand, Name = lBand};
						lBands.Add (lBand, lGridBand);
						_grvDrillthrough.Bands.Add (lGridBand);
					}
					// ColumnName becomes FieldName, so the grid binds by column name, while the
					// caption only shapes the header.
					BandedGridColumn lGridColumn = CreateBandedGridColumn (lColumn.ColumnName, lColumn.Caption);
					// The first column gets a fixed width of 40, overriding the computed width.
					if (lColumnCount == 0)
					{
						lGridColumn.Width = 40;
					}
					lGridBand.Columns.Add (lGridColumn);
					// The column is registered both in its band and in the view's column
					// collection.
					_grvDrillthrough.Columns.Add (lGridColumn);
					lColumnCount++;
				}
				// The data source is set only after all columns exist.
				_grcDrillthrough.DataSource = aTable;
			}
			finally
			{
				_grcDrillthrough.EndUpdate ();
				_grvDrillthrough.EndUpdate ();
			}
		}

		/// <summary>
		/// Intern: Daten exportieren
		/// </summary>
		/// <param name="aSender">Sender</param>
		/// <param name="aEventArgs">eventargs</param>
		// ReSharper disable UnusedParameter.Local
		private void ExportExcel2007 (BackgroundWorkerEx aSender, System.ComponentModel.DoWorkEventArgs aEventArgs)
		// ReSharper restore UnusedParameter.Local
		{
			// Runs on the worker started by ThreadExecute in StartExportExcel2007; the argument is
			// the chosen file name. The title falls back to the resource text when mActionName is
			// null or empty.
			string lFilename = (string) aEventArgs.Argument;
			OpenXmlExcelDrillthroughExporter lExporter = new OpenXmlExcelDrillthroughExporter (lFilename, mDataTable, GetColumnOrder (), string.IsNullOrEmpty (mActionName) ? StringGet ("DrillthroughForm_ExportExcel_Title") : mActionName, StringGet ("DrillthroughForm_ExportExcel_Subject", mMembers, mMaxRows), MideLia.ActiveUserName);
			lExporter.Export ();
		}

		/// <summary>
		/// Intern: Titel für exportierte Dokumente
		/// </summary>
		/// <returns>Name der Action oder Standardtitel</returns>
		private string GetExportTitle ()
		{
			// A null or empty action name gives the resource title; otherwise the action name is
			// the title.
			return string.IsNullOrEmpty (mActionName) ? ResourceUtils.StringGet ("DrillthroughForm_ExportExcel_Title", ResourceAssembly) : mActionName;
		}

		/// <summary>
		/// Intern: Betreff für exportierte Dokumente
		/// </summary>
		/// <returns>Betreff</returns>
		private string GetExportSubject ()
		{
			// The subject is formatted from the members and the row limit, the same values shown
			// in the window title.
			return ResourceUtils.StringFormat (ResourceAssembly, "DrillthroughForm_ExportExcel_Subject", mMembers, mMaxRows);
		}

		/// <summary>
		/// Intern: Nachfragen, ob die exportierte Datei geöffnet werden soll, und ggf. öffnen
		/// </summary>
		/// <param name="aFileName">Exportierte Datei</param>
		private void AskOpenExportedFile (string aFileName)
		{
			// Only a Yes answer hands the file name to Process.Start.
			if (AdvancedMessageBox.Show (this, ExportUtils.QuestionOpen, null, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				Process.Start (aFileName);
			}
		}

		/// <summary>
		/// Intern: Fehler beim Export anzeigen
		/// </summary>
		/// <param name="aException">Aufgetretener Fehler</param>
		private void ShowExportError (Exception aException)
		{
			// The exception message is inserted into the ExportUtils.ErrorExport format text.
			AdvancedMessageBox.Show (this, string.Format (ExportUtils.ErrorExport, aException.Message), null, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// Intern: Export im Format Excel 97-2003
		/// </summary>
		private void ExportExcel ()
		{
			// Excel 97-2003 limits are 256 columns and 65536 rows; +1 counts the header row, so
			// 65535 data rows pass and 65536 are rejected with an error message.
			if (mDataTable.Columns.Count > 256 || mDataTable.Rows.Count + 1 > 65536)
			{
				AdvancedMessageBox.Show (this, string.Format (ExportUtils.ErrorExcel, mDataTable.Rows.Count + 1, mDataTable.Columns.Count), null, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			using (SaveFileDialog lDialog = new SaveFileDialog ())
			{
				lDialog.DefaultExt = "xls";
				// The default file name comes from the window title set by LanguageUpdate, passed
				// through FileNameEncode.
				lDialog.FileName = StringUtils.FileNameEncode (Text + ".xls");
				lDialog.Filter = ExportUtils.FilterExcel;
				lDialog.OverwritePrompt = true;
				if (lDialog.ShowDialog (this) != DialogResult.OK)
				{
					return;
				}
				try
				{
					// FileMode.Create replaces an existing file; the dialog's OverwritePrompt has
					// already asked the user. The using block closes the stream before the open
					// question.
					using (Stream lStream = new FileStream (lDialog.FileName, FileMode.Create, FileAccess.Write, FileShare.Write))
					{
						ExportUtils.DataTableToExcelExport (lStream, mDataTable, GetColumnOrder (), GetExportTitle (), GetExportSubject (), MideLia.ActiveUserName);
					}
					// Reached only if writing did not throw; any exception goes to ShowExportError
					// instead.
					AskOpenExportedFile (lDialog.FileName);
				}
				catch (Exception lException)
				{
					ShowExportError (lException);
				}
			}
		}

		/// <summary>
		/// Intern: Export im Format Excel 2007 (im Hintergrund)
		/// </summary>
		private void StartExportExcel2007 ()
		{
			// xlsx limits are 16384 columns and 1048576 rows, again counting the header row.
			if (mDataTable.Columns.Count > 16384 || mDataTable.Rows.Count + 1 > 1048576)
			{
				AdvancedMessageBox.Show (this, string.Format (ExportUtils.ErrorExcel2007, mDataTable.Rows.Count + 1, mDataTable.Columns.Count), null, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			using (SaveFileDialog lDialog = new SaveFileDialog ())
			{
				lDialog.DefaultExt = "xlsx";
				lDialog.FileName = StringUtils.FileNameEncode (Text + ".xlsx");
				lDialog.Filter = ExportUtils.FilterExcel2007;
				lDialog.OverwritePrompt = true;
				if (lDialog.ShowDialog (this) != DialogResult.OK)
				{
					return;
				}
				try
				{
					// The file name becomes aEventArgs.Argument in ExportExcel2007; the open
					// question follows once ThreadExecute returns.
					ThreadExecute (new DoWorkEventHandlerEx (ExportExcel2007), lDialog.FileName, false);
					AskOpenExportedFile (lDialog.FileName);
				}
				catch (Exception lException)
				{
					ShowExportError (lException);
				}
			}
		}

		/// <summary>
		/// Intern: Export im OpenDocument-Format
		/// </summary>
		private void ExportODS ()
		{
			// ODS is checked against the same 256 by 65536 limits as xls.
			if (mDataTable.Columns.Count > 256 || mDataTable.Rows.Count + 1 > 65536)
			{
				AdvancedMessageBox.Show (this, string.Format (ExportUtils.ErrorODS, mDataTable.Rows.Count + 1, mDataTable.Columns.Count), null, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			using (SaveFileDialog lDialog = new SaveFileDialog ())
			{
				lDialog.DefaultExt = "ods";
				lDialog.FileName = StringUtils.FileNameEncode (Text + ".ods");
				lDialog.Filter = ExportUtils.FilterODS;
				lDialog.OverwritePrompt = true;
				if (lDialog.ShowDialog (this) != DialogResult.OK)
				{
					return;
				}
				try
				{
					// Unlike the xls path, ExportUtils receives the file name rather than an open
					// stream.
					ExportUtils.DataTableToODSExport (lDialog.FileName, mDataTable, GetColumnOrder (), GetExportTitle (), GetExportSubject (), MideLia.ActiveUserName);
					AskOpenExportedFile (lDialog.FileName);
				}
				catch (Exception lException)
				{
					ShowExportError (lException);
				}
			}
		}

		#endregion
		
		#region -- Event-Methoden ---------------------------------------

		/// <summary>
		/// Überschreiben: OnShown
		/// </summary>
		/// <param name="aEventArgs">EventArgs</param>
		protected override void OnShown (EventArgs aEventArgs)
		{
			// base.OnShown runs first; the empty-data warning then appears over the already
			// visible form, not during construction.
			base.OnShown (aEventArgs);
			if (mDataTable.Rows.Count == 0)
			{
				AdvancedMessageBox.Show (this, ResourceUtils.StringGet ("DrillthroughForm_Warning_EmptyData", ResourceAssembly), null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		/// <summary>
		/// Klick auf einen Button des Action-Panels
		/// </summary>
		/// <param name="aEventArgs">EventArgs mit dem Kommando</param>
		private void ActionPanelButtonClick (EventArgsCustomButtonClick aEventArgs)
		{
			// Keys are compared exactly; an unknown key does nothing.
			if (aEventArgs.CommandKey.Equals ("ExportExcel"))
			{
				ExportExcel ();
			}
			else if (aEventArgs.CommandKey.Equals ("ExportExcel2007"))
			{
				StartExportExcel2007 ();
			}
			else if (aEventArgs.CommandKey.Equals ("ExportODS"))
			{
				ExportODS ();
			}
			else if (aEventArgs.CommandKey.Equals ("Close"))
			{
				// DialogResult is set to OK before closing, so the caller sees OK for the Close
				// button.
				DialogResult = DialogResult.OK;
				Close ();
			}
		}

		/// <summary>
		/// Sprachumschaltung
		/// </summary>
		void IMultiLanguage.LanguageUpdate ()
		{
			// Damit der Test klappt.... und so werden die richtigen Texte abgerufen
			string lText = string.IsNullOrEmpty(mActionName)
			                  ? ResourceUtils.StringFormat(ResourceAssembly, "DrillthroughForm_Text", mMembers, mMaxRows)
			                  : ResourceUtils.StringFormat(ResourceAssembly, "DrillthroughForm_RowsetAction_Text", mActionName, mMembers, mMaxRows);
			// Without an action name, the title shows members and row limit; with one, the
			// rowset-action text also includes the action name. Export default file names derive
			// from this text.
			Text = lText;
		}

		#endregion
		
		#region -- IDispose-Implementierung ---------------------------------------
		
		/// <summary>
		/// Dispose ()-Implementierung
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose (bool disposing)
		{
			// The designer container is disposed only on explicit disposal and only if it exists;
			// base.Dispose always runs.
			if (disposing && (mComponents != null))
			{
				mComponents.Dispose ();
			}
			base.Dispose (disposing);
		}
		#endregion

		#region -- Vom Benutzer nicht änderbare Eigenschaften ----------

		/// <summary>
		/// Designer-Container
		/// </summary>
		private System.ComponentModel.IContainer mComponents;

		/// <summary>
		/// Action-Panel mit den Buttons
		/// </summary>
		private ActionPanel _aplDrillthrough;

		/// <summary>
		/// Tab-Control
		/// </summary>
		private AdvancedTabControl _tcMain;

		/// <summary>
		/// Tab für die Tabelle
		/// </summary>
		private XtraTabPage _tpTable;

		/// <summary>
		/// Grid mit den Drillthrough-Daten
		/// </summary>
		private GridControl _grcDrillthrough;

		/// <summary>
		/// View des Grids
		/// </summary>
		private BandedGridView _grvDrillthrough;

		/// <summary>
		/// Tab für die Abfrage
		/// </summary>
		private XtraTabPage _tpMDX;

		/// <summary>
		/// Anzeige der Abfrage
		/// </summary>
		private MDXEditor _meMDXEditor;

		/// <summary>
		/// Intern: Steuerelemente anlegen
		/// </summary>
		private void InitializeComponent ()
		{
			_aplDrillthrough = new ActionPanel ();
			_tcMain = new AdvancedTabControl ();
			_tpTable = new XtraTabPage ();
			_grcDrillthrough = new GridControl ();
			_grvDrillthrough = new BandedGridView ();
			_tpMDX = new XtraTabPage ();
			_meMDXEditor = new MDXEditor ();
			((System.ComponentModel.ISupportInitialize) _aplDrillthrough).BeginInit ();
			((System.ComponentModel.ISupportInitialize) _tcMain).BeginInit ();
			_tcMain.SuspendLayout ();
			_tpTable.SuspendLayout ();
			((System.ComponentModel.ISupportInitialize) _grcDrillthrough).BeginInit ();
			((System.ComponentModel.ISupportInitialize) _grvDrillthrough).BeginInit ();
			_tpMDX.SuspendLayout ();
			_meMDXEditor.SuspendLayout ();
			// Paired with the ResumeLayout calls at the end, so layout is computed once after all
			// properties are set.
			SuspendLayout ();
			// _aplDrillthrough
			_aplDrillthrough.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			_aplDrillthrough.ConfigurationFile = "Windows.Forms.ReportDesigner.Config.DrillthroughForm.xml";
			_aplDrillthrough.Dock = DockStyle.Bottom;
			_aplDrillthrough.Name = "_aplDrillthrough";
			_aplDrillthrough.Size = new Size (792, 39);
			_aplDrillthrough.TabIndex = 0;
			// The lambda adapts ActionPanelButtonClick to the event's delegate, which expects a
			// return value; null is returned.
			_aplDrillthrough.EventButtonClick += aEventArgs =>
			{
				ActionPanelButtonClick (aEventArgs);
				return null;
			};
			// _tcMain
			_tcMain.AutoSize = true;
			_tcMain.Dock = DockStyle.Fill;
			_tcMain.Location = new Point (0, 0);
			_tcMain.Name = "_tcMain";
			// The table tab is shown first; the query tab is second.
			_tcMain.SelectedTabPage = _tpTable;
			_tcMain.TabIndex = 0;
			_tcMain.TabPages.AddRange (new XtraTabPage[] {_tpTable, _tpMDX});
			// _tpTable
			_tpTable.AutoSize = true;
			_tpTable.Controls.Add (_grcDrillthrough);
			_tpTable.Name = "_tpTable";
			// Tab captions are resolved here once, while the window title is set by
			// LanguageUpdate.
			_tpTable.Text = StringGet ("DrillthroughForm_Tab_Table_Text");
			// _grcDrillthrough
			_grcDrillthrough.Dock = DockStyle.Fill;
			_grcDrillthrough.EmbeddedNavigator.Name = "";
			_grcDrillthrough.Location = new Point (0, 0);
			_grcDrillthrough.MainView = _grvDrillthrough;
			_grcDrillthrough.Name = "_grcDrillthrough";
			_grcDrillthrough.TabIndex = 0;
			_grcDrillthrough.ViewCollection.AddRange (new DevExpress.XtraGrid.Views.Base.BaseView[] {_grvDrillthrough});
			// _grvDrillthrough
			_grvDrillthrough.GridControl = _grcDrillthrough;
			_grvDrillthrough.Name = "_grvDrillthrough";
			// The grid is read-only; ColumnAutoWidth off keeps the widths from
			// CreateBandedGridColumn instead of fitting all columns to the view width.
			_grvDrillthrough.OptionsBehavior.Editable = false;
			_grvDrillthrough.OptionsView.ColumnAutoWidth = false;
			// _tpMDX
			_tpMDX.AutoSize = true;
			_tpMDX.Controls.Add (_meMDXEditor);
			_tpMDX.Name = "_tpMDX";
			_tpMDX.Text = StringGet ("DrillthroughForm_Tab_MDX_Text");
			// _meMDXEditor
			_meMDXEditor.AcceptsTab = true;
			_meMDXEditor.AutoWordSelection = false;
			_meMDXEditor.DetectUrls = false;
			_meMDXEditor.Dock = DockStyle.Fill;
			_meMDXEditor.HideSelection = false;
			_meMDXEditor.Location = new Point (0, 0);
			_meMDXEditor.Name = "_meMDXEditor";
			// The query is shown only for reading.
			_meMDXEditor.ReadOnly = true;
			_meMDXEditor.TabIndex = 0;
			_meMDXEditor.WordWrap = true;
			// DrillthroughForm
			AutoScaleDimensions = new SizeF (6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;
			ClientSize = new Size (792, 600);
			// The panel is added after the tab control, so it docks first and takes the bottom;
			// the Fill-docked tab control gets the remaining space.
			Controls.Add (_tcMain);
			Controls.Add (_aplDrillthrough);
			MinimizeBox = false;
			MinimumSize = new Size (480, 320);
			Name = "DrillthroughForm";
			StartPosition = FormStartPosition.CenterParent;
			((System.ComponentModel.ISupportInitialize) _aplDrillthrough).EndInit ();
			((System.ComponentModel.ISupportInitialize) _tcMain).EndInit ();
			((System.ComponentModel.ISupportInitialize) _grcDrillthrough).EndInit ();
			((System.ComponentModel.ISupportInitialize) _grvDrillthrough).EndInit ();
			_tpTable.ResumeLayout (false);
			_meMDXEditor.ResumeLayout (false);
			_tpMDX.ResumeLayout (false);
			_tcMain.ResumeLayout (false);
			ResumeLayout (false);
		}
		
		#endregion
	}
}
