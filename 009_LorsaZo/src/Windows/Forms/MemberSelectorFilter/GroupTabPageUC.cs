/*
 * Edits one filter group as a tab page: a group name, a join type picked from the FilterJoinType
 * values, and an ordered row of condition tabs, each a ConditionTabPageUC. The constructor stores
 * the metadata collections that every new condition tab is built with. DataBind fills the controls
 * from DataSource, and ConfigurationBOGet reads them back into a new FilterGroupClass, which
 * ConfigurationGet saves to XML. Add, remove and move actions refresh button state through
 * AvailibilityUpdate and mark the group dirty. Adding a condition, or leaving the selected one, is
 * blocked while that condition fails DataValidityCheck.
 */
using System;
using DevExpress.Utils;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.Editors;
using OlapFramework.Olap.Metadata;
using OlapFramework.Business.Filter;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using LorsaZo.Olap.Designer;
using DevExpress.XtraTab;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors;
using FrameworkBase.Utils;

namespace LorsaZo.Windows.Forms.MemberSelectorFilter
{
    /// <summary>
    /// Represents a standard group tab page UserControl
    /// </summary>
    public partial class GroupTabPageUC : AdvancedTabPage
    {
        #region Fields
        /// <summary>
        /// Icons shared by every instance and loaded once by the static constructor, which runs
        /// before any instance's InitializeComponent reads them; the designer uses indexes 0 to 3
        /// for move left, move right, add and remove.
        /// </summary>
        private static Images m_toolBarIcons;

        // FIELDS --------------------------

        // metadata
        private OlapMemberCollectionBase m_calculatedMemberCollection;
        /// <summary>
        /// Set only through DataSource and read only by DataBind; ConfigurationBOGet builds a new
        /// object instead of changing this one.
        /// </summary>
        private FilterGroupClass m_filterGroupBO;
        private OlapDimensionCollectionBase m_dimensionCollection;
        /// <summary>
        /// This flag and the collections around it are handed unchanged to each ConditionTabPageUC
        /// that AddCondition creates.
        /// </summary>
        private bool m_generateMode;
        private bool m_isDirty;
        private bool m_isFilterLevel;
        private List<OlapLevelObjectBase> m_levelList;
        private OlapMeasureCollectionBase m_measureCollection;
        private DesignerPropertyCollection m_masterProperties;
        private System.ComponentModel.IContainer components;
        private AdvancedTabControl _tcConditions;
        private AdvancedButton _btnConditionAdd;
        private AdvancedButton _btnConditionRemove;
        private AdvancedTextEdit _tbGroupTabName;
        private AdvancedLabel _lblGroupTabName;
        private DevExpress.XtraEditors.RadioGroup _rgConditionsJoinType;
        private AdvancedLabel _lblConditionsJoinType;
        private AdvancedButton _btnConditionMoveLeft;
        private AdvancedButton _btnConditionMoveRight;
        #endregion
        static GroupTabPageUC()
        {
            m_toolBarIcons = AdvancedImageCollection.ImageCollectionGet(typeof(MembersConditionalFilterUC), new System.Drawing.Size(16, 16)).Images;
        }
        /// <summary>
        /// Initialized a new instance of the <see cref="GroupTabPageUC"/> class
        /// </summary>
        public GroupTabPageUC(string aName, OlapMeasureCollectionBase aMeasures, OlapDimensionCollectionBase aDimensions, OlapMemberCollectionBase aCalculatedMembers, DesignerPropertyCollection aProperties, List<OlapLevelObjectBase> aLevels, bool aConditionAdd, bool aIsFilterLevel, bool aGenerateMode)
        {
            // 1. InitializeComponent
            this.InitializeComponent();

            // 2. extra initialization
            foreach (FilterJoinType iType in Enum.GetValues(typeof(FilterJoinType)))
            {
                // Each item's value is the enum member itself, which ConfigurationBOGet casts back
                // and DataBind searches by; captions come from the resource assembly.
                this._rgConditionsJoinType.Properties.Items.Add(new RadioGroupItem(iType, ResourceUtils.StringGet(iType, this.ResourceAssembly)));
            }
            // Selects the first enum value returned by Enum.GetValues as the default join type.
            _rgConditionsJoinType.SelectedIndex = 0;
            // Sets the name box and this page's Text together; after this,
            // OnGroupTabNameTextChanged keeps them equal.
            this._tbGroupTabName.Text = this.Text = aName;
            this.m_measureCollection = aMeasures;
            this.m_dimensionCollection = aDimensions;
            this.m_calculatedMemberCollection = aCalculatedMembers;
            this.m_masterProperties = aProperties;
            this.m_levelList = aLevels;
            this.m_isFilterLevel = aIsFilterLevel;
            this.m_generateMode = aGenerateMode;

            // When true the group starts with one empty condition tab; otherwise it starts with
            // none until DataBind or the Add button adds some.
            if (aConditionAdd)
            {
                this.AddCondition();
            }
            this.AvailibilityUpdate();
        }

