using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.Editors;

using OlapFramework.Business.Sorting;
using OlapFramework.Olap.Metadata;

using LorsaZo.Olap.Designer;

namespace LorsaZo.Windows.Forms.MemberSelectorSorting
{
	public class SortOrderTabPageUC : AdvancedTabPage
	{
		private bool _isChanged = false;
		private System.ComponentModel.IContainer components;
		private AdvancedCheckEdit _ceSetSorting;
		private SortOrderUC _ucSortOrder;

		//###########################################################################
		/// <summary>
		/// Construktor für UC mit den zugehörigen Objekten welche für den Editor benötigt werden
		/// </summary>
		/// <param name="aName">Name der Tabpage (Language dependency)</param>
		/// <param name="aMeasures">Menge der Messwerte am Server</param>
		/// <param name="aDimensions">Menge der Dimensionen am Server</param>
		/// <param name="aCalculatedMembers">Menge der berechneten Member aus dem ExpressionEditor</param>
		/// <param name="aProperties">Die für den ExpressionEditor bemötigten Einstellungen</param>
		/// <param name="aLevels">Zugehoerige Hierarchien (Member hierarchy)</param>
		/// <param name="aLevelID">unique Levelname (unique LevelName)</param>
		public SortOrderTabPageUC(
			string aName,
			OlapMeasureCollectionBase aMeasures,
			OlapDimensionCollectionBase aDimensions,
			OlapMemberCollectionBase aCalculatedMembers,
			DesignerPropertyCollection aProperties,
			Dictionary<string, string> aLevels,
			string aLevelID)
			: base()
		{
			InitializeComponent();

			this.Text = aName;

			// Must follow InitializeComponent, which creates _ucSortOrder.
			_ucSortOrder.Initialize(aMeasures, aDimensions, aCalculatedMembers, aProperties, aLevels, aLevelID);
		}

		private void _ceSetSorting_CheckedChanged(object sender, EventArgs e)
		{
			// The editor starts disabled and is usable only while sorting is checked.
			this._ucSortOrder.Enabled = this._ceSetSorting.Checked;
			_isChanged = true;
		}

		/// <summary>
		/// Rückgabewert der Configuration
		/// </summary>
		/// <returns>Configuration</returns>
		public SortOrderClass ConfigurationBOGet()
		{
			// Null means no sorting for this level; callers must handle it.
			if (this._ceSetSorting.Checked) {
				return this._ucSortOrder.ConfigurationBOGet();
			} else {
				return null;
			}
		}

		/// <summary>
		/// Gibt das Objekt mit XML Konfiguration zurueck
		/// </summary>
		/// <param name="aParentNode">Knoten welcher das erzeugte XmlNode dranhaengt</param>
		/// <returns>Konfigurationssting als Xml-Format.</returns>
		public XmlNode ConfigurationGet(XmlNode aParentNode)
		{
			// Returns null when sorting is off, so the settings are left out of the XML.
			if (this._ceSetSorting.Checked) {
				return this._ucSortOrder.ConfigurationGet(aParentNode);
			} else {
				return null;
			}
		}

		/// <summary>
		/// Datenbindung
		/// </summary>
		public void DataBind()
		{
			this._ucSortOrder.DataBind();
			// Sets the check after binding, so the sort editor is enabled. If the box was
			// unchecked, CheckedChanged fires and IsChanged reads true until it is reset through
			// the setter.
			this._ceSetSorting.Checked = true;
		}

		/// <summary>
		/// Prueft die Eingabedaten.
		/// </summary>
		/// <returns>True, falls die Eingabedaten gueltig sind, sonst False</returns>
		public bool DataValidityCheck()
		{
			// With sorting off there is nothing to check, so the page is always valid.
			if (!this._ceSetSorting.Checked) {
				return true;
			}
			return this._ucSortOrder.DataValidityCheck();
		}

		/// <summary>
		/// Datenbindung nach Aenderungen auffrischen.
		/// </summary>
		public void DataUpdate()
		{
			this._ucSortOrder.DataUpdate();
		}

		/// <summary>
		/// Datenbindung nach Aenderungen auffrischen.
		/// </summary>
		public void DataUpdate(bool aForceUpdate)
		{
			this._ucSortOrder.DataUpdate(aForceUpdate);
		}

		/// <summary>
		/// Datenquelle
		/// </summary>
		public SortOrderClass DataSource
		{
			get
			{
				return this._ucSortOrder.DataSource;
			}
			set
			{
				this._ucSortOrder.DataSource = value;
			}
		}

		/// <summary>
		/// Anzeige ob Daten geändert wurden
		/// </summary>
		public bool IsChanged
		{
			get
			{
				// A toggle of the check box counts as a change even when the sort settings are
				// untouched.
				if (this._isChanged) {
					return true;
				}
				return this._ucSortOrder.IsDirty;
			}
			set
			{
				// Resets both the toggle flag and the editor's dirty state, so IsChanged reads
				// false until the next edit.
				_ucSortOrder.IsDirty = this._isChanged = value;
			}
		}

		/// <summary>
		/// Gibt zurueck ob die Daten dieser UC geaendert wurden.
		/// </summary>
		public bool IsDirty
		{
			get
			{
				// Unlike IsChanged, this ignores the toggle itself and reports false whenever
				// sorting is switched off.
				if (!this._ceSetSorting.Checked) {
					return false;
				}
				return this._ucSortOrder.IsDirty;
			}
		}

		/// <summary>
		/// Hierarchiename
		/// </summary>
		public string Level
		{
			get
			{
				return this._ucSortOrder.Level;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._ceSetSorting = new FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit();
			this._ucSortOrder = new SortOrderUC();
			((System.ComponentModel.ISupportInitialize)(this._ceSetSorting.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// _ceSetSorting
			// 
			this._ceSetSorting.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this._ceSetSorting.Location = new System.Drawing.Point(9, 9);
			this._ceSetSorting.Name = "_ceSetSorting";
			this._ceSetSorting.ResourceID = "SortOrderTabPageUC_ceSetSorting_Text";
			this._ceSetSorting.Size = new System.Drawing.Size(235, 20);
			this._ceSetSorting.TabIndex = 0;
			this._ceSetSorting.CheckedChanged += new System.EventHandler(this._ceSetSorting_CheckedChanged);
			// 
			// _ucSortOrder
			// 
			this._ucSortOrder.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this._ucSortOrder.BackColor = System.Drawing.Color.Transparent;
			this._ucSortOrder.Enabled = false;
			this._ucSortOrder.Location = new System.Drawing.Point(0, 29);
			this._ucSortOrder.Name = "_ucSortOrder";
			this._ucSortOrder.Size = new System.Drawing.Size(315, 252);
			this._ucSortOrder.TabIndex = 1;
			// 
			// SortOrderTabPageUC
			// 
			this.Controls.Add(this._ceSetSorting);
			this.Controls.Add(this._ucSortOrder);
			this.Size = new System.Drawing.Size(315, 281);
			this.Name = "SortOrderTabPageUC";
			this.Padding = new System.Windows.Forms.Padding(3);
			((System.ComponentModel.ISupportInitialize)(this._ceSetSorting.Properties)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
