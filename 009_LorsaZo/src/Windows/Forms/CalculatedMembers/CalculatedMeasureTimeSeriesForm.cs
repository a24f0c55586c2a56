/*
 * Shows a dialog for defining a time-series calculated measure of one of three kinds: growth,
 * rolling or period-to-date. The constructor picks the controls and layout for the chosen kind,
 * then binds the action panel, the format list and the hierarchy and measure pickers. Public
 * properties prefill the editors and, after the dialog closes, return the generated MDX, format
 * string, solve order and whether Back was pressed. Two flags keep the suggested name, which is
 * built from the base measure's caption, from overwriting a name the user typed. Save checks the
 * mandatory fields and that the name is unique, unless the dialog is in view-only mode.
 */
#region Using

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LorsaZo.Olap.MemberEdit;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using FormsFramework;
using FormsFramework.Common.EventArguments;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.DMC;
using FormsFramework.Windows.Forms.Editors;
using OlapFramework;
using OlapFramework.Business.CalculatedMembers;
using OlapFramework.Common;
using OlapFramework.Olap.Metadata;
using OlapFormsFramework.Windows.Forms;
using CalculatedMemberWizard = OlapFramework.Business.CalculatedMembers.CalculatedMemberWizard;

#endregion

namespace LorsaZo.Windows.Forms.CalculatedMembers
{
	public class CalculatedMeasureTimeSeriesForm : AdvancedForm
	{
		private readonly OlapMeasureCollectionBase _allMeasures;
		/// <summary>
		/// Set to true only by the Back button; both Back and Cancel close with
		/// DialogResult.Cancel, so this flag is what tells them apart.
		/// </summary>
		private bool _back;
        private readonly OlapDimensionCollectionBase _dimensions;	
        /// <summary>
        /// The existing calculation ID, used in IsMemberNameInvalid so that keeping an unchanged
        /// name is not reported as a clash with itself.
        /// </summary>
        private readonly string _id;
		private readonly bool _isNew;
		private readonly OlapMeasureCollectionBase _measures;

        private readonly OlapMeasureType _measureType;
        /// <summary>
        /// Becomes true on any keypress or on a text change not made by RefreshMemberName; after
        /// that, suggestions stop replacing the name.
        /// </summary>
        private bool _measureVisitedByUser;
        /// <summary>
        /// Guard flag held true while RefreshMemberName writes the name, so
        /// on_txtMemberName_TextChanged ignores that write.
        /// </summary>
        private bool _refreshingMemberName;
        /// <summary>
        /// Holds a resource ID rather than display text; RefreshMemberName resolves it through
        /// StringGet.
        /// </summary>
        private string _suggestedMemberName;
        private readonly string _uniqueID;
        private bool _viewOnly;
        private readonly CalculatedMemberWizard _wizardType;

		private IContainer components;
		private ActionPanel _apMain;
		private AdvancedLabel _lblLineBottom;
		private AdvancedLabel _lblMemberName;
		private AdvancedTextEdit _txtMemberName;
		private AdvancedLabel _lblTimeHierarchy;
		private AdvancedLabel _lblNotExistsTimeHierarchy;
		private OlapEdit _oeTimeHierarchy;
		private AdvancedLabel _lblBasedMeasure;
		private OlapEdit _oeBaseMeasure;
		private AdvancedLabel _lblFormatString;
		private AdvancedComboBox _cbFormatString;
		private AdvancedLabel _lblSolveOrder;
		private SpinEdit _seSolveOrder;
		private AdvancedGroupControl _gcGrowthType;
		private AdvancedRadioGroup _rgGrowthType;
		private AdvancedLabel _lblPeriods;
		private SpinEdit _sePeriods;
		private AdvancedLabel _lblLevel;
		private OlapComboBox _oeLevel;
		private AdvancedGroupControl _gcOperationType;
		private AdvancedRadioGroup _rgOperationType;