        #region Handlers
        private void OnAdd(object sender, EventArgs e)
        {
            // The selected condition must be valid first; if it is not, the click does nothing.
            if (DataValidityCheck())
            {
                // add a new condition
                this.AddCondition();
                // AddCondition appends at the end, so selecting the last index shows the new tab.
                this._tcConditions.SelectedTabPageIndex = this._tcConditions.TabPages.Count - 1;
                this.AvailibilityUpdate();
                this.SetAsDirty();
            }
        }
        private void OnMoveLeft(object sender, EventArgs e)
        {
            // move a member to the left in the list
            var tTabPageCollection = this._tcConditions.TabPages;
            // The target index is one before the current one, e.g. index 2 gives Move(1, page);
            // the button is disabled at index 0.
            int tIndex = this._tcConditions.SelectedTabPageIndex - 1;
            tTabPageCollection.Move(tIndex, this._tcConditions.SelectedTabPage);
            this.AvailibilityUpdate();
            this.SetAsDirty();
        }
        private void OnMoveRight(object sender, EventArgs e)
        {
            // move a member to the right in the list
            var tTabPageCollection = this._tcConditions.TabPages;
            // The target index is two past the current one, e.g. index 1 gives Move(3, page); the
            // button is disabled on the last tab.
            int tIndex = this._tcConditions.SelectedTabPageIndex + 2;
            tTabPageCollection.Move(tIndex, this._tcConditions.SelectedTabPage);
            this.AvailibilityUpdate();
            this.SetAsDirty();
        }
        private void OnRemove(object sender, EventArgs e)
        {
            var tTabPageCollection = this._tcConditions.TabPages;
            // Removes the selected tab without validating it first.
            tTabPageCollection.RemoveAt(this._tcConditions.SelectedTabPageIndex);
            this.AvailibilityUpdate();
            this.SetAsDirty();
        }
        private void OnGroupTabNameTextChanged(object sender, EventArgs e)
        {
            // Mirrors the edited name into this page's Text.
            this.Text = ((AdvancedTextEdit)sender).Text;
        }
        private void OnDeselecting(object sender, TabPageCancelEventArgs e)
        {
            if (!DataValidityCheck())
            {
                // Keeps the invalid condition selected so the user must correct it before
                // switching tabs.
                e.Cancel = true;
            }
        }
        #endregion
        #region User interface
        /// <summary>
        /// Updates the avilability of controls
        /// </summary>
        private void AvailibilityUpdate()
        {
            // The join type only matters once there are two or more conditions to join.
            this._lblConditionsJoinType.Enabled = this._rgConditionsJoinType.Enabled = this._tcConditions.TabPages.Count > 1;
            this._btnConditionMoveLeft.Enabled = this._tcConditions.SelectedTabPageIndex > 0;
            // With no tabs the selected index is -1, which equals Count - 1, so the button stays
            // disabled.
            this._btnConditionMoveRight.Enabled = this._tcConditions.SelectedTabPageIndex != this._tcConditions.TabPages.Count - 1;
            this._btnConditionAdd.Enabled = true;
            this._btnConditionRemove.Enabled = this._tcConditions.TabPages.Count != 0;
        }
        #endregion
        #region Condition handling
        /// <summary>
        /// Adds a new empty condition at the end of the tab list
        /// </summary>
        private void AddCondition()
        {
            // The name is the resource prefix followed by the next free number, e.g. tabs named
            // prefix+1 and prefix+3 give prefix+4.
            var tName = this.ConditionNamePrefixGet();
            string tTabPageName = tName + this.ConditionNameSuffixGet();
            ConditionTabPageUC tTabPage = new ConditionTabPageUC(tTabPageName, this.m_measureCollection, this.m_dimensionCollection, this.m_calculatedMemberCollection, this.m_masterProperties, this.m_levelList, this.m_isFilterLevel, this.m_generateMode);
            tTabPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tcConditions.TabPages.Add(tTabPage);
            this.AvailibilityUpdate();
            this.SetAsDirty();
        }
        /// <summary>
        /// Adds a condition based on a FilterConditionClass
        /// </summary>
        /// <param name="filter"></param>
        private void AddCondition(FilterConditionClass filter)
        {
            // Unlike the parameterless overload, no generated name is passed; the tab is filled by
            // binding it to the given condition.
            string tTabPageName = null;
            ConditionTabPageUC tTabPage = new ConditionTabPageUC(tTabPageName, this.m_measureCollection, this.m_dimensionCollection, this.m_calculatedMemberCollection, this.m_masterProperties, this.m_levelList, this.m_isFilterLevel, this.m_generateMode);
            // DataSource must be set before DataBind, which reads it.
            tTabPage.DataSource = filter;
            tTabPage.DataBind();
            tTabPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tcConditions.TabPages.Add(tTabPage);
            this.AvailibilityUpdate();
            // Because this overload marks the group dirty, loading through DataBind leaves IsDirty
            // true until the caller sets it back to false.
            this.SetAsDirty();
        }
        #endregion
        #region Misc
        /// <summary>
        /// Sets that the DTO has been modified
        /// </summary>
        private void SetAsDirty()
        {
            this.m_isDirty = true;
        }
        private string ConditionNamePrefixGet()
        {
            return ResourceUtils.StringGet("GroupTabPageUC_ConditionDefaultNamePrefix", this.ResourceAssembly);
        }
        /// <summary>
        /// Returns one more than the highest number found after the prefix in existing tab names;
        /// returns 1 when no tab matches.
        /// </summary>
        private int ConditionNameSuffixGet()
        {
            string tName = this.ConditionNamePrefixGet();
            int retVal = 0;
            foreach (ConditionTabPageUC tTabPage in this._tcConditions.TabPages)
            {
                int tValue;
                // Only names that are exactly the prefix followed by an integer count; a renamed
                // tab or trailing text after the number is ignored.
                if (tTabPage.Text.StartsWith(tName) && int.TryParse(tTabPage.Text.Substring(tName.Length), out tValue))
                {
                    if (retVal < tValue)
                    {
                        retVal = tValue;
                    }
                }
            }
            return ++retVal;
        }
        #endregion
        #region Public methods
        /// <summary>
        /// Gets the filter from the user interface.
        /// </summary>
        /// <returns></returns>
        public FilterGroupClass ConfigurationBOGet()
        {
            var retVal = new FilterGroupClass();

            // 1.
            retVal.Name = this._tbGroupTabName.Text;
            // Reads back the enum value stored in the selected radio item.
            retVal.JoinType = (FilterJoinType)this._rgConditionsJoinType.Properties.Items[this._rgConditionsJoinType.SelectedIndex].Value;

            //2.
            foreach (ConditionTabPageUC tTabPage in this._tcConditions.TabPages)
            {
                // Conditions are added in tab order, so moving tabs changes their order in the
                // saved group.
                retVal.Conditions.Add(tTabPage.ConfigurationBOGet());
            }
            return retVal;
        }
        public XmlNode ConfigurationGet(XmlNode aParentNode)
        {
            var tFilock = this.ConfigurationBOGet();
            // Builds a fresh business object from the current controls and returns whatever its
            // Save produces under the parent node.
            return tFilock.Save(aParentNode);
        }
        public void DataBind()
        {
            // Without a DataSource the controls keep their current state.
            if (this.m_filterGroupBO == null)
                return;

            // 1. 
            this._tbGroupTabName.Text = this.m_filterGroupBO.Name;
            // Maps the stored join type to the radio item holding that enum value.
            this._rgConditionsJoinType.SelectedIndex = this._rgConditionsJoinType.Properties.Items.GetItemIndexByValue(m_filterGroupBO.JoinType);

            // 2.
            foreach (FilterConditionClass tFilter in this.m_filterGroupBO.Conditions.Values)
            {
                // Each condition becomes a new tab appended after any tabs already present.
                this.AddCondition(tFilter);
            }

            // 3. Update controls
            this.AvailibilityUpdate();
        }
        public bool DataValidityCheck()
        {
            // With no condition selected there is nothing to validate, so the group counts as
            // valid.
            if (this._tcConditions.SelectedTabPageIndex == -1)
                return true;

            // Only the selected condition is checked; other tabs are validated when they become
            // selected and are then left.
            return ((ConditionTabPageUC)this._tcConditions.SelectedTabPage).DataValidityCheck();
        }
        /// <summary>
        /// Gets or sets the databinding source
        /// </summary>
        public FilterGroupClass DataSource
        {
            get { return this.m_filterGroupBO; }
            set { this.m_filterGroupBO = value; }
        }
        /// <summary>
        /// Gets/sets data is modifed
        /// </summary>
        public bool IsDirty
        {
            get
            {
                // The group is dirty if its own flag is set or any condition tab reports changes.
                if (this.m_isDirty)
                {
                    return true;
                }

                foreach (ConditionTabPageUC tConditionTabPage in this._tcConditions.TabPages)
                {
                    if (tConditionTabPage.IsDirty)
                        return true;
                }

                return false;
            }
            set
            {
                // Setting the flag also pushes the same value to every condition tab, so false
                // clears the whole group.
                this.m_isDirty = value;
                foreach (ConditionTabPageUC tConditionTabPage in this._tcConditions.TabPages)
                {
                    tConditionTabPage.IsDirty = value;
                }
            }
        }
        #endregion
    }
}
