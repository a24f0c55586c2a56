/*
 * A dialog for defining or editing a running-total calculated measure. The user picks a base
 * measure, a format string, a solve order, a running-total scope and a total-or-average operation,
 * and the caller reads these choices back through the public properties after the form closes. For
 * new members, changing the base measure or the operation rebuilds a suggested name until the user
 * edits the name by hand. Save checks the mandatory fields and name uniqueness, unless the form is
 * view-only. Back and Cancel both close with DialogResult.Cancel and differ only in the Back
 * property.
 */
namespace LorsaZo.Windows.Forms.CalculatedMembers
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Windows.Forms;
	using OlapFramework.Business.CalculatedMembers;
	using OlapFramework.Olap.Metadata;
	using FormsFramework;
	using FormsFramework.Common.EventArguments;
	using FormsFramework.Windows.Forms;
	using FormsFramework.Windows.Forms.DMC;
	using FormsFramework.Windows.Forms.Editors;
	using DevExpress.XtraEditors.Controls;
	using OlapFrameworkDefs = OlapFramework.OlapFrameworkDefs;
	using OlapFormsFramework.Windows.Forms;

	public class CalculatedMeasureRunnigTotalForm : AdvancedForm
	{
		#region Fields

		/// <summary>
		/// Searched by CheckName for ID clashes, while _measures supplies the base measure list and
		/// the lookups done by the BaseMeasure setter.
		/// </summary>
		private readonly OlapMeasureCollectionBase _allMeasures;
		/// <summary>
		/// Set to true only by the Back button, so the caller can tell Back from Cancel even though
		/// both return DialogResult.Cancel.
		/// </summary>
		private bool _back = false;

		private readonly string _id;
		private readonly bool _isNew;
		private readonly OlapMeasureCollectionBase _measures;
		private readonly OlapMeasureType _measureType;
		/// <summary>
		/// Once true, updateMemberName stops replacing the name; it becomes true from any key press
		/// or from a text change not made by updateMemberName.
		/// </summary>
		private bool _nameModified = false;
		/// <summary>
		/// Raised while updateMemberName writes the name, so the TextChanged handler does not treat
		/// that write as a user edit.
		/// </summary>
		private bool _nameChanging = false;
		/// <summary>
		/// Holds a resource key, not display text; updateMemberName resolves it through StringGet
		/// each time it builds the name.
		/// </summary>
		private string _rootMemberName;
		private readonly string _uniqueID;
		private bool _viewOnly = false;

		private System.ComponentModel.IContainer components = null;

		private ActionPanel _apMain;
		private AdvancedLabel _lblLineBottom;
		private AdvancedLabel _lblMemberName;
		private AdvancedTextEdit _txtMemberName;
		private AdvancedLabel _lblBaseMeasure;
		private OlapEdit _oeBaseMeasure;
		private AdvancedLabel _lblFormatString;
		private AdvancedComboBox _cbFormatString;
		private AdvancedLabel _lblSolveOrder;
		private DevExpress.XtraEditors.SpinEdit _seSolveOrder;
		private FormsFramework.Windows.Forms.AdvancedGroupControl _gcRunnigTotalType;
		private FormsFramework.Windows.Forms.AdvancedRadioGroup _rgRunnigTotalType;
		private FormsFramework.Windows.Forms.AdvancedGroupControl _gcOperationType;
		private FormsFramework.Windows.Forms.AdvancedRadioGroup _rgOperationType;

		#endregion
		#region Constructors

		public CalculatedMeasureRunnigTotalForm(OlapMeasureCollectionBase aMeasures, OlapMeasureCollectionBase aAllMeasures, string aUniqueID, string aID, OlapMeasureType aMeasureType, bool aIsNew)
		{
			_measures = aMeasures;
			_allMeasures = aAllMeasures;
			_uniqueID = aUniqueID;
			_id = aID;
			_measureType = aMeasureType;
			_isNew = aIsNew;

			InitializeComponent();

			this._rgRunnigTotalType.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
				new DevExpress.XtraEditors.Controls.RadioGroupItem(RunningTotalType.rttAll, StringGet("CalculatedMeasureRunnigTotalForm_rbAll_Text")),
				new DevExpress.XtraEditors.Controls.RadioGroupItem(RunningTotalType.rttLastHierarchy, StringGet("CalculatedMeasureRunnigTotalForm_rbLastHierarchy_Text"))});
			this._rgOperationType.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
				new DevExpress.XtraEditors.Controls.RadioGroupItem(OperationType.otTotal, StringGet("Common_CalculatedMeasure_rbTotal_Text")),
				new DevExpress.XtraEditors.Controls.RadioGroupItem(OperationType.otAverage, StringGet("Common_CalculatedMeasure_rbAverage_Text"))});


			// This initial key matches the otTotal default set below and must stay in step with
			// the keys chosen in eventProcOperationTypeChanged.
			_rootMemberName = "CalculatedMeasureRunnigTotalForm_MeasureName_Total";

			MandatoryControlsPrepare(new Control[] { _txtMemberName, _oeBaseMeasure } );

			_apMain.ConfigurationFile = "Windows.Forms.CalculatedMembers.Config."
				+ (aIsNew ? "CalculatedMemberButtonsNew.xml" : "CalculatedMemberButtonsEdit.xml");

			_apMain.ResourceAssembly = ResourceAssembly;
			_apMain.DataBind();
			_apMain.Actions.Enable("Next", false);

			_cbFormatString.Properties.DataSource = OlapFramework.Common.CalculatedMemberFormats.FormatsGet();
			_cbFormatString.Properties.DataBind();

			// Assigned directly, so this default skips the FormatString setter's "Standard"
			// fallback.
			_cbFormatString.EditValue = "#,0.00";

            // Radio defaults are set after the measure list is loaded; at this point no base
            // measure is selected, so updateMemberName leaves the name empty.
            _oeBaseMeasure.DataInit(aMeasures, OlapEditMode.oemMeasures);
			_rgRunnigTotalType.EditValue = RunningTotalType.rttAll;
			_rgOperationType.EditValue = OperationType.otTotal;

            AcceptButton = _apMain.AcceptButton;
            CancelButton = _apMain.CancelButton;

		}
		#endregion
		#region Methods

		private object eventProcApMainButtonClick(EventArgsCustomButtonClick e)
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

                // The else belongs to the inner if: when editable, a failed mandatory check
                // returns first, then a duplicate name returns; a view-only form skips both checks
                // and closes with OK.
                if (!_viewOnly)
				    if (!MandatoryControlsCheck()) return default(object);
                    else if (CheckName()) return default(object);

                DialogResult = DialogResult.OK;
                Close();
			}
            else if (e.CommandKey.Equals(FixedCommand.Cancel))
			{
				_back = false;
				DialogResult = DialogResult.Cancel;
				Close();
			}
            
            return default(object);
		}

		private void eventProcBaseMeasureChanged(object sender, EventArgs e)
		{
			this.updateMemberName();
		}

		private void eventProcOperationTypeChanged(object sender, EventArgs e)
		{
			switch (OperationType)
			{
				case OperationType.otTotal:
					_rootMemberName = "CalculatedMeasureRunnigTotalForm_MeasureName_Total";
					break;
				case OperationType.otAverage:
					_rootMemberName = "CalculatedMeasureRunnigTotalForm_MeasureName_Average";
					break;
			}

			this.updateMemberName();
		}

		private void updateMemberName()
		{
			_nameChanging = true;
			// A name is suggested only for a new member whose name the user has not touched and
			// whose base measure is chosen, e.g. caption "Sales" gives "Sales " followed by the
			// resolved Total or Average text.
			if (_isNew)
				if (!_nameModified)
					if (_oeBaseMeasure.SelectedItem != null)
						MemberName = String.Format("{0} {1}", _oeBaseMeasure.SelectedItem.Caption, StringGet(_rootMemberName));
			_nameChanging = false;
		}

		private bool CheckName()
		{
			// Returns true when the ID derived from the name already belongs to another measure;
			// keeping the member's own ID, as when editing without a rename, is not reported as a
			// clash.
			string calculatedMemberId = OlapFramework.OlapFrameworkDefs.CALCULATION_ID_GET(this.MemberName);
            string myID = _id;
            return (myID != calculatedMemberId && CalculatedMemberUtils.MeasureExists(this, _allMeasures, _uniqueID, calculatedMemberId, _measureType));
		}

		private void eventProcRollupTypeChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Any key press counts as a manual edit, even one that leaves the text unchanged.
		/// </summary>
		private void eventProcTxtMemberName_KeyPress(object sender, KeyPressEventArgs e)
		{
			_nameModified = true;
		}

		private void eventProcTxtMemberName_TextChanged(object sender, System.EventArgs e)
		{
			if (_nameChanging)
				return;

			_nameModified = true;
		}
		#endregion
		#region Properties

		public bool Back
		{
			get
			{
				return _back;
			}
		}

		public string BaseMeasure
		{
			get
			{
                // Null when nothing is selected; Save is guarded against this case by the
                // mandatory check on _oeBaseMeasure.
                if (_oeBaseMeasure.SelectedItem == null)
                    return null;

                return _oeBaseMeasure.SelectedItem.ID;
            }
			set
			{
				// Linear search by ID; an unknown ID leaves the current selection unchanged.
				foreach (OlapMeasureObjectBase item in _measures.Values)
					if (item.ID == value)
					{
                        _oeBaseMeasure.SelectedItem = item;
						break;
					}
			}
		}

		public string FormatString
		{
			get
			{
				return _cbFormatString.EditValue.ToString();
			}
			set
			{
				// A format not found in the format list is replaced by "Standard".
				_cbFormatString.EditValue = _cbFormatString.Properties.DataSource.Contains(value) ? value : "Standard";
			}
		}

		public string MemberName
		{
			get
			{
				return _txtMemberName.Text;
			}
			set
			{
				_txtMemberName.Text = value;
			}
		}

		public string MDX
		{
			get
			{
				// Always null; this form builds no MDX text itself.
				return null;
			}
		}

		public OperationType OperationType
		{
			get
			{
				// The cast relies on the radio group holding an OperationType item; the
				// constructor guarantees this by setting a default.
				return (OperationType)_rgOperationType.EditValue;
			}
            set
            {
                _rgOperationType.EditValue = value;
            }
		}

		public RunningTotalType RunningTotalType
		{
			get
			{
				return (RunningTotalType)_rgRunnigTotalType.EditValue;
			}
			set
			{
				_rgRunnigTotalType.EditValue = value;
			}
		}

		public int SolveOrder
		{
			get
			{
				// The spin edit holds a decimal limited by the designer to 0 through 32767, so the
				// conversion cannot overflow.
				return Convert.ToInt32(_seSolveOrder.EditValue);
			}
			set
			{
				_seSolveOrder.EditValue = value;
			}
		}

		public bool ViewOnly
		{
			get
			{
				return _viewOnly;
			}
			set
			{
				// Only makes the editors read-only; the Save button still closes with OK, but no
				// validation runs.
				_viewOnly = value;
                _txtMemberName.Properties.ReadOnly = _viewOnly;
                _oeBaseMeasure.Properties.ReadOnly = _viewOnly;
                _cbFormatString.Properties.ReadOnly = _viewOnly;
                _seSolveOrder.Properties.ReadOnly = _viewOnly;
                _rgRunnigTotalType.Properties.ReadOnly = _viewOnly;
                _rgOperationType.Properties.ReadOnly = _viewOnly;
			}
		}

		#endregion
        #region Overrides

		#region Dispose

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
				if (components != null)
					components.Dispose();

			base.Dispose(disposing);
		}
		#endregion 

		#endregion

        #region Windows Forms Designer generated code

        private void InitializeComponent()
        {
            this._apMain = new FormsFramework.Windows.Forms.DMC.ActionPanel();
            this._lblLineBottom = new FormsFramework.Windows.Forms.AdvancedLabel();
            this._lblMemberName = new FormsFramework.Windows.Forms.AdvancedLabel();
            this._txtMemberName = new FormsFramework.Windows.Forms.Editors.AdvancedTextEdit();
            this._lblBaseMeasure = new FormsFramework.Windows.Forms.AdvancedLabel();
            this._oeBaseMeasure = new OlapFormsFramework.Windows.Forms.OlapEdit();
            this._lblFormatString = new FormsFramework.Windows.Forms.AdvancedLabel();
            this._cbFormatString = new FormsFramework.Windows.Forms.Editors.AdvancedComboBox();
            this._lblSolveOrder = new FormsFramework.Windows.Forms.AdvancedLabel();
            this._seSolveOrder = new DevExpress.XtraEditors.SpinEdit();
            this._gcRunnigTotalType = new FormsFramework.Windows.Forms.AdvancedGroupControl();
            this._rgRunnigTotalType = new FormsFramework.Windows.Forms.AdvancedRadioGroup();
            this._gcOperationType = new FormsFramework.Windows.Forms.AdvancedGroupControl();
            this._rgOperationType = new FormsFramework.Windows.Forms.AdvancedRadioGroup();
            ((System.ComponentModel.ISupportInitialize)(this._apMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._txtMemberName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._oeBaseMeasure.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbFormatString.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._seSolveOrder.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._gcRunnigTotalType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._rgRunnigTotalType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._gcOperationType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._rgOperationType.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // _apMain
            // 
            this._apMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._apMain.Controls.Add(this._lblLineBottom);
            this._apMain.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._apMain.Location = new System.Drawing.Point(0, 324);
            this._apMain.Name = "_apMain";
            this._apMain.Size = new System.Drawing.Size(376, 22);
            this._apMain.TabIndex = 10;
            this._apMain.EventButtonClick += new FormsFramework.EventHandlerCustomButtonClick(this.eventProcApMainButtonClick);
            // 
            // _lblLineBottom
            // 
            this._lblLineBottom.BackColor = System.Drawing.Color.Black;
            this._lblLineBottom.Dock = System.Windows.Forms.DockStyle.Top;
            this._lblLineBottom.Location = new System.Drawing.Point(0, 0);
            this._lblLineBottom.Name = "_lblLineBottom";
            this._lblLineBottom.Size = new System.Drawing.Size(376, 1);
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
            this._txtMemberName.Location = new System.Drawing.Point(127, 9);
            this._txtMemberName.Name = "_txtMemberName";
            this._txtMemberName.Size = new System.Drawing.Size(240, 20);
            this._txtMemberName.TabIndex = 1;
            this._txtMemberName.Text = "";
            this._txtMemberName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.eventProcTxtMemberName_KeyPress);
            this._txtMemberName.TextChanged += new System.EventHandler(this.eventProcTxtMemberName_TextChanged);
            // 
            // _lblBaseMeasure
            // 
            this._lblBaseMeasure.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
            this._lblBaseMeasure.AutoSize = false;
            this._lblBaseMeasure.Location = new System.Drawing.Point(9, 37);
            this._lblBaseMeasure.Name = "_lblBaseMeasure";
            this._lblBaseMeasure.ResourceID = "Common_CalculatedMeasure_lblBaseMeasure";
            this._lblBaseMeasure.Size = new System.Drawing.Size(105, 13);
            this._lblBaseMeasure.TabIndex = 2;
            // 
            // _oeBaseMeasure
            // 
            this._oeBaseMeasure.Location = new System.Drawing.Point(127, 35);
            this._oeBaseMeasure.Name = "_oeBaseMeasure";
            this._oeBaseMeasure.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._oeBaseMeasure.Properties.ReadOnly = false;
            this._oeBaseMeasure.Size = new System.Drawing.Size(240, 20);
            this._oeBaseMeasure.TabIndex = 3;
            this._oeBaseMeasure.EditValueChanged += new System.EventHandler(this.eventProcBaseMeasureChanged);
            // 
            // _lblFormatString
            // 
            this._lblFormatString.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
            this._lblFormatString.AutoSize = false;
            this._lblFormatString.Location = new System.Drawing.Point(9, 63);
            this._lblFormatString.Name = "_lblFormatString";
            this._lblFormatString.ResourceID = "Common_Caption_FormatString";
            this._lblFormatString.Size = new System.Drawing.Size(105, 13);
            this._lblFormatString.TabIndex = 4;
            // 
            // _cbFormatString
            // 
            this._cbFormatString.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this._cbFormatString.AutoSize = false;
            this._cbFormatString.EditValue = "";
            this._cbFormatString.Location = new System.Drawing.Point(127, 61);
            this._cbFormatString.Name = "_cbFormatString";
            this._cbFormatString.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this._cbFormatString.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._cbFormatString.Properties.DataMember = null;
            this._cbFormatString.Properties.DataSource = null;
            this._cbFormatString.Properties.DropDownRows = 9;
            this._cbFormatString.Properties.ReadOnly = false;
            this._cbFormatString.Size = new System.Drawing.Size(120, 20);
            this._cbFormatString.TabIndex = 5;
            // 
            // _lblSolveOrder
            // 
            this._lblSolveOrder.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
            this._lblSolveOrder.AutoSize = false;
            this._lblSolveOrder.Location = new System.Drawing.Point(9, 89);
            this._lblSolveOrder.Name = "_lblSolveOrder";
            this._lblSolveOrder.ResourceID = "Common_Caption_SolveOrder";
            this._lblSolveOrder.Size = new System.Drawing.Size(105, 13);
            this._lblSolveOrder.TabIndex = 6;
            // 
            // _seSolveOrder
            // 
            this._seSolveOrder.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this._seSolveOrder.AutoSize = false;
            this._seSolveOrder.EditValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this._seSolveOrder.Location = new System.Drawing.Point(127, 87);
            this._seSolveOrder.Name = "_seSolveOrder";
            this._seSolveOrder.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this._seSolveOrder.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this._seSolveOrder.Size = new System.Drawing.Size(120, 20);
            this._seSolveOrder.Properties.Mask.EditMask = "D";
            this._seSolveOrder.Properties.MaxValue = new decimal(new int[] {
            32767,
            0,
            0,
            0});
            this._seSolveOrder.Properties.MinValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this._seSolveOrder.TabIndex = 7;
            // 
            // _rgRunnigTotalType
            // 
            this._rgRunnigTotalType.BackColor = this.BackColor;
            this._rgRunnigTotalType.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._rgRunnigTotalType.Dock = System.Windows.Forms.DockStyle.Fill;
            this._rgRunnigTotalType.Location = new System.Drawing.Point(0, 0);
            this._rgRunnigTotalType.Name = "_rgRunnigTotalType";
            this._rgRunnigTotalType.TabIndex = 0;
            this._rgRunnigTotalType.EditValueChanged += new System.EventHandler(this.eventProcRollupTypeChanged);
            // 
            // _gcRunnigTotalType
            // 
            this._gcRunnigTotalType.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._gcRunnigTotalType.Controls.Add(this._rgRunnigTotalType);
            this._gcRunnigTotalType.Location = new System.Drawing.Point(9, 113);
            this._gcRunnigTotalType.Name = "_gcRunnigTotalType";
            this._gcRunnigTotalType.ResourceID = "CalculatedMeasureRunnigTotalForm_gcRunnigTotalType_Text";
            this._gcRunnigTotalType.Size = new System.Drawing.Size(176, 76);
            this._gcRunnigTotalType.TabIndex = 8;
            // 
            // _rgOperationType
            // 
            this._rgOperationType.BackColor = this.BackColor;
            this._rgOperationType.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._rgOperationType.Dock = System.Windows.Forms.DockStyle.Fill;
            this._rgOperationType.Location = new System.Drawing.Point(0, 0);
            this._rgOperationType.Name = "_rgOperationType";
            this._rgOperationType.TabIndex = 0;
            this._rgOperationType.EditValueChanged += new System.EventHandler(this.eventProcOperationTypeChanged);
            // 
            // _gcOperationType
            // 
            this._gcOperationType.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._gcOperationType.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this._gcOperationType.Controls.Add(this._rgOperationType);
            this._gcOperationType.Location = new System.Drawing.Point(191, 113);
            this._gcOperationType.Name = "_gcOperationType";
            this._gcOperationType.ResourceID = "CalculatedMeasureRunnigTotalForm_gcOperationType_Text";
            this._gcOperationType.Size = new System.Drawing.Size(176, 76);
            this._gcOperationType.TabIndex = 9;
            // 
            // CalculatedMeasureRunnigTotalForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(376, 241);
            this.Controls.Add(this._lblMemberName);
            this.Controls.Add(this._txtMemberName);
            this.Controls.Add(this._lblBaseMeasure);
            this.Controls.Add(this._oeBaseMeasure);
            this.Controls.Add(this._lblFormatString);
            this.Controls.Add(this._cbFormatString);
            this.Controls.Add(this._lblSolveOrder);
            this.Controls.Add(this._seSolveOrder);
            this.Controls.Add(this._gcRunnigTotalType);
            this.Controls.Add(this._gcOperationType);
            this.Controls.Add(this._apMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CalculatedMeasureRunnigTotalForm";
            this.ResourceID = "CalculatedMeasureRunnigTotalForm_FormCaption_Text";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)(this._apMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._txtMemberName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._oeBaseMeasure.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbFormatString.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._seSolveOrder.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._gcRunnigTotalType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._rgRunnigTotalType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._gcOperationType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._rgOperationType.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
