/*
 * Edits one visual axis filter. The constructor fills the controls from an optional XML
 * configuration: the show/hide choice, the filter function, two numeric parameters, the target
 * measure, and the hierarchy selection held by the rows/columns user control. The Save button
 * checks the input before the dialog closes with OK. ConfigurationGet turns the current control
 * state back into a "Filter" node under the parent node. InitializeComponent must run first, and
 * the measure list must be bound to _oeMeasure before oeMeasure_Set picks an item from it. In
 * quick mode, the name panel, hierarchy selector and MDX page are hidden and the form shrinks.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

using System.Xml;

using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTab;

using FrameworkBase.Collections;
using FrameworkBase.Utils;

using FormsFramework;
using FormsFramework.Common.EventArguments;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.DMC;
using FormsFramework.Windows.Forms.Editors;

using OlapFramework;
using OlapFramework.Data;
using OlapFramework.Olap;
using OlapFramework.Olap.Metadata;
using OlapFramework.Olap.MDX.Configuration;

using OlapFormsFramework.Windows.Forms;

using LorsaZo.Olap.Designer;

namespace LorsaZo.Windows.Forms.SortFilter
{
	public class FilterForm : AdvancedForm
	{
		#region Constructors

		/// <summary>
		/// Opens the full dialog, because quick mode is passed as false.
		/// </summary>
		public FilterForm(XmlNode aParentNode, XmlNode aXmlConfiguration, OlapDimensionCollectionBase aDimensions, OlapMeasureCollectionBase aMeasures
			, ICollection aRowsControls, ICollection aColumnControls, NameValueCollectionEx aHierarchies, OlapMemberCollectionBase aCalculatedMembers, DesignerPropertyCollection aProperties, bool aIsColumns)
			: this(aParentNode, aXmlConfiguration, aDimensions, aMeasures, aRowsControls, aColumnControls, aHierarchies, aCalculatedMembers, aProperties, aIsColumns, false)
		{
		}

		#endregion

		#region PRIVATE

		#region Fields

		/// <summary>
		/// Holds the given measures plus one entry with an empty ID. _oeMeasure lists these entries
		/// and oeMeasure_Set searches them.
		/// </summary>
		private readonly DesignerMeasureCollection _Measures;

		/// <summary>
		/// The node under which ConfigurationGet creates its "Filter" child.
		/// </summary>
		private readonly XmlNode _ParentNode;

		private AdvancedTabControl _tcMain;
		private XtraTabPage _tpVisual;
		private AdvancedPanel _pnlTop;
		private AdvancedLabel _lblName;
		private AdvancedTextEdit _txtName;
		private CheckEdit _chActive;
		private RadioGroup _rgShowHide;
		private ActionPanel _pnlButtons;
		private AdvancedPanel _pnlFilter;
		private RowsColumnsOtherUC _rco;
		private AdvancedLabel _lblFunction;
		private AdvancedLabel _lblX;
		private AdvancedLabel _lblY;
		private AdvancedComboBox _cbFunction;
		private AdvancedLabel _lblMeasure;
		private OlapEdit _oeMeasure;
		private SpinEdit _seY;
		private SpinEdit _seX;
		private XtraTabPage _tpMDX;
		
		#endregion

		#region Constructors

		public FilterForm(XmlNode aParentNode, XmlNode aXmlConfiguration, OlapDimensionCollectionBase aDimensions, OlapMeasureCollectionBase aMeasures
			, ICollection aRowsControls, ICollection aColumnControls, NameValueCollectionEx aHierarchies, OlapMemberCollectionBase aCalculatedMembers, DesignerPropertyCollection aProperties, bool aIsColumns, bool aQuickMode)
		{
			InitializeComponent();

			Text = aQuickMode ? StringGet("QuickFilterForm_FormCaption_Text") : StringGet("FilterForm_FormCaption_Text_FilterOf", StringGet(aIsColumns ? "Common_CaptionCap_Columns" : "Common_CaptionCap_Rows"));

			_ParentNode = aParentNode;

			MandatoryControlsPrepare(_txtName);

			_pnlButtons.DataBind();

			AcceptButton = _pnlButtons.AcceptButton;
			CancelButton = _pnlButtons.CancelButton;

			// Passes the "Hierarchies" child of the configuration to the selector, or null when no
			// configuration is given.
			_rco.Initialize(aParentNode, (aXmlConfiguration == null ? null : XmlUtils.ChildNodeFind(aXmlConfiguration, "Hierarchies")), aDimensions, aMeasures, aRowsControls, aColumnControls, aHierarchies, aCalculatedMembers, aProperties, aIsColumns, true);

			if (aXmlConfiguration != null)
			{
				// A missing Method attribute counts as show (index 0). Any method other than
				// afmShow selects index 1, which is hide.
				_rgShowHide.SelectedIndex = (int)XmlUtils.AttributeEnumGet(aXmlConfiguration, "Method", typeof(AxisFilterMethodEnum), AxisFilterMethodEnum.afmShow) == (int)AxisFilterMethodEnum.afmShow ? 0 : 1;
			}

			_Measures = new DesignerMeasureCollection(null, null, null);
			_Measures.IsFetched = true;
			///vytvoreni studene kopie a doplneni prazdneho prvku - 
			///jinak napr. pri vyberu zadne miry by se nepouzil prazdny string jako jeji ID, 
			///ale puvodne nalezene ID targetu
			foreach (DictionaryEntry entry in aMeasures)
			{
				_Measures.Add((string)entry.Key, entry.Value);
			}

			// When this entry is selected, oeMeasure_Get returns "". ConfigurationGet then leaves
			// out the Measure attribute instead of writing the target's measure ID.
			OlapMeasureObjectBase FirstEmptyMeasure = new DesignerMeasureObject("", ResourceUtils.StringGet("Common_Caption_FirstMeasure", ResourceAssembly));
			FirstEmptyMeasure.MeasureType = OlapMeasureType.mtMeasure;
			_Measures.Add("", FirstEmptyMeasure);

			_oeMeasure.DataInit(_Measures, OlapEditMode.oemMeasures);

			CollectionBaseEx functions = new CollectionBaseEx(0);

			// Each function value becomes a combo item with localized text, so the combo's
			// EditValue holds the enum value that later casts expect.
			foreach (AxisFilterFunctionEnum gd in Enum.GetValues(typeof(AxisFilterFunctionEnum)))
			{
				functions.Add(gd, ResourceUtils.StringGet(gd));
			}

			_cbFunction.Properties.DataSource = functions;
			_cbFunction.Properties.DataBind();

			string measure_id = null;
			if (aXmlConfiguration != null)
			{
				// An explicit Measure attribute wins. Otherwise the measure is taken from the
				// measures hierarchy selection in the same configuration.
				measure_id = XmlUtils.AttributeStringGet(aXmlConfiguration, "Measure");
				if (measure_id == null)
				{
					measure_id = measure_id_get(aXmlConfiguration);
				}
				// Missing attributes fall back to affTopCount and to 0 for both parameters.
				// Setting the function raises EditValueChanged, which shows the Y spin and its
				// label only for affFilterBetween.
				_cbFunction.EditValue = XmlUtils.AttributeEnumGet(aXmlConfiguration, "Function", typeof(AxisFilterFunctionEnum), AxisFilterFunctionEnum.affTopCount);
				_seX.Value = XmlUtils.AttributeDecimalGet(aXmlConfiguration, "Parameter1", 0);
				_seY.Value = XmlUtils.AttributeDecimalGet(aXmlConfiguration, "Parameter2", 0);
			}
			else
			{
				_cbFunction.EditValue = AxisFilterFunctionEnum.affTopCount;
			}

			// jestli je pocatecni miru, ktera je specifikovana v targetu, lepe vybrat, pouzijeme ji, jinak je vybrana prazdna miru
			object measure = null;
			// If still no measure ID is known, the "[Measures]" entry of the given hierarchies
			// supplies one. That entry must be an OlapDataTree.
			if (string.IsNullOrEmpty(measure_id) && aHierarchies != null && aHierarchies.Find("[Measures]", out measure))
			{
				measure_id = ((OlapDataTree)measure).Name;
			}

			if (!string.IsNullOrEmpty(measure_id))
			{
				// When the ID is not among the listed measures, oeMeasure_Set leaves the selection
				// unchanged.
				oeMeasure_Set(measure_id);
			}
			else
			{
				_oeMeasure.SelectedItem = FirstEmptyMeasure;
			}

			if (aQuickMode)
			{
				_tpMDX.Visible = _rco.Visible = _pnlTop.Visible = false;
				this.MinimumSize = new System.Drawing.Size(358, 166);
				Size = new System.Drawing.Size(358, 166);
			}
		}

		/// <summary>
		/// Returns the MemberID of the first Element under Selection in the first Hierarchy of kind
		/// hkMeasures that has both. A Hierarchy without a Kind attribute counts as regular and is
		/// skipped. Returns null when nothing matches.
		/// </summary>
		private static string measure_id_get(XmlNode aXmlConfiguration)
		{
			XmlNode node = XmlUtils.ChildNodeFind(aXmlConfiguration, "Hierarchies");
			if (node != null)
			{
				foreach (XmlNode hier in node.ChildNodes)
				{
					if (hier.Name == "Hierarchy" && (HierarchyKindEnum)XmlUtils.AttributeEnumGet(hier, "Kind", typeof(HierarchyKindEnum), HierarchyKindEnum.hkRegular) == HierarchyKindEnum.hkMeasures)
					{
						XmlNode sel = XmlUtils.ChildNodeFind(hier, "Selection");
						if (sel != null)
						{
							XmlNode el = XmlUtils.ChildNodeFind(sel, "Element");
							if (el != null)
							{
								return XmlUtils.AttributeStringGet(el, "MemberID");
							}
						}
					}
				}
			}
			return null;
		}

		#endregion

		#region Event handlers

		/// <summary>
		/// On Save, old error marks are cleared and the mandatory name check runs first. Because of
		/// short-circuit evaluation, extraInputCheck runs only if that check passes. Only when both
		/// pass is OK set and the form closed. Cancel closes without setting DialogResult.
		/// </summary>
		private object FormButton_Click(EventArgsCustomButtonClick e)
		{
			if (object.Equals(e.CommandKey, FixedCommand.Save))
			{
				ErrorsHide();
				if (MandatoryControlsCheck() && extraInputCheck())
				{
					DialogResult = DialogResult.OK;
					Close();
				}
			}
			else if (object.Equals(e.CommandKey, FixedCommand.Cancel))
			{
				Close();
			}

			return null;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Count functions need a whole X of at least 1, and percent functions a whole X from 1 to
		/// 100. affFilterBetween needs X &lt;= Y. For example, affTopPercent with X = 150 fails,
		/// and affFilterBetween with X = 5 and Y = 3 fails. A failure tints the spin and shows a
		/// hint.
		/// </summary>
		private bool extraInputCheck()
		{
			bool ok = false;

			// The cast relies on the combo holding an enum value, which the constructor sets.
			AxisFilterFunctionEnum function = (AxisFilterFunctionEnum)_cbFunction.EditValue;
			decimal x = _seX.Value;
			decimal y = _seY.Value;

			if (function == AxisFilterFunctionEnum.affTopCount
				|| function == AxisFilterFunctionEnum.affBottomCount)
			{
				if (x < 1 || x != decimal.Truncate(x))
				{
					_seX.BackColor = System.Drawing.Color.MistyRose;
					ToolTipController.DefaultController.ShowHint(_seX.ToolTip = ResourceUtils.StringGet("FilterForm_Error_Count", typeof(FilterForm).Assembly), _seX, ToolTipLocation.RightTop);
					// Returns early, so the colors and tooltips of earlier runs are not reset on
					// this path.
					return ok;
				}
			}

			if (function == AxisFilterFunctionEnum.affTopPercent
				|| function == AxisFilterFunctionEnum.affBottomPercent)
			{
				if (x < 1 || x != decimal.Truncate(x) || 100 < x)
				{
					_seX.BackColor = System.Drawing.Color.MistyRose;
					ToolTipController.DefaultController.ShowHint(_seX.ToolTip = ResourceUtils.StringGet("FilterForm_Error_Percent", typeof(FilterForm).Assembly), _seX, ToolTipLocation.RightTop);
					return ok;
				}
			}

			// Count and percent functions that passed above always reach the else branch. That
			// branch clears the marks on both spins.
			if (function == AxisFilterFunctionEnum.affFilterBetween && x > y)
			{
				_seX.BackColor = _seY.BackColor = System.Drawing.Color.MistyRose;
				ToolTipController.DefaultController.ShowHint(_seY.ToolTip = ResourceUtils.StringGet("FilterForm_Error_Between", typeof(FilterForm).Assembly), _seY, ToolTipLocation.RightTop);
			}
			else
			{
				_seX.ToolTip = _seY.ToolTip = null;
				_seX.BackColor = _seY.BackColor = System.Drawing.SystemColors.Window;
				ok = true;
			}

			return ok;
		}

		#endregion
		
		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._pnlTop = new AdvancedPanel();
			this._rgShowHide = new RadioGroup();
			this._chActive = new CheckEdit();
			this._txtName = new AdvancedTextEdit();
			this._lblName = new AdvancedLabel();
			this._pnlButtons = new ActionPanel(ResourceAssembly);
			this._tcMain = new AdvancedTabControl();
			this._tpVisual = new XtraTabPage();
			this._rco = new RowsColumnsOtherUC();
			this._pnlFilter = new AdvancedPanel();
			this._oeMeasure = new OlapEdit();
			this._lblMeasure = new AdvancedLabel();
			this._seY = new SpinEdit();
			this._seX = new SpinEdit();
			this._lblY = new AdvancedLabel();
			this._lblX = new AdvancedLabel();
			this._lblFunction = new AdvancedLabel();
			this._cbFunction = new AdvancedComboBox();
			this._tpMDX = new XtraTabPage();
			((ISupportInitialize)(this._pnlTop)).BeginInit();
			this._pnlTop.SuspendLayout();
			((ISupportInitialize)(this._rgShowHide.Properties)).BeginInit();
			((ISupportInitialize)(this._chActive.Properties)).BeginInit();
			((ISupportInitialize)(this._txtName.Properties)).BeginInit();
			((ISupportInitialize)(this._pnlButtons)).BeginInit();
			((ISupportInitialize)(this._tcMain)).BeginInit();
			this._tcMain.SuspendLayout();
			this._tpVisual.SuspendLayout();
			((ISupportInitialize)(this._oeMeasure.Properties)).BeginInit();
			((ISupportInitialize)(this._seY.Properties)).BeginInit();
			((ISupportInitialize)(this._seX.Properties)).BeginInit();
			((ISupportInitialize)(this._cbFunction.Properties)).BeginInit();
			((ISupportInitialize)(this._pnlFilter)).BeginInit();
			this.SuspendLayout();
			// 
			// _pnlTop
			// 
			this._pnlTop.Controls.Add(this._rgShowHide);
			this._pnlTop.Controls.Add(this._chActive);
			this._pnlTop.Controls.Add(this._txtName);
			this._pnlTop.Controls.Add(this._lblName);
			this._pnlTop.Dock = DockStyle.Top;
			this._pnlTop.Location = new System.Drawing.Point(0, 0);
			this._pnlTop.Name = "_pnlTop";
			this._pnlTop.Size = new System.Drawing.Size(442, 69);
			this._pnlTop.TabIndex = 0;
			// 
			// _rgShowHide
			// 
			this._rgShowHide.BackColor = System.Drawing.Color.Transparent;
			this._rgShowHide.BorderStyle = BorderStyles.NoBorder;
			this._rgShowHide.Location = new System.Drawing.Point(78, 35);
			this._rgShowHide.Name = "_rgShowHide";
			this._rgShowHide.Properties.Items.AddRange(new RadioGroupItem[] {
            new RadioGroupItem(null, ResourceUtils.StringGet("Common_Caption_Show", ResourceAssembly)),
            new RadioGroupItem(null, ResourceUtils.StringGet("Common_Caption_Hide", ResourceAssembly))});
			this._rgShowHide.Size = new System.Drawing.Size(260, 28);
			this._rgShowHide.TabIndex = 3;
			// 
			// _chActive
			// 
			this._chActive.EditValue = true;
			this._chActive.Location = new System.Drawing.Point(350, 10);
			this._chActive.Name = "_chActive";
			this._chActive.Properties.Caption = ResourceUtils.StringGet("Common_Caption_Active", ResourceAssembly);
			this._chActive.Size = new System.Drawing.Size(80, 18);
			this._chActive.TabIndex = 2;
			// 
			// _txtName
			// 
			this._txtName.EditValue = "";
			this._txtName.Location = new System.Drawing.Point(78, 9);
			this._txtName.Name = "_txtName";
			this._txtName.Properties.MaxLength = 255;
			this._txtName.Size = new System.Drawing.Size(260, 22);
			this._txtName.TabIndex = 1;
			// 
			// _lblName
			// 
			this._lblName.Location = new System.Drawing.Point(9, 11);
			this._lblName.Name = "_lblName";
			this._lblName.Size = new System.Drawing.Size(60, 20);
			this._lblName.TabIndex = 0;
			this._lblName.ResourceID = "Common_Caption_Name";
			// 
			// _pnlButtons
			// 
			this._pnlButtons.ConfigurationFile = "Windows.Forms.SortFilter.Config.FilterForm.xml";
			this._pnlButtons.Dock = DockStyle.Bottom;
			this._pnlButtons.Location = new System.Drawing.Point(0, 553);
			this._pnlButtons.Name = "_pnlButtons";
			this._pnlButtons.Size = new System.Drawing.Size(442, 40);
			this._pnlButtons.TabIndex = 2;
			this._pnlButtons.EventButtonClick += new EventHandlerCustomButtonClick(FormButton_Click);
			// 
			// _tcMain
			// 
			this._tcMain.Controls.Add(this._tpVisual);
			this._tcMain.Controls.Add(this._tpMDX);
			this._tcMain.Dock = DockStyle.Fill;
			this._tcMain.Location = new System.Drawing.Point(0, 69);
			this._tcMain.Name = "_tcMain";
			this._tcMain.SelectedTabPage = this._tpVisual;
			this._tcMain.ShowTabHeader = TabHeaderShow.Default;
			this._tcMain.Size = new System.Drawing.Size(442, 415);
			this._tcMain.TabIndex = 1;
			this._tcMain.TabPages.AddRange(new XtraTabPage[] {
            this._tpVisual,
            this._tpMDX});
			// 
			// _tpVisual
			// 
			this._tpVisual.Controls.Add(this._rco);
			this._tpVisual.Controls.Add(this._pnlFilter);
			this._tpVisual.Name = "_tpVisual";
			this._tpVisual.Text = ResourceUtils.StringGet("Common_CaptionCap_Visual", ResourceAssembly);
			// 
			// _rco
			// 
			this._rco.Dock = DockStyle.Fill;
			this._rco.Location = new System.Drawing.Point(0, 83);
			this._rco.Name = "_rco";
			this._rco.Size = new System.Drawing.Size(438, 203);
			this._rco.TabIndex = 1;
			// 
			// _pnlFilter
			// 
			this._pnlFilter.Controls.Add(this._oeMeasure);
			this._pnlFilter.Controls.Add(this._lblMeasure);
			this._pnlFilter.Controls.Add(this._seY);
			this._pnlFilter.Controls.Add(this._seX);
			this._pnlFilter.Controls.Add(this._lblY);
			this._pnlFilter.Controls.Add(this._lblX);
			this._pnlFilter.Controls.Add(this._cbFunction);
			this._pnlFilter.Controls.Add(this._lblFunction);
			this._pnlFilter.Dock = DockStyle.Top;
			this._pnlFilter.Location = new System.Drawing.Point(0, 0);
			this._pnlFilter.Name = "_pnlFilter";
			this._pnlFilter.Size = new System.Drawing.Size(438, 83);
			this._pnlFilter.TabIndex = 0;
			this._pnlFilter.Text = "actionPanel1";
			// 
			// _oeMeasure
			// 
			this._oeMeasure.Location = new System.Drawing.Point(75, 5);
			this._oeMeasure.Name = "_oeMeasure";
			this._oeMeasure.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(ButtonPredefines.Combo)});
			this._oeMeasure.Properties.ReadOnly = false;
			this._oeMeasure.Size = new System.Drawing.Size(260, 20);
			this._oeMeasure.TabIndex = 1;
			// 
			// _lblMeasure
			// 
			this._lblMeasure.Anchor = AnchorStyles.Top | AnchorStyles.Left;
			this._lblMeasure.AutoSize = false;
			this._lblMeasure.Location = new System.Drawing.Point(6, 7);
			this._lblMeasure.Name = "_lblMeasure";
			this._lblMeasure.ResourceID = "FilterForm_lblMeasure_Text";
			this._lblMeasure.Size = new System.Drawing.Size(63, 13);
			this._lblMeasure.TabIndex = 0;
			// 
			// _seY
			// 
			this._seY.EditValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
			this._seY.Location = new System.Drawing.Point(225, 57);
			this._seY.Name = "_seY";
			this._seY.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton()});
			this._seY.Size = new System.Drawing.Size(110, 20);
			this._seY.TabIndex = 7;
			this._seY.Visible = false;
			// 
			// _seX
			// 
			this._seX.EditValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this._seX.Location = new System.Drawing.Point(75, 57);
			this._seX.Name = "_seX";
			this._seX.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton()});
			this._seX.Size = new System.Drawing.Size(110, 20);
			this._seX.TabIndex = 5;
			// 
			// _lblY
			// 
			this._lblY.Location = new System.Drawing.Point(209, 59);
			this._lblY.Name = "_lblY";
			this._lblY.ResourceID = "FilterForm_lblY_Text";
			this._lblY.Size = new System.Drawing.Size(16, 13);
			this._lblY.TabIndex = 6;
			this._lblY.Visible = false;
			// 
			// _lblX
			// 
			this._lblX.Location = new System.Drawing.Point(59, 59);
			this._lblX.Name = "_lblX";
			this._lblX.ResourceID = "FilterForm_lblX_Text";
			this._lblX.Size = new System.Drawing.Size(16, 13);
			this._lblX.TabIndex = 4;
			// 
			// _lblFunction
			// 
			this._lblFunction.Anchor = AnchorStyles.Top | AnchorStyles.Left;
			this._lblFunction.AutoSize = false;
			this._lblFunction.Location = new System.Drawing.Point(6, 33);
			this._lblFunction.Name = "_lblFunction";
			this._lblFunction.ResourceID = "FilterForm_lblFunction_Text";
			this._lblFunction.Size = new System.Drawing.Size(63, 13);
			this._lblFunction.TabIndex = 2;
			// 
			// _cbFunction
			// 
			this._cbFunction.Anchor = AnchorStyles.Top | AnchorStyles.Left;
			this._cbFunction.EditValue = "advancedComboBox1";
			this._cbFunction.Location = new System.Drawing.Point(75, 31);
			this._cbFunction.Name = "_cbFunction";
			this._cbFunction.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(ButtonPredefines.Combo)});
			this._cbFunction.Properties.DataMember = null;
			this._cbFunction.Properties.DataSource = null;
			this._cbFunction.Properties.DropDownRows = 13;
			this._cbFunction.Size = new System.Drawing.Size(260, 20);
			this._cbFunction.TabIndex = 3;
			this._cbFunction.EditValueChanged += new EventHandler((o, e) =>{
				_lblY.Visible = _seY.Visible = (AxisFilterFunctionEnum)_cbFunction.EditValue == AxisFilterFunctionEnum.affFilterBetween;
			});
			// 
			// _tpMDX
			// 
			this._tpMDX.Name = "_tpMDX";
			this._tpMDX.PageVisible = false;
			this._tpMDX.Text = ResourceUtils.StringGet("Common_CaptionCap_MDX", ResourceAssembly);
			// 
			// FilterForm
			// 
			AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(442, 444);
			this.Controls.Add(this._tcMain);
			this.Controls.Add(this._pnlButtons);
			this.Controls.Add(this._pnlTop);
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(450, 440);
			base.Name = "FilterForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ResourceID = "FilterForm_FormCaption_Text";
			((ISupportInitialize)(this._pnlTop)).EndInit();
			this._pnlTop.ResumeLayout(false);
			((ISupportInitialize)(this._rgShowHide.Properties)).EndInit();
			((ISupportInitialize)(this._chActive.Properties)).EndInit();
			((ISupportInitialize)(this._txtName.Properties)).EndInit();
			((ISupportInitialize)(this._pnlButtons)).EndInit();
			((ISupportInitialize)(this._tcMain)).EndInit();
			this._tcMain.ResumeLayout(false);
			this._tpVisual.ResumeLayout(false);
			((ISupportInitialize)(this._oeMeasure.Properties)).EndInit();
			((ISupportInitialize)(this._seY.Properties)).EndInit();
			((ISupportInitialize)(this._seX.Properties)).EndInit();
			((ISupportInitialize)(this._cbFunction.Properties)).EndInit();
			((ISupportInitialize)(this._pnlFilter)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		
		#endregion

		#region PUBLIC

		#region Properties

		/// <summary>
		/// Reflects the checkbox only. ConfigurationGet does not write this value.
		/// </summary>
		public bool Active
		{
			get
			{
				return _chActive.Checked;
			}
			set
			{
				_chActive.Checked = value;
			}
		}

		/// <summary>
		/// Hides the inherited Name and maps to the name text box that the constructor registers as
		/// mandatory. InitializeComponent sets base.Name directly for this reason.
		/// </summary>
		public string Name
		{
			get
			{
				return _txtName.Text;
			}
			set
			{
				_txtName.Text = value;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Writes Kind as visual and Method from the radio index. Function and Parameter1 are
		/// written whenever a function is chosen. Parameter2 is written only for affFilterBetween.
		/// Measure is written only for a non-empty ID, so the placeholder entry leaves it out.
		/// </summary>
		public XmlNode ConfigurationGet()
		{
			XmlNode parent = XmlUtils.ChildNodeCreate(_ParentNode, "Filter");

			parent.AppendChild(_rco.ConfigurationGet());

			XmlUtils.AttributeValueSet(parent, "Kind", AxisFilterKindEnum.afkVisual);
			XmlUtils.AttributeValueSet(parent, "Method", _rgShowHide.SelectedIndex == 0 ? AxisFilterMethodEnum.afmShow : AxisFilterMethodEnum.afmHide);

			if (_cbFunction.EditValue != null)
			{
				AxisFilterFunctionEnum function = (AxisFilterFunctionEnum)_cbFunction.EditValue;
				XmlUtils.AttributeValueSet(parent, "Function", function);
				XmlUtils.AttributeValueSet(parent, "Parameter1", _seX.Value);
				if (function == AxisFilterFunctionEnum.affFilterBetween)
				{
					XmlUtils.AttributeValueSet(parent, "Parameter2", _seY.Value);
				}

				if (!string.IsNullOrEmpty(oeMeasure_Get()))
				{
					XmlUtils.AttributeValueSet(parent, "Measure", oeMeasure_Get());
				}
			}
			
			return parent;
		}

		/// <summary>
		/// Puts focus on the X spin.
		/// </summary>
		public void XSelect()
		{
			_seX.Select();
		}

		/// <summary>
		/// True means index 0, which is show.
		/// </summary>
		internal bool InputLowSelected
		{
			get
			{
				return _rgShowHide.SelectedIndex == 0;
			}
			set
			{
				_rgShowHide.SelectedIndex = value ? 0 : 1;
			}
		}

		/// <summary>
		/// Setting the function raises EditValueChanged, which toggles the Y spin and its label.
		/// Getting casts EditValue, so it expects an enum value.
		/// </summary>
		internal AxisFilterFunctionEnum InputFunction
		{
			get
			{
				return (AxisFilterFunctionEnum)_cbFunction.EditValue;
			}
			set
			{
				_cbFunction.EditValue = value;
			}
		}

		/// <summary>
		/// Returns null when nothing is selected, and "" for the placeholder entry.
		/// </summary>
		internal string oeMeasure_Get()
		{
			if (_oeMeasure.SelectedItem == null)
				return null;

			return _oeMeasure.SelectedItem.ID;
		}

		/// <summary>
		/// Searches _Measures in order and selects the first measure with a matching ID. If none
		/// matches, the current selection stays.
		/// </summary>
		internal void oeMeasure_Set(string aMeasureID)
		{
			string measure_id = aMeasureID;

			foreach (OlapMeasureObjectBase measure in _Measures.Values)
			{
				if (measure.ID == measure_id)
				{
					_oeMeasure.SelectedItem = measure;
					break;
				}
			}
		}

		/// <summary>
		/// Sets the spin directly without checks. Validation happens only on Save.
		/// </summary>
		internal decimal XValue
		{
			get
			{
				return _seX.Value;
			}
			set
			{
				_seX.Value = value;
			}
		}

		/// <summary>
		/// Only used by ConfigurationGet when the function is affFilterBetween.
		/// </summary>
		internal decimal YValue
		{
			get
			{
				return _seY.Value;
			}
			set
			{
				_seY.Value = value;
			}
		}
		#endregion

		#endregion
	}
}