		public CalculatedMeasureTimeSeriesForm(CalculatedMemberWizard aWizardType,
			MemberEditDimensionCollection aDimensions,
			OlapMeasureCollectionBase aMeasures,
			OlapMeasureCollectionBase aAllMeasures,
			string aUniqueID,
			string aID,
			OlapMeasureType aMeasureType,
			bool aIsNew)
		{
			_wizardType = aWizardType;
			_dimensions = aDimensions;
			_measures = aMeasures;
			_allMeasures = aAllMeasures;
			_uniqueID = aUniqueID;
			_id = aID;
			_measureType = aMeasureType;
			_isNew = aIsNew;

			InitializeComponent();

			SuspendLayout();

			try
			{
				// Growth has no Periods or Level row, so its dialog is 26 pixels shorter (267
				// against 293) and its format and solve-order rows sit one row higher.
				ClientSize = new Size(376, aWizardType == CalculatedMemberWizard.cmwGrowth ? 267 : 293);

				// These rows appear in every mode; each case below adds its own extra row and
				// option group.
				Controls.Add(_lblMemberName);
				Controls.Add(_txtMemberName);
				Controls.Add(_lblBasedMeasure);
				Controls.Add(_oeBaseMeasure);
				Controls.Add(_lblTimeHierarchy);
				Controls.Add(_lblNotExistsTimeHierarchy);
				Controls.Add(_oeTimeHierarchy);
				Controls.Add(_lblFormatString);
				Controls.Add(_cbFormatString);
				Controls.Add(_lblSolveOrder);
				Controls.Add(_seSolveOrder);


				string titleResourceID = null;
				switch (aWizardType)
				{
					case CalculatedMemberWizard.cmwGrowth:
						titleResourceID = "CalculatedMeasureTimeSeriesForm_lblType_Growth_Text";
						_suggestedMemberName = "CalculatedMeasureTimeSeriesForm_MeasureName_GrowthPercent";

						_lblFormatString.Location = new Point(9, 89);
						_cbFormatString.Location = new Point(127, 87);
						_lblSolveOrder.Location = new Point(9, 115);
						_seSolveOrder.Location = new Point(127, 113);

						_rgGrowthType.Properties.Items.AddRange(new[]
						{
						new RadioGroupItem(GrowthType.gtPercent, StringGet("CalculatedMeasureTimeSeriesForm_rbPercent_Text")),
						new RadioGroupItem(GrowthType.gtAbsolute, StringGet("CalculatedMeasureTimeSeriesForm_rbAbsolute_Text"))
					});

						Controls.Add(_gcGrowthType);

						// This list is what MandatoryControlsCheck tests on Save.
						MandatoryControlsPrepare(new Control[] { _txtMemberName, _oeBaseMeasure, _oeTimeHierarchy });

						break;
					case CalculatedMemberWizard.cmwRolling:
						titleResourceID = "CalculatedMeasureTimeSeriesForm_lblType_Rolling_Text";
						_suggestedMemberName = "CalculatedMeasureTimeSeriesForm_MeasureName_Rolling";

						// The Periods row takes y 89, pushing the format and solve-order rows down
						// by one 26-pixel step.
						_lblPeriods.Location = new Point(9, 89);
						_sePeriods.Location = new Point(127, 87);
						_lblFormatString.Location = new Point(9, 115);
						_cbFormatString.Location = new Point(127, 113);
						_lblSolveOrder.Location = new Point(9, 141);
						_seSolveOrder.Location = new Point(127, 139);

						_rgOperationType.Properties.Items.AddRange(new[]
						{
						new RadioGroupItem(OperationType.otTotal, StringGet("Common_CalculatedMeasure_rbTotal_Text")),
						new RadioGroupItem(OperationType.otAverage, StringGet("Common_CalculatedMeasure_rbAverage_Text"))
					});

						Controls.Add(_lblPeriods);
						Controls.Add(_sePeriods);
						Controls.Add(_gcOperationType);

						MandatoryControlsPrepare(new Control[] { _txtMemberName, _oeBaseMeasure, _oeTimeHierarchy, _sePeriods });

						break;
					case CalculatedMemberWizard.cmwPeriodToDate:
						titleResourceID = "CalculatedMeasureTimeSeriesForm_lblType_PeriodToDate_Text";
						_suggestedMemberName = "CalculatedMeasureTimeSeriesForm_MeasureName_PeriodToDate";

						// The Level picker takes the same slot that Periods uses in rolling mode.
						_lblLevel.Location = new Point(9, 89);
						_oeLevel.Location = new Point(127, 87);
						_lblFormatString.Location = new Point(9, 115);
						_cbFormatString.Location = new Point(127, 113);
						_lblSolveOrder.Location = new Point(9, 141);
						_seSolveOrder.Location = new Point(127, 139);

						_rgOperationType.Properties.Items.AddRange(new[]
						{
						new RadioGroupItem(OperationType.otTotal, StringGet("Common_CalculatedMeasure_rbTotal_Text")),
						new RadioGroupItem(OperationType.otAverage, StringGet("Common_CalculatedMeasure_rbAverage_Text"))
					});

						Controls.Add(_lblLevel);
						Controls.Add(_oeLevel);
						Controls.Add(_gcOperationType);

						MandatoryControlsPrepare(new Control[] { _txtMemberName, _oeBaseMeasure, _oeTimeHierarchy, _oeLevel });
						break;
				}

				Controls.Add(_apMain);
				Text = StringGet("CalculatedMeasureTimeSeriesForm_FormCaption_Text", StringGet(titleResourceID));
			}
			finally
			{
				ResumeLayout(false);
			}

			// For example, a new member gets "...CalculatedMemberButtonsNew.xml" and an edited one
			// gets "...CalculatedMemberButtonsEdit.xml".
			_apMain.ConfigurationFile = "Windows.Forms.CalculatedMembers.Config.CalculatedMember" + (aIsNew ? "Buttons" + "New.xml" : "ButtonsEdit.xml");
			_apMain.ResourceAssembly = ResourceAssembly;
			_apMain.DataBind();

			// The dialog can only be closed through Save, Back or Cancel, not through Next.
			_apMain.Actions.Enable("Next", false);

			_cbFormatString.Properties.DataSource = CalculatedMemberFormats.FormatsGet();
			_cbFormatString.Properties.DataBind();
			// This default may be replaced later, because the growth-type handler sets its own
			// format when the radio value changes.
			_cbFormatString.EditValue = "#,0.00";

			_oeTimeHierarchy.DataInit(aDimensions, OlapEditMode.oemHierarchies);
			_oeBaseMeasure.DataInit(aMeasures, OlapEditMode.oemMeasures);

			// With no dimensions, no time hierarchy can be chosen, so a red warning label replaces
			// the picker and Save is disabled.
			if (_dimensions.Count > 0)
			{
				// Only new members get the first time hierarchy preselected; an edited member gets
				// its hierarchy through the TimeHierarchy setter.
				if (aIsNew)
					_oeTimeHierarchy.SelectedItem = aDimensions.FirstTimeHierarchyGet();
			}
			else
			{
				_oeTimeHierarchy.Visible = false;
				_lblNotExistsTimeHierarchy.Visible = true;

				_apMain.Actions.Enable(FixedCommand.Save, false);
			}

			// Index 0 selects gtPercent in growth mode and otTotal in the other two modes; the
			// group not used by the current mode has no items.
			_rgGrowthType.SelectedIndex = 0;
			_rgOperationType.SelectedIndex = 0;

			// Ties Enter and Esc to the action panel's own buttons.
			AcceptButton = _apMain.AcceptButton;
			CancelButton = _apMain.CancelButton;
		}

