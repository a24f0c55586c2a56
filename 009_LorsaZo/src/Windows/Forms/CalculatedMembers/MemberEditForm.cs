using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using FormsFramework;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.DMC;
using FormsFramework.Windows.Forms.Editors;
using FrameworkBase.Utils;
using LorsaZo.Business.Interface;
using LorsaZo.Olap.MemberEdit;
using LorsaZo.Olap.Selector;
using OlapFormsFramework.Windows.Forms.AdvancedMDXEditor;
using OlapFramework;
using OlapFramework.Common;
using OlapFramework.Exceptions;
using OlapFramework.AdomdClient;
using OlapFramework.Olap;
using OlapFramework.Olap.Metadata;
using OlapFramework.Olap.MDX;
using OlapFormsFramework.Windows.Forms;

namespace LorsaZo.Windows.Forms.CalculatedMembers
{
	/// <summary>
	/// Formulář pro editaci definice vypočtené míry/člena.
	/// </summary>
	public class MemberEditForm : AdvancedForm
	{
		#region Objektové proměnné

		/// <summary>
		/// Všechny existující míry.
		/// </summary>
		private readonly OlapMeasureCollectionBase _colAllMeasures;

		/// <summary>
		/// Typ míry, viz <see cref="OlapMeasureType"/>.
		/// </summary>
		private readonly OlapMeasureType _enMeasureType;

		/// <summary>
		/// Požadavek na zobrazení vypočteného člena.
		/// </summary>
		private readonly bool _bMemberMode;

		/// <summary>
		/// Rodičovský typ člena. Rozlišuje se, zda se jedná o člena atributové nebo kalkulační hierarchie. 
		/// </summary>
		private readonly OlapMemberTypeEnum _enMemberType;

		private readonly ASAccessInfo _accessInfo;
		
		/// <summary>
		/// Informace o cubu.
		/// </summary>
		private readonly ICubeInfo _cube;
		
		/// <summary>
		/// Všechny existující dimenze.
		/// </summary>
		private readonly OlapDimensionCollectionBase _colDimensions;
		
		/// <summary>
		/// Kolekce všech vypočtených členů (<see cref="CalculatedMemberEditCollection"/>) nebo měr (<see cref="CalculatedMeasureEditCollection"/>).
		/// </summary>
		private readonly SelectorCalculatedMemberCollection _colCalculatedMembers;
		
		/// <summary>
		/// Platný objekt sady.
		/// </summary>
		private OlapSetCollectionBase _colSets;
		
		/// <summary>
		/// Jednoznačná identifikace vypočteného člena nebo míry.
		/// </summary>
		private readonly string _strUniqueID;
		
		/// <summary>
		/// Identifikace vypočteného člena nebo míry v ASAS.
		/// </summary>
		private readonly string _strMemberID;
		
		/// <summary>
		/// Seznam maximálních úrovní členů "Parents" pro rodičovské hierarchie, viz <see cref="CalculatedMemberUtils.MaxLevelsGet()"/>.
		/// </summary>
		private readonly Dictionary<string, int> _dicMaxLevelNumbers;
		
		private bool _back;
		/// <summary>
		/// When true, OK skips the mandatory, MDX and duplicate checks and closes with
		/// DialogResult.OK.
		/// </summary>
		private bool _viewOnly = false;
		private System.ComponentModel.IContainer components = null;
		private ActionPanel _apMain;
		private AdvancedLabel _lblMemberName;
		private AdvancedTextEdit _txtMemberName;
		private AdvancedLabel _lblFormatString;
		private AdvancedComboBox _cbFormatString;
		private AdvancedLabel _lblSolveOrder;
		private SpinEdit _seSolveOrder;
		private AdvancedLabel _lblParentHierarchy;
		private OlapEdit _oeParentHierarchy;
		private AdvancedLabel _lblParentMember;
		private OlapEdit _oeParentMember;
		private AdvancedMDXEditor _ameMDXEditor;

		#endregion

		#region Metody

