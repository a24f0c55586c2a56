/*
 * Edits up to three optional gradient bounds (begin, centre, end). Each bound has a check box and
 * either a date editor or a number spinner, chosen by the measure type that Init sets. Init must
 * run first: it picks and shows the editors, sets read-only for view mode, loads stored or default
 * values and, in edit mode, subscribes the change handler. Every later check or value change goes
 * through RaiseEvent. RaiseEvent runs UpdateControls, which enables the checked editors and clamps
 * values so begin ≤ centre ≤ end, and then passes all six values to the subscribers. _loadingCount
 * stops events fired by the control's own edits from looping back.
 */
using System;
using System.ComponentModel;
using OlapFormsFramework.Windows.Forms.Grid.HighlightRules;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.Editors;

namespace LorsaZo.Windows.Forms.Highlight
{
  /// <summary>
  /// EventHandler für das EventAdvSettingsUCChange.
  /// </summary>
  public delegate void EventHandlerAdvSettingsUCChange(bool aUseBeginValue, bool aUseCenterValue, bool aUseEndValue, decimal aBeginValue, decimal aCenterValue, decimal aEndValue);

  /// <summary>
  /// Zeigt auf einer Gradient-Regel die Farbeinstellungen für
  /// Gradient an und ermöglicht so die Bearbeitung.
  /// </summary>
  public partial class GradientAdvSettingsUC : AdvancedUserControl
  {
    /// <summary>
    /// Re-entry guard: while it is above zero, RaiseEvent does nothing. Init and RaiseEvent each
    /// raise it while they set editor values, because those writes fire the same change handlers.
    /// </summary>
    private int _loadingCount = 0;
    /// <summary>
    /// Read by UpdateControls: centre limits are only adjusted when this is true.
    /// </summary>
    private bool _enableCenter = false;
    /// <summary>
    /// Delegate behind EventAdvSettingsUCChange; Init can also add a handler to it directly.
    /// </summary>
    private EventHandlerAdvSettingsUCChange _event = null;

    /// <summary>
    /// Set in Init and read by every value property and by UpdateControls. It must be set before
    /// any value is written, because it decides which editor is used and whether percent scaling
    /// applies.
    /// </summary>
    private MeasureDataType _measureType;

    /// <summary>
    /// Initialisiert eine Instanz der <see cref="GradientAdvSettingsUC"/> Klasse.
    /// </summary>
    public GradientAdvSettingsUC()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Gibt an, ob der BeginValues gesetzt ist.
    /// </summary>
    public bool UseBeginValue
    {
      get { return _ceBegin.Checked; }
      set { _ceBegin.Checked = value;_ceBegin.Refresh(); }
    }

    /// <summary>
    /// Gibt an, ob der CenterValues gesetzt ist.
    /// </summary>
    public bool UseCenterValue
    {
      get { return _ceCenter.Checked; }
      set { _ceCenter.Checked = value;_ceCenter.Refresh(); }
    }

    /// <summary>
    /// Gibt an, ob der EndValues gesetzt ist.
    /// </summary>
    public bool UseEndValue
    {
      get { return _ceEnd.Checked; }
      set { _ceEnd.Checked = value; _ceCenter.Refresh(); }
    }

    /// <summary>
    /// Die BeginValues.
    /// </summary>
    public decimal BeginValue
    {
      // Date mode returns the date as an OLE Automation number: the whole part counts days, the
      // fraction is the time of day. Percent mode turns the shown 25 into 0.25.
      get { switch (_measureType)
            {
              case MeasureDataType.mdtDateTime: return (decimal)((DateTime)_deBegin.EditValue).ToOADate();
              case MeasureDataType.mdtNumberPercentage: return _seBegin.Value/100;
              default: return _seBegin.Value;
            }
          }
      // Reverses the getter's conversion, so 0.25 shows as 25 in percent mode. Setting a value
      // does not tick the check box.
      set
      {
        switch (_measureType)
        {
          case MeasureDataType.mdtDateTime: _deBegin.DateTime = DateTime.FromOADate((double)value); break;
          case MeasureDataType.mdtNumberPercentage: _seBegin.Value = value * 100; break;
          default: _seBegin.Value = value; break;
        }
        _seBegin.Refresh();
      }
    }

