/*
 * Lets the user pick an OLAP measure in a tree and edit that measure's format rule: layout, font,
 * and number or date format. Each part is edited in a data management control bound to the
 * matching settings object of the rule. Initialize copies the incoming rules into a private list,
 * binds the tree and hooks FocusedNodeChanged. Each focus change first saves pending editor values
 * into the rule shown so far, then finds or creates the rule for the newly focused measure and
 * rebinds all four editors to it. The rule with an empty ItemID serves as the default that other
 * rules are cloned from. _culture, chosen from the date Location, decides the names shown in the
 * date/time type lists.
 */
using System;
using LorsaZo.Business;
using FrameworkBase;
using FormsFramework;
using FormsFramework.Common.EventArguments;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.DMC;
using FormsFramework.Windows.Forms.Editors;
using OlapFormsFramework.Windows.Forms.Grid.Formatting;
using System.Collections.Generic;
using FormsFramework.Common.Actions;
using FrameworkBase.Business;
using FrameworkBase.Collections;
using OlapFormsFramework.Windows.Forms;
using OlapFramework.Olap.Metadata;
using OlapFormsFramework.Windows.Forms.Editors;
using System.Globalization;

namespace LorsaZo.Windows.Forms.Formatting
{
  /// <summary>
  /// Represents UC for editing formatting settings.
  /// </summary>
  public partial class FormattingDataUC : FormsFramework.Common.Module.ModuleBase {

    #region Private Fields

    /// <summary>
    /// Indicates whether instance is first initialized.
    /// </summary>
    private bool _firstInit = true;
    /// <summary>
    /// Format rules currently edited.
    /// </summary>
    private List<FormatRuleClass> _formatRules;
    /// <summary>
    /// Default font settings.
    /// </summary>
    private FontSettings _defaultFont;
    /// <summary>
    /// Default format rule.
    /// </summary>
    private FormatRuleClass _formatRuleDefault;
    /// <summary>
    /// Most recently displayed format rule.
    /// </summary>
    private FormatRuleClass _formatRuleCurrent;
    /// <summary>
    /// Reference to measures currently edited.
    /// </summary>
    private OlapMeasureCollectionBase _measures;
    /// <summary>
    /// Short date types for UC.
    /// </summary>
    private KeyValueCollectionEx _shortDateTimeTypes;
    /// <summary>
    /// Wide date type for UC.
    /// </summary>
    private KeyValueCollectionEx _wideDateTimeTypes;
    /// <summary>
    /// Time types for UC.
    /// </summary>
    private KeyValueCollectionEx _timeTypes;
    /// <summary>
    /// Current culture.
    /// </summary>
    private CultureInfo _culture;

    #endregion

    #region Event handlers

    /// <summary>
    /// Handles click on button Set for all/Set default.
    /// </summary>
    /// <param name="e">Event Source.</param>
    /// <param name="args">Event Arguments.</param>
    private void _btnUpdate_Click(object e, System.EventArgs args)
    {
        // When the default rule is shown the button acts as "Set for all". It saves the editors
        // into the default rule, then drops every other rule. A measure shown later gets no stored
        // rule, so FormatRuleGet creates a fresh clone of the default for it.
        if (ReferenceEquals(_formatRuleCurrent, _formatRuleDefault))
        {
            DataGet();
            // The match is by reference, not by ItemID, so only the exact default instance
            // survives.
            _formatRules.RemoveAll((rule) => { return ! ReferenceEquals(rule, _formatRuleDefault); });
        }
        else
        {
            // For an ordinary measure the button acts as "Set default". The rule's settings
            // objects are replaced by clones of the default's settings rather than modified. Each
            // editor must therefore be given the new object as its DataSource before rebinding.
            this._dmcFont.DataSource = _formatRuleCurrent.Font =
                (FontSettings)_formatRuleDefault.Font.Clone();

            this._dmcFont.DataBind();

            this._dmcNumberFormat.DataSource = _formatRuleCurrent.Format =
                (FormatSettings)_formatRuleDefault.Format.Clone();

            this._dmcNumberFormat.DataBind();

            // The number and date editors share one FormatSettings object, so the date editor
            // takes the clone just assigned instead of a second copy.
            this._dmcDateFormat.DataSource = _formatRuleCurrent.Format;

            this._dmcDateFormat.DataBind();

            this._dmcLayout.DataSource = _formatRuleCurrent.Layout =
                (OlapFormsFramework.Windows.Forms.Grid.Formatting.LayoutSettings)_formatRuleDefault.Layout.Clone();

            this._dmcLayout.DataBind();
        }
    }