		private object on_apMain_EventButtonClick(EventArgsCustomButtonClick e)
		{
			if (e.CommandKey.Equals("Back"))
			{
				_back = true;
				DialogResult = DialogResult.Cancel;
				Close();

				return null;
			}

			if (e.CommandKey.Equals(FixedCommand.Save))
			{
				ErrorsHide();

				// In view-only mode nothing was editable, so Save just closes with OK.
				if (!_viewOnly)
					if (!MandatoryControlsCheck() || IsMemberNameInvalid())
						return null;

				DialogResult = DialogResult.OK;
				Close();

				return null;
			}

			if (e.CommandKey.Equals(FixedCommand.Cancel))
			{
				_back = false;
				DialogResult = DialogResult.Cancel;
				Close();

				return null;
			}

			return null;
		}

		/// <summary>
		/// Choosing a base measure can change the suggested member name.
		/// </summary>
		private void on_oeBaseMeasure_EditValueChanged(object sender, EventArgs e)
		{
			RefreshMemberName();
		}

		private bool IsMemberNameInvalid()
		{
			// The name is turned into a calculation ID first. If that ID equals _id, the name is
			// accepted; otherwise MeasureExists looks it up in _allMeasures.
			var newCalculationID = OlapFrameworkDefs.CALCULATION_ID_GET(MemberName);

			return _id != newCalculationID && CalculatedMemberUtils.MeasureExists(this, _allMeasures, _uniqueID, newCalculationID, _measureType);
		}

		private void RefreshMemberName()
		{
			_refreshingMemberName = true;

			// A suggestion is applied only to a new member that the user has not renamed and that
			// has a base measure. For example, caption "Sales" gives "Sales " followed by the
			// resolved suggestion text.
			if (_isNew && !_measureVisitedByUser && _oeBaseMeasure.SelectedItem != null)
				MemberName = string.Format("{0} {1}", _oeBaseMeasure.SelectedItem.Caption, StringGet(_suggestedMemberName));

			_refreshingMemberName = false;
		}