		/// <summary>
		/// Konstruktor pro měru.
		/// </summary>
		/// <param name="aAccessInfo">Informace o aktuálním vyvedení Olap serveru (ASAS).</param>
		/// <param name="aCube">Informace o cubu.</param>
		/// <param name="aCubes">Kolekce všech existujících cubů.</param>
		/// <param name="aMeasures">Všechny existující míry.</param>
		/// <param name="aDimensions">Všechny existující dimenze.</param>
		/// <param name="aSets">Platný objekt sady.</param>
		/// <param name="aUniqueID">Jednoznačná identifikace vypočtené míry.</param>
		/// <param name="aID">Identifikace vypočtené míry v ASAS.</param>
		/// <param name="aAllMeasures">Všechny existující míry (včetně vypočtených).</param>
		/// <param name="aMeasureType">Typ míry, viz <see cref="OlapMeasureType"/>.</param>
		/// <param name="aIsNew">Zadává se nový vypočtený člen/míra?</param>
		public MemberEditForm(ASAccessInfo aAccessInfo, ICubeInfo aCube, OlapMetadataCollectionBase aCubes, OlapMeasureCollectionBase aMeasures, OlapDimensionCollectionBase aDimensions, OlapSetCollectionBase aSets, string aUniqueID, string aID, OlapMeasureCollectionBase aAllMeasures, OlapMeasureType aMeasureType, bool aIsNew)
			: this(aAccessInfo, aCube, aCubes, aMeasures, aDimensions, aSets, aUniqueID, aID, aIsNew, false, null, null, default(OlapMemberTypeEnum))
		{
			// These two are only read by MemberExists in measure mode; the chained call passes
			// member mode false and leaves the member collection and level dictionary null.
			this._colAllMeasures = aAllMeasures;
			this._enMeasureType = aMeasureType;
		}