    /// <summary>
    /// Die CenterValues.
    /// </summary>
    public decimal CenterValue
    {
      get
      {
        // Same conversions as BeginValue, applied to the centre editors.
        switch (_measureType)
        {
          case MeasureDataType.mdtDateTime: return (decimal)_deCenter.DateTime.ToOADate();
          case MeasureDataType.mdtNumberPercentage: return _seCenter.Value / 100;
          default: return _seCenter.Value;
        }
      }
      set
      {
        switch (_measureType)
        {
          case MeasureDataType.mdtDateTime: _deCenter.DateTime = DateTime.FromOADate((double)value); break;
          case MeasureDataType.mdtNumberPercentage: _seCenter.Value = value * 100; break;
          default: _seCenter.Value = value; break;
        }
        _seCenter.Refresh();
      }
    }

    /// <summary>
    /// Die EndValues.
    /// </summary>
    public decimal EndValue
    {
      get
      {
        // Same conversions as BeginValue, applied to the end editors.
        switch (_measureType)
        {
          case MeasureDataType.mdtDateTime: return (decimal)((DateTime)_deEnd.EditValue).ToOADate();
          case MeasureDataType.mdtNumberPercentage: return _seEnd.Value / 100;
          default: return _seEnd.Value;
        }
      }
      set
      {
        switch (_measureType)
        {
          case MeasureDataType.mdtDateTime: _deEnd.DateTime = DateTime.FromOADate((double)value); break;
          case MeasureDataType.mdtNumberPercentage: _seEnd.Value = value * 100; break;
          default: _seEnd.Value = value; break;
        }
        _seEnd.Refresh();
      }
    }

    /// <summary>
    /// Enthält, ob in der Konfiguration ein Center zulässig ist.
    /// </summary>
    public bool EnableCenter
    {
      get { return _enableCenter; }
      set 
      { 
        // Only the check box is switched here; whether the centre editor itself is enabled follows
        // the check box state in UpdateControls.
        AdvancedCheckEdit CEcenterValue = _ceCenter;
        _enableCenter = value;
        CEcenterValue.Enabled = value;
      }
    }

    /// <summary>
    /// Die zugewiesene Einstellung.
    /// </summary>
    public bool UseAnyValue
    {
      get
      {
        // True when at least one of the three bounds is switched on.
        if (_ceBegin.Checked ||
            _ceCenter.Checked ||
            _ceEnd.Checked)
          return true;
        return false;
      }
    }

    /// <summary>
    /// Ereigniss das von dieser Klass ausgelöst wird.
    /// </summary>
    public event EventHandlerAdvSettingsUCChange EventAdvSettingsUCChange
    {
      add
      {
        _event += value;
      }
      remove 
      {
        _event -= value;
      }
    }