		private void on_txtMemberName_TextChanged(object sender, EventArgs e)
		{
	        if (_refreshingMemberName)
	        {
                return;
	        }
		    // Any other text change counts as a user edit, including a caller assigning
		    // MemberName, which then blocks later suggestions.
		    _measureVisitedByUser = true;

		}

		/// <summary>
		/// True only when the dialog was closed by the Back button.
		/// </summary>
		public bool Back
		{
			get { return _back; }
		}

		public string MemberName
		{
			get { return _txtMemberName.Text; }
			set { _txtMemberName.Text = value; }
		}

		public string MDX
		{
			get
			{
				string mdx = null;

				// Builds the MDX from the current editor values for the active mode; if the wizard
				// type matches no case, the result is null.
				switch (_wizardType)
				{
					case CalculatedMemberWizard.cmwGrowth:
						mdx = CalculatedMemberUtils.MDXGrowthGet(GrowthType, BaseMeasure, TimeHierarchy);
						break;
					case CalculatedMemberWizard.cmwRolling:
						mdx = CalculatedMemberUtils.MDXRollingGet(OperationType, BaseMeasure, TimeHierarchy, Periods);
						break;
					case CalculatedMemberWizard.cmwPeriodToDate:
						mdx = CalculatedMemberUtils.MDXPeriodToDateGet(OperationType, BaseMeasure, TimeHierarchy, Level);
						break;
				}

				return mdx;
			}
		}

		public string FormatString
		{
			get { return _cbFormatString.EditValue.ToString(); }
			// A format that is not in the bound list falls back to "Standard".
			set { _cbFormatString.EditValue = _cbFormatString.Properties.DataSource.Contains(value) ? value : "Standard"; }
		}


		public int SolveOrder
		{
			// The spin editor holds a decimal, so the value is converted to int; it is limited to
			// the range 0 to 32767.
			get { return Convert.ToInt32(_seSolveOrder.EditValue); }
			set { _seSolveOrder.EditValue = value; }
		}

		public string TimeHierarchy
		{
			get { return _oeTimeHierarchy.SelectedItem.ID; }
			set
			{
				var hierarchyID = value;

			    // Scans every hierarchy of every dimension for a matching ID; if none matches, the
			    // current selection is left unchanged.
			    foreach (OlapDimensionObjectBase dimension in _dimensions.Values)
			    {
			        foreach (OlapHierarchyObjectBase hierarchy in dimension.Children.Values)
			        {
			            if (hierarchy.ID != hierarchyID) continue;
			            _oeTimeHierarchy.SelectedItem = hierarchy;
			            return;
			        }
			    }
			}
		}

		public string BaseMeasure
		{
			get { return _oeBaseMeasure.SelectedItem == null ? null : _oeBaseMeasure.SelectedItem.ID; }
			set
			{
				var measureID = value;

			    // Searches only _measures, the list the picker was built from; an unmatched ID
			    // leaves the selection unchanged.
			    foreach (OlapMeasureObjectBase measure in _measures.Values)
			    {
			        if (measure.ID != measureID) continue;
			        _oeBaseMeasure.SelectedItem = measure;
			        return;
			    }
			}
		}

		public GrowthType GrowthType
		{
			get { return (GrowthType) _rgGrowthType.EditValue; }
			set { _rgGrowthType.EditValue = value; }
		}

		public OperationType OperationType
		{
			get { return (OperationType) _rgOperationType.EditValue; }
			set { _rgOperationType.EditValue = value; }
		}

		public int Periods
		{
			get { return Convert.ToInt32(_sePeriods.EditValue); }
			set { _sePeriods.EditValue = value; }
		}

		public string Level
		{
			get { return _oeLevel.SelectedItem.ID; }
			set
			{
				// Requires a time hierarchy to be selected already, so TimeHierarchy must be set
				// before Level. The levels are reloaded and the one under the key value is
				// selected; without a hierarchy the setter does nothing.
				var hierarchy = _oeTimeHierarchy.SelectedItem as OlapHierarchyObjectBase;

				if (hierarchy != null)
				{
                    var levels = new MemberEditLevelCollection(hierarchy.ConnectionInfo, 
                        hierarchy.Database,
                        hierarchy.Cube, 
                        hierarchy.Dimension, 
                        hierarchy.ID);

					levels.Fetch();
					_oeLevel.DataInit(levels);
					_oeLevel.SelectedItem = levels[value];
				}
			}
		}