		/// <summary>
		/// Konstruktor pro vypočtený člen/míru.
		/// </summary>
		/// <param name="aAccessInfo">Informace o aktuálním vyvedení Olap serveru (ASAS).</param>
		/// <param name="aCube">Informace o cubu.</param>
		/// <param name="aCubes">Kolekce všech existujících cubů.</param>
		/// <param name="aMeasures">Všechny existující míry.</param>
		/// <param name="aDimensions">Všechny existující dimenze.</param>
		/// <param name="aSets">Platný objekt sady.</param>
		/// <param name="aUniqueID">Jednoznačná identifikace vypočteného člena/míry.</param>
		/// <param name="aID">Identifikace vypočteného člena/míry v ASAS.</param>
		/// <param name="aIsNew">Zadává se nový vypočtený člen/míra?</param>
		/// <param name="aMemberMode">Vypočtený člen/măra?</param>
		/// <param name="aCalculatedMembers">Kolekce pro test opakování vypočtených členů/měr.</param>
		/// <param name="aMaxLevelNumbers">Konstanty pro nastavení rodiče kalkulačního člena.</param>
		/// <param name="aMemberType">Rodicovský typ člena (atributová nebo kalkulační hierarchie). Toto je zde pouze kvůli OlapMemberEditCollection(...).</param>
		public MemberEditForm(ASAccessInfo aAccessInfo, ICubeInfo aCube, OlapMetadataCollectionBase aCubes, OlapMeasureCollectionBase aMeasures, OlapDimensionCollectionBase aDimensions, OlapSetCollectionBase aSets, string aUniqueID, string aID, bool aIsNew, bool aMemberMode,
		                      SelectorCalculatedMemberCollection aCalculatedMembers, Dictionary<string, int> aMaxLevelNumbers, OlapMemberTypeEnum aMemberType)
		{
			_bMemberMode = aMemberMode;

			InitializeComponent();
			
			_accessInfo = aAccessInfo;
			_cube = aCube;
			// Supplies the session calculations and server version used when testing the
			// expression.
			_colSets = aSets;
			_strUniqueID = aUniqueID;
			_strMemberID = aID;
			_colCalculatedMembers = aCalculatedMembers;
			_dicMaxLevelNumbers = aMaxLevelNumbers;
			_enMemberType = aMemberType;

			SuspendLayout();
			try
			{
				_txtMemberName.Text = StringGet(_bMemberMode ? "Common_MemberNameDefault" : "Common_MeasureNameDefault");

				// Některá pole se zobrazují jen u vypočteného členu a jiná jen u vypočtené míry
				_lblParentHierarchy.Visible = _bMemberMode;
				_oeParentHierarchy.Visible = _bMemberMode;
				_lblParentMember.Visible = _bMemberMode;
				_oeParentMember.Visible = _bMemberMode;
				
				Text = StringGet(_bMemberMode ? "MemberEditForm_FormMemberCaption_Text" : "MemberEditForm_FormMeasureCaption_Text");

				// Member mode shows two extra rows for hierarchy and member, so the MDX editor
				// starts at 87 instead of 61; InitializeComponent gave the client 635 instead of 606.
				_ameMDXEditor.Location = new Point(6, _bMemberMode ? 87 : 61);

				// In member mode the name box lines up with the parent fields at x 157, width 418;
				// in measure mode it starts at 107 with width 463.
				_txtMemberName.Location = new Point(_bMemberMode ? 157 : 107, 9);
				_txtMemberName.Size = new Size(_bMemberMode ? 418 : 463, 20);

				MandatoryControlsPrepare(new Control[] {_txtMemberName});

				if (_bMemberMode)
				{
					// Only set in member mode; the ParentHierarchy setter walks this collection,
					// so it is only usable in member mode.
					_colDimensions = aDimensions;
					
					_oeParentHierarchy.DataInit(_colDimensions, OlapEditMode.oemHierarchies);

					// Members start at solve order 0, while measures keep the designer default of
					// 10.
					_seSolveOrder.EditValue = 0m;
					
					// Hierarchy is mandatory only where it is visible; the name is mandatory in
					// both modes.
					MandatoryControlsPrepare(new Control[] {_oeParentHierarchy});
				}
			}
			finally
			{
				ResumeLayout(true);
			}

			// New and edited items get different button sets from separate configuration files.
			_apMain.ConfigurationFile = "Windows.Forms.CalculatedMembers.Config." + (aIsNew ? "CalculatedMemberButtonsNew.xml" : "CalculatedMemberButtonsEdit.xml");
			_apMain.ResourceAssembly = ResourceAssembly;
			_apMain.DataBind();

			_apMain.Actions.Enable("Next", false);

			// The data source must be bound before FormatString is assigned, because its setter
			// looks values up in it as an IDictionary.
			_cbFormatString.Properties.DataSource = CalculatedMemberFormats.FormatsGet();
			_cbFormatString.Properties.DataBind();
			
			// Výchozí hodnota
			_cbFormatString.EditValue = _bMemberMode ? "Standard" : "#,0.00";
			
			_ameMDXEditor.DataInit(aCubes, aDimensions, aMeasures, aSets, true);

			// Escape triggers the action panel's cancel button.
			CancelButton = _apMain.CancelButton;
		}

		/// <summary>
		/// Zjistí, zda již vypočtený člen/míra s daným názvem existuje.
		/// </summary>
		/// <param name="aName">Název vypočteného člena/míry.</param>
		/// <returns></returns>
		private bool MemberExists(string aName)
		{
			// Comparing the generated ID with the ID the item was opened with means re-saving an
			// item under its own ID is not reported as a duplicate; any other ID goes to the
			// member or measure check, depending on the mode.
			return _strMemberID == aName ? false : (_bMemberMode ? CalculatedMemberUtils.MemberExists(this, _colCalculatedMembers, _strUniqueID, aName, _enMemberType) : CalculatedMemberUtils.MeasureExists(this, _colAllMeasures, _strUniqueID, aName, _enMeasureType));
		}

