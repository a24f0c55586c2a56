/*
 * Collects the inputs for a parallel-period calculated measure and exposes them to the caller as
 * properties: name, base measure, time hierarchy, level, period count, format string, solve order
 * and value/growth/growth-percent type. MDX combines these through
 * CalculatedMemberUtils.MDXParallelPeriodGet. The constructor fills the editors and sets defaults,
 * and that fires the change handlers wired in InitializeComponent. Picking a time hierarchy
 * reloads its levels. Picking a type changes the name suffix and the format. Picking a base
 * measure proposes a name until the user types one. The action panel closes the form through Back,
 * Save or Cancel, and Save validates first unless the form is view-only.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using FormsFramework;
using FormsFramework.Common.EventArguments;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.DMC;
using FormsFramework.Windows.Forms.Editors;
using OlapFramework;
using OlapFramework.Business;
using OlapFramework.Business.CalculatedMembers;
using OlapFramework.Common;
using OlapFramework.Olap.Metadata;
using OlapFormsFramework.Windows.Forms;
using LorsaZo.Olap.MemberEdit;

namespace LorsaZo.Windows.Forms.CalculatedMembers
{
    /// <summary>
    /// Форма для ввода расчетной меры.
    /// </summary>
    public class CalculatedMeasureParallelPeriodForm : AdvancedForm
    {
        #region fields --------------------------------------------------------------    
        /// <summary>
        /// All measures, used only by CheckExistsMeasureWhenNavigation to test whether the name is
        /// unique.
        /// </summary>
        private OlapMeasureCollectionBase _allMeasures;        
        /// <summary>
        /// Back and Cancel both close with DialogResult.Cancel, so callers read Back to tell the
        /// two apart.
        /// </summary>
        private bool _back;
        private readonly OlapDimensionCollectionBase _dimensions;

        /// <summary>
        /// ID of the measure being edited. When the ID derived from the typed name equals it, the
        /// uniqueness check is skipped, so a measure does not collide with itself.
        /// </summary>
        private readonly string _diagramID;
        /// <summary>
        /// Only new measures get a proposed name from the base measure.
        /// </summary>
        private readonly bool _newCalculation;
        private readonly OlapMeasureCollectionBase _measures;
        private readonly OlapMeasureType _measureType;
        /// <summary>
        /// Set once the user edits the name, and never reset, so later selections stop overwriting
        /// the name.
        /// </summary>
        private bool _inUserEnter;
        /// <summary>
        /// True only while code writes MemberName, so _txtMemberName_TextChanged does not mistake
        /// that write for user input.
        /// </summary>
        private bool _inCodeChange;
        /// <summary>
        /// Resource key of the name suffix, switched by the period type handler.
        /// </summary>
        private string _cMeasureName;
        private readonly string _uniqueID;
        private bool _viewOnly;
        #endregion fields

        #region constructors --------------------------------------------------------------
        /// <summary>
        /// Класс, создающий форму редактирования формулы.
        /// </summary>
        /// <param name="aDimensions">Измерения многомерной базы данных.</param>
        /// <param name="aMeasures">Меры выбранного уровня кубической модели.</param>
        /// <param name="aAllMeasures">Все меры для проверки уникальности имени.</param>
        /// <param name="aUniqueID">Уникальный ID расчетной меры.</param>
        /// <param name="aID">ID расчетной меры, для редактирования.</param>
        /// <param name="aMeasureType">Тип расчетной меры - вычисляемая/агрегируемая.</param>
        /// <param name="aIsNew">Признак создания новой расчетной меры или редактирования существующей.</param>
        public CalculatedMeasureParallelPeriodForm(MemberEditDimensionCollection aDimensions,
                                      OlapMeasureCollectionBase aMeasures, OlapMeasureCollectionBase aAllMeasures,
                                      string aUniqueID, string aID, OlapMeasureType aMeasureType,
                                      bool aIsNew)
        {
            _dimensions = aDimensions;
            _measures = aMeasures;
            _allMeasures = aAllMeasures;
            _uniqueID = aUniqueID;
            _diagramID = aID;
            _measureType = aMeasureType;
            _newCalculation = aIsNew;

            // Must run before any editor is touched. It also wires the EditValueChanged handlers,
            // so the assignments below already trigger them.
            InitializeComponent();

            // Captions come from StringGet resources, and each item's value is a
            // ParallelPeriodType that the ParallelPeriodType property casts back.
            _rgParallelPeriodType.Properties.Items.AddRange(
                new[]
                {
                    new RadioGroupItem(
                        ParallelPeriodType.pptValue, StringGet("CalculatedMeasureParallelPeriodForm_rbValue_Text")),
                    new RadioGroupItem(
                        ParallelPeriodType.pptGrowth, StringGet("CalculatedMeasureParallelPeriodForm_rbGrowth_Text")),
                    new RadioGroupItem(
                        ParallelPeriodType.pptGrowthPercent,
                        StringGet("CalculatedMeasureParallelPeriodForm_rbGrowthPercent_Text"))
                });

            // Matches pptValue, the type selected at the end of the constructor.
            _cMeasureName = "CalculatedMeasureParallelPeriodForm_MeasureName";

            // These editors are the ones MandatoryControlsCheck verifies on Save.
            MandatoryControlsPrepare(_txtMemberName, _oeBaseMeasure, _oeTimeHierarchy, _oeLevel, _sePeriods);

            // Button layout differs between creating and editing.
            _apMain.ConfigurationFile = String.Concat("Windows.Forms.CalculatedMembers.Config.",
                                                      aIsNew ? "CalculatedMemberButtonsNew.xml" : "CalculatedMemberButtonsEdit.xml");
            _apMain.ResourceAssembly = ResourceAssembly;

            _apMain.DataBind();
            // OnActionPanelButtonClick has no branch for Next.
            _apMain.Actions.Enable("Next", false);

            _cbFormatString.Properties.DataSource = CalculatedMemberFormats.FormatsGet();
            _cbFormatString.Properties.DataBind();
            // Default format, also reapplied by the type handler for pptValue and pptGrowth.
            _cbFormatString.EditValue = "#,0.00";

            _oeTimeHierarchy.DataInit(aDimensions, OlapEditMode.oemHierarchies);
            _oeBaseMeasure.DataInit(aMeasures, OlapEditMode.oemMeasures);

            // With no dimensions there is nothing to build the MDX from, so the hierarchy editor
            // is replaced by a warning label and Save is disabled.
            if (_dimensions.Count > 0)
            {
                if (aIsNew)
                {
                    // Selecting a hierarchy fires the level reload handler, so a level is
                    // preselected as well.
                    _oeTimeHierarchy.SelectedItem = aDimensions.FirstTimeHierarchyGet();
                }
            }
            else
            {
                _oeTimeHierarchy.Visible = false;
                _apMain.Actions.Enable(FixedCommand.Save, false);
                _lblNotExistsTimeHierarchy.Visible = true;
            }

            // When this changes the value, the type handler sets the format and proposes a name if
            // a base measure is selected.
            _rgParallelPeriodType.EditValue = ParallelPeriodType.pptValue;

            AcceptButton = _apMain.AcceptButton;
            CancelButton = _apMain.CancelButton;
        }
        #endregion constructors

        #region events --------------------------------------------------------------
        /// <summary>
        /// Always returns null. Save keeps the form open when a mandatory field is empty or the
        /// name is taken, and view-only mode skips both checks.
        /// </summary>
        object OnActionPanelButtonClick(EventArgsCustomButtonClick e)
        {
            if (e.CommandKey.Equals("Back"))
            {
                _back = true;
                DialogResult = DialogResult.Cancel;
                Close();
            }
            else if (e.CommandKey.Equals(FixedCommand.Save))
            {
                ErrorsHide();

                if (!_viewOnly)
                {
                    if (!MandatoryControlsCheck() || CheckExistsMeasureWhenNavigation())
                        return null;
                }

                DialogResult = DialogResult.OK;
                Close();
            }
            else if (e.CommandKey.Equals(FixedCommand.Cancel))
            {
                _back = false;
                DialogResult = DialogResult.Cancel;
                Close();
            }
            return null;
        }

        private void _oeBaseMeasure_EditValueChanged(object sender, EventArgs e)
        {
            // The flag brackets the MemberName write so the TextChanged handler leaves
            // _inUserEnter unset.
            _inCodeChange = true;

            if (_newCalculation && !_inUserEnter && _oeBaseMeasure.SelectedItem != null)
            {
                // For example, base measure "Sales" gives "Sales " followed by the localized
                // suffix for the current type.
                MemberName = String.Format("{0} {1}", _oeBaseMeasure.SelectedItem.Caption, StringGet(_cMeasureName));
            }

            _inCodeChange = false;
        }

        private void _txtMemberName_KeyPress(object sender, KeyPressEventArgs e)
        {
            // KeyPress catches typing even when it does not change the text.
            _inUserEnter = true;
        }

        private void _txtMemberName_TextChanged(object sender, EventArgs e)
        {
            // Other text changes that do not come from code, such as a paste, also stop the
            // automatic name.
            if (!_inCodeChange)
            {
                _inUserEnter = true;
            }
        }
        #endregion events
        #region properties ----------------------------------------------------------
        /// <summary> 
        /// Была нажата кнопка Back.
        /// </summary>
        public bool Back
        {
            get { return _back; }
        }
        /// <summary>
        /// Выбранная мера.
        /// </summary>
        public string BaseMeasure
        {
            // Null when no base measure is selected.
            get { return (_oeBaseMeasure.SelectedItem == null) ? null : _oeBaseMeasure.SelectedItem.ID; }
            set
            {
                string id = value;
                // Linear search by ID. An unknown ID leaves the current selection unchanged.
                foreach (OlapMeasureObjectBase oiClientMeasure in _measures.Values)
                {
                    if (oiClientMeasure.ID == id)
                    {
                        _oeBaseMeasure.SelectedItem = oiClientMeasure;
                        break;
                    }
                }
            }                                                   
        }

        public string FormatString
        {
            // EditValue is kept non-null by the constructor default and the setter below.
            get { return _cbFormatString.EditValue.ToString(); }
            set
            {
                // A value outside the list of formats falls back to "Standard".
                if (_cbFormatString.Properties.DataSource.Contains(value))
                    _cbFormatString.EditValue = value;
                else
                    _cbFormatString.EditValue = "Standard";
            }
        }

        /// <summary>
        /// Уровень смещения.
        /// </summary>
        public string Level 
        {
            // Requires a selected level, which the hierarchy handler preselects.
            get { return _oeLevel.SelectedItem.ID; }
            set
            {
                // Levels are reloaded from the selected hierarchy, so TimeHierarchy must be set
                // before Level. Without a hierarchy the value is ignored.
                OlapHierarchyObjectBase lThisItem = _oeTimeHierarchy.SelectedItem as OlapHierarchyObjectBase;
                if (lThisItem != null)
                {
                    MemberEditLevelCollection lLevels = new MemberEditLevelCollection(lThisItem.ConnectionInfo,
                            lThisItem.Database, lThisItem.Cube, lThisItem.Dimension,
                            lThisItem.ID);
                    lLevels.Fetch();
                    _oeLevel.DataInit(lLevels);
                    _oeLevel.SelectedItem = lLevels[value];
                }
            }
        }

        /// <summary>
        /// Имя расчетной меры.
        /// </summary>
        public string MemberName
        {
            get { return _txtMemberName.Text; }
            set { _txtMemberName.Text = value; }
        }
        /// <summary> 
        /// Свойство для получения MDX-запроса. 
        /// </summary>
        public string MDX
        {
            // Evaluated on each read from the current editors, so it needs a selected hierarchy
            // and level.
            get { return CalculatedMemberUtils.MDXParallelPeriodGet(ParallelPeriodType, BaseMeasure, TimeHierarchy, Level, Periods); }
        }

        public ParallelPeriodType ParallelPeriodType
        {
            get { return (ParallelPeriodType)_rgParallelPeriodType.EditValue; }
            set { _rgParallelPeriodType.EditValue = value; }
        }

        public int Periods
        {
            // The spin editor holds a decimal limited to 0..32767, so the conversion cannot
            // overflow.
            get { return Convert.ToInt32(_sePeriods.EditValue); }
            set { _sePeriods.EditValue = value; }
        }

        public int SolveOrder
        {
            // Defaults to 10 and shares the 0..32767 range.
            get { return Convert.ToInt32(_seSolveOrder.EditValue); }
            set { _seSolveOrder.EditValue = value; }
        }

        /// <summary>
        /// Иерархия
        /// </summary>
        public string TimeHierarchy
        {
            get { return _oeTimeHierarchy.SelectedItem.ID; }
            set
            {
                // Searches the hierarchies of every dimension and stops at the first ID match. The
                // selection fires the level reload, which picks a default level.
                foreach (OlapDimensionObjectBase oiClientDimension in _dimensions.Values)
                {
                    foreach (OlapHierarchyObjectBase oiClientHierarchy in oiClientDimension.Children.Values)
                    {
                        if (oiClientHierarchy.ID == value)
                        {
                            _oeTimeHierarchy.SelectedItem = oiClientHierarchy;
                            return;
                        }
                    }
                }
            }                                                   
        }
        /// <summary>
        /// Устанавливается в true для режима только для просмотра.
        /// </summary>
        public bool ViewOnly
        {
            get { return _viewOnly; }
            set
            {
                // Makes every editor read-only. Save then closes without validation.
                _viewOnly = value;

                _txtMemberName.Properties.ReadOnly = _viewOnly;
                _oeTimeHierarchy.Properties.ReadOnly = _viewOnly;
                _oeBaseMeasure.Properties.ReadOnly = _viewOnly;
                _cbFormatString.Properties.ReadOnly = _viewOnly;
                _seSolveOrder.Properties.ReadOnly = _viewOnly;
                _rgParallelPeriodType.Properties.ReadOnly = _viewOnly;
                _sePeriods.Properties.ReadOnly = _viewOnly;
                _oeLevel.Properties.ReadOnly = _viewOnly;
            }
        }
        #endregion properties
        #region methods -------------------------------------------------------------
        /// <summary>
        /// Returns true when another measure already uses the ID derived from MemberName, which
        /// makes Save keep the form open.
        /// </summary>
        private bool CheckExistsMeasureWhenNavigation()
        {
            string id = OlapFrameworkDefs.CALCULATION_ID_GET(MemberName);
            if (_diagramID != id)
                return CalculatedMemberUtils.MeasureExists(this, _allMeasures, _uniqueID, id, _measureType);

            return false;
        }

        protected override void Dispose(bool aDisposing)
        {
            // Frees the designer components container before the base form cleanup.
            if (aDisposing && components != null)
                components.Dispose();

            base.Dispose(aDisposing);
        }
        #endregion methods
        #region Windows Form Designer generated code
        AdvancedLabel _lblLineBottom, _lblMemberName, _lblBaseMeasure, _lblTimeHierarchy, _lblNotExistsTimeHierarchy;
        AdvancedTextEdit _txtMemberName;
        OlapEdit _oeBaseMeasure, _oeTimeHierarchy;
        private ActionPanel _apMain;
        private IContainer components;
        private OlapComboBox _oeLevel;
        private AdvancedLabel _lblLevel;
        private SpinEdit _sePeriods;
        private AdvancedLabel _lblPeriods;
        private AdvancedComboBox _cbFormatString;
        private AdvancedLabel _lblFormatString;
        private AdvancedLabel _lblSolveOrder;
        private SpinEdit _seSolveOrder;
        private AdvancedGroupControl _gcParallelPeriodType;
        private AdvancedRadioGroup _rgParallelPeriodType;

        /// <summary>
        /// The hierarchy handler fetches the hierarchy's levels and preselects the first one whose
        /// ID does not end with "[(All)]", or disables the level box when no hierarchy is selected.
        /// The type handler sets the suffix key and format, with "0.00%" for growth percent, then
        /// reruns the base measure handler to refresh the proposed name.
        /// </summary>
        private void InitializeComponent()
        {
            _apMain = new ActionPanel();
            _lblLineBottom = new AdvancedLabel();

            _lblMemberName = new AdvancedLabel();
            _txtMemberName = new AdvancedTextEdit();
            _lblBaseMeasure = new AdvancedLabel();
            _oeBaseMeasure = new OlapEdit();
            _lblTimeHierarchy = new AdvancedLabel();
            _lblNotExistsTimeHierarchy = new AdvancedLabel();
            _oeTimeHierarchy = new OlapEdit();
            _lblLevel = new AdvancedLabel();
            _oeLevel = new OlapComboBox();
            _lblPeriods = new AdvancedLabel();
            _sePeriods = new SpinEdit();
            _lblFormatString = new AdvancedLabel();
            _cbFormatString = new AdvancedComboBox();
            _lblSolveOrder = new AdvancedLabel();
            _seSolveOrder = new SpinEdit();
            _gcParallelPeriodType = new AdvancedGroupControl();
            _rgParallelPeriodType = new AdvancedRadioGroup();
            ((ISupportInitialize)(_apMain)).BeginInit();
            ((ISupportInitialize)(_txtMemberName.Properties)).BeginInit();
            ((ISupportInitialize)(_oeBaseMeasure.Properties)).BeginInit();
            ((ISupportInitialize)(_oeTimeHierarchy.Properties)).BeginInit();
            ((ISupportInitialize)(_oeLevel.Properties)).BeginInit();
            ((ISupportInitialize)(_sePeriods.Properties)).BeginInit();
            ((ISupportInitialize)(_cbFormatString.Properties)).BeginInit();
            ((ISupportInitialize)(_seSolveOrder.Properties)).BeginInit();
            ((ISupportInitialize)(_gcParallelPeriodType)).BeginInit();
            ((ISupportInitialize)(_rgParallelPeriodType.Properties)).BeginInit();
            SuspendLayout();
            // 
            // _apMain
            // 
            _apMain.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _apMain.Controls.Add(_lblLineBottom);
            _apMain.Dock = DockStyle.Bottom;
            _apMain.Location = new Point(0, 324);
            _apMain.Name = "_apMain";
            _apMain.Size = new Size(376, 22);
            _apMain.TabIndex = 15;
            _apMain.EventButtonClick += OnActionPanelButtonClick;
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
            _txtMemberName.KeyPress += _txtMemberName_KeyPress;
            _txtMemberName.TextChanged += _txtMemberName_TextChanged;
            // 
            // _lblBaseMeasure
            // 
            _lblBaseMeasure.Anchor = (AnchorStyles.Top | AnchorStyles.Left);
            _lblBaseMeasure.AutoSize = false;
            _lblBaseMeasure.Location = new Point(9, 37);
            _lblBaseMeasure.Name = "_lblBaseMeasure";
            _lblBaseMeasure.ResourceID = "Common_CalculatedMeasure_lblBaseMeasure";
            _lblBaseMeasure.Size = new Size(105, 13);
            _lblBaseMeasure.TabIndex = 2;
            // 
            // _oeBaseMeasure
            // 
            _oeBaseMeasure.Location = new Point(127, 35);
            _oeBaseMeasure.Name = "_oeBaseMeasure";
            _oeBaseMeasure.Properties.Buttons.AddRange(new[] { new EditorButton(ButtonPredefines.Combo) });
            _oeBaseMeasure.Properties.ReadOnly = false;
            _oeBaseMeasure.Size = new Size(240, 20);
            _oeBaseMeasure.TabIndex = 3;
            _oeBaseMeasure.EditValueChanged += _oeBaseMeasure_EditValueChanged;
            // 
            // _lblTimeHierarchy
            // 
            _lblTimeHierarchy.Anchor = (AnchorStyles.Top | AnchorStyles.Left);
            _lblTimeHierarchy.AutoSize = false;
            _lblTimeHierarchy.Location = new Point(9, 63);
            _lblTimeHierarchy.Name = "_lblTimeHierarchy";
            _lblTimeHierarchy.ResourceID = "CalculatedMeasureParallelPeriodForm_lblTimeHierarchy";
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
            _lblNotExistsTimeHierarchy.ResourceID = "CalculatedMeasureParallelPeriodForm_lblNotExistsTimeHierarchy";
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
                var lThisItem = _oeTimeHierarchy.SelectedItem as OlapHierarchyObjectBase;
                if (lThisItem != null)
                {
                    MemberEditLevelCollection lLevels = new MemberEditLevelCollection(lThisItem.ConnectionInfo,
                            lThisItem.Database, lThisItem.Cube, lThisItem.Dimension,
                            lThisItem.ID);
                    lLevels.Fetch();
                    _oeLevel.DataInit(lLevels);
                    foreach (OlapLevelObjectBase s in lLevels.Values)
                    {
                        if (!s.ID.EndsWith("[(All)]"))
                        {
                            _oeLevel.SelectedItem = s;
                            break;
                        }
                    }
                    _oeLevel.Enabled = true;
                }
                else
                {
                    _oeLevel.Enabled = false;
                }
            };            
            // 
            // _lblLevel
            // 
            _lblLevel.Anchor = (AnchorStyles.Top | AnchorStyles.Left);
            _lblLevel.AutoSize = false;
            _lblLevel.Location = new Point(9, 89);
            _lblLevel.Name = "_lblLevel";
            _lblLevel.ResourceID = "CalculatedMeasureParallelPeriodForm_lblLevel_Text";
            _lblLevel.Size = new Size(105, 13);
            _lblLevel.TabIndex = 6;
            // 
            // _oeLevel
            // 
            _oeLevel.Location = new Point(127, 87);
            _oeLevel.Name = "_oeLevel";
            _oeLevel.ShowRoot = false;
            _oeLevel.Properties.Buttons.AddRange(new[] { new EditorButton(ButtonPredefines.Combo) });
            _oeLevel.Properties.ReadOnly = false;
            _oeLevel.Size = new Size(240, 20);
            _oeLevel.TabIndex = 7;            
            // 
            // _lblPeriods
            // 
            _lblPeriods.Anchor = (AnchorStyles.Top | AnchorStyles.Left);
            _lblPeriods.AutoSize = false;
            _lblPeriods.Location = new Point(9, 115);
            _lblPeriods.Name = "_lblPeriods";
            _lblPeriods.ResourceID = "CalculatedMeasureTimeSeriesForm_lblPeriods_Text";
            _lblPeriods.Size = new Size(105, 13);
            _lblPeriods.TabIndex = 8;
            // 
            // _sePeriods
            // 
            _sePeriods.AutoSize = false;
            _sePeriods.EditValue = new decimal(new[] { 1, 0, 0, 0 });
            _sePeriods.Location = new Point(127, 113);
            _sePeriods.Name = "_sePeriods";
            _sePeriods.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            _sePeriods.Properties.Buttons.AddRange(new[] { new EditorButton() });
            _sePeriods.Size = new Size(240, 20);
            _sePeriods.Properties.Mask.EditMask = "D";
            _sePeriods.Properties.MaxValue = new decimal(new[] { 32767, 0, 0, 0 });
            _sePeriods.Properties.MinValue = new decimal(new[] { 0, 0, 0, 0 });
            _sePeriods.TabIndex = 9;
            // 
            // _lblFormatString
            // 
            _lblFormatString.Anchor = (AnchorStyles.Top | AnchorStyles.Left);
            _lblFormatString.AutoSize = false;
            _lblFormatString.Location = new Point(9, 141);
            _lblFormatString.Name = "_lblFormatString";
            _lblFormatString.ResourceID = "Common_Caption_FormatString";
            _lblFormatString.Size = new Size(105, 13);
            _lblFormatString.TabIndex = 10;
            // 
            // _cbFormatString
            // 
            _cbFormatString.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            _cbFormatString.AutoSize = false;
            _cbFormatString.EditValue = "";
            _cbFormatString.Location = new Point(127, 139);
            _cbFormatString.Name = "_cbFormatString";
            _cbFormatString.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            _cbFormatString.Properties.Buttons.AddRange(new[] { new EditorButton(ButtonPredefines.Combo) });
            _cbFormatString.Properties.DataMember = null;
            _cbFormatString.Properties.DataSource = null;
            _cbFormatString.Properties.DropDownRows = 9;
            _cbFormatString.Properties.ReadOnly = false;
            _cbFormatString.Size = new Size(120, 20);
            _cbFormatString.TabIndex = 11;
            // 
            // _lblSolveOrder
            // 
            _lblSolveOrder.Anchor = (AnchorStyles.Top | AnchorStyles.Left);
            _lblSolveOrder.AutoSize = false;
            _lblSolveOrder.Location = new Point(9, 167);
            _lblSolveOrder.Name = "_lblSolveOrder";
            _lblSolveOrder.ResourceID = "Common_Caption_SolveOrder";
            _lblSolveOrder.Size = new Size(105, 13);
            _lblSolveOrder.TabIndex = 12;
            // 
            // _seSolveOrder
            // 
            _seSolveOrder.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            _seSolveOrder.AutoSize = false;
            _seSolveOrder.EditValue = new decimal(new[] { 10, 0, 0, 0 });
            _seSolveOrder.Location = new Point(127, 165);
            _seSolveOrder.Name = "_seSolveOrder";
            _seSolveOrder.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            _seSolveOrder.Properties.Buttons.AddRange(new[] { new EditorButton() });
            _seSolveOrder.Size = new Size(120, 20);
            _seSolveOrder.Properties.Mask.EditMask = "D";
            _seSolveOrder.Properties.MaxValue = new decimal(new[] { 32767, 0, 0, 0 });
            _seSolveOrder.Properties.MinValue = new decimal(new[] { 0, 0, 0, 0 });
            _seSolveOrder.TabIndex = 13;
            // 
            // _gcParallelPeriodType
            // 
            _gcParallelPeriodType.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            _gcParallelPeriodType.Controls.Add(_rgParallelPeriodType);
            _gcParallelPeriodType.Location = new Point(9, 191);
            _gcParallelPeriodType.Name = "_gcParallelPeriodType";
            _gcParallelPeriodType.ResourceID = "CalculatedMeasureParallelPeriodForm_gcParallelPeriodType_Text";
            _gcParallelPeriodType.Size = new Size(358, 96);
            _gcParallelPeriodType.TabIndex = 14;
            // 
            // _rgParallelPeriodType
            // 
            _rgParallelPeriodType.BackColor = BackColor;
            _rgParallelPeriodType.BorderStyle = BorderStyles.NoBorder;
            _rgParallelPeriodType.Dock = DockStyle.Fill;
            _rgParallelPeriodType.Location = new Point(0, 0);
            _rgParallelPeriodType.Name = "_rgParallelPeriodType";            
            _rgParallelPeriodType.TabIndex = 0;
            _rgParallelPeriodType.EditValueChanged += (sender, e) =>
            {
                switch (ParallelPeriodType)
                {
                    case ParallelPeriodType.pptValue:
                        _cMeasureName = "CalculatedMeasureParallelPeriodForm_MeasureName";
                        FormatString = "#,0.00";
                        break;
                    case ParallelPeriodType.pptGrowth:
                        _cMeasureName = "CalculatedMeasureParallelPeriodForm_MeasureNameGrowth";
                        FormatString = "#,0.00";
                        break;
                    case ParallelPeriodType.pptGrowthPercent:
                        _cMeasureName = "CalculatedMeasureParallelPeriodForm_MeasureNameGrowthPercent";
                        FormatString = "0.00%";
                        break;
                }

                _oeBaseMeasure_EditValueChanged(sender, e);
            };
            // 
            // CalculatedMeasureParallelPeriodForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font; 
            ClientSize = new Size(376, 339);
            Controls.Add(_lblMemberName);
            Controls.Add(_txtMemberName);
            Controls.Add(_lblBaseMeasure);
            Controls.Add(_oeBaseMeasure);
            Controls.Add(_lblTimeHierarchy);
            Controls.Add(_lblNotExistsTimeHierarchy);
            Controls.Add(_oeTimeHierarchy);
            Controls.Add(_lblLevel);
            Controls.Add(_oeLevel);
            Controls.Add(_lblPeriods);
            Controls.Add(_sePeriods);
            Controls.Add(_lblFormatString);
            Controls.Add(_cbFormatString);
            Controls.Add(_lblSolveOrder);
            Controls.Add(_seSolveOrder);
            Controls.Add(_gcParallelPeriodType);
            Controls.Add(_apMain);            
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "CalculatedMeasureParallelPeriodForm";
            ResourceID = "CalculatedMeasureParallelPeriodForm_FormCaption_Text";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ((ISupportInitialize)(_apMain)).EndInit();
            ((ISupportInitialize)(_txtMemberName.Properties)).EndInit();
            ((ISupportInitialize)(_oeBaseMeasure.Properties)).EndInit();
            ((ISupportInitialize)(_oeTimeHierarchy.Properties)).EndInit();
            ((ISupportInitialize)(_oeLevel.Properties)).EndInit();
            ((ISupportInitialize)(_sePeriods.Properties)).EndInit();
            ((ISupportInitialize)(_cbFormatString.Properties)).EndInit();
            ((ISupportInitialize)(_seSolveOrder.Properties)).EndInit();
            ((ISupportInitialize)(_gcParallelPeriodType)).EndInit();
            ((ISupportInitialize)(_rgParallelPeriodType.Properties)).EndInit();
            ResumeLayout(false);
        }
        #endregion
    }
}
