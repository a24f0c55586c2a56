/*
 * Binds one HighlightRuleClass to an editor panel, so the user can name a rule, pick its measure,
 * choose highlight or gradient mode, set a condition with its from/to bounds, choose how nulls are
 * treated and set a precision. The constructor copies the rule into the controls, and only at its
 * end sets _isDrawing, so most change handlers ignore events raised while the form is being
 * filled. After that, each handler writes its edit straight back into the rule.
 * ControlstailsPrepare is the hub: it shows or enables editors for the measure's data type and
 * then pushes the range, null value and precision back into the rule. HighlightRulePrepare must be
 * called to copy the tree's checked measures into the rule.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using LorsaZo.Olap.Designer;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.Editors;
using FrameworkBase.Collections;
using FrameworkBase.Utils;
using OlapFormsFramework.Windows.Forms.Editors;
using OlapFormsFramework.Windows.Forms.Grid.Formatting;
using OlapFormsFramework.Windows.Forms.Grid.HighlightRules;
using OlapFramework.Data;
using OlapFramework.Olap.Metadata;

#endregion

namespace LorsaZo.Windows.Forms.Highlight
{
    /// <summary>
    /// The rule object is edited in place, so every change made here is already in the caller's
    /// HighlightRuleClass with no separate save step.
    /// </summary>
    public class HighlightRuleUC : AdvancedUserControl
    {
        private AdvancedPanel _pnlBody;
        private RadioGroup _rgHighlightGradient;
        private MeasureEdit _meMeasure;
        private AdvancedLabel _lblMeasure;
        private SpinEdit _sePrecision;
        private AdvancedCheckEdit _cePrecision;
        private HSBGradientControl _gcGradient;
        private AdvancedButton _btnGradient;
        private HighlightPreview _hPreview;
        private AdvancedButton _btnHighlight;
        private AdvancedPanel _pnlGradient;
        private AdvancedLabel _lblGradientTarget;
        private RadioGroup _rgGradientTarget;
        private AdvancedPanel _pnlHighlight;
        private AdvancedLabel _lblValue;
        private AdvancedLabel _lblPrevievH;
        private SpinEdit _seTo;
        private SpinEdit _seFrom;
        private DateEdit _deFrom;
        private DateEdit _deTo;
        private AdvancedLabel _lblFromPercent;
        private AdvancedLabel _lblToPercent;
        private AdvancedLabel _lblAnd;
        private AdvancedComboBox _condition;
        private AdvancedLabel _lblNull;
        private IContainer components = null;
        /// <summary>
        /// When true, the constructor sets every editor read-only and makes the measure tree
        /// taller.
        /// </summary>
        private readonly bool _viewMode;
        private AdvancedPanel _pnlMeasures;
        private AdvancedLabel _lblSelectCurrentMeasure;
        private OlapTree _otMeasures;
        private AdvancedCheckEdit _ceSelectCurrentMeasure;
        private AdvancedLabel _lblPreview;
        private AdvancedTextEdit _name;
        private AdvancedLabel _lblName;
        /// <summary>
        /// Stays false until the end of the constructor, so the guarded handlers skip their rule
        /// writes while controls receive their initial values.
        /// </summary>
        private readonly bool _isDrawing;
        private readonly FormatRulesClass _formatRules;
        private readonly HighlightRuleClass _highlightRule;
        private readonly OlapDataArray _olapDataArray;

        public HighlightRuleUC(DesignerMeasureCollection aMeasures, HighlightRuleClass aHighlightRule,
            OlapDataArray aOlapDataArray, FormatRulesClass aFormatRules, bool aViewMode)
        {
            // The rule is assigned before InitializeComponent because any handler fired during
            // setup reads HighlightRule.
            _highlightRule = aHighlightRule;
            _viewMode = aViewMode;
            InitializeComponent();

            _olapDataArray = aOlapDataArray;
            _formatRules = aFormatRules;

            // _name_EditValueChanged has no _isDrawing guard, so this assignment writes the name
            // back into the rule and may raise EventNameChanged during construction.
            _name.EditValue = _highlightRule.Name;
            _meMeasure.DataInit(aMeasures);
            _meMeasure.MeasureID = _highlightRule.MeasureID;
            _rgHighlightGradient.Properties.Items[0].Description = StringGet("HighlightRuleUC_RadioItem_Highlight");
            _rgHighlightGradient.Properties.Items[1].Description = StringGet("HighlightRuleUC_RadioItem_Gradient");
            // Setting the index can fire _rgHighlightGradient_SelectedIndexChanged, which shows
            // the matching panel and preview; ControlstailsPrepare is skipped there because
            // _isDrawing is still false.
            _rgHighlightGradient.SelectedIndex = HighlightRule.IsHighlight ? 0 : 1;
            NullTypeFill();
            ConditionFill();
            _rgGradientTarget.Properties.Items[0].Description =
                StringGet("HighlightRuleUC_rgGradientTarget_BackGround");
            _rgGradientTarget.Properties.Items[1].Description =
                StringGet("HighlightRuleUC_rgGradientTarget_ForeGround");
            _rgGradientTarget.SelectedIndex =
                HighlightRule.GradientTarget == HighlightGradientTarget.hgtBackColor ? 0 : 1;
            _otMeasures.Height = _viewMode ? 109 : 64;
            _otMeasures.TreeType = OlapTreeType.ottMeasures;
            _otMeasures.DataSource = aMeasures;
            _otMeasures.DataBind();
            _otMeasures.CanCheck = true;
            // The "current measure only" box starts checked when the rule has no measure list, or
            // its list holds exactly the measure shown in _meMeasure; otherwise the tree is
            // preselected from the rule's list.
            if ((_ceSelectCurrentMeasure.Checked = (HighlightRule.Measures == null ||
                                                    (HighlightRule.Measures.Count == 1 &&
                                                     HighlightRule.Measures[0] == _meMeasure.MeasureID))))
            {
                _otMeasures.SelectedItemsIDSet(new List<string> {_meMeasure.MeasureID});
            }
            else
            {
                _otMeasures.SelectedItemsIDSet(HighlightRule.Measures);
            }

            // The checked measures are copied into the rule on every tree check change, not only
            // when HighlightRulePrepare is called from outside.
            _otMeasures.EventNodeChecked += delegate { HighlightRulePrepare(); };
            // A single assignment chain makes all these editors read-only together when the
            // control is in view mode.
            _otMeasures.ReadOnly =
                _ceSelectCurrentMeasure.Properties.ReadOnly =
                    _rgGradientTarget.Properties.ReadOnly =
                        _deTo.Properties.ReadOnly =
                            _deFrom.Properties.ReadOnly =
                                _seTo.Properties.ReadOnly =
                                    _seFrom.Properties.ReadOnly =
                                        _condition.Properties.ReadOnly =
                                            _deNullValue.Properties.ReadOnly =
                                                _seNullValue.Properties.ReadOnly =
                                                    _cbNullType.Properties.ReadOnly =
                                                        _rgHighlightGradient.Properties.ReadOnly =
                                                            _meMeasure.Properties.ReadOnly =
                                                                _name.Properties.ReadOnly =
                                                                    _cePrecision.Properties.ReadOnly =
                                                                        _sePrecision.Properties.ReadOnly = _viewMode;
            // MeasureDataTypeGet also writes the selected measure ID into the rule, so the rule
            // always refers to the measure whose type drives the editors.
            _measureDataType = MeasureDataTypeGet();
            _sePrecision.Enabled = _cePrecision.Checked = HighlightRule.UsePrecision;
            if (_measureDataType == MeasureDataType.mdtDateTime)
            {
                // Date bounds are stored in the rule as OLE Automation date numbers held in
                // decimal, so they are converted back to DateTime for the date editors.
                _deFrom.EditValue = DateTime.FromOADate((double) HighlightRule.ValueFrom);
                _deTo.EditValue = DateTime.FromOADate((double) HighlightRule.ValueTo);
                _deNullValue.EditValue = DateTime.FromOADate((double) HighlightRule.NullValue);
            }
            else if (_measureDataType == MeasureDataType.mdtNumberPercentage)
            {
                // Percentage rules store fractions, but the editors show percents; a stored 0.25
                // appears as 25.
                _seFrom.Value = HighlightRule.ValueFrom * 100;
                _seTo.Value = HighlightRule.ValueTo * 100;
                _seNullValue.Value = HighlightRule.NullValue * 100;
                if (HighlightRule.UsePrecision)
                {
                    // For percentages the stored precision counts two extra digits for the ×100
                    // scaling, so a stored 4 is shown as 2.
                    _sePrecision.Value = HighlightRule.Precision - 2;
                }
            }
            else
            {
                _seFrom.Value = HighlightRule.ValueFrom;
                _seTo.Value = HighlightRule.ValueTo;
                _seNullValue.Value = HighlightRule.NullValue;
                if (HighlightRule.UsePrecision)
                {
                    _sePrecision.Value = HighlightRule.Precision;
                }
            }

            // _measureDataType already equals the type passed here, so the type-change reset is
            // skipped and the loaded values survive; the call still writes the editor values back
            // into the rule.
            ControlstailsPrepare(_measureDataType);
            _isDrawing = true;
        }

        #region Events

        /// <summary>
        /// Key object for this control's Events list; all EventNameChanged subscribers are stored
        /// under it.
        /// </summary>
        private static readonly object _eventName = new object();

        public event EventHandler EventNameChanged
        {
            add { Events.AddHandler(_eventName, value); }
            remove { Events.RemoveHandler(_eventName, value); }
        }

        #endregion

        /// <summary>
        /// The rule's highlight kind changes only when the dialog returns OK; the preview is then
        /// redrawn from the rule.
        /// </summary>
        private void _btnHighlight_Click(object sender, EventArgs e)
        {
            using (HighlightKindForm lHighlightKindForm =
                new HighlightKindForm(HighlightRule.HighlightKind, _viewMode))
            {
                if (lHighlightKindForm.ShowDialog(this) == DialogResult.OK)
                {
                    HighlightRule.HighlightKind = lHighlightKindForm.HighlightKind;
                    HighLightSetValue();
                }
            }
        }

        private void _btnGradient_Click(object sender, EventArgs e)
        {
            // The gradient dialog gets the measure's type and its min and max from the data array,
            // or -1 for both when no data array was given.
            using (GradientKindForm lGradientKindForm =
                new GradientKindForm(HighlightRule.GradientKind, new GradientData(
                    _measureDataType,
                    _olapDataArray == null ? -1 : _olapDataArray.MinValueGet(_meMeasure.MeasureID),
                    _olapDataArray == null ? -1 : _olapDataArray.MaxValueGet(_meMeasure.MeasureID)), _viewMode))

            {
                if (lGradientKindForm.ShowDialog(this) == DialogResult.OK)
                {
                    HighlightRule.GradientKind = lGradientKindForm.GradientKind;
                    GradientSetValue();
                }
            }
        }

        /// <summary>
        /// When checked, the tree is disabled and its selection is replaced by the rule's measure
        /// alone; unchecking leaves the current selection and just re-enables the tree.
        /// </summary>
        private void _ceSelectCurrentMeasure_CheckedChanged(object sender, EventArgs e)
        {
            _otMeasures.Enabled = !_ceSelectCurrentMeasure.Checked;
            if (_ceSelectCurrentMeasure.Checked)
            {
                _otMeasures.SelectedItemsClear();
                _otMeasures.SelectedItemsIDSet(new List<string> {HighlightRule.MeasureID});
            }
        }

        /// <summary>
        /// The precision spinner follows the checkbox, and PrecisionPrepare stores both the flag
        /// and the value in the rule.
        /// </summary>
        private void _cePrecision_CheckedChanged(object sender, EventArgs e)
        {
            if (!_isDrawing)
                return;
            _sePrecision.Enabled = _cePrecision.Checked;
            PrecisionPrepare();
        }

        /// <summary>
        /// The condition goes into the rule first, because ConditionIsBetween and
        /// ControlstailsPrepare read it from there.
        /// </summary>
        private void _condition_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_isDrawing)
                return;
            HighlightRule.Condition = (HighlightCondition) _condition.EditValue;
            if (_measureDataType == MeasureDataType.mdtDateTime)
            {
                // Moving from a single-value condition to a two-bound one seeds the hidden "to"
                // editor with the "from" value, so the new range starts as from..from rather than
                // a stale upper bound.
                if (_deTo.Visible == false && ConditionIsBetween())
                {
                    _deTo.EditValue = _deFrom.EditValue;
                }
            }
            else
            {
                if (_seTo.Visible == false && ConditionIsBetween())
                {
                    _seTo.Value = _seFrom.Value;
                }
            }

            ControlstailsPrepare(_measureDataType);
        }

        /// <summary>
        /// Fills the condition combo with one entry per HighlightCondition value, using its
        /// localized text as the caption, then selects the rule's current condition.
        /// </summary>
        private void ConditionFill()
        {
            CollectionBaseEx lEnumDictionary = new CollectionBaseEx(0);
            foreach (HighlightCondition lHighlightCondition in Enum.GetValues(typeof (HighlightCondition)))
            {
                ((IDictionary) lEnumDictionary).Add(lHighlightCondition, ResourceUtils.StringGet(lHighlightCondition));
            }

            this._condition.Properties.DataSource = lEnumDictionary;
            this._condition.Properties.DataBind();
            _condition.EditValue = HighlightRule.Condition;
            if (_condition.EditValue == null && lEnumDictionary.Count > 0)
            {
                _condition.EditValue = ((DesignerMeasureObject) ((IList) lEnumDictionary)[0]).ID;
            }
        }

        /// <summary>
        /// The type is resolved from the rule's own format for this measure when _formatRules has
        /// one, otherwise from the measure's format and value type.
        /// </summary>
        private MeasureDataType MeasureDataTypeGet()
        {
            HighlightRule.MeasureID = _meMeasure.MeasureID;
            FormatRuleClass lFormatRule = _formatRules.FindByMeasureID(_meMeasure.MeasureID);
            return GradientData.MeasureDataTypeGet(lFormatRule == null ? null : lFormatRule.Format,
                _meMeasure.MeasureFormat, _meMeasure.MeasureValueType);
        }

        /// <summary>
        /// Shows, hides or enables the bound, null and precision editors for the given data type
        /// and the rule's condition and null mode, then writes the visible values back into the
        /// rule. A change of type resets the editors (dates to today, numbers to 0), so values from
        /// the old type are not reused.
        /// </summary>
        private void ControlstailsPrepare(MeasureDataType lMeasureDataType)
        {
            // Text measures get no bounds, null value or precision; the null type is forced to its
            // first entry and the method returns before any values are written to the rule.
            if (lMeasureDataType == MeasureDataType.mdtText)
            {
                _pnlGradient.Enabled = _pnlHighlight.Enabled = _cbNullType.Enabled = false;
                _measureDataType = lMeasureDataType;
                _cePrecision.Enabled = _sePrecision.Enabled = false;
                _lblFromPercent.Visible = _lblToPercent.Visible = _lblNullValuePercent.Visible = false;
                _deNullValue.Visible = _seNullValue.Visible = false;
                _cbNullType.SelectedIndex = 0;
                return;
            }
            else
            {
                _pnlGradient.Enabled = _pnlHighlight.Enabled = _cbNullType.Enabled = true;
                if (lMeasureDataType == MeasureDataType.mdtDateTime)
                {
                    if (lMeasureDataType != _measureDataType)
                    {
                        _measureDataType = lMeasureDataType;
                        _deNullValue.EditValue = _deTo.EditValue = _deFrom.EditValue = DateTime.Today;
                    }

                    _deFrom.Visible = true;
                    _deTo.Visible = ConditionIsBetween();
                    _deNullValue.Visible = NullConditionEnableGet();
                    _lblAnd.Visible = ConditionIsBetween();
                    _cePrecision.Enabled = _sePrecision.Enabled = false;
                    // Dates and numbers use separate editors in the same places, so only one set
                    // may be visible at a time.
                    _seFrom.Visible = _seTo.Visible = _seNullValue.Visible = false;
                    _lblFromPercent.Visible = _lblToPercent.Visible = _lblNullValuePercent.Visible = false;
                }
                else
                {
                    if (lMeasureDataType != _measureDataType)
                    {
                        _measureDataType = lMeasureDataType;
                        _seNullValue.Value = _seTo.Value = _seFrom.Value = 0;
                    }

                    _seFrom.Visible = true;
                    _seTo.Visible = ConditionIsBetween();
                    _seNullValue.Visible = NullConditionEnableGet();
                    _lblAnd.Visible = ConditionIsBetween();
                    // Precision is offered only in highlight mode; the spinner is enabled only
                    // when the checkbox is both enabled and checked.
                    _sePrecision.Enabled = (_cePrecision.Enabled = _rgHighlightGradient.SelectedIndex == 0) && _cePrecision.Checked;
                    _deFrom.Visible = _deTo.Visible = _deNullValue.Visible = false;
                    // The percent sign follows whichever bound ends the row: beside "from" for
                    // single-value conditions, beside "to" for two-bound ones.
                    if (lMeasureDataType == MeasureDataType.mdtNumberPercentage)
                    {
                        _lblFromPercent.Visible = !ConditionIsBetween();
                        _lblToPercent.Visible = ConditionIsBetween();
                        _lblNullValuePercent.Visible = NullConditionEnableGet();
                    }
                    else
                    {
                        _lblFromPercent.Visible = _lblToPercent.Visible = _lblNullValuePercent.Visible = false;
                    }
                }
            }

            // Must come after the visibility and enable updates: PrecisionPrepare reads
            // _cePrecision.Enabled, and rangeSet reads the condition to decide whether to store
            // ValueTo.
            rangeSet();
            NullValueSet();
            PrecisionPrepare();
        }


        private void GradientSetValue()
        {
            _gcGradient.GradientKind = HighlightRule.GradientKind;
            _gcGradient.Invalidate();
        }

        private void HighLightSetValue()
        {
            _hPreview.HighlightKind = HighlightRule.HighlightKind;
            _hPreview.Preview();
        }

        /// <summary>
        /// A null replacement value applies only when the null type is hntValue.
        /// </summary>
        private bool NullConditionEnableGet()
        {
            return HighlightRule.NullType == HighlightNullType.hntValue;
        }

        /// <summary>
        /// These four conditions take both a lower and an upper bound; every other condition uses
        /// ValueFrom alone.
        /// </summary>
        private bool ConditionIsBetween()
        {
            return HighlightRule.Condition == HighlightCondition.hcBetween ||
                   HighlightRule.Condition == HighlightCondition.hcGreaterEqualAndLess ||
                   HighlightRule.Condition == HighlightCondition.hcNotBetween ||
                   HighlightRule.Condition == HighlightCondition.hcGreaterAndLessEqual;
        }

        /// <summary>
        /// With "current measure only" checked, the tree selection follows the new measure; the
        /// type is then re-resolved, which may reset the bound editors.
        /// </summary>
        private void _meMeasure_EditValueChanged(object sender, EventArgs e)
        {
            if (!_isDrawing)
                return;
            if (_ceSelectCurrentMeasure.Checked)
            {
                _otMeasures.SelectedItemsClear();
                _otMeasures.SelectedItemsIDSet(new List<string> {_meMeasure.MeasureID});
            }

            ControlstailsPrepare(MeasureDataTypeGet());
        }

        /// <summary>
        /// EventNameChanged is raised with the text editor as sender, after the rule's name has
        /// been updated.
        /// </summary>
        private void _name_EditValueChanged(object sender, EventArgs e)
        {
            HighlightRule.Name = _name.Text;
            if (Events[_eventName] != null)
            {
                ((EventHandler) Events[_eventName]).Invoke(sender, e);
            }
        }

        /// <summary>
        /// The rule's null type is updated before ControlstailsPrepare, which reads it to show or
        /// hide the null value editor.
        /// </summary>
        private void _cbNullType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_isDrawing)
                return;
            HighlightRule.NullType = (HighlightNullType) _cbNullType.EditValue;
            ControlstailsPrepare(_measureDataType);
        }

        /// <summary>
        /// Builds the null type list in the same way as ConditionFill, from HighlightNullType
        /// values and their localized captions.
        /// </summary>
        private void NullTypeFill()
        {
            CollectionBaseEx lEnumDictionary = new CollectionBaseEx(0);
            foreach (HighlightNullType lHighlightNullType in Enum.GetValues(typeof (HighlightNullType)))
            {
                ((IDictionary) lEnumDictionary).Add(lHighlightNullType, ResourceUtils.StringGet(lHighlightNullType));
            }

            this._cbNullType.Properties.DataSource = lEnumDictionary;
            this._cbNullType.Properties.DataBind();
            _cbNullType.EditValue = HighlightRule.NullType;
            if (_cbNullType.EditValue == null && lEnumDictionary.Count > 0)
            {
                _cbNullType.EditValue = ((DesignerMeasureObject) ((IList) lEnumDictionary)[0]).ID;
            }
        }

        /// <summary>
        /// Also wired to _deNullValue, so one handler stores the null value for both the numeric
        /// and the date editor.
        /// </summary>
        private void _seNullValue_EditValueChanged(object sender, EventArgs e)
        {
            if (!_isDrawing)
                return;
            NullValueSet();
        }

        /// <summary>
        /// Layout is suspended while the two panels swap, so the docked layout is computed once in
        /// the finally block.
        /// </summary>
        private void _rgHighlightGradient_SelectedIndexChanged(object sender, EventArgs e)
        {
            SuspendLayout();
            try
            {
                // The rule's IsHighlight is written on every change, even during construction,
                // because this handler has no _isDrawing guard.
                if ((HighlightRule.IsHighlight = _rgHighlightGradient.SelectedIndex == 0))
                {
                    _pnlHighlight.Visible = true;
                    _pnlGradient.Visible = false;
                    if (_isDrawing)
                    {
                        ControlstailsPrepare(_measureDataType);
                    }

                    HighLightSetValue();
                }
                else
                {
                    _pnlGradient.Visible = true;
                    _pnlHighlight.Visible = false;
                    if (_isDrawing)
                    {
                        ControlstailsPrepare(_measureDataType);
                    }

                    GradientSetValue();
                }
            }
            finally
            {
                ResumeLayout();
            }
        }

        /// <summary>
        /// Index 0 maps to the back color and any other index to the fore color, matching the order
        /// of the radio items.
        /// </summary>
        private void _rgGradientTarget_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_isDrawing)
                return;
            HighlightRule.GradientTarget = _rgGradientTarget.SelectedIndex == 0
                ? HighlightGradientTarget.hgtBackColor
                : HighlightGradientTarget.hgtForeColor;
        }

        /// <summary>
        /// Stores the from and to bounds in the rule, converting dates to OA numbers and percents
        /// to fractions. For two-bound conditions the upper bound is raised to the lower one and
        /// floored there; with from 50 and to 20, to becomes 50, its minimum is 50, and for
        /// percentages 0.5 is stored for both. Single-value conditions leave ValueTo untouched.
        /// </summary>
        private void rangeSet()
        {
            if (_measureDataType == MeasureDataType.mdtDateTime)
            {
                HighlightRule.ValueFrom = (decimal) ((DateTime) _deFrom.EditValue).ToOADate();
                if (ConditionIsBetween())
                {
                    if (((DateTime) _deFrom.EditValue) > _deTo.DateTime)
                    {
                        _deTo.EditValue = _deFrom.EditValue;
                    }

                    _deTo.Properties.MinValue = (DateTime) _deFrom.EditValue;
                    HighlightRule.ValueTo = (decimal) ((DateTime) _deTo.EditValue).ToOADate();
                }
            }
            else
            {
                HighlightRule.ValueFrom = (_measureDataType != MeasureDataType.mdtNumberPercentage
                    ? (decimal) _seFrom.EditValue
                    : ((decimal) _seFrom.EditValue)/100);
                if (ConditionIsBetween())
                {
                    if (((decimal) _seFrom.EditValue) > ((decimal) _seTo.EditValue))
                    {
                        _seTo.EditValue = _seFrom.EditValue;
                    }

                    _seTo.Properties.MinValue = (decimal) _seFrom.EditValue;
                    HighlightRule.ValueTo = (_measureDataType != MeasureDataType.mdtNumberPercentage
                        ? (decimal) _seTo.EditValue
                        : ((decimal) _seTo.EditValue)/100);
                }
            }
        }


        /// <summary>
        /// Writes nothing when the null type is not hntValue, so an earlier NullValue stays in the
        /// rule.
        /// </summary>
        private void NullValueSet()
        {
            if (NullConditionEnableGet())
            {
                if (_measureDataType == MeasureDataType.mdtDateTime)
                {
                    HighlightRule.NullValue = (decimal) ((DateTime) _deNullValue.EditValue).ToOADate();
                }
                else
                {
                    HighlightRule.NullValue = _measureDataType == MeasureDataType.mdtNumberPercentage
                        ? ((decimal) _seNullValue.EditValue)/100
                        : (decimal) _seNullValue.EditValue;
                }
            }
        }

        /// <summary>
        /// When the checkbox is disabled (text, dates or gradient mode) the rule's precision
        /// settings are left as they were.
        /// </summary>
        private void PrecisionPrepare()
        {
            if (_cePrecision.Enabled)
            {
                if ((HighlightRule.UsePrecision = _cePrecision.Checked))
                {
                    // The +2 undoes the constructor's -2 for percentages: a spinner value of 2 is
                    // stored as 4.
                    HighlightRule.Precision = (_measureDataType == MeasureDataType.mdtNumberPercentage
                        ? ((int) _sePrecision.Value + 2)
                        : (int) _sePrecision.Value);
                }
            }
        }

        private void _sePrecision_EditValueChanged(object sender, EventArgs e)
        {
            if (!_isDrawing)
                return;
            PrecisionPrepare();
        }

        /// <summary>
        /// Also handles _deFrom, and _seTo_EditValueChanged also handles _deTo; rangeSet branches
        /// on the data type, so both editor kinds share these handlers.
        /// </summary>
        private void _seFrom_EditValueChanged(object sender, EventArgs e)
        {
            if (!_isDrawing)
                return;
            rangeSet();
        }

        private void _seTo_EditValueChanged(object sender, EventArgs e)
        {
            if (!_isDrawing)
                return;
            rangeSet();
        }

        /// <summary>
        /// Copies the IDs of the tree's checked measures into a new list on the rule, or sets the
        /// list to null when the tree returns no list.
        /// </summary>
        public void HighlightRulePrepare()
        {
            IList lSelMeasuresIDs = _otMeasures.SelectedItemsGet();
            if (lSelMeasuresIDs == null)
            {
                HighlightRule.Measures = null;
            }
            else
            {
                HighlightRule.Measures = new List<string>(lSelMeasuresIDs.Count);
                foreach (OlapMetadataObjectBase mz in lSelMeasuresIDs)
                {
                    HighlightRule.Measures.Add(mz.ID);
                }
            }
        }

        public HighlightRuleClass HighlightRule
        {
            get { return _highlightRule; }
        }

        /// <summary>
        /// Setting this fires the checkbox handler, which disables the tree and reselects the
        /// rule's measure when true.
        /// </summary>
        public bool SelectCurrentMeasure
        {
            get { return _ceSelectCurrentMeasure.Checked; }
            set { _ceSelectCurrentMeasure.Checked = value; }
        }

        /// <summary>
        /// A rule counts as valid only when at least one measure is checked in the tree.
        /// </summary>
        public bool ValidCheck()
        {
            return _otMeasures.SelectedCountGet() > 0;
        }

        #region Component Designer generated code

        /// <summary>
        /// _pnlBody, _pnlHighlight and _pnlGradient dock to the top and _pnlMeasures fills the
        /// rest; only one of the highlight and gradient panels is visible at a time, as set by the
        /// mode radio group.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._pnlBody = new FormsFramework.Windows.Forms.AdvancedPanel();
            this._lblNull = new FormsFramework.Windows.Forms.AdvancedLabel();
            this._sePrecision = new DevExpress.XtraEditors.SpinEdit();
            this._seNullValue = new DevExpress.XtraEditors.SpinEdit();
            this._deNullValue = new DevExpress.XtraEditors.DateEdit();
            this._lblNullValuePercent = new FormsFramework.Windows.Forms.AdvancedLabel();
            this._cbNullType = new FormsFramework.Windows.Forms.Editors.AdvancedComboBox();
            this._lblNullValues = new FormsFramework.Windows.Forms.AdvancedLabel();
            this._name = new FormsFramework.Windows.Forms.Editors.AdvancedTextEdit();
            this._lblName = new FormsFramework.Windows.Forms.AdvancedLabel();
            this._rgHighlightGradient = new DevExpress.XtraEditors.RadioGroup();
            this._meMeasure = new OlapFormsFramework.Windows.Forms.Editors.MeasureEdit();
            this._lblMeasure = new FormsFramework.Windows.Forms.AdvancedLabel();
            this._cePrecision = new FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit();
            this._pnlGradient = new FormsFramework.Windows.Forms.AdvancedPanel();
            this._lblGradientTarget = new FormsFramework.Windows.Forms.AdvancedLabel();
            this._rgGradientTarget = new DevExpress.XtraEditors.RadioGroup();
            this._lblPreview = new FormsFramework.Windows.Forms.AdvancedLabel();
            this._gcGradient = new LorsaZo.Windows.Forms.Highlight.HSBGradientControl();
            this._btnGradient = new FormsFramework.Windows.Forms.AdvancedButton();
            this._pnlHighlight = new FormsFramework.Windows.Forms.AdvancedPanel();
            this._lblFromPercent = new FormsFramework.Windows.Forms.AdvancedLabel();
            this._lblToPercent = new FormsFramework.Windows.Forms.AdvancedLabel();
            this._seTo = new DevExpress.XtraEditors.SpinEdit();
            this._seFrom = new DevExpress.XtraEditors.SpinEdit();
            this._deFrom = new DevExpress.XtraEditors.DateEdit();
            this._deTo = new DevExpress.XtraEditors.DateEdit();
            this._lblAnd = new FormsFramework.Windows.Forms.AdvancedLabel();
            this._condition = new FormsFramework.Windows.Forms.Editors.AdvancedComboBox();
            this._lblValue = new FormsFramework.Windows.Forms.AdvancedLabel();
            this._lblPrevievH = new FormsFramework.Windows.Forms.AdvancedLabel();
            this._hPreview = new LorsaZo.Windows.Forms.Highlight.HighlightPreview();
            this._btnHighlight = new FormsFramework.Windows.Forms.AdvancedButton();
            this._pnlMeasures = new FormsFramework.Windows.Forms.AdvancedPanel();
            this._lblSelectCurrentMeasure = new FormsFramework.Windows.Forms.AdvancedLabel();
            this._ceSelectCurrentMeasure = new FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit();
            this._otMeasures = new OlapFormsFramework.Windows.Forms.Editors.OlapTree();
            ((System.ComponentModel.ISupportInitialize)(this._pnlBody)).BeginInit();
            this._pnlBody.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._sePrecision.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._cePrecision.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._seFrom.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._seTo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._deFrom.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._deTo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._seNullValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._deNullValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbNullType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._name.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._rgHighlightGradient.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._meMeasure.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._rgGradientTarget.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._condition.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._pnlGradient)).BeginInit();
            this._pnlGradient.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pnlHighlight)).BeginInit();
            this._pnlHighlight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pnlMeasures)).BeginInit();
            this._pnlMeasures.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._ceSelectCurrentMeasure.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._otMeasures)).BeginInit();
            this.SuspendLayout();
            // 
            // advancedPanel3
            // 
            this._pnlBody.Controls.Add(this._sePrecision);
            this._pnlBody.Controls.Add(this._cePrecision);
            this._pnlBody.Controls.Add(this._lblNull);
            this._pnlBody.Controls.Add(this._lblNullValuePercent);
            this._pnlBody.Controls.Add(this._seNullValue);
            this._pnlBody.Controls.Add(this._deNullValue);
            this._pnlBody.Controls.Add(this._cbNullType);
            this._pnlBody.Controls.Add(this._lblNullValues);
            this._pnlBody.Controls.Add(this._name);
            this._pnlBody.Controls.Add(this._lblName);
            this._pnlBody.Controls.Add(this._rgHighlightGradient);
            this._pnlBody.Controls.Add(this._meMeasure);
            this._pnlBody.Controls.Add(this._lblMeasure);
            this._pnlBody.Dock = System.Windows.Forms.DockStyle.Top;
            this._pnlBody.Location = new System.Drawing.Point(0, 0);
            this._pnlBody.Name = "advancedPanel3";
            this._pnlBody.Size = new System.Drawing.Size(478, 116);
            this._pnlBody.TabIndex = 0;
            // 
            // _lblNull
            // 
            this._lblNull.Cursor = System.Windows.Forms.Cursors.Default;
            this._lblNull.IsResourceIDCustom = false;
            this._lblNull.Location = new System.Drawing.Point(3, 64);
            this._lblNull.Name = "_lblHighlightGradient";
            this._lblNull.Reference = null;
            this._lblNull.ResourceID = "HighlightRuleUC_lblHighlightGradient_Text";
            this._lblNull.Size = new System.Drawing.Size(105, 20);
            this._lblNull.TabIndex = 4;
            // 
            // _lblNullValuePercent
            // 
            this._lblNullValuePercent.Cursor = System.Windows.Forms.Cursors.Default;
            this._lblNullValuePercent.Font = new System.Drawing.Font(_lblNullValuePercent.Font, System.Drawing.FontStyle.Bold);
            this._lblNullValuePercent.IsResourceIDCustom = false;
            this._lblNullValuePercent.Location = new System.Drawing.Point(478, 94);
            this._lblNullValuePercent.Name = "_lblNullValuePercent";
            this._lblNullValuePercent.Reference = null;
            this._lblNullValuePercent.ResourceID = "Common_Caption_Percent";
            this._lblNullValuePercent.Size = new System.Drawing.Size(16, 13);
            // 
            // _seNullValue
            // 
            this._seNullValue.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this._seNullValue.Location = new System.Drawing.Point(375, 91);
            this._seNullValue.Name = "_seNullValue";
            this._seNullValue.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {new EditorButton()});
            this._seNullValue.Size = new System.Drawing.Size(100, 20);
            this._seNullValue.TabIndex = 8;
            this._seNullValue.EditValueChanged += new System.EventHandler(this._seNullValue_EditValueChanged);
            // 
            // _deNullValue
            // 
            this._deNullValue.Location = new System.Drawing.Point(375, 91);
            this._deNullValue.Name = "_deNullValue";
            this._deNullValue.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this._deNullValue.Properties.Buttons.AddRange(
                new DevExpress.XtraEditors.Controls.EditorButton[]
                {
                    new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
                });
            this._deNullValue.Properties.VistaTimeProperties.Buttons.AddRange(
                new DevExpress.XtraEditors.Controls.EditorButton[]
                {
                    new DevExpress.XtraEditors.Controls.EditorButton()
                });
            this._deNullValue.Size = new System.Drawing.Size(100, 20);
            this._deNullValue.TabIndex = 8;
            this._deNullValue.Visible = false;
            this._deNullValue.EditValueChanged += new System.EventHandler(this._seNullValue_EditValueChanged);
            // 
            // _cbNullType
            // 
            this._cbNullType.EditValue = "";
            this._cbNullType.Location = new System.Drawing.Point(114, 91);
            this._cbNullType.Name = "_cbNullType";
            this._cbNullType.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this._cbNullType.Properties.Buttons.AddRange(
                new DevExpress.XtraEditors.Controls.EditorButton[]
                {
                    new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
                });
            this._cbNullType.Properties.DataMember = null;
            this._cbNullType.Properties.DataSource = null;
            this._cbNullType.Properties.ReadOnly = false;
            this._cbNullType.Size = new System.Drawing.Size(255, 20);
            this._cbNullType.TabIndex = 7;
            this._cbNullType.SelectedIndexChanged += new System.EventHandler(this._cbNullType_SelectedIndexChanged);
            // 
            // _lblNullValues
            // 
            this._lblNullValues.Cursor = System.Windows.Forms.Cursors.Default;
            this._lblNullValues.IsResourceIDCustom = false;
            this._lblNullValues.Location = new System.Drawing.Point(3, 94);
            this._lblNullValues.Name = "_lblNull";
            this._lblNullValues.Reference = null;
            this._lblNullValues.ResourceID = "HighlightRuleUC_lblNullValues_Text";
            this._lblNullValues.Size = new System.Drawing.Size(105, 17);
            this._lblNullValues.TabIndex = 6;
            // 
            // _name
            // 
            this._name.EditValue = "Rule";
            this._name.Location = new System.Drawing.Point(114, 6);
            this._name.Name = "_name";
            this._name.Properties.MaxLength = 30;
            this._name.Size = new System.Drawing.Size(361, 20);
            this._name.TabIndex = 1;
            this._name.EditValueChanged += new System.EventHandler(this._name_EditValueChanged);
            // 
            // _lblName
            // 
            this._lblName.Cursor = System.Windows.Forms.Cursors.Default;
            this._lblName.IsResourceIDCustom = false;
            this._lblName.Location = new System.Drawing.Point(3, 9);
            this._lblName.Name = "_lblName";
            this._lblName.Reference = null;
            this._lblName.ResourceID = "Common_Caption_Name";
            this._lblName.Size = new System.Drawing.Size(105, 20);
            this._lblName.TabIndex = 0;
            // 
            // _rgHighlightGradient
            // 
            this._rgHighlightGradient.Location = new System.Drawing.Point(114, 58);
            this._rgHighlightGradient.Name = "_rgHighlightGradient";
            this._rgHighlightGradient.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this._rgHighlightGradient.Properties.Appearance.Options.UseBackColor = true;
            this._rgHighlightGradient.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._rgHighlightGradient.Properties.Items.AddRange(
                new DevExpress.XtraEditors.Controls.RadioGroupItem[]
                {
                    new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "HighlightRuleUC_RadioItem_Highlight"),
                    new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "HighlightRuleUC_RadioItem_Gradient")
                });
            this._rgHighlightGradient.Size = new System.Drawing.Size(255, 26);
            this._rgHighlightGradient.TabIndex = 5;
            this._rgHighlightGradient.SelectedIndexChanged += new System.EventHandler(this._rgHighlightGradient_SelectedIndexChanged);
            // 
            // _meMeasure
            // 
            this._meMeasure.Location = new System.Drawing.Point(114, 32);
            this._meMeasure.Name = "_meMeasure";
            this._meMeasure.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this._meMeasure.Properties.Buttons.AddRange(
                new DevExpress.XtraEditors.Controls.EditorButton[]
                {
                    new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
                });
            this._meMeasure.Properties.ReadOnly = false;
            this._meMeasure.Size = new System.Drawing.Size(255, 20);
            this._meMeasure.TabIndex = 2;
            this._meMeasure.EditValueChanged += new System.EventHandler(this._meMeasure_EditValueChanged);
            // 
            // _lblMeasure
            // 
            this._lblMeasure.Cursor = System.Windows.Forms.Cursors.Default;
            this._lblMeasure.IsResourceIDCustom = false;
            this._lblMeasure.Location = new System.Drawing.Point(3, 35);
            this._lblMeasure.Name = "_lblMeasure";
            this._lblMeasure.Reference = null;
            this._lblMeasure.ResourceID = "HighlightRuleUC_lblMeasure_Text";
            this._lblMeasure.Size = new System.Drawing.Size(105, 20);
            this._lblMeasure.TabIndex = 2;
            // 
            // _sePrecision
            // 
            this._sePrecision.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this._sePrecision.Location = new System.Drawing.Point(440, 32);
            this._sePrecision.Name = "_sePrecision";
            this._sePrecision.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {new EditorButton()});
            this._sePrecision.Size = new System.Drawing.Size(35, 20);
            this._sePrecision.TabIndex = 4;
            this._sePrecision.Properties.MaxValue = new decimal(new[] {30, 0, 0, 0});
            this._sePrecision.Properties.MinValue = new decimal(new[] {0, 0, 0, 0});
            this._sePrecision.Properties.Mask.EditMask = "D";
            this._sePrecision.Value = new decimal(new int[] {2, 0, 0, 0});
            this._sePrecision.EditValueChanged += new System.EventHandler(this._sePrecision_EditValueChanged);
            // 
            // _cePrecision
            // 
            this._cePrecision.ResourceID = "HighlightRuleUC_cePrecision_Text";
            this._cePrecision.Location = new System.Drawing.Point(372, 32);
            this._cePrecision.Name = "_cePrecision";
            this._cePrecision.Size = new System.Drawing.Size(65, 19);
            this._cePrecision.TabIndex = 3;
            this._cePrecision.CheckedChanged += new System.EventHandler(this._cePrecision_CheckedChanged);
            // 
            // _pnlGradient
            // 
            this._pnlGradient.Controls.Add(this._lblGradientTarget);
            this._pnlGradient.Controls.Add(this._rgGradientTarget);
            this._pnlGradient.Controls.Add(this._lblPreview);
            this._pnlGradient.Controls.Add(this._gcGradient);
            this._pnlGradient.Controls.Add(this._btnGradient);
            this._pnlGradient.Dock = System.Windows.Forms.DockStyle.Top;
            this._pnlGradient.Location = new System.Drawing.Point(0, 180);
            this._pnlGradient.Name = "_pnlGradient";
            this._pnlGradient.Size = new System.Drawing.Size(478, 64);
            this._pnlGradient.TabIndex = 2;
            // 
            // _lblGradientTarget
            // 
            this._lblGradientTarget.Cursor = System.Windows.Forms.Cursors.Default;
            this._lblGradientTarget.IsResourceIDCustom = false;
            this._lblGradientTarget.Location = new System.Drawing.Point(3, 10);
            this._lblGradientTarget.Name = "_lblGradientTarget";
            this._lblGradientTarget.Reference = null;
            this._lblGradientTarget.ResourceID = "HighlightRuleUC_lblGradientTarget_Text";
            this._lblGradientTarget.Size = new System.Drawing.Size(105, 20);
            this._lblGradientTarget.TabIndex = 0;
            // 
            // _rgGradientTarget
            // 
            this._rgGradientTarget.Location = new System.Drawing.Point(114, 4);
            this._rgGradientTarget.Name = "_rgGradientTarget";
            this._rgGradientTarget.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this._rgGradientTarget.Properties.Appearance.Options.UseBackColor = true;
            this._rgGradientTarget.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._rgGradientTarget.Properties.Items.AddRange(
                new DevExpress.XtraEditors.Controls.RadioGroupItem[]
                {
                    new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "HighlightRuleUC_rgGradientTarget_BackGround"),
                    new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "HighlightRuleUC_rgGradientTarget_ForeGround")
                });
            this._rgGradientTarget.Size = new System.Drawing.Size(255, 26);
            this._rgGradientTarget.TabIndex = 1;
            this._rgGradientTarget.SelectedIndexChanged += new System.EventHandler(this._rgGradientTarget_SelectedIndexChanged);
            // 
            // _lblPreview
            // 
            this._lblPreview.Cursor = System.Windows.Forms.Cursors.Default;
            this._lblPreview.IsResourceIDCustom = false;
            this._lblPreview.Location = new System.Drawing.Point(3, 36);
            this._lblPreview.Name = "_lblPreview";
            this._lblPreview.Reference = null;
            this._lblPreview.ResourceID = "HighlightRuleUC_lblPreview_Text";
            this._lblPreview.Size = new System.Drawing.Size(105, 20);
            this._lblPreview.TabIndex = 2;
            // 
            // _gcGradient
            // 
            this._gcGradient.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._gcGradient.GradientKind = null;
            this._gcGradient.Location = new System.Drawing.Point(114, 32);
            this._gcGradient.Name = "_gcGradient";
            this._gcGradient.Size = new System.Drawing.Size(255, 23);
            this._gcGradient.TabIndex = 3;
            // 
            // _btnGradient
            // 
            this._btnGradient.IsResourceIDCustom = false;
            this._btnGradient.Location = new System.Drawing.Point(375, 32);
            this._btnGradient.Name = "_btnGradient";
            this._btnGradient.ResourceID = "Common_Action_Select";
            this._btnGradient.Size = new System.Drawing.Size(100, 23);
            this._btnGradient.TabIndex = 4;
            this._btnGradient.Click += new System.EventHandler(this._btnGradient_Click);
            // 
            // _pnlHighlight
            // 
            this._pnlHighlight.Controls.Add(this._lblFromPercent);
            this._pnlHighlight.Controls.Add(this._lblToPercent);
            this._pnlHighlight.Controls.Add(this._seTo);
            this._pnlHighlight.Controls.Add(this._seFrom);
            this._pnlHighlight.Controls.Add(this._deFrom);
            this._pnlHighlight.Controls.Add(this._deTo);
            this._pnlHighlight.Controls.Add(this._lblAnd);
            this._pnlHighlight.Controls.Add(this._condition);
            this._pnlHighlight.Controls.Add(this._lblValue);
            this._pnlHighlight.Controls.Add(this._lblPrevievH);
            this._pnlHighlight.Controls.Add(this._hPreview);
            this._pnlHighlight.Controls.Add(this._btnHighlight);
            this._pnlHighlight.Dock = System.Windows.Forms.DockStyle.Top;
            this._pnlHighlight.Location = new System.Drawing.Point(0, 116);
            this._pnlHighlight.Name = "_pnlHighlight";
            this._pnlHighlight.Size = new System.Drawing.Size(478, 64);
            this._pnlHighlight.TabIndex = 1;
            // 
            // _lblFromPercent
            // 
            this._lblFromPercent.Cursor = System.Windows.Forms.Cursors.Default;
            this._lblFromPercent.Font = new System.Drawing.Font(this._lblToPercent.Font, System.Drawing.FontStyle.Bold);
            this._lblFromPercent.IsResourceIDCustom = false;
            this._lblFromPercent.Location = new System.Drawing.Point(347, 7);
            this._lblFromPercent.Name = "_lblFromPercent";
            this._lblFromPercent.Reference = null;
            this._lblFromPercent.ResourceID = "Common_Caption_Percent";
            this._lblFromPercent.Size = new System.Drawing.Size(16, 13);
            this._lblFromPercent.TabIndex = 2;
            // 
            // _lblToPercent
            // 
            this._lblToPercent.Cursor = System.Windows.Forms.Cursors.Default;
            this._lblToPercent.Font = new System.Drawing.Font(this._lblToPercent.Font, System.Drawing.FontStyle.Bold);
            this._lblToPercent.IsResourceIDCustom = false;
            this._lblToPercent.Location = new System.Drawing.Point(478, 7);
            this._lblToPercent.Name = "_lblToPercent";
            this._lblToPercent.Reference = null;
            this._lblToPercent.ResourceID = "Common_Caption_Percent";
            this._lblToPercent.Size = new System.Drawing.Size(16, 13);
            this._lblToPercent.TabIndex = 4;
            // 
            // _seTo
            // 
            this._seTo.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this._seTo.Location = new System.Drawing.Point(375, 4);
            this._seTo.Name = "_seTo";
            this._seTo.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {new EditorButton()});
            this._seTo.Properties.MinValue = new decimal(new[] {-1, -1, -1, System.Int32.MinValue});
            this._seTo.Properties.MaxValue = new decimal(new[] {-1, -1, -1, 0});
            this._seTo.Size = new System.Drawing.Size(100, 20);
            this._seTo.TabIndex = 4;
            this._seTo.EditValueChanged += new System.EventHandler(this._seTo_EditValueChanged);
            // 
            // _seFrom
            // 
            this._seFrom.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this._seFrom.Location = new System.Drawing.Point(239, 4);
            this._seFrom.Name = "_seFrom";
            this._seFrom.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {new EditorButton()});
            this._seFrom.Properties.MinValue = new decimal(new[] {-1, -1, -1, System.Int32.MinValue});
            this._seFrom.Properties.MaxValue = new decimal(new[] {-1, -1, -1, 0});
            this._seFrom.Size = new System.Drawing.Size(100, 20);
            this._seFrom.TabIndex = 2;
            this._seFrom.EditValueChanged += new System.EventHandler(this._seFrom_EditValueChanged);
            // 
            // _deFrom
            // 
            this._deFrom.Location = new System.Drawing.Point(239, 4);
            this._deFrom.Name = "_deFrom";
            this._deFrom.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this._deFrom.Properties.Buttons.AddRange(
                new DevExpress.XtraEditors.Controls.EditorButton[]
                {
                    new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
                });
            this._deFrom.Properties.VistaTimeProperties.Buttons.AddRange(
                new DevExpress.XtraEditors.Controls.EditorButton[]
                {
                    new DevExpress.XtraEditors.Controls.EditorButton()
                });
            this._deFrom.Properties.MinValue = DateTime.MinValue;
            this._deFrom.Properties.MaxValue = DateTime.MaxValue;
            this._deFrom.Size = new System.Drawing.Size(100, 20);
            this._deFrom.TabIndex = 2;
            this._deFrom.Visible = false;
            this._deFrom.EditValueChanged += new System.EventHandler(this._seFrom_EditValueChanged);
            // 
            // _deTo
            // 
            this._deTo.Location = new System.Drawing.Point(375, 4);
            this._deTo.Name = "_deTo";
            this._deTo.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this._deTo.Properties.Buttons.AddRange(
                new DevExpress.XtraEditors.Controls.EditorButton[]
                {
                    new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
                });
            this._deTo.Properties.VistaTimeProperties.Buttons.AddRange(
                new DevExpress.XtraEditors.Controls.EditorButton[]
                {
                    new DevExpress.XtraEditors.Controls.EditorButton()
                });
            this._deTo.Properties.MinValue = DateTime.MinValue;
            this._deTo.Properties.MaxValue = DateTime.MaxValue;
            this._deTo.Size = new System.Drawing.Size(100, 20);
            this._deTo.TabIndex = 4;
            this._deTo.Visible = false;
            this._deTo.EditValueChanged += new System.EventHandler(this._seTo_EditValueChanged);
            // 
            // _lblAnd
            // 
            this._lblAnd.Cursor = System.Windows.Forms.Cursors.Default;
            this._lblAnd.IsResourceIDCustom = false;
            this._lblAnd.Location = new System.Drawing.Point(343, 7);
            this._lblAnd.Name = "_lblAnd";
            this._lblAnd.Reference = null;
            this._lblAnd.ResourceID = "HighlightRuleUC_lblAnd_Text";
            this._lblAnd.Size = new System.Drawing.Size(24, 13);
            this._lblAnd.TabIndex = 3;
            this._lblAnd.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // _condition
            // 
            this._condition.EditValue = "";
            this._condition.Location = new System.Drawing.Point(114, 4);
            this._condition.Name = "_condition";
            this._condition.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this._condition.Properties.Buttons.AddRange(
                new DevExpress.XtraEditors.Controls.EditorButton[]
                {
                    new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
                });
            this._condition.Properties.DataMember = null;
            this._condition.Properties.DataSource = null;
            this._condition.Properties.ReadOnly = false;
            this._condition.Size = new System.Drawing.Size(119, 20);
            this._condition.TabIndex = 1;
            this._condition.SelectedIndexChanged += new System.EventHandler(this._condition_SelectedIndexChanged);
            // 
            // _lblValue
            // 
            this._lblValue.Cursor = System.Windows.Forms.Cursors.Default;
            this._lblValue.IsResourceIDCustom = false;
            this._lblValue.Location = new System.Drawing.Point(3, 7);
            this._lblValue.Name = "_lblValue";
            this._lblValue.Reference = null;
            this._lblValue.ResourceID = "HighlightRuleUC_lblValue_Text";
            this._lblValue.Size = new System.Drawing.Size(105, 20);
            this._lblValue.TabIndex = 0;
            // 
            // _lblPrevievH
            // 
            this._lblPrevievH.Cursor = System.Windows.Forms.Cursors.Default;
            this._lblPrevievH.IsResourceIDCustom = false;
            this._lblPrevievH.Location = new System.Drawing.Point(3, 36);
            this._lblPrevievH.Name = "_lblPrevievH";
            this._lblPrevievH.Reference = null;
            this._lblPrevievH.ResourceID = "HighlightRuleUC_lblPreviewH_Text";
            this._lblPrevievH.Size = new System.Drawing.Size(105, 20);
            this._lblPrevievH.TabIndex = 5;
            // 
            // _hPreview
            // 
            this._hPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._hPreview.Cursor = System.Windows.Forms.Cursors.Default;
            this._hPreview.HighlightKind = null;
            this._hPreview.IsResourceIDCustom = false;
            this._hPreview.Location = new System.Drawing.Point(114, 32);
            this._hPreview.Name = "_hPreview";
            this._hPreview.Reference = null;
            this._hPreview.ResourceID = "HighlightRuleUC_hPreview_Text";
            this._hPreview.Size = new System.Drawing.Size(255, 23);
            this._hPreview.TabIndex = 6;
            this._hPreview.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _btnHighlight
            // 
            this._btnHighlight.IsResourceIDCustom = false;
            this._btnHighlight.Location = new System.Drawing.Point(375, 32);
            this._btnHighlight.Name = "_btnHighlight";
            this._btnHighlight.ResourceID = "Common_Action_Select";
            this._btnHighlight.Size = new System.Drawing.Size(100, 23);
            this._btnHighlight.TabIndex = 7;
            this._btnHighlight.Click += new System.EventHandler(this._btnHighlight_Click);
            // 
            // _pnlMeasures
            // 
            this._pnlMeasures.Controls.Add(this._lblSelectCurrentMeasure);
            this._pnlMeasures.Controls.Add(this._ceSelectCurrentMeasure);
            this._pnlMeasures.Controls.Add(this._otMeasures);
            this._pnlMeasures.Dock = System.Windows.Forms.DockStyle.Fill;
            this._pnlMeasures.Location = new System.Drawing.Point(0, 216);
            this._pnlMeasures.Name = "_pnlMeasures";
            this._pnlMeasures.Size = new System.Drawing.Size(478, 92);
            this._pnlMeasures.TabIndex = 3;
            // 
            // _lblSelectCurrentMeasure
            // 
            this._lblSelectCurrentMeasure.Cursor = System.Windows.Forms.Cursors.Default;
            this._lblSelectCurrentMeasure.IsResourceIDCustom = false;
            this._lblSelectCurrentMeasure.Location = new System.Drawing.Point(3, 3);
            this._lblSelectCurrentMeasure.Name = "_lblSelectCurrentMeasure";
            this._lblSelectCurrentMeasure.Reference = null;
            this._lblSelectCurrentMeasure.ResourceID = "HighlightRuleUC_lblSelectCurrentMeasure_Text";
            this._lblSelectCurrentMeasure.Size = new System.Drawing.Size(105, 40);
            this._lblSelectCurrentMeasure.TabIndex = 0;
            // 
            // _ceSelectCurrentMeasure
            // 
            this._ceSelectCurrentMeasure.EditValue = false;
            this._ceSelectCurrentMeasure.Location = new System.Drawing.Point(112, 0);
            this._ceSelectCurrentMeasure.Name = "_ceSelectCurrentMeasure";
            this._ceSelectCurrentMeasure.ResourceID = "HighlightRuleUC_SelectCurrentMeasure";
            this._ceSelectCurrentMeasure.Size = new System.Drawing.Size(363, 19);
            this._ceSelectCurrentMeasure.TabIndex = 1;
            this._ceSelectCurrentMeasure.CheckedChanged += new System.EventHandler(this._ceSelectCurrentMeasure_CheckedChanged);
            // 
            // _otMeasures
            // 
            this._otMeasures.Appearance.Empty.BackColor = System.Drawing.Color.FromArgb(230, 236, 242);
            this._otMeasures.Appearance.Empty.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this._otMeasures.Appearance.Empty.Options.UseBackColor = true;
            this._otMeasures.Appearance.Empty.Options.UseForeColor = true;
            this._otMeasures.Appearance.Row.BackColor = System.Drawing.Color.FromArgb(230, 236, 242);
            this._otMeasures.Appearance.Row.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this._otMeasures.Appearance.Row.Options.UseBackColor = true;
            this._otMeasures.Appearance.Row.Options.UseForeColor = true;
            this._otMeasures.Location = new System.Drawing.Point(114, 25);
            this._otMeasures.Name = "_otMeasures";
            this._otMeasures.OptionsBehavior.Editable = false;
            this._otMeasures.OptionsSelection.EnableAppearanceFocusedCell = false;
            this._otMeasures.OptionsView.ShowColumns = false;
            this._otMeasures.OptionsView.ShowFocusedFrame = false;
            this._otMeasures.OptionsView.ShowHorzLines = false;
            this._otMeasures.OptionsView.ShowIndicator = false;
            this._otMeasures.OptionsView.ShowVertLines = false;
            this._otMeasures.RootValue = -1;
            this._otMeasures.Size = new System.Drawing.Size(361, 64);
            this._otMeasures.TabIndex = 2;
            this._otMeasures.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.Percent50;
            // 
            // HighlightRuleUC
            // 
            this.Controls.Add(this._pnlMeasures);
            this.Controls.Add(this._pnlGradient);
            this.Controls.Add(this._pnlHighlight);
            this.Controls.Add(this._pnlBody);
            this.Name = "HighlightRuleUC";
            this.Size = new System.Drawing.Size(478, 308);
            ((System.ComponentModel.ISupportInitialize)(this._pnlBody)).EndInit();
            this._pnlBody.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._cePrecision.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._sePrecision.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._seFrom.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._seTo.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._deFrom.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._deTo.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._seNullValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._deNullValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbNullType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._name.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._rgHighlightGradient.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._meMeasure.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._rgGradientTarget.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._condition.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._pnlGradient)).EndInit();
            this._pnlGradient.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._pnlHighlight)).EndInit();
            this._pnlHighlight.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._pnlMeasures)).EndInit();
            this._pnlMeasures.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._ceSelectCurrentMeasure.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._otMeasures)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        #region Fields

        /// <summary>
        /// Holds the data type the editors are set up for; ControlstailsPrepare compares the new
        /// type with it to decide whether to reset the editor values.
        /// </summary>
        private MeasureDataType _measureDataType;
        private AdvancedLabel _lblNullValuePercent;
        private SpinEdit _seNullValue;
        private DateEdit _deNullValue;
        /// <summary>
        /// Its selected value is cast to HighlightNullType, because NullTypeFill binds it to a
        /// dictionary keyed by those enum values.
        /// </summary>
        private AdvancedComboBox _cbNullType;
        private AdvancedLabel _lblNullValues;

        #endregion
    }
}