		/// <summary>
		/// Otestuje vypočtený člen.
		/// </summary>
		/// <param name="aMemberID">Identifikace vypočteného člena.</param>
		/// <returns></returns>
		private bool MemberTestMDX(string aMemberID)
		{
			try
			{
				MDXExecuter.Instance.Execute(_bMemberMode ? _cube.ConnectionInfoGet(_accessInfo) : _cube.ConnectionInfoGet(_accessInfo), _cube.DB, _cube.Cube, MDXBuilderBase.MDXTestForCalculationCreateGet(_cube.Cube, aMemberID, MDX, FormatString, SolveOrder, _colSets.CalculationMDXs, _colSets.ConnectionInfo.ServerVersion));
			}
			catch (ExceptionOlapMDXBase olapEx)
			{
				// The server error can arrive wrapped, so the inner chain is searched for the
				// first AdomdErrorResponseException to show the server's own message.
				AdomdErrorResponseException ex = ExceptionUtils.InnerFindFirst(olapEx, typeof(AdomdErrorResponseException)) as AdomdErrorResponseException;

				if (ex != null)
				{
					// No is the default button, so Enter rejects a failing expression; Yes lets
					// the user save it anyway.
					if (AdvancedMessageBox.Show(this, new[] {StringGet(_bMemberMode ? "MemberEditForm_MSG_ExceptionMDXExecution_Member" : "MemberEditForm_MSG_ExceptionMDXExecution_Measure"), ex.Message}, null, MessageBoxButtons.YesNo, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button2) == DialogResult.No)
						return false;
				}
				else if (AdvancedMessageBox.Show(this, StringGet(_bMemberMode ? "MemberEditForm_MSG_ExceptionMDXExecution_Member" : "MemberEditForm_MSG_ExceptionMDXExecution_Measure"), null, MessageBoxButtons.YesNo, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button2) == DialogResult.No)
					return false;
			}

			// Also reached after the user answered Yes to a failed test, so true does not mean the
			// expression ran.
			return true;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}


		#region Web Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._apMain = new ActionPanel();
			this._lblMemberName = new AdvancedLabel();
			this._txtMemberName = new AdvancedTextEdit();
			this._lblFormatString = new AdvancedLabel();
			this._cbFormatString = new AdvancedComboBox();
			this._lblSolveOrder = new AdvancedLabel();
			this._seSolveOrder = new SpinEdit();
			this._lblParentHierarchy = new AdvancedLabel();
			this._oeParentHierarchy = new OlapEdit();
			this._lblParentMember = new AdvancedLabel();
			this._oeParentMember = new OlapEdit();
			this._ameMDXEditor = new AdvancedMDXEditor();
			((System.ComponentModel.ISupportInitialize)(this._apMain)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._txtMemberName.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._cbFormatString.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._seSolveOrder.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._oeParentHierarchy.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._oeParentMember.Properties)).BeginInit();
			this.SuspendLayout();

			// 
			// _apMain
			// 
			this._apMain.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this._apMain.Dock = DockStyle.Bottom;
			this._apMain.Location = new System.Drawing.Point(0, 485);
			this._apMain.Name = "_apMain";
			this._apMain.Size = new System.Drawing.Size(784, 39);
			this._apMain.TabIndex = 11;
			this._apMain.EventButtonClick += e =>
			{
				if (e.CommandKey.Equals("Back"))
				{
					_back = true;
					DialogResult = DialogResult.Cancel;
					Close();
				}
				else if (e.CommandKey.Equals(FormsFramework.FixedCommand.Save))
				{
						if (!_viewOnly)
						{
							if (!MandatoryControlsCheck())
								return null;

							string strMemberID = _bMemberMode ? OlapFrameworkDefs.CALCULATED_MEMBER_ID_GET(!string.IsNullOrEmpty(ParentMember) ? ParentMember : ParentHierarchy, MemberName) : OlapFrameworkDefs.CALCULATION_ID_GET(MemberName);

							// Je v ASAS můj podvýraz?
							if (!MemberTestMDX(strMemberID) || MemberExists(strMemberID))
								return null;
						}
												
						DialogResult = DialogResult.OK;
						Close();
				}
				else if (e.CommandKey.Equals(FormsFramework.FixedCommand.Cancel))
				{
					_back = false;
					DialogResult = DialogResult.Cancel;
					Close();
				}
				return null;
			};