    /// <summary>
    /// Begint mit dem Initialisieren der Daten und richtet die Kontrollen der Werte ein.
    /// </summary>
    /// <param name="aGradientKind">Bereichdes der die Werte enthält.</param>
    /// <param name="aGradientType">Aktueller Typ bis zu dem die Werte gültig sind.</param>
    /// <param name="aGradientData">Gibt die Standardwerte an.</param>
    /// <param name="aEventAdvSettingsUCChange">Ereignis das bei einer Änderung ausgelöst wird.</param>
    /// <param name="aViewMode">Gibt den Kontrollen an das Formular befindet sich im Ansichtsmodus.</param>
    public void Init(GradientKindClass aGradientKind, GradientType aGradientType, GradientData aGradientData, EventHandlerAdvSettingsUCChange aEventAdvSettingsUCChange, bool aViewMode)
    {
      // Keeps the handlers quiet while the setters below fire CheckedChanged and EditValueChanged.
      _loadingCount ++;
      // A centre can only be switched on for the two-colour type.
      EnableCenter = aGradientType == GradientType.gtTwoColors;
      // Must come before the value setters, which branch on it.
      _measureType = aGradientData.MeasureType;

      if (_measureType == MeasureDataType.mdtDateTime)
      {
        _deBegin.Visible = true;
        _deCenter.Visible = true;
        _deEnd.Visible = true;

        _deBegin.Properties.ReadOnly = _deCenter.Properties.ReadOnly = _deEnd.Properties.ReadOnly = aViewMode;
      }
      else
      {
        _seBegin.Visible = true;
        _seCenter.Visible = true;
        _seEnd.Visible = true;

        _seBegin.Properties.ReadOnly = _seCenter.Properties.ReadOnly = _seEnd.Properties.ReadOnly = aViewMode;

        if (_measureType == MeasureDataType.mdtNumberPercentage)
        {
          _lblBeginPercent.Visible = true;
          _lblCenterPercent.Visible = true;
          _lblEndPercent.Visible = true;
        }
      }

      _ceBegin.Properties.ReadOnly = _ceCenter.Properties.ReadOnly = _ceEnd.Properties.ReadOnly = aViewMode;

      // Stored bounds are only reused when they were saved for the same gradient type; otherwise
      // all values come from the data defaults and no box is ticked.
      if (aGradientKind.GradientType == aGradientType) 
      {
        if (aGradientKind.UseBeginValue)
        {
          UseBeginValue = true;
          BeginValue = aGradientKind.BeginValue;
        }
        else
          BeginValue = aGradientData.DataBeginValue;

        if (aGradientType == GradientType.gtTwoColors)
        {
          if (aGradientKind.UseCenterValue)
          {
            UseCenterValue = true;
            CenterValue = aGradientKind.CenterValue;
          }
          else if (aGradientKind.UseBeginValue && aGradientKind.UseEndValue)
          {
            // With no stored centre but both ends set, the centre is placed at Slider percent
            // between them: begin 10, end 50, Slider 25 gives 25 × 40 / 100 + 10 = 20.
            CenterValue = (decimal)aGradientKind.Slider * (aGradientKind.EndValue - aGradientKind.BeginValue) / 100 + aGradientKind.BeginValue;
          }
          else
            CenterValue = aGradientData.DataCenterValue;
        }

        if (aGradientKind.UseEndValue)
        {
          UseEndValue = true;
          EndValue = aGradientKind.EndValue;
        }
        else
          EndValue = aGradientData.DataEndValue;
      }
      else
      {
        BeginValue = aGradientData.DataBeginValue;
        if (aGradientType == GradientType.gtTwoColors)
        {
          CenterValue = aGradientData.DataCenterValue;
        }
        EndValue = aGradientData.DataEndValue;
      }

      // In view mode no handler is added, so changes never notify the caller.
      if (!aViewMode)
        _event += aEventAdvSettingsUCChange;
      // Runs while the guard is still raised, so any clamping done here raises no event.
      UpdateControls();
      _loadingCount--;
    }

    /// <summary>
    /// Gibt an die Werte geändert wurde.
    /// </summary>
    private void OnCheckedChanged(object sender, EventArgs e)
    {
      // All three check boxes share this handler.
      RaiseEvent();
    }

    /// <summary>
    /// Gibt an ein Wert geändert wurde.
    /// </summary>
    private void OnEditValueChanged(object sender, EventArgs e)
    {
      // All six value editors share this handler.
      RaiseEvent();
    }