		public bool ViewOnly
		{
			get { return _viewOnly; }
			set
			{
				// Sets read-only on every editor, including those hidden in the current mode;
				// on_apMain_EventButtonClick also reads this flag to skip validation.
				_viewOnly = value;
				_txtMemberName.Properties.ReadOnly = _viewOnly;
				_oeTimeHierarchy.Properties.ReadOnly = _viewOnly;
				_oeBaseMeasure.Properties.ReadOnly = _viewOnly;
				_cbFormatString.Properties.ReadOnly = _viewOnly;
				_seSolveOrder.Properties.ReadOnly = _viewOnly;
				_rgGrowthType.Properties.ReadOnly = _viewOnly;
				_sePeriods.Properties.ReadOnly = _viewOnly;
				_oeLevel.Properties.ReadOnly = _viewOnly;
				_rgOperationType.Properties.ReadOnly = _viewOnly;
			}
		}

		#region Windows Form Designer generated code

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Besides layout, this wires several handlers. Changing the time hierarchy in
		/// period-to-date mode reloads the levels, selects the first one whose ID does not end in
		/// "[(All)]", and disables the Level picker when no hierarchy is selected. In growth mode,
		/// changing the growth type switches both the suggested name and the format ("0.00%" for
		/// percent, "#,0.00" for absolute) and then refreshes the name. Any keypress in the name
		/// box marks it as user-edited.
		/// </summary>
		private void InitializeComponent()
		{
			_apMain = new ActionPanel();
			_lblLineBottom = new AdvancedLabel();
			_lblMemberName = new AdvancedLabel();
			_txtMemberName = new AdvancedTextEdit();
			_lblBasedMeasure = new AdvancedLabel();
			_oeBaseMeasure = new OlapEdit();
			_lblTimeHierarchy = new AdvancedLabel();
			_lblNotExistsTimeHierarchy = new AdvancedLabel();
			_oeTimeHierarchy = new OlapEdit();
			_lblFormatString = new AdvancedLabel();
			_cbFormatString = new AdvancedComboBox();
			_lblSolveOrder = new AdvancedLabel();
			_seSolveOrder = new SpinEdit();
			_gcGrowthType = new AdvancedGroupControl();
			_rgGrowthType = new AdvancedRadioGroup();
			_lblPeriods = new AdvancedLabel();
			_sePeriods = new SpinEdit();
			_lblLevel = new AdvancedLabel();
			_oeLevel = new OlapComboBox();
			_gcOperationType = new AdvancedGroupControl();
			_rgOperationType = new AdvancedRadioGroup();
			((ISupportInitialize)(_apMain)).BeginInit();
			((ISupportInitialize)(_txtMemberName.Properties)).BeginInit();
			((ISupportInitialize)(_oeTimeHierarchy.Properties)).BeginInit();
			((ISupportInitialize)(_oeBaseMeasure.Properties)).BeginInit();
			((ISupportInitialize)(_cbFormatString.Properties)).BeginInit();
			((ISupportInitialize)(_seSolveOrder.Properties)).BeginInit();
			((ISupportInitialize)(_gcGrowthType)).BeginInit();
			((ISupportInitialize)(_rgGrowthType.Properties)).BeginInit();
			((ISupportInitialize)(_sePeriods.Properties)).BeginInit();
			((ISupportInitialize)(_oeLevel.Properties)).BeginInit();
			((ISupportInitialize)(_gcOperationType)).BeginInit();
			((ISupportInitialize)(_rgOperationType.Properties)).BeginInit();
			SuspendLayout();
			// 
			// _apMain
			// 
			_apMain.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			_apMain.Controls.Add(_lblLineBottom);
			_apMain.Dock = DockStyle.Bottom;
			_apMain.Name = "_apMain";
			_apMain.Size = new Size(376, 22);
			_apMain.TabIndex = 13;
			_apMain.EventButtonClick += on_apMain_EventButtonClick;
			// 
			// _lblLineBottom
			// 
			_lblLineBottom.BackColor = Color.Black;
			_lblLineBottom.Dock = DockStyle.Top;
			_lblLineBottom.Location = new Point(0, 0);
			_lblLineBottom.Name = "_lblLineBottom";
			_lblLineBottom.Size = new Size(376, 1);
			_lblLineBottom.TabIndex = 0;
			// 
			// _lblMemberName
			// 
			_lblMemberName.Anchor = (AnchorStyles.Top | AnchorStyles.Left);
			_lblMemberName.AutoSize = false;
			_lblMemberName.Location = new Point(9, 11);
			_lblMemberName.Name = "_lblMemberName";
			_lblMemberName.ResourceID = "Common_Caption_MeasureName";
			_lblMemberName.Size = new Size(105, 13);
			_lblMemberName.TabIndex = 0;
			// 
			// _txtMemberName
			// 
			_txtMemberName.Anchor = (AnchorStyles.Top | AnchorStyles.Left);
			_txtMemberName.AutoSize = false;
			_txtMemberName.Location = new Point(127, 9);
			_txtMemberName.Name = "_txtMemberName";
			_txtMemberName.Size = new Size(240, 20);
			_txtMemberName.TabIndex = 1;
			_txtMemberName.Text = "";
			_txtMemberName.KeyPress += delegate { _measureVisitedByUser = true; };
			_txtMemberName.TextChanged += on_txtMemberName_TextChanged;
			// 
			// _lblBasedMeasure
			// 
			_lblBasedMeasure.Anchor = (AnchorStyles.Top | AnchorStyles.Left);
			_lblBasedMeasure.AutoSize = false;
			_lblBasedMeasure.Location = new Point(9, 37);
			_lblBasedMeasure.Name = "_lblBasedMeasure";
			_lblBasedMeasure.ResourceID = "CalculatedMeasureTimeSeriesForm_lblBaseMeasure";
			_lblBasedMeasure.Size = new Size(105, 13);
			_lblBasedMeasure.TabIndex = 2;
			// 
			// _oeBaseMeasure
			// 
			_oeBaseMeasure.Location = new Point(127, 35);
			_oeBaseMeasure.Name = "_oeBaseMeasure";
			_oeBaseMeasure.Properties.Buttons.AddRange(new[] { new EditorButton(ButtonPredefines.Combo) });
			_oeBaseMeasure.Properties.ReadOnly = false;
			_oeBaseMeasure.Size = new Size(240, 20);
			_oeBaseMeasure.TabIndex = 3;
			_oeBaseMeasure.EditValueChanged += on_oeBaseMeasure_EditValueChanged;
			// 
			// _lblTimeHierarchy
			// 
			_lblTimeHierarchy.Anchor = (AnchorStyles.Top | AnchorStyles.Left);
			_lblTimeHierarchy.AutoSize = false;
			_lblTimeHierarchy.Location = new Point(9, 63);
			_lblTimeHierarchy.Name = "_lblTimeHierarchy";
			_lblTimeHierarchy.ResourceID = "CalculatedMeasureTimeSeriesForm_lblTimeHierarchy";
			_lblTimeHierarchy.Size = new Size(106, 13);
			_lblTimeHierarchy.TabIndex = 4;
			// 
			// _lblNotExistsTimeHierarchy
			// 
			_lblNotExistsTimeHierarchy.Anchor = (AnchorStyles.Top | AnchorStyles.Left);
			_lblNotExistsTimeHierarchy.AutoSize = false;
			_lblNotExistsTimeHierarchy.BorderStyle = BorderStyle.FixedSingle;
			_lblNotExistsTimeHierarchy.ForeColor = Color.Red;
			_lblNotExistsTimeHierarchy.Location = new Point(127, 61);
			_lblNotExistsTimeHierarchy.Name = "_lblNotExistsTimeHierarchy";
			_lblNotExistsTimeHierarchy.ResourceID = "CalculatedMeasureTimeSeriesForm_lblNotExistsTimeHierarchy";
			_lblNotExistsTimeHierarchy.Size = new Size(240, 20);
			_lblNotExistsTimeHierarchy.TabIndex = 5;
			_lblNotExistsTimeHierarchy.TextAlign = ContentAlignment.MiddleLeft;
			_lblNotExistsTimeHierarchy.Visible = false;
			// 
			// _oeTimeHierarchy
			// 
			_oeTimeHierarchy.Location = new Point(127, 61);
			_oeTimeHierarchy.Name = "_oeTimeHierarchy";
			_oeTimeHierarchy.Properties.Buttons.AddRange(new[] { new EditorButton(ButtonPredefines.Combo) });
			_oeTimeHierarchy.Properties.ReadOnly = false;
			_oeTimeHierarchy.Size = new Size(240, 20);
			_oeTimeHierarchy.TabIndex = 5;
			_oeTimeHierarchy.EditValueChanged += (sender, e) =>
                                                     {
                                                         if (!(_wizardType == CalculatedMemberWizard.cmwPeriodToDate))
                                                             return;

                                                         var hierarchy = _oeTimeHierarchy.SelectedItem as OlapHierarchyObjectBase;

                                                         if (hierarchy != null)
                                                         {
                                                             var levels = new MemberEditLevelCollection(hierarchy.ConnectionInfo, 
                                                                 hierarchy.Database, 
                                                                 hierarchy.Cube, 
                                                                 hierarchy.Dimension, 
                                                                 hierarchy.ID);
                                                             levels.Fetch();
                                                             _oeLevel.DataInit(levels);

                                                             // Force the selection to the first valid level 
                                                             foreach (OlapLevelObjectBase lev in levels.Values)
                                                                 if (!lev.ID.EndsWith("[(All)]"))
                                                                 {
                                                                     _oeLevel.SelectedItem = lev;
                                                                     break;
                                                                 }

                                                             _oeLevel.Enabled = true;
                                                                  

                                                         }
                                                         else
                                                             _oeLevel.Enabled = false;
                                                     };
			// 
			// _lblFormatString
			// 
			_lblFormatString.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			_lblFormatString.AutoSize = false;
			_lblFormatString.Location = new Point(9, 89);
			_lblFormatString.Name = "_lblFormatString";
			_lblFormatString.ResourceID = "Common_Caption_FormatString";
			_lblFormatString.Size = new Size(105, 13);
			_lblFormatString.TabIndex = 8;
			// 
			// _cbFormatString
			// 
			_cbFormatString.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			_cbFormatString.AutoSize = false;
			_cbFormatString.EditValue = "";
			_cbFormatString.Location = new Point(127, 87);
			_cbFormatString.Name = "_cbFormatString";
			_cbFormatString.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
			_cbFormatString.Properties.Buttons.AddRange(new[] { new EditorButton(ButtonPredefines.Combo) });
			_cbFormatString.Properties.DataMember = null;
			_cbFormatString.Properties.DataSource = null;
			_cbFormatString.Properties.DropDownRows = 9;
			_cbFormatString.Properties.ReadOnly = false;
			_cbFormatString.Size = new Size(120, 20);
			_cbFormatString.TabIndex = 9;
			// 
			// _lblSolveOrder
			// 
			_lblSolveOrder.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			_lblSolveOrder.AutoSize = false;
			_lblSolveOrder.Location = new Point(9, 115);
			_lblSolveOrder.Name = "_lblSolveOrder";
			_lblSolveOrder.ResourceID = "Common_Caption_SolveOrder";
			_lblSolveOrder.Size = new Size(105, 13);
			_lblSolveOrder.TabIndex = 10;
			// 
			// _seSolveOrder
			// 
			_seSolveOrder.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			_seSolveOrder.AutoSize = false;
			_seSolveOrder.EditValue = new decimal(new[]
                {
                    10,
                    0,
                    0,
                    0
                });
			_seSolveOrder.Name = "_seSolveOrder";
			_seSolveOrder.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
			_seSolveOrder.Properties.Buttons.AddRange(new[] { new EditorButton() });
			_seSolveOrder.Size = new Size(120, 20);
			_seSolveOrder.Properties.Mask.EditMask = "D";
			_seSolveOrder.Properties.MaxValue = new decimal(new[]
				{
					32767,
					0,
					0,
					0
				});
			_seSolveOrder.Properties.MinValue = new decimal(new[]
				{
					0,
					0,
					0,
					0
				});
			_seSolveOrder.TabIndex = 11;
			// 
			// _rgGrowthType
			// 
			_rgGrowthType.BackColor = BackColor;
			_rgGrowthType.BorderStyle = BorderStyles.NoBorder;
			_rgGrowthType.Dock = DockStyle.Fill;
			_rgGrowthType.Location = new Point(0, 0);
			_rgGrowthType.Name = "_rgGrowthType";
			_rgGrowthType.TabIndex = 0;
			_rgGrowthType.EditValueChanged += (sender, e) =>
                                                  {
                                                      if (_wizardType != CalculatedMemberWizard.cmwGrowth)
                                                          return;

                                                      GrowthType type = GrowthType;

                                                      switch (type)
                                                      {
                                                          case GrowthType.gtAbsolute:
                                                              {
                                                                  _suggestedMemberName = "CalculatedMeasureTimeSeriesForm_MeasureName_Growth";
                                                                  FormatString = "#,0.00";
                                                              }
                                                              break;

                                                          case GrowthType.gtPercent:
                                                              {
                                                                  _suggestedMemberName = "CalculatedMeasureTimeSeriesForm_MeasureName_GrowthPercent";
                                                                  FormatString = "0.00%";
                                                              }
                                                              break;
                                                      }
                                                      RefreshMemberName();
                                                  };
			// 
			// _gcGrowthType
			// 
			_gcGrowthType.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			_gcGrowthType.Controls.Add(_rgGrowthType);
			_gcGrowthType.Location = new Point(9, 139);
			_gcGrowthType.Name = "_gcGrowthType";
			_gcGrowthType.ResourceID = "CalculatedMeasureTimeSeriesForm_gcGrowthType_Text";
			_gcGrowthType.Size = new Size(358, 76);
			_gcGrowthType.TabIndex = 12;
			// 
			// _lblPeriods
			// 
			_lblPeriods.Anchor = (AnchorStyles.Top | AnchorStyles.Left);
			_lblPeriods.AutoSize = false;
			_lblPeriods.Name = "_lblPeriods";
			_lblPeriods.ResourceID = "CalculatedMeasureTimeSeriesForm_lblPeriods_Text";
			_lblPeriods.Size = new Size(105, 13);
			_lblPeriods.TabIndex = 6;
			// 
			// _sePeriods
			// 
			_sePeriods.AutoSize = false;
			_sePeriods.EditValue = new decimal(new[]
                {
                    2,
                    0,
                    0,
                    0
                });
			_sePeriods.Name = "_sePeriods";
			_sePeriods.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
			_sePeriods.Properties.Buttons.AddRange(new[] { new EditorButton() });
			_sePeriods.Size = new Size(240, 20);
			_sePeriods.Properties.Mask.EditMask = "D";
			_sePeriods.Properties.MaxValue = new decimal(new[]
				{
					32767,
					0,
					0,
					0
				});
			_sePeriods.Properties.MinValue = new decimal(new[]
				{
					0,
					0,
					0,
					0
				});
			_sePeriods.TabIndex = 7;
			// 
			// _lblLevel
			// 
			_lblLevel.Anchor = (AnchorStyles.Top | AnchorStyles.Left);
			_lblLevel.AutoSize = false;
			_lblLevel.Name = "_lblLevel";
			_lblLevel.ResourceID = "CalculatedMeasureTimeSeriesForm_lblLevel_Text";
			_lblLevel.Size = new Size(105, 13);
			_lblLevel.TabIndex = 6;
			// 
			// _oeLevel
			// 
			_oeLevel.Name = "_oeLevel";
			_oeLevel.ShowRoot = false;
			_oeLevel.Properties.Buttons.AddRange(new[] { new EditorButton(ButtonPredefines.Combo) });
			_oeLevel.Properties.ReadOnly = false;
			_oeLevel.Size = new Size(240, 20);
			_oeLevel.TabIndex = 7;
			// 
			// _rgOperationType
			// 
			_rgOperationType.BackColor = BackColor;
			_rgOperationType.BorderStyle = BorderStyles.NoBorder;
			_rgOperationType.Dock = DockStyle.Fill;
			_rgOperationType.Location = new Point(0, 0);
			_rgOperationType.Name = "_rgOperationType";
			_rgOperationType.TabIndex = 0;
			// 
			// _gcOperationType
			// 
			_gcOperationType.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			_gcOperationType.BorderStyle = BorderStyles.Default;
			_gcOperationType.Controls.Add(_rgOperationType);
			_gcOperationType.Location = new Point(9, 165);
			_gcOperationType.Name = "_gcOperationType";
			_gcOperationType.ResourceID = "CalculatedMeasureTimeSeriesForm_gcOperationType_Text";
			_gcOperationType.Size = new Size(358, 76);
			_gcOperationType.TabIndex = 12;
			// 
			// CalculatedMeasureTimeSeriesForm
			// 
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			FormBorderStyle = FormBorderStyle.FixedSingle;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "CalculatedMeasureTimeSeriesForm";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			((ISupportInitialize)(_apMain)).EndInit();
			((ISupportInitialize)(_txtMemberName.Properties)).EndInit();
			((ISupportInitialize)(_oeTimeHierarchy.Properties)).EndInit();
			((ISupportInitialize)(_oeBaseMeasure.Properties)).EndInit();
			((ISupportInitialize)(_cbFormatString.Properties)).EndInit();
			((ISupportInitialize)(_seSolveOrder.Properties)).EndInit();
			((ISupportInitialize)(_gcGrowthType)).EndInit();
			((ISupportInitialize)(_rgGrowthType.Properties)).EndInit();
			((ISupportInitialize)(_sePeriods.Properties)).EndInit();
			((ISupportInitialize)(_oeLevel.Properties)).EndInit();
			((ISupportInitialize)(_gcOperationType)).EndInit();
			((ISupportInitialize)(_rgOperationType.Properties)).EndInit();
			ResumeLayout(false);
		}

		#endregion
	}
}