    /// <summary>
    /// Handler of change of value of format date display settings(location).
    /// </summary>
    /// <param name="location">Location of date display. (Now only for displaying in UC)</param>
    private void ChangeLocationDateTimeTypes(Location location)
    {
        // Maps a Location to a culture and stores it in _culture. The ShortDateTimeTypes,
        // WideDateTimeTypes and TimeTypes getters read that culture to name their entries.
        // lGeneral builds a new culture from the name of the framework's current culture.
        CultureInfo culture = null;

        switch (location)
        {
            case OlapFormsFramework.Windows.Forms.Grid.Formatting.Location.lGeneral:
                culture = new CultureInfo(FrameworkBaseDefs.CurrentCulture.Name);
                break;
            case OlapFormsFramework.Windows.Forms.Grid.Formatting.Location.lEng:
                culture = new CultureInfo("en-US");
                break;
            case OlapFormsFramework.Windows.Forms.Grid.Formatting.Location.lUkr:
                culture = new CultureInfo("uk-UA");
                    break;
            case OlapFormsFramework.Windows.Forms.Grid.Formatting.Location.lRus:
                culture = new CultureInfo("ru-RU");
                break;
            // An unlisted location returns early, leaving _culture as it was.
            default:
                return;
        }

        _culture = culture;
    }

    /// <summary>
    /// Handler of change of value of format number display settings.
    /// </summary>
    /// <param name="e">Event Source.</param>
    private void _dmcNumberFormat_EventValueChanged(FormsFramework.Common.EventArguments.EventArgsBOValueChanged e)
    {
        // Recomputes which number editors are enabled, using the same rule as the EventDataBound
        // handler. The changed column is read from e.Value and the other column from DisplayData.
        // Example: fcCurrency with UseInterfaceSettings true enables DecimalPlaces,
        // UseInterfaceSettings and Currency, and disables Separator and DecimalPoint. fcDefault
        // disables all five.
        if (e.Column == "NumberCategory")
        {
            FormatNumberCategory numberCategory = (FormatNumberCategory)e.Value;
            var useInterfaceSettings = (bool)e.DisplayData["UseInterfaceSettings"];
            e.EditorsEnabled["DecimalPlaces"] = e.EditorsEnabled["UseInterfaceSettings"] = numberCategory != FormatNumberCategory.fcDefault;
            e.EditorsEnabled["Separator"] = e.EditorsEnabled["DecimalPoint"] = numberCategory != FormatNumberCategory.fcDefault && !useInterfaceSettings;
            e.EditorsEnabled["Currency"] = numberCategory == FormatNumberCategory.fcCurrency;
        }
        else if (e.Column == "UseInterfaceSettings")
        {
            FormatNumberCategory numberCategory = (FormatNumberCategory)e.DisplayData["NumberCategory"];
            var useInterfaceSettings = (bool)e.Value;
            e.EditorsEnabled["DecimalPlaces"] = e.EditorsEnabled["UseInterfaceSettings"] = numberCategory != FormatNumberCategory.fcDefault;
            e.EditorsEnabled["Separator"] = e.EditorsEnabled["DecimalPoint"] = numberCategory != FormatNumberCategory.fcDefault && !useInterfaceSettings;
            e.EditorsEnabled["Currency"] = numberCategory == FormatNumberCategory.fcCurrency;
        }
    }