			// 
			// _lblMemberName
			// 
			this._lblMemberName.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left)));
			this._lblMemberName.AutoSize = false;
			this._lblMemberName.Location = new System.Drawing.Point(9, 11);
			this._lblMemberName.Name = "_lblMemberName";
			this._lblMemberName.ResourceID = "Common_Caption_MemberName";
			this._lblMemberName.Size = new System.Drawing.Size(87, 13);
			this._lblMemberName.TabIndex = 0;

			// 
			// _txtMemberName
			// 
			this._txtMemberName.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right)));
			this._txtMemberName.AutoSize = false;
			this._txtMemberName.EditValue = "";
			this._txtMemberName.Name = "_txtMemberName";
			this._txtMemberName.TabIndex = 1;

			// 
			// _lblFormatString
			// 
			this._lblFormatString.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this._lblFormatString.AutoSize = false;
			this._lblFormatString.Location = new System.Drawing.Point(645, 11);
			this._lblFormatString.Name = "_lblFormatString";
			this._lblFormatString.ResourceID = "Common_Caption_FormatString";
			this._lblFormatString.Size = new System.Drawing.Size(85, 13);
			this._lblFormatString.TabIndex = 6;

			// 
			// _cbFormatString
			// 
			this._cbFormatString.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this._cbFormatString.AutoSize = false;
			this._cbFormatString.EditValue = "";
			this._cbFormatString.Location = new System.Drawing.Point(732, 9);
			this._cbFormatString.Name = "_cbFormatString";
			this._cbFormatString.Properties.AllowNullInput = DefaultBoolean.True;
			this._cbFormatString.Properties.Buttons.AddRange(new EditorButton[] {new EditorButton(ButtonPredefines.Combo)});
			this._cbFormatString.Properties.DataMember = null;
			this._cbFormatString.Properties.DataSource = null;
			this._cbFormatString.Properties.DropDownRows = 9;
			this._cbFormatString.Properties.ReadOnly = false;
			this._cbFormatString.Size = new System.Drawing.Size(105, 20);
			this._cbFormatString.TabIndex = 7;

			// 
			// _lblSolveOrder
			// 
			this._lblSolveOrder.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this._lblSolveOrder.AutoSize = false;
			this._lblSolveOrder.Location = new System.Drawing.Point(645, 37);
			this._lblSolveOrder.Name = "_lblSolveOrder";
			this._lblSolveOrder.ResourceID = "Common_Caption_SolveOrder";
			this._lblSolveOrder.Size = new System.Drawing.Size(85, 13);
			this._lblSolveOrder.TabIndex = 8;

			// 
			// _seSolveOrder
			// 
			this._seSolveOrder.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this._seSolveOrder.AutoSize = false;
			this._seSolveOrder.EditValue = ((decimal)(new decimal(new int[] {10, 0, 0, 0})));
			this._seSolveOrder.Location = new System.Drawing.Point(732, 35);
			this._seSolveOrder.Name = "_seSolveOrder";
			this._seSolveOrder.Properties.AllowNullInput = DefaultBoolean.True;
			this._seSolveOrder.Properties.Buttons.AddRange(new EditorButton[] {new EditorButton()});
			this._seSolveOrder.Size = new System.Drawing.Size(105, 20);
			this._seSolveOrder.Properties.Mask.EditMask = "D";
			this._seSolveOrder.Properties.MaxValue = ((decimal)(new decimal(new int[] {32767, 0, 0, 0})));
			this._seSolveOrder.Properties.MinValue = ((decimal)(new decimal(new int[] {0, 0, 0, 0})));
			this._seSolveOrder.TabIndex = 9;

			// 
			// _lblParentHierarchy
			// 
			this._lblParentHierarchy.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left)));
			this._lblParentHierarchy.AutoSize = false;
			this._lblParentHierarchy.Location = new System.Drawing.Point(9, 37);
			this._lblParentHierarchy.Name = "_lblParentHierarchy";
			this._lblParentHierarchy.ResourceID = "Common_Caption_ParentHierarchy";
			this._lblParentHierarchy.Size = new System.Drawing.Size(135, 13);
			this._lblParentHierarchy.TabIndex = 2;

			// 
			// _oeParentHierarchy
			// 
			this._oeParentHierarchy.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right)));
			this._oeParentHierarchy.Location = new System.Drawing.Point(157, 35);
			this._oeParentHierarchy.Name = "_oeParentHierarchy";
			this._oeParentHierarchy.Properties.Buttons.AddRange(new EditorButton[] {new EditorButton(ButtonPredefines.Combo)});
			this._oeParentHierarchy.Properties.ReadOnly = false;
			this._oeParentHierarchy.Size = new System.Drawing.Size(418, 20);
			this._oeParentHierarchy.TabIndex = 3;
			this._oeParentHierarchy.EditValueChanged += (e, p) =>
			{
                OlapHierarchyObjectBase selectedItem = _oeParentHierarchy.SelectedItem as OlapHierarchyObjectBase;

				if (selectedItem != null)
				{
					OlapHierarchyObjectBase oho = selectedItem;
					MemberEditElementCollection col = new MemberEditElementCollection(oho.ConnectionInfo, oho.Database, oho.Cube, oho.Dimension, oho.ID, null, _dicMaxLevelNumbers[oho.ID]);

					col.Fetch();
					
					_oeParentMember.DataInit(col, OlapEditMode.oemMemberSelector, _dicMaxLevelNumbers[oho.ID]);

					if (col.Count > 0)
						_oeParentMember.SelectedItem = (MemberEditElementObject)((IList)col)[0];
				}
			};

			// 
			// _lblParentMember
			// 
			this._lblParentMember.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left)));
			this._lblParentMember.AutoSize = false;
			this._lblParentMember.Location = new System.Drawing.Point(9, 63);
			this._lblParentMember.Name = "_lblParentMember";
			this._lblParentMember.ResourceID = "Common_Caption_ParentMember";
			this._lblParentMember.Size = new System.Drawing.Size(135, 13);
			this._lblParentMember.TabIndex = 4;

			// 
			// _oeParentMember
			// 
			this._oeParentMember.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right)));
			this._oeParentMember.Location = new System.Drawing.Point(157, 61);
			this._oeParentMember.Name = "_oeParentMember";
			this._oeParentMember.Properties.Buttons.AddRange(new EditorButton[] {new EditorButton(ButtonPredefines.Combo), new EditorButton(ButtonPredefines.Search)});
			this._oeParentMember.Properties.ReadOnly = false;
			this._oeParentMember.Size = new System.Drawing.Size(418, 20);
			this._oeParentMember.TabIndex = 5;
			
			// 
			// _ameMDXEditor
			// 
			this._ameMDXEditor.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right)));
			this._ameMDXEditor.Name = "_ameMDXEditor";
			this._ameMDXEditor.Size = new System.Drawing.Size(832, 497);
			this._ameMDXEditor.TabIndex = 10;

			this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(844, _bMemberMode ? 635 : 606);
			this.Controls.Add(this._lblMemberName);
			this.Controls.Add(this._txtMemberName);
			this.Controls.Add(this._lblFormatString);
			this.Controls.Add(this._cbFormatString);
			this.Controls.Add(this._lblSolveOrder);
			this.Controls.Add(this._seSolveOrder);
			this.Controls.Add(this._lblParentHierarchy);
			this.Controls.Add(this._oeParentHierarchy);
			this.Controls.Add(this._lblParentMember);
			this.Controls.Add(this._oeParentMember);
			this.Controls.Add(this._ameMDXEditor);
			this.Controls.Add(this._apMain);
			
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(720, 530);
			this.Name = "MemberEditForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			((System.ComponentModel.ISupportInitialize)(this._apMain)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._txtMemberName.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._cbFormatString.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._seSolveOrder.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._oeParentHierarchy.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._oeParentMember.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		#endregion

		#region Vlastnosti

		/// <summary>
		/// Indikuje přítomnost tlačítka zpět. Vrací true, je-li tlačítko zpět stisknuto.
		/// </summary>
		public bool Back
		{
			// Back and Close both end with DialogResult.Cancel, so callers tell them apart by this
			// flag.
			get { return this._back; }
		}

		/// <summary>
		/// Název vypočteného člena / měry.
		/// </summary>
		public string MemberName
		{
			get { return _txtMemberName.Text; }
			set { _txtMemberName.Text = value; }
		}
		
		/// <summary>
		/// Výraz MDX dotazovacího jazyka.
		/// </summary>
		public string MDX
		{
			get { return _ameMDXEditor.MDX; }
			set { _ameMDXEditor.MDX = value; }
		}
		
		/// <summary>
		/// Řetězec definující formátování pro definici vypočteného člena / měry.
		/// </summary>
		public string FormatString
		{
			get { return Convert.ToString(_cbFormatString.EditValue); }
			// A value missing from the dictionary keys falls back to Standard rather than being
			// rejected.
			set { _cbFormatString.EditValue = (_cbFormatString.Properties.DataSource as IDictionary).Contains(value) ? value : "Standard"; }	// Standard je výchozí format string serveru
		}

		/// <summary>
		/// Úroveň vypočteného člena / měry. Načítá se podle aktuální rodičovské hierarchie atributů (<see cref="ParentHierarchy"/>) a míry / členu (<see cref="ParentMember"/>).
		/// </summary>
		public string Level
		{
			get { return CalculatedMemberUtils.LevelGet((OlapHierarchyObjectBase) _oeParentHierarchy.SelectedItem, _oeParentMember.SelectedItem); }
		}
		
		/// <summary>
		/// Rodičovská hierarchie atributů.
		/// </summary>
		public string ParentHierarchy
		{
			get { return _oeParentHierarchy.SelectedItem.ID; }
			set
			{
				// First hierarchy with a matching ID wins; with no match the current selection is
				// left unchanged.
				foreach (OlapDimensionObjectBase dim in _colDimensions.Values)
					foreach (OlapHierarchyObjectBase hier in dim.Children.Values)
						if (hier.ID == value)
						{
							_oeParentHierarchy.SelectedItem = hier;

							return;
						}
			}
		}

		/// <summary>
		/// Indikuje, zda je povolen výběr rodičovské hierarchie.
		/// </summary>
		public bool ParentHierarchyEnabled
		{
			get { return _oeParentHierarchy.Enabled; }
			set { _oeParentHierarchy.Enabled = value; }
		}
		
		/// <summary>
		/// Aktuální rodičovský člen (člen vypočteného člena).
		/// </summary>
		public string ParentMember
		{
			// Null when no member is chosen; the OK handler then builds the member ID from the
			// hierarchy alone.
			get { return _oeParentMember.SelectedItem != null ? _oeParentMember.SelectedItem.ID : null; }
			set
			{
				// Works from the currently selected hierarchy, so assign ParentHierarchy before
				// ParentMember.
				CalculatedMemberUtils.ParentMemberSet(value, _oeParentHierarchy.SelectedItem, _oeParentMember, this._dicMaxLevelNumbers);
			}
		}
		
		/// <summary>
		/// Seznam předků aktuálního vypočteného člena.
		/// </summary>
		public string Parents
		{
			get { return _oeParentMember.SelectedItem != null ? CalculatedMemberUtils.ParentsGet(_oeParentMember.SelectedItem) : null; }
		}
		
		/// <summary>
		/// Pořadí řešení výrazu pro vypočtenou míru.
		/// </summary>
		public int SolveOrder
		{
			// The spin edit limits the value to 0 to 32767; a null value gives 0.
			get { return Convert.ToInt32(_seSolveOrder.EditValue); }
			set { _seSolveOrder.EditValue = value; }
		}

		/// <summary>
		/// Indikuje, zda se formulář pouze zobrazuje, nebo lze editovat formulář.
		/// </summary>
		public bool ViewOnly
		{
			get { return _viewOnly; }
			set
			{
				_viewOnly = value;

				_txtMemberName.Properties.ReadOnly = _viewOnly;
				// A disabled hierarchy stays read-only even when editing is allowed; the enabled
				// state is read only here, so set ParentHierarchyEnabled before ViewOnly.
				_oeParentHierarchy.Properties.ReadOnly = ParentHierarchyEnabled ? _viewOnly : true;
				_oeParentMember.Properties.ReadOnly = _viewOnly;
				_cbFormatString.Properties.ReadOnly = _viewOnly;
				_seSolveOrder.Properties.ReadOnly = _viewOnly;

				_ameMDXEditor.ViewOnly = _viewOnly;
			}
		}

		#endregion
	}
}
