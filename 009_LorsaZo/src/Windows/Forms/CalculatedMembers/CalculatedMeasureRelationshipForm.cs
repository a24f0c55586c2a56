/*
 * Dialog that defines a calculated measure as a relationship between existing measures: a ratio of
 * two measures, a ratio to a sum over rows, columns or table, a ratio to the parent member of a
 * hierarchy, a difference, a percent of difference or a percent markup. The constructor fills the
 * format, measure, hierarchy and "over" combos and selects the first type. Each later type change
 * lays out the formula panel again, sets a default format string and resets which controls are
 * mandatory. The MDX property builds the expression from the chosen type and the IDs of the
 * selected measures and hierarchy. Save checks the required fields and rejects a name whose
 * generated ID belongs to another measure; Back and Cancel both close with DialogResult.Cancel and
 * differ only in the Back flag.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;


using FrameworkBase.Log;
using FrameworkBase.Utils;
using FormsFramework;
using FormsFramework.Common;
using FormsFramework.Common.EventArguments;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.DMC;
using FormsFramework.Windows.Forms.Editors;
using OlapFramework;
using OlapFramework.Common;
using OlapFramework.Olap.Metadata;
using OlapFramework.Business.CalculatedMembers;
using OlapFormsFramework.Windows.Forms;

namespace LorsaZo.Windows.Forms.CalculatedMembers
{
	public class CalculatedMeasureRelationshipForm : AdvancedForm
	{
		/// <summary>
		/// Measures offered in the X and Y editors; the MeasureX and MeasureY setters search only
		/// this collection.
		/// </summary>
		private OlapMeasureCollectionBase _measures = null;
		/// <summary>
		/// Static, so every instance shares it; the formula pictures come from the
		/// CalculationFormula.png resource at 64x48. _rgType_EditValueChanged picks them by index:
		/// 0 for ratio of other measure (and for parent member, where the picture is hidden), 1 for
		/// sum over, 2 for difference, 3 for percent of difference and 4 for markup.
		/// </summary>
		private static readonly DevExpress.Utils.Images _imgs = AdvancedImageCollection.ImageCollectionGet(
			  typeof(CalculatedMeasureRelationshipForm), "CalculationFormula.png", new System.Drawing.Size(64, 48)).Images;
		/// <summary>
		/// Set only by the Back command and exposed through Back, so a caller can tell Back from
		/// Cancel even though both close with DialogResult.Cancel.
		/// </summary>
		private bool _blnBack = false;
		private OlapDimensionCollectionBase _dimensions;
		private string _unique_id;
		/// <summary>
		/// Wider measure collection used only for the duplicate-ID check in DBValidation, unlike
		/// _measures, which feeds the pickers.
		/// </summary>
		private OlapMeasureCollectionBase _measuresAll = null;
		private OlapMeasureType _typeMeasure;

       /// <summary>
       /// ID passed in as aID; DBValidation compares it with the ID generated from the current
       /// name, so saving an edited measure under its own name is not treated as a duplicate.
       /// </summary>
       private string _memberBeingEdited;
       private bool _viewOnly = false;

		private System.ComponentModel.IContainer components = null;
		private ActionPanel _apMain;
		private AdvancedLabel _lblLineBottom;
		private AdvancedLabel _lblMemberName;
		private AdvancedTextEdit _txtMemberName;
		private AdvancedLabel _lblFormatString;
		private AdvancedComboBox _cbFormatString;
		private AdvancedLabel _lblSolveOrder;
		private DevExpress.XtraEditors.SpinEdit _seSolveOrder;
		private AdvancedGroupControl _gcType;
		private AdvancedRadioGroup _rgType;
		private AdvancedLabel _lblFormula;
		private DevExpress.XtraEditors.PictureEdit _peFormula;
		private AdvancedLabel _lblBaseMeasure;
		private AdvancedLabel _lblHierarchyOfParentMember;
		private OlapEdit _oeMeasureX;
		private OlapEdit _oeMeasureY;
		private OlapEdit _oeHierarchy;
		private AdvancedLabel _lblMeasureZ;
		private AdvancedLabel _lblHelper;
		private AdvancedComboBox _cbOver;
		private AdvancedLabel _lblDifference;
		private AdvancedLabel _lblRatio;
		private AdvancedLabel _lblExample;
		private AdvancedPanel _pnlFormula;
    
		public CalculatedMeasureRelationshipForm(OlapDimensionCollectionBase aDimensions, OlapMeasureCollectionBase aMeasures,
                                                 OlapMeasureCollectionBase aAllMeasures, string aUniqueID, string aID, OlapMeasureType aMeasureType, bool aIsNew)
		{
			_dimensions = aDimensions;
			_measures = aMeasures;
			_measuresAll = aAllMeasures;
      _unique_id = aUniqueID;
			_memberBeingEdited = aID;
			_typeMeasure = aMeasureType;

			//
			// Required for Windows Form Designer support
			//
			Tracer.Write(System.Diagnostics.TraceLevel.Info, "CalculatedMeasureRelationshipForm.1");
			InitializeComponent();

			Tracer.Write(System.Diagnostics.TraceLevel.Info, "CalculatedMeasureRelationshipForm.2");
			// The button layout file depends on aIsNew, giving ...CalculatedMemberButtonsNew.xml
			// or ...CalculatedMemberButtonsEdit.xml; it must be set before DataBind builds the
			// actions.
			_apMain.ConfigurationFile = "Windows.Forms.CalculatedMembers.Config.CalculatedMemberButtons" + (aIsNew ? "New.xml" : "Edit.xml");
			_apMain.ResourceAssembly = ResourceAssembly;

			_apMain.DataBind();
			_apMain.Actions.Enable("Next", false);

			Tracer.Write(System.Diagnostics.TraceLevel.Info, "CalculatedMeasureRelationshipForm.3");

			// The format combo's data source has to be bound before the relationship type is set
			// below, because the FormatString setter that _rgType_EditValueChanged calls tests the
			// value with DataSource.Contains.
			_cbFormatString.Properties.DataSource = CalculatedMemberFormats.FormatsGet();
			Tracer.Write(System.Diagnostics.TraceLevel.Info, "CalculatedMeasureRelationshipForm.4");
			_cbFormatString.Properties.DataBind();

			Tracer.Write(System.Diagnostics.TraceLevel.Info, "CalculatedMeasureRelationshipForm.5");
			_cbFormatString.EditValue = "#,0.00";

			// Setting the type changes _rgType's EditValue, and the layout, default format and
			// mandatory controls for that type are applied by _rgType_EditValueChanged.
			_rgType.SelectedIndex = 0;

			// Both measure editors share the same _measures collection; X is the numerator or
			// minuend and Y the second operand.
			_oeMeasureX.DataInit(aMeasures, OlapEditMode.oemMeasures);
			_oeMeasureY.DataInit(aMeasures, OlapEditMode.oemMeasures);

			_oeHierarchy.DataInit(aDimensions, OlapEditMode.oemHierarchies);

		

			// Keys are OverType values and the values are their localized captions; the OverType
			// property casts the combo's EditValue back to OverType, so the keys are what get
			// stored.
			Dictionary<OverType, string> overs = new Dictionary<OverType, string>();
			overs.Add(OverType.otRows, ResourceUtils.StringGet(OverType.otRows));
			overs.Add(OverType.otColumns, ResourceUtils.StringGet(OverType.otColumns));
			overs.Add(OverType.otTable, ResourceUtils.StringGet(OverType.otTable));
			Tracer.Write(System.Diagnostics.TraceLevel.Info, "CalculatedMeasureRelationshipForm.6", "Overs: " + ResourceUtils.StringGet(OverType.otRows) + ResourceUtils.StringGet(OverType.otColumns) + ResourceUtils.StringGet(OverType.otTable));
			
			_cbOver.Properties.DataSource = overs;
			Tracer.Write(System.Diagnostics.TraceLevel.Info, "CalculatedMeasureRelationshipForm.7");
			_cbOver.Properties.DataBind();
			Tracer.Write(System.Diagnostics.TraceLevel.Info, "CalculatedMeasureRelationshipForm.8");
			_cbOver.SelectedIndex = 0;

			// used to validate when a button is pressed
			base.AcceptButton = _apMain.AcceptButton;
			base.CancelButton = _apMain.CancelButton;
		}

		private object apMain_EventButtonClick(EventArgsCustomButtonClick e)
		{
			// Earlier validation messages are cleared on every button press, whichever command is
			// handled.
			ErrorsHide();
			if(e.CommandKey.Equals("Back"))
			{
				_blnBack = true;
				DialogResult = DialogResult.Cancel;
				Close();
			}
            else if (e.CommandKey.Equals(FixedCommand.Save))
			{
                // check validity unless only viewing
                if (!_viewOnly && (!MandatoryControlsCheck() || DBValidation()))
                    return null;
	
				// Reached in view-only mode with no checks, or when every mandatory control is
				// filled and DBValidation finds no other measure with the generated ID.
				DialogResult = DialogResult.OK;
				Close();
			}
            else if (e.CommandKey.Equals(FixedCommand.Cancel))
			{
				// Cancel clears the flag, so a Cancel after an earlier Back still reports Back as
				// false.
				_blnBack = false;
				DialogResult = DialogResult.Cancel;
				Close();
			}
			return null;
		}
		/// <summary>
		/// Checks whether another measure with the same ID already exists. 
		/// </summary>
        private bool DBValidation()
        {
            // The ID is derived from the typed name, so renaming a measure changes the ID that is
            // checked. A true result means a duplicate was found and the save is stopped.
            string id = OlapFrameworkDefs.CALCULATION_ID_GET(this.MemberName);

            // When the name still maps to the ID of the member being edited, the check is skipped
            // and false is returned; otherwise the measure would collide with itself.
            if (_memberBeingEdited != id)
                return CalculatedMemberUtils.MeasureExists(this, _measuresAll, _unique_id, id, _typeMeasure);
            return false;
        }

		#region Events
		#region _rgType_EditValueChanged()
		private void _rgType_EditValueChanged(object sender, EventArgs e)
		{
			// Clearing first drops the previous type's required controls, so a control hidden by
			// the new type, such as _oeMeasureY under sum-over, is not left mandatory.
			MandatoryControlsClear();
			switch (RelationshipType)
			{
				#region RelationshipType.RatioOfOtherMeasure
				case RelationshipType.rtRatioOfOtherMeasure:
					// Every case does the same steps: set the formula caption and example text,
					// show or hide and move the operand controls inside _pnlFormula, pick the
					// default format, and list the mandatory controls. Control positions are
					// absolute pixel coordinates within that panel.
					_lblFormula.ResourceID = "CalculatedMeasureRelationshipForm_lblFormula_RatioOfOtherMeasure_Text";
					_lblExample.Text = StringGet("CalculatedMeasureRelationshipForm_lblExample_Text", new object[] { StringGet("CalculatedMeasureRelationshipForm_Example_RatioOfOtherMeasure") });
					_peFormula.Visible = true;
					_peFormula.Image = _imgs[0];
					_lblBaseMeasure.Visible = false;
					_lblHierarchyOfParentMember.Visible = false;
					_oeMeasureX.Location = new System.Drawing.Point(91, 38);
					_oeMeasureX.Size = new System.Drawing.Size(250, 20);
					_oeMeasureY.Location = new System.Drawing.Point(91, 66);
					_oeMeasureY.Size = new System.Drawing.Size(250, 20);
					_oeMeasureY.Visible = true;
					_oeHierarchy.Visible = false;
					_lblMeasureZ.Visible = false;
					_lblHelper.Visible = false;
					_lblRatio.Location = new System.Drawing.Point(82, 61);
					_lblRatio.Size = new System.Drawing.Size(268, 3);
					_lblRatio.Visible = true;

					_lblDifference.Visible = false;
					_cbOver.Visible = false;

					FormatString = "#,0.00";
					MandatoryControlsPrepare(new Control[] { _oeMeasureY, _oeMeasureX, _txtMemberName });
					break;
				#endregion
				#region RelationshipType.RatioOverSum
				case RelationshipType.rtRatioOfSumOver:
					_lblFormula.ResourceID = "CalculatedMeasureRelationshipForm_lblFormula_RatioOfSumOver_Text";
					_lblExample.Text = StringGet("CalculatedMeasureRelationshipForm_lblExample_Text", new object[] { StringGet("CalculatedMeasureRelationshipForm_Example_RatioOfSumOver") });
					_peFormula.Visible = true;
					_peFormula.Image = _imgs[1];
					_lblBaseMeasure.Visible = false;
					_lblHierarchyOfParentMember.Visible = false;
					_oeMeasureX.Location = new System.Drawing.Point(175, 38);
					_oeMeasureX.Size = new System.Drawing.Size(150, 20);
					_oeMeasureY.Size = new System.Drawing.Size(150, 20);
					_oeMeasureY.Visible = false;
					_oeHierarchy.Visible = false;
					_lblMeasureZ.BorderStyle = System.Windows.Forms.BorderStyle.None;
					_lblMeasureZ.Location = new System.Drawing.Point(91, 66);
					_lblMeasureZ.Size = new System.Drawing.Size(200, 20);
					// _lblMeasureZ, _cbOver and the ")" in _lblHelper sit in one row, reading
					// roughly "Sum (X over" [Rows/Columns/Table] ")". Only X and the name are
					// mandatory here, because the MDX for this type never reads MeasureY.
					_lblMeasureZ.Text = StringGet("CalculatedMeasureRelationshipForm_lblMeasureZ_Text",
						new object[] { (_oeMeasureX.SelectedItem != null) ? _oeMeasureX.SelectedItem.Caption : string.Empty });
					_lblMeasureZ.Visible = true;

					_lblDifference.Visible = false;
					_lblRatio.Location = new System.Drawing.Point(82, 61);
					_lblRatio.Size = new System.Drawing.Size(336, 3);
					_lblRatio.Visible = true;
					_cbOver.Location = new System.Drawing.Point(297, 66);
					_cbOver.Visible = true;
					_lblHelper.Location = new System.Drawing.Point(400, 66);
					_lblHelper.Visible = true;

					FormatString = "0.00%";
					MandatoryControlsPrepare(new Control[] { _oeMeasureX, _txtMemberName });
					break;
				#endregion
				#region RelationshipType.RatioOfParentMember
				case RelationshipType.rtRatioOfParentMember:
					_lblFormula.ResourceID = "CalculatedMeasureRelationshipForm_lblFormula_RatioOfParentMember_Text";
					_lblExample.Text = StringGet("CalculatedMeasureRelationshipForm_lblExample_Text", new object[] { StringGet("CalculatedMeasureRelationshipForm_Example_RatioOfParentMember") });
					_peFormula.Visible = false;
					// The picture is hidden for this type, and the labels _lblBaseMeasure and
					// _lblHierarchyOfParentMember take its place beside the X and hierarchy
					// editors.
					_peFormula.Image = _imgs[0];
					_lblBaseMeasure.Visible = true;
					_lblHierarchyOfParentMember.Visible = true;
					_oeMeasureX.Location = new System.Drawing.Point(215, 38);
					_oeMeasureX.Size = new System.Drawing.Size(195, 20);
					_oeMeasureY.Size = new System.Drawing.Size(150, 20);
					_oeHierarchy.Visible = true;
					_oeMeasureY.Visible = false;
					_lblMeasureZ.Visible = false;

					_lblDifference.Visible = false;
					_lblRatio.Visible = false;
					_cbOver.Visible = false;
					_lblHelper.Visible = false;

					FormatString = "0.00%";
					MandatoryControlsPrepare(new Control[] { _oeHierarchy, _oeMeasureX, _txtMemberName });
					break;
				#endregion
				#region RelationshipType.Difference
				case RelationshipType.rtDifference:
					_lblFormula.ResourceID = "CalculatedMeasureRelationshipForm_lblFormula_Difference_Text";
					_lblExample.Text = StringGet("CalculatedMeasureRelationshipForm_lblExample_Text", new object[] { StringGet("CalculatedMeasureRelationshipForm_Example_Difference") });
					_peFormula.Visible = true;
					_peFormula.Image = _imgs[2];
					_lblBaseMeasure.Visible = false;
					_lblHierarchyOfParentMember.Visible = false;
					_oeMeasureX.Location = new System.Drawing.Point(88, 52);
					_oeMeasureX.Size = new System.Drawing.Size(150, 20);
					_oeMeasureY.Location = new System.Drawing.Point(261, 52);
					_oeMeasureY.Size = new System.Drawing.Size(150, 20);
					_oeMeasureY.Visible = true;
					_oeHierarchy.Visible = false;
					_lblMeasureZ.Visible = false;
					_lblHelper.Visible = false;
					_lblDifference.Location = new System.Drawing.Point(241, 61);
					_lblDifference.Size = new System.Drawing.Size(12, 3);
					_lblDifference.Visible = true;

					_lblRatio.Visible = false;
					_cbOver.Visible = false;

					FormatString = "#,0.00";
					MandatoryControlsPrepare(new Control[] { _oeMeasureY, _oeMeasureX, _txtMemberName });
					break;
				#endregion
				#region RelationshipType.PercentOfDifference
				case RelationshipType.rtPercentOfDifference:
					_lblFormula.ResourceID = "CalculatedMeasureRelationshipForm_lblFormula_PercentOfDifference_Text";
					_lblExample.Text = StringGet("CalculatedMeasureRelationshipForm_lblExample_Text", new object[] 
						{ StringGet("CalculatedMeasureRelationshipForm_Example_PercentOfDifference") });
					_peFormula.Visible = true;
					_peFormula.Image = _imgs[3];
					_lblBaseMeasure.Visible = false;
					_lblHierarchyOfParentMember.Visible = false;
					_oeMeasureX.Location = new System.Drawing.Point(91, 38);
					_oeMeasureX.Size = new System.Drawing.Size(150, 20);
					_oeMeasureY.Location = new System.Drawing.Point(264, 38);
					_oeMeasureY.Size = new System.Drawing.Size(150, 20);
					_oeMeasureY.Visible = true;
					_oeHierarchy.Visible = false;
					_lblMeasureZ.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
					_lblMeasureZ.Location = new System.Drawing.Point(175, 66);
					_lblMeasureZ.Size = new System.Drawing.Size(150, 20);
					// In percent of difference the denominator is X, matching the MDX (X - Y) / X,
					// so _lblMeasureZ mirrors X's caption under the fraction line.
					_lblMeasureZ.Text = _oeMeasureX.SelectedItem != null ? _oeMeasureX.SelectedItem.Caption : string.Empty;
					_lblMeasureZ.Visible = true;
					_lblDifference.Location = new System.Drawing.Point(244, 47);
					_lblDifference.Size = new System.Drawing.Size(12, 3);
					_lblDifference.Visible = true;
					_lblRatio.Location = new System.Drawing.Point(82, 61);
					_lblRatio.Size = new System.Drawing.Size(336, 3);
					_lblRatio.Visible = true;
					_cbOver.Visible = false;
					_lblHelper.Visible = false;

					FormatString = "0.00%";
					MandatoryControlsPrepare(new Control[] { _oeMeasureY, _oeMeasureX, _txtMemberName });
					break;
				#endregion
				#region RelationshipType.PercentMarkup
				case RelationshipType.rtPercentMarkup:
					_lblFormula.ResourceID = "CalculatedMeasureRelationshipForm_lblFormula_PercentMarkup_Text";
					_lblExample.Text = StringGet("CalculatedMeasureRelationshipForm_lblExample_Text", new object[]
						{StringGet("CalculatedMeasureRelationshipForm_Example_PercentMarkup")});
					_peFormula.Visible = true;
					_peFormula.Image = _imgs[4];
					_lblBaseMeasure.Visible = false;
					_lblHierarchyOfParentMember.Visible = false;
					_oeMeasureX.Location = new System.Drawing.Point(91, 38);
					_oeMeasureX.Size = new System.Drawing.Size(150, 20);
					_oeMeasureY.Location = new System.Drawing.Point(264, 38);
					_oeMeasureY.Size = new System.Drawing.Size(150, 20);
					_oeMeasureY.Visible = true;
					_oeHierarchy.Visible = false;
					_lblMeasureZ.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
					_lblMeasureZ.Location = new System.Drawing.Point(175, 66);
					_lblMeasureZ.Size = new System.Drawing.Size(150, 20);
					// In percent markup the denominator is Y, matching (X - Y) / Y, so
					// _lblMeasureZ mirrors Y's caption instead of X's.
					_lblMeasureZ.Text = (_oeMeasureY.SelectedItem != null) ? _oeMeasureY.SelectedItem.Caption : string.Empty;
					_lblMeasureZ.Visible = true;
					_lblDifference.Location = new System.Drawing.Point(244, 47);
					_lblDifference.Size = new System.Drawing.Size(12, 3);
					_lblDifference.Visible = true;
					_lblRatio.Location = new System.Drawing.Point(82, 61);
					_lblRatio.Size = new System.Drawing.Size(336, 3);
					_lblRatio.Visible = true;
					_cbOver.Visible = false;
					_lblHelper.Visible = false;

					FormatString = "0.00%";
					MandatoryControlsPrepare(new Control[] { _oeMeasureY, _oeMeasureX, _txtMemberName});
					break;
				#endregion
			}
		}
		#endregion
		#region _oeMeasureX_EditValueChanged()
		/// <summary>
		/// Keeps the caption of _lblMeasureZ in step with X for the two types that display X twice.
		/// The sum-over text built here is a fixed format string, while the type handler builds it
		/// from a resource string.
		/// </summary>
		private void _oeMeasureX_EditValueChanged(object sender, EventArgs e)
		{
			if (RelationshipType == RelationshipType.rtPercentOfDifference)
				_lblMeasureZ.Text = _oeMeasureX.SelectedItem.Caption;
			else if (RelationshipType == RelationshipType.rtRatioOfSumOver)
				_lblMeasureZ.Text = string.Format("Sum ({0} over", (_oeMeasureX.SelectedItem != null) ? _oeMeasureX.SelectedItem.Caption : string.Empty);
		}
		#endregion
		#region _oeMeasureY_EditValueChanged()
		/// <summary>
		/// Only percent markup shows Y under the fraction line, so no other type needs updating
		/// here.
		/// </summary>
		private void _oeMeasureY_EditValueChanged(object sender, EventArgs e)
		{
			if (RelationshipType == RelationshipType.rtPercentMarkup)
				_lblMeasureZ.Text = _oeMeasureY.SelectedItem.Caption;
		}
		#endregion
		#endregion
		#region Properties
		/// <summary>
		/// True only after the Back command; callers read it after the dialog closes with
		/// DialogResult.Cancel.
		/// </summary>
		public bool Back
		{
			get { return _blnBack; }
		}
		/// <summary>
		/// The member name is the text typed by the user; DBValidation turns it into an ID with
		/// CALCULATION_ID_GET.
		/// </summary>
		public string MemberName
		{
			get { return this._txtMemberName.Text; }
			set { this._txtMemberName.Text = value; }
		}
		/// <summary>
		/// Builds the expression by substituting measure and hierarchy IDs. For example, with X =
		/// [Measures].[Sales] and Y = [Measures].[Cost], percent markup gives ([Measures].[Sales] -
		/// [Measures].[Cost]) / [Measures].[Cost]. Types that do not use Y never read MeasureY, and
		/// any type outside the switch returns null.
		/// </summary>
		public string MDX
		{
			get
			{
				string strMDX = null;
				switch (RelationshipType)
				{
					case RelationshipType.rtRatioOfOtherMeasure:
						strMDX = string.Format("{0} / {1}", MeasureX, MeasureY);
						break;
					case RelationshipType.rtRatioOfSumOver:
						// The escaped braces leave a literal {0} in the result, so X =
						// [Measures].[Sales] yields [Measures].[Sales] / SUM({0},
						// [Measures].[Sales]) with the set still unfilled.
						strMDX = string.Format("{0} / SUM({{0}}, {0})",
							MeasureX);
						break;
					case RelationshipType.rtRatioOfParentMember:
						// At the hierarchy's top level (Levels(0)) there is no parent, so the
						// ratio is fixed at 1; below it, X is divided by X evaluated at the
						// current member's parent.
						strMDX = string.Format("IIf({1}.CurrentMember.Level.UniqueName = {1}.Levels(0).UniqueName, 1, {0} / ({0}, {1}.CurrentMember.Parent))", MeasureX, Hierarchy);
						break;
					case RelationshipType.rtDifference:
						strMDX = string.Format("{0} - {1}", MeasureX, MeasureY);
						break;
					case RelationshipType.rtPercentOfDifference:
						strMDX = string.Format("({0} - {1}) / {0}", MeasureX, MeasureY);
						break;
					case RelationshipType.rtPercentMarkup:
						strMDX = string.Format("({0} - {1}) / {1}", MeasureX, MeasureY);
						break;

				}
				return strMDX;
			}
		}
		public string FormatString
		{
			get { return this._cbFormatString.EditValue.ToString(); }
			// A value not found in the format combo's data source is replaced with "Standard". The
			// data source must already be set, which the constructor does before any type is
			// selected.
			set { _cbFormatString.EditValue = _cbFormatString.Properties.DataSource.Contains(value) ? value : "Standard"; }
		}
		public int SolveOrder
		{
			// The spin edit holds a decimal limited to 0-32767 with a default of 10, so the
			// conversion to int always fits.
			get { return Convert.ToInt32(this._seSolveOrder.EditValue); }
			set { _seSolveOrder.EditValue = value; }
		}
		public string MeasureX
		{
			// Reads the ID of the selected measure, so X must have a selection before MDX is read.
			get { return _oeMeasureX.SelectedItem.ID; }
			set
			{
				string s = value;
				// Linear search by ID that stops at the first match; an ID missing from _measures
				// leaves the current selection unchanged.
				foreach (OlapMeasureObjectBase measure in _measures.Values)
				{
					if (measure.ID == s)
					{
						_oeMeasureX.SelectedItem = measure;
						break;
					}
				}
			}
		}
		public string MeasureY
		{
			get { return _oeMeasureY.SelectedItem.ID; }
			set
			{
				string s = value;
				foreach (OlapMeasureObjectBase measure in _measures.Values)
				{
					if (measure.ID == s)
					{
						_oeMeasureY.SelectedItem = measure;
						break;
					}
				}
			}
		}
		public string Hierarchy
		{
			get { return _oeHierarchy.SelectedItem.ID; }
			set
			{
				string s = value;
				// Searches every hierarchy of every dimension and returns at the first ID match;
				// if nothing matches, the selection is left as it was.
				foreach (OlapDimensionObjectBase dimension in _dimensions.Values)
				{
					foreach (OlapHierarchyObjectBase hierarchy in dimension.Children.Values)
					{
						if (hierarchy.ID == s)
						{
							_oeHierarchy.SelectedItem = hierarchy;
							return;
						}
					}
				}
			}
		}
		public RelationshipType RelationshipType
		{
			// The radio items are built with RelationshipType values, so EditValue can be cast
			// straight back. Setting the property fires _rgType_EditValueChanged, which resets the
			// layout and the default format.
			get { return (RelationshipType) this._rgType.EditValue; }
			set { _rgType.EditValue = value; }
		}

		/// <summary>
		/// Dimension on which the calculation is applied. Only used when RelationshipType is RatioOverSum
		/// </summary>
		public OverType OverType
		{
			get { return (OverType) this._cbOver.EditValue; }
			set { _cbOver.EditValue = value; }
		}

		/// <summary>
		/// Only for calculated members, sets that we are just viewing one (we cant edit if _viewOnly is true)
		/// </summary>
		public bool ViewOnly
		{
			get { return _viewOnly; }
			set
			{
				// Only the editors become read-only. The action panel stays active, and Save then
				// skips all validation while _viewOnly is set.
				_viewOnly = value;

				this._txtMemberName.Properties.ReadOnly = _viewOnly;
				this._cbFormatString.Properties.ReadOnly = _viewOnly;
				this._seSolveOrder.Properties.ReadOnly = _viewOnly;
				this._rgType.Properties.ReadOnly = _viewOnly;
				this._oeMeasureX.Properties.ReadOnly = _viewOnly;
				this._oeMeasureY.Properties.ReadOnly = _viewOnly;
				this._cbOver.Properties.ReadOnly = _viewOnly;
				this._oeHierarchy.Properties.ReadOnly = _viewOnly;
			}
		}
		#endregion
		#region Dispose()
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion
		#region Windows Form Designer generated code
		/// <summary>
		/// The radio items carry RelationshipType values in the order the handler's cases expect,
		/// and _rgType and the two measure editors wire their EditValueChanged handlers here.
		/// Operand positions given here are overridden per type by _rgType_EditValueChanged.
		/// </summary>
		private void InitializeComponent()
		{
			this._apMain = new ActionPanel();
			this._lblLineBottom = new AdvancedLabel();
			this._lblMemberName = new AdvancedLabel();
			this._txtMemberName = new AdvancedTextEdit();
			this._lblFormatString = new AdvancedLabel();
			this._cbFormatString = new AdvancedComboBox();
			this._lblSolveOrder = new AdvancedLabel();
			this._seSolveOrder = new DevExpress.XtraEditors.SpinEdit();
			this._gcType = new AdvancedGroupControl();
			this._rgType = new AdvancedRadioGroup();
			this._lblFormula = new AdvancedLabel();
			this._peFormula = new DevExpress.XtraEditors.PictureEdit();
			this._lblBaseMeasure = new AdvancedLabel();
			this._lblHierarchyOfParentMember = new AdvancedLabel();
			this._oeMeasureX = new OlapEdit();
			this._oeMeasureY = new OlapEdit();
			this._oeHierarchy = new OlapEdit();
			this._lblMeasureZ = new AdvancedLabel();
			this._lblHelper = new AdvancedLabel();
			this._cbOver = new AdvancedComboBox();
			this._lblDifference = new AdvancedLabel();
			this._lblRatio = new AdvancedLabel();
			this._lblExample = new AdvancedLabel();
			this._pnlFormula = new AdvancedPanel();
			((System.ComponentModel.ISupportInitialize)(this._apMain)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._txtMemberName.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._cbFormatString.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._seSolveOrder.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._gcType)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._rgType.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._pnlFormula)).BeginInit();
			this._pnlFormula.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._peFormula.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._oeMeasureX.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._oeMeasureY.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._oeHierarchy.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._cbOver.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// _apMain
			// 
			this._apMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._apMain.Controls.Add(this._lblLineBottom);
			this._apMain.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._apMain.Location = new System.Drawing.Point(0, 381);
			this._apMain.Name = "_apMain";
			this._apMain.Size = new System.Drawing.Size(424, 42);
			this._apMain.TabIndex = 8;
			this._apMain.EventButtonClick += new EventHandlerCustomButtonClick(this.apMain_EventButtonClick);
			// 
			// _lblLineBottom
			// 
			this._lblLineBottom.BackColor = System.Drawing.Color.Black;
			this._lblLineBottom.Dock = System.Windows.Forms.DockStyle.Top;
			this._lblLineBottom.Location = new System.Drawing.Point(0, 0);
			this._lblLineBottom.Name = "_lblLineBottom";
			this._lblLineBottom.Size = new System.Drawing.Size(424, 1);
			this._lblLineBottom.TabIndex = 0;
			// 
			// _lblMemberName
			// 
			this._lblMemberName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
			this._lblMemberName.AutoSize = false;
			this._lblMemberName.Location = new System.Drawing.Point(9, 11);
			this._lblMemberName.Name = "_lblMemberName";
			this._lblMemberName.ResourceID = "Common_Caption_MeasureName";
			this._lblMemberName.Size = new System.Drawing.Size(105, 13);
			this._lblMemberName.TabIndex = 0;
			// 
			// _txtMemberName
			// 
			this._txtMemberName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
			this._txtMemberName.AutoSize = false;
			this._txtMemberName.Location = new System.Drawing.Point(125, 9);
			this._txtMemberName.Name = "_txtMemberName";
			this._txtMemberName.Size = new System.Drawing.Size(290, 20);
			this._txtMemberName.TabIndex = 1;
			// 
			// _lblFormatString
			// 
			this._lblFormatString.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this._lblFormatString.AutoSize = false;
			this._lblFormatString.Location = new System.Drawing.Point(9, 37);
			this._lblFormatString.Name = "_lblFormatString";
			this._lblFormatString.ResourceID = "Common_Caption_FormatString";
			this._lblFormatString.Size = new System.Drawing.Size(105, 13);
			this._lblFormatString.TabIndex = 2;
			// 
			// _cbFormatString
			// 
			this._cbFormatString.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this._cbFormatString.AutoSize = false;
			this._cbFormatString.EditValue = "";
			this._cbFormatString.Location = new System.Drawing.Point(125, 35);
			this._cbFormatString.Name = "_cbFormatString";
			this._cbFormatString.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
			this._cbFormatString.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this._cbFormatString.Properties.DataMember = null;
			this._cbFormatString.Properties.DataSource = null;
			this._cbFormatString.Properties.DropDownRows = 9;
			this._cbFormatString.Properties.ReadOnly = false;
			this._cbFormatString.Size = new System.Drawing.Size(120, 20);
			this._cbFormatString.TabIndex = 3;
			// 
			// _lblSolveOrder
			// 
			this._lblSolveOrder.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this._lblSolveOrder.AutoSize = false;
			this._lblSolveOrder.Location = new System.Drawing.Point(9, 63);
			this._lblSolveOrder.Name = "_lblSolveOrder";
			this._lblSolveOrder.ResourceID = "Common_Caption_SolveOrder";
			this._lblSolveOrder.Size = new System.Drawing.Size(90, 13);
			this._lblSolveOrder.TabIndex = 4;
			// 
			// _seSolveOrder
			// 
			this._seSolveOrder.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this._seSolveOrder.AutoSize = false;
			this._seSolveOrder.EditValue = new decimal(new int[] { 10, 0, 0, 0 });
			this._seSolveOrder.Location = new System.Drawing.Point(125, 61);
			this._seSolveOrder.Name = "_seSolveOrder";
			this._seSolveOrder.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
			this._seSolveOrder.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton()});
			this._seSolveOrder.Size = new System.Drawing.Size(120, 20);
			this._seSolveOrder.Properties.Mask.EditMask = "D";
			this._seSolveOrder.Properties.MaxValue = new decimal(new int[] { 32767, 0, 0, 0 });
			this._seSolveOrder.Properties.MinValue = new decimal(new int[] { 0, 0, 0, 0 });
			this._seSolveOrder.TabIndex = 5;
			// 
			// _rgType
			// 
			this._rgType.BackColor = this.BackColor;
			this._rgType.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this._rgType.Dock = System.Windows.Forms.DockStyle.Fill;
			this._rgType.Location = new System.Drawing.Point(0, 0);
			this._rgType.Name = "_rgType";
			this._rgType.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
				new DevExpress.XtraEditors.Controls.RadioGroupItem(RelationshipType.rtRatioOfOtherMeasure, StringGet("CalculatedMeasureRelationshipForm_rbRatioOfOtherMeasure_Text")),
				new DevExpress.XtraEditors.Controls.RadioGroupItem(RelationshipType.rtRatioOfSumOver, StringGet("CalculatedMeasureRelationshipForm_rbRatioOfSumOver_Text")),
				new DevExpress.XtraEditors.Controls.RadioGroupItem(RelationshipType.rtRatioOfParentMember, StringGet("CalculatedMeasureRelationshipForm_rbRatioOfParentMember_Text")),
				new DevExpress.XtraEditors.Controls.RadioGroupItem(RelationshipType.rtDifference, StringGet("CalculatedMeasureRelationshipForm_rbDifference_Text")),
				new DevExpress.XtraEditors.Controls.RadioGroupItem(RelationshipType.rtPercentOfDifference, StringGet("CalculatedMeasureRelationshipForm_rbPercentOfDifference_Text")),
				new DevExpress.XtraEditors.Controls.RadioGroupItem(RelationshipType.rtPercentMarkup, StringGet("CalculatedMeasureRelationshipForm_rbPercentMarkup_Text"))});
			this._rgType.TabIndex = 0;
			this._rgType.EditValueChanged += new System.EventHandler(this._rgType_EditValueChanged);
			// 
			// _gcType
			// 
			this._gcType.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this._gcType.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
			this._gcType.Controls.Add(this._rgType);
			this._gcType.Location = new System.Drawing.Point(9, 87);
			this._gcType.Name = "_gcType";
			this._gcType.ResourceID = "CalculatedMeasureRelationshipForm_gcType_Text";
			this._gcType.Size = new System.Drawing.Size(406, 162);
			this._gcType.TabIndex = 6;
			// 
			// _lblFormula
			// 
			this._lblFormula.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
			this._lblFormula.AutoSize = false;
			this._lblFormula.Location = new System.Drawing.Point(12, 14);
			this._lblFormula.Name = "_lblFormula";
			this._lblFormula.Size = new System.Drawing.Size(360, 13);
			this._lblFormula.TabIndex = 0;
			// 
			// _peFormula
			// 
			this._peFormula.BackColor = System.Drawing.Color.Transparent;
			this._peFormula.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this._peFormula.Location = new System.Drawing.Point(12, 38);
			this._peFormula.Name = "_peFormula";
			this._peFormula.Properties.AllowFocused = false;
			this._peFormula.Properties.ReadOnly = true;
			this._peFormula.Properties.ShowMenu = false;
			this._peFormula.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Clip;
			this._peFormula.Size = new System.Drawing.Size(64, 48);
			this._peFormula.TabIndex = 1;
			// 
			// _lblBaseMeasure
			// 
			this._lblBaseMeasure.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
			this._lblBaseMeasure.AutoSize = false;
			this._lblBaseMeasure.Location = new System.Drawing.Point(12, 40);
			this._lblBaseMeasure.Name = "_lblBaseMeasure";
			this._lblBaseMeasure.ResourceID = "CalculatedMeasureRelationshipForm_lblBaseMeasure_Text";
			this._lblBaseMeasure.Size = new System.Drawing.Size(120, 13);
			this._lblBaseMeasure.TabIndex = 2;
			// 
			// _lblHierarchyOfParentMember
			// 
			this._lblHierarchyOfParentMember.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
			this._lblHierarchyOfParentMember.AutoSize = false;
			this._lblHierarchyOfParentMember.Location = new System.Drawing.Point(12, 68);
			this._lblHierarchyOfParentMember.Name = "_lblHierarchyOfParentMember";
			this._lblHierarchyOfParentMember.ResourceID = "CalculatedMeasureRelationshipForm_lblHierarchy_Text";
			this._lblHierarchyOfParentMember.Size = new System.Drawing.Size(190, 13);
			this._lblHierarchyOfParentMember.TabIndex = 3;
			// 
			// _oeMeasureX
			// 
			this._oeMeasureX.Location = new System.Drawing.Point(82, 29);
			this._oeMeasureX.Name = "_oeMeasureX";
			this._oeMeasureX.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this._oeMeasureX.Properties.ReadOnly = false;
			this._oeMeasureX.Size = new System.Drawing.Size(150, 20);
			this._oeMeasureX.TabIndex = 2;
			this._oeMeasureX.EditValueChanged += new System.EventHandler(this._oeMeasureX_EditValueChanged);
			// 
			// _oeMeasureY
			// 
			this._oeMeasureY.Location = new System.Drawing.Point(82, 58);
			this._oeMeasureY.Name = "_oeMeasureY";
			this._oeMeasureY.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this._oeMeasureY.Properties.ReadOnly = false;
			this._oeMeasureY.Size = new System.Drawing.Size(150, 20);
			this._oeMeasureY.TabIndex = 3;
			this._oeMeasureY.EditValueChanged += new System.EventHandler(this._oeMeasureY_EditValueChanged);
			// 
			// _oeHierarchy
			// 
			this._oeHierarchy.Location = new System.Drawing.Point(215, 66);
			this._oeHierarchy.Name = "_oeHierarchy";
			this._oeHierarchy.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this._oeHierarchy.Properties.ReadOnly = false;
			this._oeHierarchy.Size = new System.Drawing.Size(195, 20);
			this._oeHierarchy.TabIndex = 3;
			// 
			// _lblMeasureZ
			// 
			this._lblMeasureZ.AutoEllipsis = true;
			this._lblMeasureZ.AutoSize = false;
			this._lblMeasureZ.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this._lblMeasureZ.Location = new System.Drawing.Point(12, 14);
			this._lblMeasureZ.Name = "_lblMeasureZ";
			this._lblMeasureZ.Size = new System.Drawing.Size(200, 20);
			this._lblMeasureZ.TabIndex = 4;
			this._lblMeasureZ.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _lblHelper
			// 
			this._lblHelper.AutoSize = false;
			this._lblHelper.Location = new System.Drawing.Point(12, 14);
			this._lblHelper.Name = "_lblHelper";
			this._lblHelper.Size = new System.Drawing.Size(9, 20);
			this._lblHelper.TabIndex = 5;
			this._lblHelper.Text = ")";
			this._lblHelper.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _cbOver
			// 
			this._cbOver.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this._cbOver.AutoSize = false;
			this._cbOver.EditValue = "";
			this._cbOver.Location = new System.Drawing.Point(572, 10);
			this._cbOver.Name = "_cbOver";
			this._cbOver.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
			this._cbOver.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this._cbOver.Properties.DataMember = null;
			this._cbOver.Properties.DataSource = null;
			this._cbOver.Properties.ReadOnly = false;
			this._cbOver.Size = new System.Drawing.Size(100, 20);
			this._cbOver.TabIndex = 6;
			// 
			// _lblDifference
			// 
			this._lblDifference.AutoSize = false;
			this._lblDifference.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this._lblDifference.Name = "_lblDifference";
			this._lblDifference.TabIndex = 7;
			// 
			// _lblRatio
			// 
			this._lblRatio.AutoSize = false;
			this._lblRatio.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this._lblRatio.Name = "_lblRatio";
			this._lblRatio.TabIndex = 8;
			// 
			// _lblExample
			// 
			this._lblExample.AutoSize = false;
			this._lblExample.Location = new System.Drawing.Point(12, 96);
			this._lblExample.Name = "_lblExample";
			this._lblExample.Size = new System.Drawing.Size(360, 13);
			this._lblExample.TabIndex = 9;
			// 
			// _pnlFormula
			// 
			this._pnlFormula.Controls.Add(this._lblFormula);
			this._pnlFormula.Controls.Add(this._peFormula);
			this._pnlFormula.Controls.Add(this._lblBaseMeasure);
			this._pnlFormula.Controls.Add(this._lblHierarchyOfParentMember);
			this._pnlFormula.Controls.Add(this._oeMeasureX);
			this._pnlFormula.Controls.Add(this._oeMeasureY);
			this._pnlFormula.Controls.Add(this._oeHierarchy);
			this._pnlFormula.Controls.Add(this._lblMeasureZ);
			this._pnlFormula.Controls.Add(this._lblHelper);
			this._pnlFormula.Controls.Add(this._cbOver);
			this._pnlFormula.Controls.Add(this._lblDifference);
			this._pnlFormula.Controls.Add(this._lblRatio);
			this._pnlFormula.Controls.Add(this._lblExample);
			this._pnlFormula.Location = new System.Drawing.Point(0, 246);
			this._pnlFormula.Margin = new System.Windows.Forms.Padding(0);
			this._pnlFormula.Name = "_pnlFormula";
			this._pnlFormula.Padding = new System.Windows.Forms.Padding(5);
			this._pnlFormula.Size = new System.Drawing.Size(424, 114);
			this._pnlFormula.TabIndex = 7;
			// 
			// CalculatedMeasureRelationshipForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(424, 408);
			this.Controls.Add(this._lblMemberName);
			this.Controls.Add(this._txtMemberName);
			this.Controls.Add(this._lblFormatString);
			this.Controls.Add(this._cbFormatString);
			this.Controls.Add(this._lblSolveOrder);
			this.Controls.Add(this._seSolveOrder);
			this.Controls.Add(this._gcType);
			this.Controls.Add(this._pnlFormula);
			this.Controls.Add(this._apMain);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CalculatedMeasureRelationshipForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResourceID = "CalculatedMeasureRelationshipForm_FormCaption_Text";
			((System.ComponentModel.ISupportInitialize)(this._apMain)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._txtMemberName.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._cbFormatString.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._seSolveOrder.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._gcType)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._rgType.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._pnlFormula)).EndInit();
			this._pnlFormula.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._peFormula.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._oeMeasureX.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._oeMeasureY.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._oeHierarchy.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._cbOver.Properties)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
		
	}
}
