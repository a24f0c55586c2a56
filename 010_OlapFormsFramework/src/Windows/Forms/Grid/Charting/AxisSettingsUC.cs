/*
 * Edits the Y-axis part of a chart's settings. Setting DataSource clears the bound and dirty
 * flags. DataBind then pushes the settings into the controls and turns on tracking. After that,
 * each control change writes its value back into the same settings object, marks it dirty and
 * raises EventEditValueChanged with ocscYAxis. When IsRotate is set, the orientation editor shows
 * bottom orientation and angles offset by 90 degrees.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using FrameworkBase.Collections;
using FrameworkBase.Utils;
using FormsFramework;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.DMC;
using FormsFramework.Windows.Forms.Editors;

using OlapFormsFramework.Common.EventArguments;

namespace OlapFormsFramework.Windows.Forms.Grid.Charting
{
    public partial class AxisSettingsUC: AdvancedUserControl
    {
        /// <summary>
        /// Stays false until DataBind finishes, so control changes made while loading values
        /// (including the constructor's SelectedIndex = 0) are ignored by OnEditValueChanged.
        /// </summary>
        private bool _isDataBound;
        private OlapChartAxisSettings _settings;
        private bool _isDirty;
        private bool _isRotate;

        public AxisSettingsUC()
        {
            InitializeComponent();
            // Passing int.MaxValue lets every OlapChartAxisDisplay value through the filter.
            InitializeComboBoxAxisDisplay(_cbYAxisDisplay, typeof(OlapChartAxisDisplay), int.MaxValue);
        }

        #region InitializeComboBox
        private void InitializeComboBoxAxisDisplay(AdvancedComboBox aComboBoxEdit, System.Type aType, int aMaxValue)
        {
            FrameworkBase.Collections.CollectionBaseEx collectBase = 
                new FrameworkBase.Collections.CollectionBaseEx(0);//инициализируем COllection
            // Only enum values whose integer value is at most aMaxValue are added, each with its
            // localized caption. For example, aMaxValue 1 keeps 0 and 1.
            foreach (System.ValueType ei in System.Enum.GetValues(aType))
            {
                if ((int)ei <= aMaxValue)
                {
                    collectBase.Add(ei, ResourceUtils.StringGet(ei, ResourceAssembly));
                }
            }
            aComboBoxEdit.Properties.DataSource = collectBase;
            aComboBoxEdit.Properties.DataBind();
            aComboBoxEdit.SelectedIndex = 0;
        }

        #endregion

        #region Event Handlers
        private void OnEditValueChanged(object sender, EventArgs e)
        {
            if (!_isDataBound)
            {
                return;
            }

            bool mustSave = true;
            // The handler picks the field to update by reference identity of the sender; an
            // unknown sender leaves settings untouched and raises nothing.
            if (object.ReferenceEquals(sender, _ceStartFromMinimal))
            {
                // Checked maps to ocartBestFit and unchecked maps to ocartFull, the reverse of
                // DataBind's check.
                _settings.RangeType = _ceStartFromMinimal.Checked ? OlapChartAxisRangeType.ocartBestFit : OlapChartAxisRangeType.ocartFull;
            }
            else if (object.ReferenceEquals(sender, _cbYAxisDisplay))
            {
                OlapChartAxisDisplay det = (OlapChartAxisDisplay)_cbYAxisDisplay.SelectedValue;

                _settings.Display = det;

                // Without rotation, the orientation editor follows the chosen side: ocadRight
                // gives octRight and every other value gives octLeft.
                if (!IsRotate)
                {
                    _ocYAxisOrientation.OrientationType = det == OlapChartAxisDisplay.ocadRight ? OrientationControlType.octRight : OrientationControlType.octLeft;
                }
            }
            else if (object.ReferenceEquals(sender, _ceVisibleGridLines))
            {
                _settings.VisibleGridLines = _ceVisibleGridLines.Checked;
            }
            else if (object.ReferenceEquals(sender, _fucYAxisFont))
            {
                _settings.Font = _fucYAxisFont.ConfigurationBOGet();
            }
            else if (object.ReferenceEquals(sender, _ocYAxisOrientation))
            {
                // This undoes DataBind's +90 offset for rotation: a stored 0 is shown as 90, and a
                // shown 90 is stored back as 0.
                _settings.Orientation = IsRotate ? _ocYAxisOrientation.Degrees - 90 : _ocYAxisOrientation.Degrees;
            }
            else
            {
                mustSave = false;               
            }


            if (mustSave)
            {
                _isDirty = true;
                RaiseEventEditValueChanged();
            }
        }

        #endregion

        #region RaiseEvent

        private void RaiseEventEditValueChanged()
        {
            // Handlers live in the Events list under a static key; the lookup yields null when
            // nobody subscribed.
            var handler = Events[_eventEditValueChanged] as EventHandler<EventArgsOlapChartSettingsChanged>;

            if (handler != null)
            {
                handler(this, new EventArgsOlapChartSettingsChanged(OlapChartSettingsChanged.ocscYAxis));
            }
        }

        private static readonly object _eventEditValueChanged = new object();
        public event EventHandler<EventArgsOlapChartSettingsChanged> EventEditValueChanged
        {
            add
            {
                Events.AddHandler(_eventEditValueChanged, value);
            }
            remove
            {
                Events.RemoveHandler(_eventEditValueChanged, value);
            }
        }

        #endregion

        public void DataBind()
        {
            this._ceStartFromMinimal.Checked = _settings.RangeType == OlapChartAxisRangeType.ocartBestFit;
            this._cbYAxisDisplay.SelectedValue = _settings.Display;
            this._ceVisibleGridLines.Checked = _settings.VisibleGridLines;

            // A null Font is replaced with a new FontClass only for the editor; settings.Font
            // stays null until the font is edited.
            _fucYAxisFont.DataSource = _settings.Font ?? new OlapFormsFramework.Business.FontClass();
            _fucYAxisFont.DataBind();

            // Rotation forces bottom orientation regardless of Display.
            _ocYAxisOrientation.OrientationType = IsRotate ? OrientationControlType.octBottom : (_settings.Display == OlapChartAxisDisplay.ocadRight ? OrientationControlType.octRight : OrientationControlType.octLeft);
            _ocYAxisOrientation.Degrees = IsRotate ? _settings.Orientation + 90 : _settings.Orientation;

            // Set last so that the assignments above do not write back or mark the settings dirty.
            _isDataBound = true;
        }

        public OlapChartAxisSettings DataSource
        {
            get { return _settings; }
            set
            {
                // A new source needs another DataBind before edits are tracked again.
                _settings = value;
                _isDataBound = false;
                _isDirty = false;
            }
        }

        public bool IsDirty
        {
            get { return _isDirty; }
        }

        public bool IsRotate
        {
            get { return _isRotate; }
            set
            {
                // Read by DataBind and the change handler; changing it after DataBind does not
                // refresh the controls.
                _isRotate = value; 
            }
        }
    }
}
