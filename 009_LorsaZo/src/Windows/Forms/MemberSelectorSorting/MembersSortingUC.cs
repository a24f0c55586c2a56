/*
 * Edits the sorting settings for the members of one OLAP hierarchy and turns them into a
 * SortingClass or XML. A radio group picks one of three modes: 0 means no sorting, 1 means one
 * rule for all levels edited in a single SortOrderUC, and 2 means one tab page per level plus a
 * default tab. Initialize must run first, because it stores the metadata and level captions that
 * the editors and tabs need. After that, DataBind pushes DataSource into the controls and
 * ConfigurationBOGet reads the controls back. The mode-change handler builds the tabs the first
 * time mode 2 is chosen and copies the order, hierarchy and default rule between modes, so edits
 * carry over when the user switches.
 */
#region Using Directives

using FormsFramework.Windows.Forms;
using OlapFramework.Business.Sorting;
using OlapFramework.Olap.Metadata;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using FormsFramework.Utils;
using OlapFramework.Business.Filter;
using FormsFramework.Windows.Forms.Editors;
using LorsaZo.Olap.Designer;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTab;
#endregion Using Directives

namespace LorsaZo.Windows.Forms.MemberSelectorSorting
{
    public class MembersSortingUC : AdvancedUserControl
    {
        #region Fields

        /// <summary>
        /// Metadata stored by Initialize and handed to every tab page that SortOrderTabPageAdd
        /// creates later.
        /// </summary>
        private OlapMemberCollectionBase
            calculatedMembers = null;

        /// <summary>
        /// The configuration that DataBind reads. ConfigurationBOGet never writes back into it; it
        /// always builds a new object.
        /// </summary>
        private SortingClass sortingClass = null;

        /// <summary>
        /// The tab with the empty level key, created on the first switch to mode 2. It exchanges
        /// the default rule with _sortOrder when the mode changes, and it stays null until
        /// isDataDirty becomes true.
        /// </summary>
        private SortOrderTabPageUC sortOrderSelectedDefault = null;

        private OlapDimensionCollectionBase
            dimensions = null;

        /// <summary>
        /// Set by Initialize. Until then DataBind returns without doing anything.
        /// </summary>
        private bool 
            isDataBound = false;

        /// <summary>
        /// Becomes true once the tab pages have been built. It stops a second switch to mode 2 from
        /// adding duplicate tabs, and it tells mode 1 that sortOrderSelectedDefault exists.
        /// </summary>
        private bool 
            isDataDirty = false;

        /// <summary>
        /// Maps each level ID to its caption. It is filled by Initialize and used both for tab
        /// captions and as the set of tabs to create.
        /// </summary>
        private Dictionary<string, string>
            levels = null;

        private OlapMeasureCollectionBase
            measures = null;

        private DesignerPropertyCollection
            properties = null;

        /// <summary>
        /// Set whenever mode 1 is shown and never cleared. It tells mode 2 to copy the mode-1 rule
        /// and options into its own controls.
        /// </summary>
        private bool
            rgSortingTypeChanged = false;

        /// <summary>
        /// Raised by any option or mode change. It is one of the inputs to IsDirty.
        /// </summary>
        private bool 
            updateSort = false;

        private System.ComponentModel.IContainer 
            components = null;

        /// <summary>
        /// Controls ending in 2 are the mode-2 copies of the order and hierarchy options, shown
        /// under the tab control. The originals sit inside _gcSortRule for mode 1.
        /// </summary>
        private AdvancedCheckEdit _ceGenerateMode;
        private AdvancedRadioGroup _rgSortingType;
        private AdvancedGroupControl _gcSortRule;
        private SortOrderUC _sortOrder;
        private AdvancedTabControl _tcSortOrders;
        private AdvancedLabel _lblSortOrder;
        private AdvancedRadioGroup _rgSortOrder;
        private AdvancedCheckEdit _ceSaveHierarchy;
        private AdvancedLabel _lblSortOrder2;
        private AdvancedRadioGroup _rgSortOrder2;
        private AdvancedCheckEdit _ceSaveHierarchy2;

        #endregion Fields