    /// <summary>
    /// Handler of change of value of format date display settings.
    /// </summary>
    /// <param name="e">Event Source.</param>
    private void _dmcDateFormat_EventValueChanged(FormsFramework.Common.EventArguments.EventArgsBOValueChanged e)
    {
        // A new Location changes _culture, so the DateTimeType list is rebuilt for the current
        // category to show names in that culture.
        if (e.Column == "Location")
        {
            ChangeLocationDateTimeTypes((Location)e.DisplayData["Location"]);
            var dateCategory = (FormatDateCategory)e.DisplayData["DateCategory"];
            var cmbType = (AdvancedComboBox)_dmcDateFormat.EditorGet("DateTimeType");
            switch (dateCategory)
            {
                case FormatDateCategory.fdcDateTime:
                    cmbType.Properties.DataSource = WideDateTimeTypes;
                    break;
                case FormatDateCategory.fdcDate:
                    cmbType.Properties.DataSource = ShortDateTimeTypes;
                    break;
                case FormatDateCategory.fdcTime:
                    cmbType.Properties.DataSource = TimeTypes;
                    break;
                // fdcDefault, or any unlisted category, returns without touching the list or
                // rebinding.
                default:
                    return;
            }

            // Writes the current DateTimeType back as an int before the combo is rebound to the
            // new list.
            e.DisplayData["DateTimeType"] = (int)e.DisplayData["DateTimeType"];
            cmbType.Properties.DataBind();
        }
        else if (e.Column == "DateCategory")
        {
            // A category change swaps the DateTimeType list and resets the value to the first
            // entry that list's getter adds. For example, fdcDate gets dttShortDate, so the
            // selected value is one the new list holds. fdcDefault matches no case, so the list
            // and value stay as they were.
            var dateCategory = (FormatDateCategory)e.DisplayData["DateCategory"];
            var cmbType = (AdvancedComboBox)_dmcDateFormat.EditorGet("DateTimeType");
            switch (dateCategory)
            {
                case FormatDateCategory.fdcDateTime:
                    cmbType.Properties.DataSource = WideDateTimeTypes;
                    e.DisplayData["DateTimeType"] = (int)DateTimeType.dttGeneralDateLongTime;
                    cmbType.Properties.DataBind();
                    break;
                case FormatDateCategory.fdcDate:
                    cmbType.Properties.DataSource = ShortDateTimeTypes;
                    e.DisplayData["DateTimeType"] = (int)DateTimeType.dttShortDate;
                    cmbType.Properties.DataBind();
                    break;
                case FormatDateCategory.fdcTime:
                    cmbType.Properties.DataSource = TimeTypes;
                    e.DisplayData["DateTimeType"] = (int)DateTimeType.dttLongTime;
                    cmbType.Properties.DataBind();
                    break;
            }

            // Under the default category neither the type nor the location can be edited.
            e.EditorsEnabled["DateTimeType"] = e.EditorsEnabled["Location"] = dateCategory != FormatDateCategory.fdcDefault;
        }
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Gets (and initializes, if possible) format rule with given ID.
    /// </summary>
    /// <param name="aID">ID of format rule.</param>
    /// <returns>Format rule with given ID.</returns>
    private FormatRuleClass FormatRuleGet(string aID)
    {
        // Linear search by ItemID; the first matching rule is returned as is.
        foreach (FormatRuleClass formatRule in _formatRules)
        {
            if (formatRule.ItemID == aID)
            {
                return formatRule;
            }
        }

        // A new rule first takes a clone of the default font, if one was given. When the default
        // rule is already known, all three settings are overwritten with clones of it, so the
        // default rule's font wins. Before the default rule exists, only the _defaultFont clone
        // applies.
        var result = new FormatRuleClass(true);
        if (_defaultFont != null)
        {
            result.Font = (FontSettings)_defaultFont.Clone();
        }
        result.ItemID = aID;

        if (_formatRuleDefault != null)
        {
            result.Font = (FontSettings)_formatRuleDefault.Font.Clone();
            result.Format = (FormatSettings)_formatRuleDefault.Format.Clone();
            result.Layout = (OlapFormsFramework.Windows.Forms.Grid.Formatting.LayoutSettings)_formatRuleDefault.Layout.Clone();
        }

        // The new rule is stored at once, so FormatRulesGet returns it even if it is never edited.
        _formatRules.Add(result);
        return result;
    }

    /// <summary>
    /// Retrieves data from data management controls.
    /// </summary>
    private void DataGet()
    {
        // Font DataSource stays null until a measure is first displayed, so nothing is saved
        // before any binding. This one check stands in for all four editors.
        if (this._dmcFont.DataSource == null)
        {
            return;
        }

        ((IActionListener)this._dmcFont).ActionPerform(FixedCommand.Save, null);
        ((IActionListener)this._dmcNumberFormat).ActionPerform(FixedCommand.Save, null);
        ((IActionListener)this._dmcDateFormat).ActionPerform(FixedCommand.Save, null);
        ((IActionListener)this._dmcLayout).ActionPerform(FixedCommand.Save, null);
    }

    /// <summary>
    /// Gets newly created collection of date type display settings for current culture.
    /// </summary>
    private KeyValueCollectionEx ShortDateTimeTypes
    {
        get
        {
            // Each read builds a new collection from _culture, so _culture must already be set,
            // which the date editor's data-bound handler does before reading. Keys are
            // DateTimeType values as ints; the values are culture-specific names.
            _shortDateTimeTypes = new KeyValueCollectionEx(3);
            var types = new DateTimeTypesClass(this._culture.DateTimeFormat);
            _shortDateTimeTypes.Add((int)DateTimeType.dttShortDate, ((DateTimeTypeClass)types[(int)DateTimeType.dttShortDate]).Name);
            _shortDateTimeTypes.Add((int)DateTimeType.dttLongDate, ((DateTimeTypeClass)types[(int)DateTimeType.dttLongDate]).Name);
            _shortDateTimeTypes.Add((int)DateTimeType.dttYearMonth, ((DateTimeTypeClass)types[(int)DateTimeType.dttYearMonth]).Name);

            return _shortDateTimeTypes;
        }
    }

    /// <summary>
    /// Gets newly created collection of wide date type display settings for current culture.
    /// </summary>
    private KeyValueCollectionEx WideDateTimeTypes
    {
        get
        {
            _wideDateTimeTypes = new KeyValueCollectionEx(4);
            var types = new DateTimeTypesClass(this._culture.DateTimeFormat);
            _wideDateTimeTypes.Add((int)DateTimeType.dttGeneralDateLongTime, ((DateTimeTypeClass)types[(int)DateTimeType.dttGeneralDateLongTime]).Name);
            _wideDateTimeTypes.Add((int)DateTimeType.dttGeneralDateShortTime, ((DateTimeTypeClass)types[(int)DateTimeType.dttGeneralDateShortTime]).Name);
            _wideDateTimeTypes.Add((int)DateTimeType.dttFullDateLongTime, ((DateTimeTypeClass)types[(int)DateTimeType.dttFullDateLongTime]).Name);
            _wideDateTimeTypes.Add((int)DateTimeType.dttFullDateShortTime, ((DateTimeTypeClass)types[(int)DateTimeType.dttFullDateShortTime]).Name);

            return _wideDateTimeTypes;
        }
    }

    /// <summary>
    /// Gets newly created collection of time type display settings for current culture.
    /// </summary>
    private KeyValueCollectionEx TimeTypes
    {
        get
        {
            _timeTypes = new KeyValueCollectionEx(2);
            var types = new DateTimeTypesClass(this._culture.DateTimeFormat);

            _timeTypes.Add((int)DateTimeType.dttLongTime, ((DateTimeTypeClass)types[(int)DateTimeType.dttLongTime]).Name);
            _timeTypes.Add((int)DateTimeType.dttShortTime, ((DateTimeTypeClass)types[(int)DateTimeType.dttShortTime]).Name);

            return _timeTypes;
        }
    }

    #endregion

    #region Internal Methods

    /// <summary>
    /// Selects appropriate olap measure from collection.
    /// </summary>
    /// <param name="aMeasureName">Measure name to find and select.</param>
    internal void SelectNode(string aMeasureName)
    {
        // Matches the measure ID against the given name; the first hit is selected.
        foreach (OlapMeasureObjectBase measure in _measures.Values)
        {
            if (measure.ID == aMeasureName)
            {
                _otMeasures.SelectNode(measure, true);
                return;
            }
        }

        // With no match, the tree selection is cleared.
        _otMeasures.SelectNode(null);
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Initializes instance.
    /// </summary>
    /// <param name="aMeasures">Measures to display.</param>
    /// <param name="aFormatRules">Format rules to edit.</param>
    public void Initialize(OlapMeasureCollectionBase aMeasures, FormatRulesClass aFormatRules)
    {
        // Uses no default font and shows both the layout and font groups.
        Initialize(aMeasures, aFormatRules, null, true, true);
    }

    /// <summary>
    /// Initializes instance.
    /// </summary>
    /// <param name="aMeasures">Measures to display.</param>
    /// <param name="aFormatRules">Format rules to edit.</param>
    /// <param name="aDefaultFont">Default font settings.</param>
    /// <param name="aShowLayout">Whether to show layout settings.</param>
    /// <param name="aShowFont">Whether to show font settings.</param>
    public void Initialize(OlapMeasureCollectionBase aMeasures, FormatRulesClass aFormatRules, FontSettings aDefaultFont, bool aShowLayout, bool aShowFont)
    {
        _measures = aMeasures;
        
        InitializeExpandButtons();

        // Removing a group only hides it. Its editor is still bound and saved by the focus handler
        // and DataGet, so the rule's layout or font is still kept and cloned.
        if (!aShowLayout)
        {
            this.Controls.Remove(_gcLayout);
        }

        if (!aShowFont)
        {
            this.Controls.Remove(_gcFont);
        }

        if (aDefaultFont != null)
        {
            _defaultFont = (FontSettings)aDefaultFont.Clone();
        }
        // The checkbox is shown only for the default rule, but its value is what FormatRulesGet
        // returns.
        this._chShowToolTips.Checked = aFormatRules.ToolTipsShow;

        // AddRange copies references. Adding or removing rules leaves aFormatRules untouched, but
        // the rule objects themselves are edited in place.
        _formatRules = new List<FormatRuleClass>();
        _formatRules.AddRange(aFormatRules.Rules);

        _dmcFont.ResourceAssembly = ResourceAssembly;
        _dmcNumberFormat.ResourceAssembly = ResourceAssembly;
        _dmcDateFormat.ResourceAssembly = ResourceAssembly;
        _dmcLayout.ResourceAssembly = ResourceAssembly;

        _otMeasures.TreeType = OlapTreeType.ottMeasures;
        _otMeasures.DataSource = aMeasures;
        _otMeasures.DataBind();
        _otMeasures.SelectNode(null);
        // Subscribed after the initial SelectNode(null) and before the final selection, so that
        // final selection is what first fills the editors.
        _otMeasures.FocusedNodeChanged += (e, args) =>
        {
            // Saving must happen before any rebinding. Otherwise edits made to the previous
            // measure would be lost when the editors switch to the new rule.
            DataGet();
            // Folders, nodes without a measure, and no node hide every group and clear the current
            // rule, so the button and later saves have nothing to act on.
            if (args.Node == null || args.Node.Tag == null || args.Node.Tag is OlapTreeFolderObjectBase)
            {
                _lblShowToolTips.Visible = _chShowToolTips.Visible =
                    _btnUpdate.Visible = _gcLayout.Visible = _gcFont.Visible = _gcFormat.Visible = _gcLayout.Visible = false;
                _formatRuleCurrent = null;
                return;
            }
            _lblShowToolTips.Visible = _chShowToolTips.Visible =
                   _btnUpdate.Visible = _gcLayout.Visible = _gcFont.Visible = _gcFormat.Visible = _gcLayout.Visible = true;

            var measure = (OlapMeasureObjectBase)args.Node.Tag;
            _formatRuleCurrent = FormatRuleGet(measure.ID);

            // An empty ItemID marks the default rule. Showing it records it as _formatRuleDefault
            // and forces its format to number on every display.
            if (_formatRuleCurrent.ItemID.Length == 0)
            {
                //When default rule displayed.
                _formatRuleDefault = _formatRuleCurrent;
                _formatRuleDefault.Format.FormatType = FormatType.ftNumber;
                _btnUpdate.ResourceID = "Common_Action_SetForAll";
                _lblShowToolTips.Visible = _chShowToolTips.Visible = true;
            }
            else
            {
                _btnUpdate.ResourceID = "Common_Action_SetDefault";
                _lblShowToolTips.Visible = _chShowToolTips.Visible = false;
            }

            this._dmcLayout.DataSource = _formatRuleCurrent.Layout;
            this._dmcLayout.DataBind();

            this._dmcFont.DataSource = _formatRuleCurrent.Font;
            this._dmcFont.DataBind();

            // The item order fixes the combo indexes that the designer's SelectedIndexChanged
            // handler switches on: 0 is number, 1 is date, 2 is text.
            var measureValueTypes = new KeyValueCollectionEx(3);
            measureValueTypes.Add((int)FormatType.ftNumber, base.StringGet("FormattingDataUC_MeasureValueType_Number"));
            measureValueTypes.Add((int)FormatType.ftDate, base.StringGet("FormattingDataUC_MeasureValueType_DateTime"));
            measureValueTypes.Add((int)FormatType.ftText, base.StringGet("FormattingDataUC_MeasureValueType_Text"));
            this._cbMeasureValueType.Properties.DataSource = measureValueTypes;
            this._cbMeasureValueType.Properties.DataBind();

            // Both format editors are bound to the same FormatSettings; only one of them is made
            // visible below.
            this._dmcNumberFormat.DataSource = _formatRuleCurrent.Format;
            this._dmcNumberFormat.DataBind();

            this._dmcDateFormat.DataSource = _formatRuleCurrent.Format;
            this._dmcDateFormat.DataBind();

            // Date is checked before text, so a text measure whose rule is already ftDate still
            // shows the date editor. The combo is locked only when the measure's own type fixes
            // the choice. For example, a number measure with an ftDate rule selects index 1 but
            // stays enabled.
            if (measure.MeasureValueType == OlapMeasureValueType.mvtDateTime ||
                    _formatRuleCurrent.Format.FormatType == FormatType.ftDate)
            {
                this._cbMeasureValueType.Location = new System.Drawing.Point(143, 30);
                this._cbMeasureValueType.Size = new System.Drawing.Size(267, 21);

                this._cbMeasureValueType.Enabled = measure.MeasureValueType != OlapMeasureValueType.mvtDateTime;
                this._cbMeasureValueType.SelectedIndex = 1;
                this._dmcNumberFormat.Visible = false;
                this._dmcDateFormat.Visible = true;
            }
            else if (measure.MeasureValueType == OlapMeasureValueType.mvtText ||
                 _formatRuleCurrent.Format.FormatType == FormatType.ftText)
            {
                this._cbMeasureValueType.Enabled = measure.MeasureValueType != OlapMeasureValueType.mvtText;
                this._cbMeasureValueType.SelectedIndex = 2;
                this._dmcNumberFormat.Visible = false;
                this._dmcDateFormat.Visible = false;
            }
            else
            {
                this._cbMeasureValueType.Location = new System.Drawing.Point(171, 30);
                this._cbMeasureValueType.Size = new System.Drawing.Size(239, 30);

                this._cbMeasureValueType.Enabled = measure.MeasureValueType != OlapMeasureValueType.mvtNumber;
                this._cbMeasureValueType.SelectedIndex = 0;
                this._dmcNumberFormat.Visible = true;
                this._dmcDateFormat.Visible = false;
            }


            //For correct display.
            if (_firstInit)
            {
                this._gcLayout.ClientSize = new System.Drawing.Size(this._gcLayout.ClientSize.Width, this._dmcLayout.Height + 20);
                this._gcFont.Location = new System.Drawing.Point(this._gcFont.Left, this._gcLayout.Height);
                this._gcFont.ClientSize = new System.Drawing.Size(this._gcFont.ClientSize.Width, this._dmcFont.Height + 20);
                this._gcFormat.Location = new System.Drawing.Point(this._gcFormat.Left, this._gcFont.Top + this._gcFont.Height);
                this._gcFormat.ClientSize = new System.Drawing.Size(this._gcFormat.ClientSize.Width, this._dmcNumberFormat.Height + this._cbMeasureValueType.Height + 7 + 20);
                this._btnUpdate.Location = new System.Drawing.Point(this._btnUpdate.Left, this._gcFormat.Top + this._gcFormat.Height + 10);
                this._lblShowToolTips.Location = new System.Drawing.Point(this._lblShowToolTips.Left, this._btnUpdate.Top + this._btnUpdate.Height + 10 + 2);
                this._chShowToolTips.Location = new System.Drawing.Point(this._chShowToolTips.Left, this._btnUpdate.Top + this._btnUpdate.Height + 10);
                this._dmcLayout.Dock =  System.Windows.Forms.DockStyle.Fill;
                this._dmcFont.Dock = System.Windows.Forms.DockStyle.Fill;
                this._dmcDateFormat.Dock = System.Windows.Forms.DockStyle.Bottom;
                this._dmcNumberFormat.Dock = System.Windows.Forms.DockStyle.Bottom;
                _firstInit = false;
            }
        };
        // Selects the measure keyed by the empty string, the default-rule entry. If that selection
        // finds a measure, the handler runs and the default rule is shown first.
        _otMeasures.SelectNode(aMeasures[""]);
    }

    /// <summary>
    /// Retrieves format rules.
    /// </summary>
    /// <returns>Current format rules.</returns>
    public FormatRulesClass FormatRulesGet()
    {
        // Saves pending edits first, so the returned rules include what is on screen, along with
        // any rules created just by viewing a measure.
        DataGet();
        return new FormatRulesClass(_formatRules, _chShowToolTips.Checked);
    }

    #endregion
  }
}