    /// <summary>
    /// Setzt die Werte und schaltet die Kontrollen entsprechend ein.
    /// </summary>
    private void UpdateControls()
    {
      if (_measureType == MeasureDataType.mdtDateTime)
      {
        _deBegin.Enabled = _ceBegin.Checked;
        _deCenter.Enabled = _ceCenter.Checked;
        _deEnd.Enabled = _ceEnd.Checked;

        // An active begin pulls the end up to it and becomes the end's minimum; for example, begin
        // 30 and end 20 make end 30. The centre gets the same treatment when centre is allowed.
        if (_deBegin.Enabled)
        {
          DateTime aBegin = (DateTime)_deBegin.EditValue;
          if (aBegin > (DateTime)_deEnd.EditValue)
            _deEnd.EditValue = _deBegin.EditValue;
          _deEnd.Properties.MinValue = (DateTime)_deBegin.EditValue;
          if (_enableCenter)
          {
            if ((DateTime)_deBegin.EditValue > (DateTime)_deCenter.EditValue)
              _deCenter.EditValue = _deBegin.EditValue;
            _deCenter.Properties.MinValue = (DateTime)_deBegin.EditValue;
          }
        }
        else
        {
          // Without an active begin, the lower limits are opened up to the full DateTime range
          // again.
          _deEnd.Properties.MinValue = DateTime.MinValue;
          if (_enableCenter)
            _deCenter.Properties.MinValue = DateTime.MinValue;
        }

        if (_enableCenter)
        {
          // An active end pushes the centre down to it and becomes the centre's maximum.
          if (_deEnd.Enabled)
          {
            if ((DateTime)_deEnd.EditValue < (DateTime)_deCenter.EditValue)
              _deCenter.EditValue = _deEnd.EditValue;
            _deCenter.Properties.MaxValue = (DateTime)_deEnd.EditValue;
          }
          else
            _deCenter.Properties.MaxValue = DateTime.MaxValue;
        }
      }
      else
      {
        // Numeric branch: the same rules as the date branch, applied to the spinners.
        _seBegin.Enabled = _ceBegin.Checked;
        _seCenter.Enabled = _ceCenter.Checked;
        _seEnd.Enabled = _ceEnd.Checked;

        if (_seBegin.Enabled)
        {
          decimal aBegin = (decimal)_seBegin.EditValue;
          if (aBegin > (decimal)_seEnd.EditValue)
            _seEnd.EditValue = _seBegin.EditValue;
          _seEnd.Properties.MinValue = (decimal)_seBegin.EditValue;
          if (_enableCenter)
          {
            if ((decimal)_seBegin.EditValue > (decimal)_seCenter.EditValue)
              _seCenter.EditValue = _seBegin.EditValue;
            _seCenter.Properties.MinValue = (decimal)_seBegin.EditValue;
          }
        }
        else
        {
          // Without an active begin, the lower limits are opened up to the full decimal range.
          _seEnd.Properties.MinValue = decimal.MinValue;
          if (_enableCenter)
            _seCenter.Properties.MinValue = decimal.MinValue;
        }
      
        if (_enableCenter)
        {
          // Caps the centre at the end value while the end is active; the cap is removed when the
          // end is switched off.
          if (_seEnd.Enabled)
          {
            if ((decimal)_seEnd.EditValue < (decimal)_seCenter.EditValue)
              _seCenter.EditValue = _seEnd.EditValue;
            _seCenter.Properties.MaxValue = (decimal)_seEnd.EditValue;
          }
          else
            _seCenter.Properties.MaxValue = decimal.MaxValue;
        }
      }
      Refresh();
    }

    /// <summary>
    /// Entprellt alle Aufrufe und löst das Ereignis aus.
    /// </summary>
    private void RaiseEvent()
    {
      // Ignores changes made during Init or during its own UpdateControls call, because those
      // edits fire the handlers again.
      if (_loadingCount == 0)
      {
        _loadingCount ++;
        UpdateControls();
        // The values passed here are read after UpdateControls has clamped them, in the caller's
        // units (fractions for percent, OLE Automation numbers for dates).
        if (_event != null)
          _event(UseBeginValue, UseCenterValue, UseEndValue, BeginValue, CenterValue, EndValue);
        _loadingCount --;
      }
    }
  }
}