        #region Constructors

        public MembersSortingUC()
        {
            this.InitializeComponent();

            this._ceGenerateMode.Font = FontUtils.FontCreate(_ceGenerateMode.Font.FontFamily, this._ceGenerateMode.Font.Size, FontStyle.Bold);

            // Item values are bools, false for ascending and true for descending.
            // ConfigurationBOGet casts EditValue to bool, so the values must stay bools.
            this._rgSortOrder.Properties.Items.AddRange(new RadioGroupItem[] {
                                                        new RadioGroupItem(false, this.StringGet("MembersSortingUC_rbASC_Text")),
                                                        new RadioGroupItem(true, this.StringGet("MembersSortingUC_rbDESC_Text"))
                                                        });

            // A bool start value keeps that cast valid before the user picks anything.
            this._rgSortOrder.EditValue = false;
            this._sortOrder.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            this._lblSortOrder.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this._rgSortOrder.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this._ceSaveHierarchy.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;

            this._rgSortOrder2.BorderStyle = BorderStyles.NoBorder;

            this._rgSortOrder2.Properties.Items.AddRange(new RadioGroupItem[] {
                                                        new RadioGroupItem(false, this.StringGet("MembersSortingUC_rbASC_Text")),
                                                        new RadioGroupItem(true, this.StringGet("MembersSortingUC_rbDESC_Text"))
                                                        });

            this._rgSortOrder2.EditValue = false;

            // The values 0, 1 and 2 are the mode numbers used by every switch in this class.
            // SortingTypeGet casts EditValue to int, so they must stay ints.
            this._rgSortingType.Properties.Items.AddRange(new RadioGroupItem[] {
                                                        new RadioGroupItem(0, this.StringGet("MembersSortingUC_rbNotSorting_Text")), 
                                                        new RadioGroupItem(1, this.StringGet("MembersSortingUC_rbAllLevels_Text")),
                                                        new RadioGroupItem(2, this.StringGet("MembersSortingUC_rbLevelSeparately_Text"))
                                                        });

			this._rgSortingType.EditValue = 0;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Builds a new SortingClass from the current controls. The order combines two controls;
        /// for example, ascending with save-hierarchy unchecked gives sooBASC, and descending with
        /// it checked gives sooDESC. Mode 0 returns an object with no sort orders, which DataBind
        /// reads back as mode 0.
        /// </summary>
        public SortingClass ConfigurationBOGet()
        {
			SortingClass config = new SortingClass();

			int sortingType = this.SortingTypeGet();

			switch (sortingType)
			{
				case 0:
					break;

				case 1:
                    config.IsGenerate = _ceGenerateMode.Checked;
                    config.Order = (!(bool)this._rgSortOrder.EditValue ?
                            (this._ceSaveHierarchy.Checked ? SortingOrder.sooASC : SortingOrder.sooBASC) :
                            (this._ceSaveHierarchy.Checked ? SortingOrder.sooDESC : SortingOrder.sooBDESC));
					config.ForAllLevels = true;
					config.SortOrders.Add(this._sortOrder.ConfigurationBOGet());

					break;

				case 2:
					// If mode 2 has never been opened there are no tabs, so the result is the same
					// as mode 0.
					if (this._tcSortOrders.TabPages.Count <= 0) break;

					config.IsGenerate = _ceGenerateMode.Checked;
					config.Order = (!(bool)this._rgSortOrder2.EditValue ?
							(this._ceSaveHierarchy2.Checked ? SortingOrder.sooASC : SortingOrder.sooBASC) :
							(this._ceSaveHierarchy2.Checked ? SortingOrder.sooDESC : SortingOrder.sooBDESC));
					config.ForAllLevels = false;

					// Every tab adds its rule, including the default tab whose level key is empty.
					foreach (SortOrderTabPageUC page in this._tcSortOrders.TabPages)
					{
						SortOrderClass sortOrder = page.ConfigurationBOGet();
                        
                        // This condition was added because this function is called during temporary saving
                        // with no sorting order from the unselected tab defined yet (and its properties unchanged).
                        if (sortOrder != null)
                            config.SortOrders.Add(sortOrder);
                    }
					break;
			}
			
			return config;
		}

		/// <summary>
		/// Serializes the current settings under aParentNode and returns whatever SortingClass.Save
		/// returns.
		/// </summary>
		public XmlNode ConfigurationGet(XmlNode aParentNode)
		{
			SortingClass config = this.ConfigurationBOGet();
			
			return config.Save(aParentNode);
		}

		/// <summary>
		/// Does the reverse of ConfigurationBOGet. An empty SortOrders selects mode 0, ForAllLevels
		/// selects mode 1, and any other case selects mode 2.
		/// </summary>
		public void DataBind()
		{
			if (!this.isDataBound || this.sortingClass == null) return;

			if (this.sortingClass.SortOrders.Count > 0)
			{
                this._ceGenerateMode.Checked = this.sortingClass.IsGenerate;

                if (this.sortingClass.ForAllLevels)
				{
					// Splits Order back into the descending flag and the save-hierarchy box,
					// mirroring ConfigurationBOGet.
					switch ( this.sortingClass.Order )
					{
						case SortingOrder.sooBASC:
							this._rgSortOrder.EditValue = false;
                            this._ceSaveHierarchy.Checked = false;
							break;
						case SortingOrder.sooASC:
							this._rgSortOrder.EditValue = false;
                            this._ceSaveHierarchy.Checked = true;
							break;
						case SortingOrder.sooBDESC:
							this._rgSortOrder.EditValue = true;
                            this._ceSaveHierarchy.Checked = false;
							break;
						case SortingOrder.sooDESC:
							this._rgSortOrder.EditValue = true;
                            this._ceSaveHierarchy.Checked = true;
							break;
					}

					this._sortOrder.DataSource = (SortOrderClass)this.sortingClass.SortOrders[0];
					this._sortOrder.DataBind();

					// In mode 1 the mode is set after binding.
					this.SortingTypeSet(1); 
				}
				else
				{
					// In mode 2 the mode is set before binding. The mode handler may build the
					// tabs that the loop below needs, and any values it copies in from the mode-1
					// controls are then overwritten by the switch that follows.
					this.SortingTypeSet(2);

					SortingOrder sortingOrder = this.sortingClass.Order;

					switch ( sortingOrder )
					{
						case SortingOrder.sooBASC:
							this._rgSortOrder2.EditValue = false;
                            this._ceSaveHierarchy2.Checked = false;
                            break;
						case SortingOrder.sooASC:
							this._rgSortOrder2.EditValue = false;
                            this._ceSaveHierarchy2.Checked = true;
                            break;
						case SortingOrder.sooBDESC:
							this._rgSortOrder2.EditValue = true;
                            this._ceSaveHierarchy2.Checked = false;
                            break;
						case SortingOrder.sooDESC:
							this._rgSortOrder2.EditValue = true;
                            this._ceSaveHierarchy2.Checked = true;
                            break;
					}

					// Each stored rule goes to the first tab whose Level matches it. A rule whose
					// level has no tab is skipped.
					foreach (SortOrderClass sortOrder in this.sortingClass.SortOrders.Values)
					{
						foreach (SortOrderTabPageUC page in this._tcSortOrders.TabPages)
						{
                            if (page.Level == sortOrder.Level)
                            {
                                page.DataSource = sortOrder;
                                page.DataBind();
                                break;
                            }
						}
					}

                    // Refreshes the visible tab after its data source may have changed.
                    if (this._tcSortOrders.SelectedTabPage != null)
                        ((SortOrderTabPageUC)this._tcSortOrders.SelectedTabPage).DataUpdate(true);
				}
			}
			else 
				this.SortingTypeSet(0);
		}

		/// <summary>
		/// In mode 2 only the selected tab is validated, and having no selection counts as valid.
		/// The Deselecting handler relies on this to keep the user on an invalid tab.
		/// </summary>
		public bool DataValidityCheck()
		{
			int sortingType = this.SortingTypeGet();

			switch (sortingType)
			{
				case 0:
					return true;
				case 1:
					return this._sortOrder.DataValidityCheck();
				case 2:
					if (this._tcSortOrders.SelectedTabPageIndex == -1) return true;
					return ((SortOrderTabPageUC)this._tcSortOrders.SelectedTabPage).DataValidityCheck();
			}

			return true;
		}

        /// <summary>
        /// Builds the level ID to caption map from the hierarchy. Dictionary.Add throws if two
        /// levels share an ID.
        /// </summary>
        private static Dictionary<string, string> LevelsDictionaryCreate(OlapHierarchyObjectBase hierarchy)
        {
            Dictionary<string, string> levels = new Dictionary<string, string>();

            foreach (OlapLevelObjectBase level in hierarchy.LevelsGet())
                levels.Add(level.ID, level.Caption);

            return levels;
        }

        /// <summary>
        /// Must be called before DataBind and before mode 2 is chosen. The single editor gets null
        /// as its last argument, while each tab gets its own level key.
        /// </summary>
        public void Initialize(OlapHierarchyObjectBase aHierarchy, OlapMeasureCollectionBase aMeasures, OlapDimensionCollectionBase aDimensions, OlapMemberCollectionBase aCalculatedMembers, DesignerPropertyCollection aProperties)
        {
            this.measures = aMeasures;
            this.dimensions = aDimensions;
            this.calculatedMembers = aCalculatedMembers;
            this.properties = aProperties;
            this.levels = LevelsDictionaryCreate(aHierarchy);

            this._sortOrder.Initialize(aMeasures, aDimensions, aCalculatedMembers, aProperties, this.levels, null);

            this.isDataBound = true;
        }

        /// <summary>
        /// Unboxes EditValue, which must hold an int.
        /// </summary>
        private int SortingTypeGet()
        {
            return (int)this._rgSortingType.EditValue;
        }

        private void SortingTypeSet(int sortingType)
        {
            this._rgSortingType.EditValue = sortingType;
        }

        /// <summary>
        /// Disposes the designer container when disposing is true, then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

		#region Other

		#region Designer created code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this._ceGenerateMode = new FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit();
            this._rgSortingType = new FormsFramework.Windows.Forms.AdvancedRadioGroup();
            this._lblSortOrder = new FormsFramework.Windows.Forms.AdvancedLabel();
            this._rgSortOrder = new FormsFramework.Windows.Forms.AdvancedRadioGroup();
            this._ceSaveHierarchy = new FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit();
            this._sortOrder = new LorsaZo.Windows.Forms.MemberSelectorSorting.SortOrderUC();
            this._gcSortRule = new FormsFramework.Windows.Forms.AdvancedGroupControl();
            this._tcSortOrders = new FormsFramework.Windows.Forms.AdvancedTabControl();
            this._lblSortOrder2 = new FormsFramework.Windows.Forms.AdvancedLabel();
            this._rgSortOrder2 = new FormsFramework.Windows.Forms.AdvancedRadioGroup();
            this._ceSaveHierarchy2 = new FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this._ceGenerateMode.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._rgSortingType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._gcSortRule)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._rgSortOrder.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._ceSaveHierarchy.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._rgSortOrder2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._ceSaveHierarchy2.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // _ceGenerateMode
            // 
            this._ceGenerateMode.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
            this._ceGenerateMode.Checked = false;
            this._ceGenerateMode.Location = new System.Drawing.Point(12, 9);
            this._ceGenerateMode.Name = "_ceGenerateMode";
            this._ceGenerateMode.ResourceID = "Common_ceGenerateMode_Text";
            this._ceGenerateMode.Size = new System.Drawing.Size(340, 18);
            this._ceGenerateMode.TabIndex = 0;
            this._ceGenerateMode.EditValueChanged += new System.EventHandler(this.CheckEditValueChanged);
            // 
            // _rgSortingType
            // 
            this._rgSortingType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._rgSortingType.BackColor = System.Drawing.Color.Transparent;
            this._rgSortingType.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._rgSortingType.Location = new System.Drawing.Point(9, 30);
            this._rgSortingType.Name = "_rgSortingType";
            this._rgSortingType.Size = new System.Drawing.Size(360, 78);
            this._rgSortingType.TabIndex = 1;
            this._rgSortingType.EditValueChanged += new System.EventHandler(this.RadioGroupSortingTypeEditValueChanged);
            // 
            // _gcSortRule
            // 
            this._gcSortRule.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._gcSortRule.Controls.Add(this._lblSortOrder);
            this._gcSortRule.Controls.Add(this._rgSortOrder);
            this._gcSortRule.Controls.Add(this._ceSaveHierarchy);
            this._gcSortRule.Controls.Add(this._sortOrder);
            this._gcSortRule.Location = new System.Drawing.Point(6, 111);
            this._gcSortRule.Name = "_gcSortRule";
            this._gcSortRule.ResourceID = "MembersSortingUC_gcSortRule_Text";
            this._gcSortRule.Size = new System.Drawing.Size(369, 321);
            this._gcSortRule.TabIndex = 2;
            // 
            // _lblSortOrder
            // 
            this._lblSortOrder.AutoSize = false;
            this._lblSortOrder.Location = new System.Drawing.Point(9, 268);
            this._lblSortOrder.Name = "_lblSortOrder";
            this._lblSortOrder.ResourceID = "MembersSortingUC_lblSortOrder_Text";
            this._lblSortOrder.Size = new System.Drawing.Size(120, 13);
            this._lblSortOrder.TabIndex = 1;
            // 
            // _rgSortOrder
            // 
            this._rgSortOrder.BackColor = System.Drawing.Color.Transparent;
            this._rgSortOrder.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._rgSortOrder.Location = new System.Drawing.Point(132, 264);
            this._rgSortOrder.Name = "_rgSortOrder";
            this._rgSortOrder.Size = new System.Drawing.Size(235, 24);
            this._rgSortOrder.TabIndex = 2;
            this._rgSortOrder.EditValueChanged += new System.EventHandler(this.CheckEditValueChanged);
            // 
            // _ceSaveHierarchy
            // 
            this._ceSaveHierarchy.Checked = true;
            this._ceSaveHierarchy.Location = new System.Drawing.Point(11, 294);
            this._ceSaveHierarchy.Name = "_ceSaveHierarchy";
            this._ceSaveHierarchy.ResourceID = "MembersSortingUC_ceSaveHierarchy_Text";
            this._ceSaveHierarchy.Size = new System.Drawing.Size(200, 18);
            this._ceSaveHierarchy.TabIndex = 3;
            this._ceSaveHierarchy.EditValueChanged += new System.EventHandler(this.CheckEditValueChanged);
            // 
            // _sortOrder
            // 
            this._sortOrder.Location = new System.Drawing.Point(0, 17);
            this._sortOrder.Size = new System.Drawing.Size(369, 246);
            this._sortOrder.TabIndex = 0;
            // 
            // _tcSortOrders
            // 
            this._tcSortOrders.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._tcSortOrders.Location = new System.Drawing.Point(4, 111);
            this._tcSortOrders.Name = "_tcSortOrders";
            this._tcSortOrders.Size = new System.Drawing.Size(373, 257);
            this._tcSortOrders.TabIndex = 2;
            this._tcSortOrders.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.XtraTabControlSelectedTabPageChanged);
            this._tcSortOrders.Deselecting += new DevExpress.XtraTab.TabPageCancelEventHandler(this.XtraTabControlDeselecting);
            // 
            // _lblSortOrder2
            // 
            this._lblSortOrder2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._lblSortOrder2.AutoSize = false;
            this._lblSortOrder2.Location = new System.Drawing.Point(9, 383);
            this._lblSortOrder2.Name = "_lblSortOrder2";
            this._lblSortOrder2.ResourceID = "MembersSortingUC_lblSortOrder_Text";
            this._lblSortOrder2.Size = new System.Drawing.Size(120, 13);
            this._lblSortOrder2.TabIndex = 3;
            // 
            // _rgSortOrder2
            // 
            this._rgSortOrder2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._rgSortOrder2.BackColor = System.Drawing.Color.Transparent;
            this._rgSortOrder2.Location = new System.Drawing.Point(132, 379);
            this._rgSortOrder2.Name = "_rgSortOrder";
            this._rgSortOrder2.Size = new System.Drawing.Size(240, 24);
            this._rgSortOrder2.TabIndex = 4;
            this._rgSortOrder2.EditValueChanged += new System.EventHandler(this.CheckEditValueChanged);
            // 
            // _ceSaveHierarchy2
            // 
            this._ceSaveHierarchy2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._ceSaveHierarchy2.Checked = true;
            this._ceSaveHierarchy2.Location = new System.Drawing.Point(11, 409);
            this._ceSaveHierarchy2.Name = "_ceSaveHierarchy2";
            this._ceSaveHierarchy2.ResourceID = "MembersSortingUC_ceSaveHierarchy_Text";
            this._ceSaveHierarchy2.Size = new System.Drawing.Size(200, 18);
            this._ceSaveHierarchy2.TabIndex = 5;
            this._ceSaveHierarchy2.EditValueChanged += new System.EventHandler(this.CheckEditValueChanged);
            // 
            // MembersSortingUC
            // 
            this.Controls.Add(this._ceGenerateMode);
            this.Controls.Add(this._rgSortingType);
            this.Controls.Add(this._gcSortRule);
            this.Controls.Add(this._tcSortOrders);
            this.Controls.Add(this._lblSortOrder2);
            this.Controls.Add(this._rgSortOrder2);
            this.Controls.Add(this._ceSaveHierarchy2);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.MinimumSize = new System.Drawing.Size(381, 438);
            this.Name = "MembersSortingUC";
            this.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.LookAndFeel.UseDefaultLookAndFeel = false;
            this.Appearance.Options.UseBackColor = true;
            this.BackColor = System.Drawing.Color.Transparent;
            ((System.ComponentModel.ISupportInitialize)(this._ceGenerateMode.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._rgSortingType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._rgSortOrder.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._ceSaveHierarchy.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._gcSortRule)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._rgSortOrder2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._ceSaveHierarchy2.Properties)).EndInit();
            this.ResumeLayout(false);

		}
        
		#endregion Designer created code

		#endregion Other

		#endregion Methods

        #region Properties

        /// <summary>
        /// Assigning a value does not refresh the controls; call DataBind afterwards.
        /// </summary>
        public SortingClass DataSource
        {
            get { return this.sortingClass; }
            set { this.sortingClass = value; }
        }

        /// <summary>
        /// Reports true if this control, the single editor or any tab reports a change. The setter
        /// writes the same value to all of them, so setting false clears every flag at once.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                if (this.updateSort || this._sortOrder.IsDirty) return true;

                foreach (SortOrderTabPageUC page in this._tcSortOrders.TabPages)
                    if (page.IsChanged) return true;

                return false;
            }
            set
            {
                this.updateSort = this._sortOrder.IsDirty = value;
                foreach (SortOrderTabPageUC page in this._tcSortOrders.TabPages)
                    page.IsChanged = value;
            }
        }
        #endregion Properties

        #region Event Handling

        /// <summary>
        /// Shared by the generate-mode box, both order radio groups and both save-hierarchy boxes.
        /// </summary>
        private void CheckEditValueChanged(object sender, EventArgs e)
        {
            this.updateSort = true;
        }

		/// <summary>
		/// RadioGroup event. Listens for value changing (selected page changing).
		/// </summary>
		private void RadioGroupSortingTypeEditValueChanged(object sender, EventArgs e)
		{
            // Shows the panel for the chosen mode and keeps the two sets of editors in step.
            base.CursorSwitch(Cursors.WaitCursor);

            try
            {

                switch (this.SortingTypeGet())
                {
                    case 0:
                        this._gcSortRule.Visible = false;
                        this._tcSortOrders.Visible = false;
                        this._rgSortOrder2.Visible = false;
                        this._lblSortOrder2.Visible = false;
                        this._ceSaveHierarchy2.Visible = false;
                        break;
                    case 1:
                        bool dataUpdateNeeded = true;

                        // Once the tabs exist, mode 1 takes the mode-2 options back. If the
                        // default tab was edited, the single editor is rebuilt from its rule, and
                        // the plain DataUpdate call below is skipped.
                        if (this.isDataDirty)
                        {
                            // Copy checkbox and radiogroup values.
                            this._rgSortOrder.EditValue = this._rgSortOrder2.EditValue;
                            this._ceSaveHierarchy.Checked = this._ceSaveHierarchy2.Checked;

                            if (this.sortOrderSelectedDefault.IsDirty)
                            {
                                this._sortOrder.DataSource = this.sortOrderSelectedDefault.ConfigurationBOGet();
                                this._sortOrder.DataBind();
                                this._sortOrder.DataUpdate(true);
                                dataUpdateNeeded = false;
                            }
                        }

                        if (dataUpdateNeeded)
                            this._sortOrder.DataUpdate();

                        this._gcSortRule.Visible = true;
                        this._tcSortOrders.Visible = false;
                        this._rgSortOrder2.Visible = false;
                        this._lblSortOrder2.Visible = false;
                        this._ceSaveHierarchy2.Visible = false;

                        this.rgSortingTypeChanged = true;

                        break;
                    case 2:
                        if (!this.isDataDirty)
                        {
                            // Adds the default tab first, so it is tab 0, then one tab per level
                            // except keys ending in [(All)].
                            this.sortOrderSelectedDefault = this.SortOrderTabPageAdd(String.Empty);
                            
                            foreach (string key in this.levels.Keys)
                                if (!key.EndsWith("[(All)]"))
                                    this.SortOrderTabPageAdd(key);

                            this.isDataDirty = true;
                        }

                        // Only after mode 1 has been shown: an edited single rule is copied into
                        // the default tab, and the options are copied over as well.
                        if (this.rgSortingTypeChanged)
                        {
                            if (this._sortOrder.IsDirty)
                            {
                                this.sortOrderSelectedDefault.DataSource = this._sortOrder.ConfigurationBOGet();
                                this.sortOrderSelectedDefault.DataBind();
                                this.sortOrderSelectedDefault.DataUpdate(true);
                            }

                            // Copy checkbox and radiogroup values.
                            this._rgSortOrder2.EditValue = this._rgSortOrder.EditValue;
                            this._ceSaveHierarchy2.Checked = this._ceSaveHierarchy.Checked;
                        }

                        this._gcSortRule.Visible = false;
                        this._tcSortOrders.Visible = true;
                        this._rgSortOrder2.Visible = true;
                        this._lblSortOrder2.Visible = true;
                        this._ceSaveHierarchy2.Visible = true;
                        break;
                }

                // Any mode change marks the control as changed. This includes changes made through
                // SortingTypeSet in DataBind whenever they raise this handler.
                this.updateSort = true;
            }
            finally
            {
                base.CursorRestore();
            }
        }

        /// <summary>
        /// An empty key gives the default caption from resources. Any other key must exist in
        /// levels, otherwise the indexer throws KeyNotFoundException.
        /// </summary>
        private SortOrderTabPageUC SortOrderTabPageAdd(string sortOrderLevel)
        {
            string caption;

            if (string.IsNullOrEmpty(sortOrderLevel))
            {
                caption = this.StringGet("Common_CaptionCap_Default");
            }
            else
            {
                caption = this.levels[sortOrderLevel];
            }

            SortOrderTabPageUC page = new SortOrderTabPageUC(caption, this.measures, this.dimensions, this.calculatedMembers, this.properties, this.levels, sortOrderLevel);

            page.Dock = DockStyle.Fill;
            this._tcSortOrders.TabPages.Add(page);

            return page;
        }

        /// <summary>
        /// Cancels leaving the current tab while its rule fails validation.
        /// </summary>
        private void XtraTabControlDeselecting(object sender, TabPageCancelEventArgs e)
        {
            if (!this.DataValidityCheck())
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Refreshes the newly selected tab each time the selection changes.
        /// </summary>
        private void XtraTabControlSelectedTabPageChanged(object sender, EventArgs e)
        {
            if (this._tcSortOrders.SelectedTabPage != null)
                ((SortOrderTabPageUC)this._tcSortOrders.SelectedTabPage).DataUpdate();
        }

        #endregion Event Handling
    }

}
