/*
 * Edits one filter condition on a tab page. A condition compares either a measure value or a
 * member property, and an MDX type is handled when it is loaded. The constructor fills the choice
 * lists and shifts the panels to suit level-filter mode and generate mode. The caller sets
 * DataSource and then calls DataBind to load a FilterConditionClass into the controls.
 * DataValidityCheck marks fields that fail to parse, DataUpdate makes sure the hierarchy context
 * has been filled, and ConfigurationBOGet or ConfigurationGet read the controls back into a new
 * FilterConditionClass. The fields _lastHierarchiesData and _isUpdedated decide whether the
 * hierarchy XML comes from the context controls or from the cached document.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using FormsFramework.Utils;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.Editors;
using FrameworkBase.Collections;
using FrameworkBase.Exceptions;
using FrameworkBase.Utils;
using OlapFramework.Business.Filter;
using OlapFramework.Olap.Metadata;
using OlapFormsFramework.Windows.Forms;
using LorsaZo.Olap.Designer;
using LorsaZo.Windows.Forms.SortFilter;

namespace LorsaZo.Windows.Forms.MemberSelectorFilter
{
    /// <summary>
    /// Funkčnost uživatelského formuláře zobrazovaného na záložce.
    /// </summary>
    public partial class ConditionTabPageUC : AdvancedTabPage
    {

        #region constants
        /// <summary>
        /// Compared for equality with the selected FilterComparison. When they match and the
        /// selected condition also carries ConditionDateFlag, the date editors replace the text
        /// boxes for both parameters.
        /// </summary>
        private const int ComparisonDateTime = 4587520; // hodnota FilterComparison pro porovnání datumů
        /// <summary>
        /// In DataValidityCheck, a property comparison equal to this value makes the parameters
        /// parse as unsigned integers, unless the real-number or contains rules apply first.
        /// </summary>
        private const int ComparisonInteger = 1245184; // hodnota FilterComparison vyžadující celé nezáporné číslo
        /// <summary>
        /// Passed as the options mask to FillEnumComboBox, which keeps only the FilterComparison
        /// values that contain every bit of the mask.
        /// </summary>
        private const int ComparisonMaskString = 65536; // maska porovnání pro textovou vlastnost
        /// <summary>
        /// Mask used for date-typed properties in _cbProperty_SelectedValueChanged.
        /// </summary>
        private const int ComparisonMaskDateTime = 262144; // maska porovnání pro datumovou vlastnost
        /// <summary>
        /// Mask used for numeric properties, and also when no property is selected.
        /// </summary>
        private const int ComparisonMaskValue = 2424832; // maska porovnání pro číselnou vlastnost
        /// <summary>
        /// Tested with a bitwise AND on the selected FilterCondition, so only the bits of this flag
        /// matter and not the whole value.
        /// </summary>
        private const int ConditionDateFlag = 16777216; // příznak podmínky pracující s datem
        /// <summary>
        /// When this bit is set in the condition, parameters are validated as real numbers. Measure
        /// conditions without it are validated as unsigned integers.
        /// </summary>
        private const int ConditionRealNumbers = 33554432; // příznak podmínky pracující s reálnými čísly
        /// <summary>
        /// Matched exactly, together with ConditionNotContains, to pick mask validation, which
        /// allows a '*' only as the first or last character.
        /// </summary>
        private const int ConditionContains = 2424845; // podmínka "obsahuje"
        private const int ConditionNotContains = 2424846; // podmínka "neobsahuje"

        // podmínky nabízené pro measure
        private static readonly int[] MeasureConditions = new int[] { 41353216, 41353217, 18022402, 18022403, 1245188, 1245189, 24576006, 24576007, 24576008, 24576009, 24576010, 24576011, 24576012 };

        /// <summary>
        /// Passed on to FillHierarchies together with _odcDimensions when the hierarchy context is
        /// filled.
        /// </summary>
        private readonly OlapMemberCollectionBase _odcMembers; // member, pro které je filtr/řazení tvořeno
        private FilterConditionClass _filterCondition; // filtrační podmínka
        private readonly OlapDimensionCollectionBase _odcDimensions; // dimenze pro kontext
        private readonly bool _generateMode; // true, pokud je filtr použit v designeru OlapReport a je ho možné generovat do nového datového zdroje
        /// <summary>
        /// Set after the first hint popup in a validation pass, so that only the first invalid
        /// field pops a hint. DataValidityCheck resets it to false.
        /// </summary>
        private bool _showDefaultToolTipMessage; // true, pokud má být zobrazena uživatelská nápověda pro vstup do buněk pro vstup hodnot
        /// <summary>
        /// Set by any wired EditValueChanged handler. It is cleared only through the IsDirty
        /// setter.
        /// </summary>
        private bool _isDirty; // true, pokud došlo k úpravě dat na záložce
        /// <summary>
        /// When true, the level combo is shown, the panels are shifted down, and ConfigurationBOGet
        /// stores the selected level.
        /// </summary>
        private readonly bool _isFilterLevel; // true, pokud je filtr nastavován na úrovni filtru
        /// <summary>
        /// Used by DataBind to find the stored level by ID, and by ConfigurationBOGet to decide
        /// whether a property fits all levels.
        /// </summary>
        private readonly List<OlapLevelObjectBase> _levels; // seznam filtračních úrovní
        /// <summary>
        /// Always a document whose first child is a Hierarchies element. DataBind replaces it with
        /// the loaded or an empty context, and ConfigurationBOGet returns it unchanged until the
        /// context has been filled.
        /// </summary>
        private XmlDocument _lastHierarchiesData; // poslední xml cachovaného kontext
        /// <summary>
        /// Once true, FillHierarchies is not run again, and ConfigurationBOGet builds the hierarchy
        /// XML from the context controls instead of from _lastHierarchiesData.
        /// </summary>
        private bool _isUpdedated; // nastaveno na true, jakmile došlo k aktualizaci dat
        /// <summary>
        /// Holds the supplied measures plus one placeholder entry with an empty key. Adding the
        /// placeholder here leaves the caller's aMeasures collection untouched.
        /// </summary>
        private readonly DesignerMeasureCollection _designerMeasureCollection;
        private readonly DesignerPropertyCollection _designerPropertyCollection;

        #endregion constants

        #region constructors and destructors
        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="aName">jméno konfigurace</param>
        /// <param name="aMeasures">dostupné measury</param>
        /// <param name="aDimensions">dostupné dimenze</param>
        /// <param name="aCalculatedMembers">dostupné vypočítané members</param>
        /// <param name="aProperties">dostupné properties</param>
        /// <param name="aLevels">filtrační úrovně</param>
        /// <param name="aIsFilterLevel">true, pokud je filtr nastavován na úrovni filtru</param>
        /// <param name="aGenerateMode">true, pokud je filtr použit v designeru OlapReport a je ho možné generovat do nového datového zdroje</param>
        public ConditionTabPageUC(string aName, OlapMeasureCollectionBase aMeasures, OlapDimensionCollectionBase aDimensions, OlapMemberCollectionBase aCalculatedMembers, DesignerPropertyCollection aProperties, List<OlapLevelObjectBase> aLevels, bool aIsFilterLevel, bool aGenerateMode)
        {
            //
            // Required designer variables
            //
            this.InitializeComponent();
            
            // Recreates the font of the generate-mode check box in bold, keeping its family and
            // size.
            this._ceGenerateMode.Font = FontUtils.FontCreate(this._ceGenerateMode.Font.FontFamily, this._ceGenerateMode.Font.Size, FontStyle.Bold);

            // With options 0 the mask test (value & 0) == 0 passes for every FilterComparison
            // value, so all of them are listed. The property handler later narrows the list to the
            // property's type.
            this.FillEnumComboBox(this._cbPropertyComparison, typeof(FilterComparison), 0);
            this.FillMeasureConditionComboBox();

            //
            // inicializace nového nastavení Filter/SortConfiguration
            //

            this._tbConditionTabName.Text = this.Text = aName;
            // The collection is marked as fetched and is filled from aMeasures in the loop below.
            this._designerMeasureCollection = new DesignerMeasureCollection(null, null, null) { IsFetched = true };
            foreach (DictionaryEntry item in aMeasures)
            {
                this._designerMeasureCollection.Add(item.Key as string, item.Value);
            }
            // Placeholder measure with an empty ID and a caption taken from resources. It is
            // selected by default, so a condition saved without choosing a measure stores an empty
            // Measure ID.
            DesignerMeasureObject none = new DesignerMeasureObject("", ResourceUtils.StringGet("Common_Caption_FirstMeasure", this.ResourceAssembly)) { MeasureType = OlapMeasureType.mtMeasure };
            this._designerMeasureCollection.Add("", none);
            this._oeMeasure.DataInit(this._designerMeasureCollection, OlapEditMode.oemMeasures);
            this._oeMeasure.SelectedItem = none;
            this._odcDimensions = aDimensions;
            _odcMembers = aCalculatedMembers;
            _designerPropertyCollection = aProperties;
            _levels = aLevels;
            _isFilterLevel = aIsFilterLevel;
            _generateMode = aGenerateMode;
            // Generate mode reveals the check box at y = 107. The context control moves from y 107
            // to 131 and loses the same 24 px of height, so its bottom edge stays where it was.
            if (aGenerateMode)
            {
                // v genero
                this._ocMeasureContext.Location = new Point(0, 131);
                // Keeps the current width and subtracts 24 from the height, matching the 24 px
                // downward move.
                this._ocMeasureContext.Size = new Size(this._ocMeasureContext.Size.Width, this._ocMeasureContext.Size.Height - 24);
                this._ceGenerateMode.Visible = true;
            }
            // Level mode moves all three condition panels from y 58 to 84 and shrinks them from
            // height 257 to 231, keeping their bottom at 315. The condition-type row moves down 26
            // px to free y = 34 for the level combo. Outside level mode, the property combo is
            // filled directly with every property.
            if (aIsFilterLevel)
            {
                // jsme ve filtru
                this._pnlMeasureValue.Location = new Point(0, 84);
                this._pnlMeasureValue.Size = new Size(313, 231);
                this._pnlPropertyValue.Location = new Point(0, 84);
                this._pnlPropertyValue.Size = new Size(313, 231);
                this._pnlMDX.Location = new Point(0, 84);
                this._pnlMDX.Size = new Size(313, 231);
                this._lblConditionType.Location = new Point(2, 63);
                this._cbConditionType.Location = new Point(73, 60);
                this._lblLevel.Visible = true;
                this._cbLevel.Visible = true;
                // First level item, with an empty ID. FillPropertyComboBox treats an empty ID as
                // "no filter" and lists every property.
                DesignerLevelObject allLevels = new DesignerLevelObject("", ResourceUtils.StringGet("ConditionTabPageUC_AllLevels_Caption", this.ResourceAssembly));
                this._cbLevel.Properties.Items.Add(new ImageComboBoxItem(allLevels.Caption, allLevels));
                foreach (OlapLevelObjectBase level in aLevels)
                {
                    // Each level becomes an item whose value is the level object itself. DataBind
                    // selects by object and _cbLevel_SelectedValueChanged reads its ID.
                    this._cbLevel.Properties.Items.Add(new ImageComboBoxItem(level.Caption, level));
                }
                // Index 0 is the all-levels item added above.
                this._cbLevel.SelectedIndex = 0; // nastavíme All Levels
            }
            else this.FillPropertyComboBox(null);

            // inicializace XML pro kontext
            this._lastHierarchiesData = CreateIniXml();
            // inicializace comboboxu s operátory
            this.FillEnumComboBox(this._cbConditionType, typeof(FilterConditionType), 0);
            // MDX is removed from the choices, but ShowConditionPanel, ConfigurationBOGet and
            // DataBind still contain fctMDX branches.
            this._cbConditionType.Properties.Items.Remove(this._cbConditionType.Properties.Items.GetItem(FilterConditionType.fctMDX)); // Odebereme MDX z údajů o podmínce
            // Measure value is the default type; selecting it goes through ShowConditionPanel.
            this._cbConditionType.SelectedValue = FilterConditionType.fctMeasureValue;
        }
        #endregion constructors and destructors

        #region handles
        /// <summary>
        /// Obsluha události, kdy dojde ke změně podmínky pro measure.
        /// Nastaví viditelnost a šířku polí pro parametry.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _cbMeasureCondition_SelectedValueChanged(object sender, EventArgs e)
        {
            // The Y label and box are shown only for two-parameter conditions, and X is then
            // narrowed to leave room for them. With the designer positions, Y's right edge is 190
            // + 119 = 309 and X's left edge is 73. Two parameters give X a width of 309 - 73 - 161
            // = 75, and one parameter gives 236, spanning the full row.
            this._tbMeasureX.Width = (this._lblMeasureY.Visible = this._tbMeasureY.Visible = FilterConditionClass.ConditionHasTwoParameters((FilterCondition)this._cbMeasureCondition.SelectedValue))
                    ? this._tbMeasureY.Right - this._tbMeasureX.Left - 161
                    : this._tbMeasureY.Right - this._tbMeasureX.Left;
        }

        /// <summary>
        /// naplní cbMeasureCondition podmínky pro porovnávání
        /// </summary>
        private void FillMeasureConditionComboBox()
        {
            // Keys are FilterCondition values and texts are their resource captions. A repeated
            // value in MeasureConditions would make Dictionary.Add throw.
            Dictionary<object, string> dictionaryDataSource = new Dictionary<object, string>();
            foreach (int condition in MeasureConditions)
            {
                // Each raw number in MeasureConditions is cast to FilterCondition; no mask
                // filtering is applied to the measure list.
                this.AddCondition(dictionaryDataSource, (FilterCondition)condition);
            }
            this._cbMeasureCondition.Properties.DataSource = dictionaryDataSource;
            this._cbMeasureCondition.Properties.DataBind();
            // Starts with the first condition in the data source selected.
            this._cbMeasureCondition.SelectedIndex = 0;
        }

        private void AddCondition(IDictionary dictionaryDataSource, FilterCondition filterCondition)
        {
            // The caption is looked up in resources using the enum value as key. Non-generic
            // IDictionary.Add throws on a duplicate key.
            dictionaryDataSource.Add(filterCondition, ResourceUtils.StringGet(filterCondition, this.ResourceAssembly));
        }

        /// <summary>
        /// Obsluha události, kdy je vybrána vlastnost pro podmínku.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _cbProperty_SelectedValueChanged(object sender, EventArgs e)
        {
            // With no property selected, the comparison list falls back to the numeric mask and
            // the type switch below is skipped.
            if (this._cbProperty.SelectedIndex == -1)
            {
                this.FillEnumComboBox(this._cbPropertyComparison, typeof(FilterComparison), ComparisonMaskValue);
                return;
            }
            // The property's value type picks the mask for the comparison list. FillEnumComboBox
            // then reselects index 0, so any earlier comparison choice is lost.
            switch (((DesignerPropertyObject)this._cbProperty.SelectedValue).PropertyValueType)
            {
                case OlapPropertyValueType.pvtText:
                    this.FillEnumComboBox(this._cbPropertyComparison, typeof(FilterComparison), ComparisonMaskString);
                    break;
                case OlapPropertyValueType.pvtDateTime:
                    this.FillEnumComboBox(this._cbPropertyComparison, typeof(FilterComparison), ComparisonMaskDateTime);
                    break;
                case OlapPropertyValueType.pvtNumber:
                    this.FillEnumComboBox(this._cbPropertyComparison, typeof(FilterComparison), ComparisonMaskValue);
                    break;
                default:
                    // Any value type other than text, date/time or number raises an
                    // IndexOutOfRange framework exception.
                    throw new ExceptionFramework("PropertyValueType " + ((DesignerPropertyObject)this._cbProperty.SelectedValue).PropertyValueType + " is not handled.", ExceptionKind.IndexOutOfRange);
            }
        }

        /// <summary>
        /// Zobrazí panel odpovídající zvolenému typu podmínky.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _cbConditionType_SelectedValueChanged(object sender, EventArgs e)
        {
            this.ShowConditionPanel((FilterConditionType)this._cbConditionType.SelectedValue);
        }

        /// <summary>
        /// Zobrazí panel pro daný typ podmínky, ostatní panely skryje.
        /// </summary>
        /// <param name="conditionType">typ podmínky</param>
        private void ShowConditionPanel(FilterConditionType conditionType)
        {
            // All three panels are hidden first, so at most one is visible after the switch.
            this._pnlMDX.Visible = this._pnlPropertyValue.Visible = this._pnlMeasureValue.Visible = false;
            switch (conditionType)
            {
                case FilterConditionType.fctMeasureValue:
                    // The hierarchy context is filled lazily, once, and only while this page
                    // contains focus. Binding or building the page off-screen therefore does not
                    // fill it; DataUpdate covers the case where the user never visits the measure
                    // panel.
                    if (!this._isUpdedated && this.ContainsFocus)
                    {
                        // Fills the context from the first child of _lastHierarchiesData, the
                        // Hierarchies root, using the dimensions and members passed to the
                        // constructor.
                        this.FillHierarchies(this._lastHierarchiesData.FirstChild, this._lastHierarchiesData.FirstChild, this._odcDimensions, this._odcMembers);
                        this._isUpdedated = true;
                    }
                    this._pnlMeasureValue.Visible = true;
                    break;
                case FilterConditionType.fctProperty:
                    this._pnlPropertyValue.Visible = true;
                    break;
                case FilterConditionType.fctMDX:
                    this._pnlMDX.Visible = true;
                    break;
            }
        }

        /// <summary>
        /// Naplní cbPropertyCondition podmínky pro porovnávání stringu
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _cbPropertyComparison_SelectedValueChanged(object sender, EventArgs e)
        {
            // Null occurs while the comparison list is empty, for example during a refill; there
            // is nothing to derive then.
            if (this._cbPropertyComparison.SelectedValue == null) return;
            // The selected comparison value acts as the mask, so only conditions that contain all
            // of the comparison's bits are offered.
            this.FillEnumComboBox(this._cbPropertyCondition, typeof(FilterCondition), (int)this._cbPropertyComparison.SelectedValue);
            // The date editor is used only for a date comparison combined with a date-flagged
            // condition. The text box is its exact opposite, so exactly one X editor is visible.
            this._dePropertyX.Visible = (int)(FilterComparison)this._cbPropertyComparison.SelectedValue == ComparisonDateTime
                && ((int)(FilterCondition)this._cbPropertyCondition.SelectedValue & ConditionDateFlag) == ConditionDateFlag;
            this._tbPropertyX.Visible = !this._dePropertyX.Visible;

            // The Y editors follow the same date-or-text choice, but only for conditions that take
            // two parameters. Otherwise both Y editors are hidden.
            if (FilterConditionClass.ConditionHasTwoParameters((FilterCondition)this._cbPropertyCondition.SelectedValue))
            {
                this._tbPropertyY.Visible = !(this._dePropertyY.Visible = (int)(FilterComparison)this._cbPropertyComparison.SelectedValue == ComparisonDateTime
                && ((int)(FilterCondition)this._cbPropertyCondition.SelectedValue & ConditionDateFlag) == ConditionDateFlag);
            }
            else
            {
                this._tbPropertyY.Visible 
                    = this._dePropertyY.Visible = false;
            }
        }

        /// <summary>
        /// Obsluha události, kdy dojde ke změně podmínky pro vlastnost.
        /// Nastaví viditelnost a šířku polí pro parametry.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _cbPropertyCondition_SelectedValueChanged(object sender, EventArgs e)
        {
            if (this._cbPropertyCondition.SelectedValue != null)
            {
                // Same width rule as the measure panel, applied to both X editors at once. For
                // example, 309 - 73 - 161 = 75 with two parameters, or 236 with one. It also shows
                // the Y label only for two-parameter conditions.
                this._dePropertyX.Width = this._tbPropertyX.Width = (this._lblPropertyY.Visible = FilterConditionClass.ConditionHasTwoParameters((FilterCondition)this._cbPropertyCondition.SelectedValue))
                    ? this._tbPropertyY.Right - this._tbPropertyX.Left - 161
                    : this._tbPropertyY.Right - this._tbPropertyX.Left;
            }
            // Returns while either list is empty, because the casts below would fail on a null
            // value.
            if (this._cbPropertyCondition.SelectedValue == null || this._cbPropertyComparison.SelectedValue == null) return;
            // Repeats the editor choice from the comparison handler, because changing only the
            // condition can switch between date and text editors.
            this._tbPropertyX.Visible = !(this._dePropertyX.Visible = (int)(FilterComparison)this._cbPropertyComparison.SelectedValue == ComparisonDateTime
                && ((int)(FilterCondition)this._cbPropertyCondition.SelectedValue & ConditionDateFlag) == ConditionDateFlag);
            if (FilterConditionClass.ConditionHasTwoParameters((FilterCondition)this._cbPropertyCondition.SelectedValue))
            {
                this._tbPropertyY.Visible = !(this._dePropertyY.Visible = (int)(FilterComparison)this._cbPropertyComparison.SelectedValue == ComparisonDateTime
                    && ((int)(FilterCondition)this._cbPropertyCondition.SelectedValue & ConditionDateFlag) == ConditionDateFlag);
            }
            else
            {
                this._tbPropertyY.Visible
                    = this._dePropertyY.Visible = false;
            }
        }

        /// <summary>
        /// Přenese název podmínky do titulku záložky.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _tbConditionTabName_TextChanged(object sender, EventArgs e)
        {
            // Mirrors the name field into the page's Text, so the tab caption follows what the
            // user types.
            this.Text = ((TextEdit)sender).Text;
        }

        /// <summary>
        /// Obsluha události, kdy je vybrána úroveň filtru.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _cbLevel_SelectedValueChanged(object sender, EventArgs e)
        {
            // The all-levels item has an empty ID, which makes FillPropertyComboBox list every
            // property.
            this.FillPropertyComboBox(((OlapLevelObjectBase)this._cbLevel.SelectedValue).ID);
        }

        /// <summary>
        /// Naplní cbProperty vlastnostmi pro danou úroveň.
        /// </summary>
        /// <param name="levelID">The level ID.</param>
        private void FillPropertyComboBox(string levelID)
        {
            // The list is cleared first, so properties from a previously selected level do not
            // remain.
            this._cbProperty.Properties.Items.Clear();
            // A null or empty level ID means the whole collection. Any other ID keeps only the
            // properties that FilterByContainsLevel returns for that level.
            DesignerPropertyCollection dpc = string.IsNullOrEmpty(levelID) ? this._designerPropertyCollection : this._designerPropertyCollection.FilterByContainsLevel(levelID);
            if (dpc.Count > 0)
                foreach (OlapPropertyObjectBase dpo in dpc.Values) this._cbProperty.Properties.Items.Add(new ImageComboBoxItem(dpo.Caption, dpo));
            // Selects the first listed property after each refill, discarding any previous
            // selection.
            this._cbProperty.SelectedIndex = 0;
        }
        #endregion handles

        #region utilities

        /// <summary>
        /// Vytvoří prázdný XML document s kořenovým prvkem Hierarchies
        /// </summary>
        /// <returns></returns>
        private static XmlDocument CreateIniXml()
        {
            // Builds a new, empty context: a document containing only a Hierarchies root element.
            // Callers read and append through FirstChild.
            XmlDocument xdResult = new XmlDocument();
            xdResult.AppendChild(xdResult.CreateElement("Hierarchies"));
            return xdResult;
        }

        /// <summary>
        /// Naplní combobox vyčtem podmínek dané resource.
        /// </summary>
        /// <param name="acb">The ACB.</param>
        /// <param name="vt">The vt.</param>
        /// <param name="options">The options.</param>
        private void FillEnumComboBox(AdvancedComboBox acb, Type vt, int options)
        {
            // Used through IDictionary, keyed by enum value with its resource caption as text, and
            // bound as the combo's data source.
            CollectionBaseEx cbex = new CollectionBaseEx(0);
            foreach (ValueType vti in Enum.GetValues(vt))
            {
                // A value is kept when it contains every bit of options. For example, with options
                // 6 (binary 110), the value 7 (111) is kept and 5 (101) is dropped. Options 0
                // keeps every value.
                if ((((int)vti) & options) == options)
                {
                    ((IDictionary)cbex).Add(vti, ResourceUtils.StringGet(vti, this.ResourceAssembly));
                }
            }
            acb.Properties.DataSource = cbex;
            acb.Properties.DataBind();
            // Always selects the first entry after binding, replacing any earlier selection.
            acb.SelectedIndex = 0;
        }

        /// <summary>
        /// Event odchytávající změnu hodnot v controlech záložky.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _FilterManageUC_EditValueChanged(object sender, EventArgs e)
        {
            // Shared handler for the EditValueChanged events wired in InitializeComponent; any
            // edit marks the page dirty.
            _isDirty = true;
        }

        /// <summary>
        /// Nastavuje zabarvení textboxu v závislosti na zadané hodnotě
        /// </summary>
        /// <param name="control">The control.</param>
        /// <param name="valueTypeContraints">The value type contraints.</param>
        private void PanelControlSetValueTypeContraints(BaseControl control, ValueTypeConstraintsEnum valueTypeContraints)
        {
            // Marks the control with a MistyRose background. The tooltip text is a resource looked
            // up by the constraint, describing what input was expected.
            control.BackColor = Color.MistyRose;
            control.ToolTip = ResourceUtils.StringGet(valueTypeContraints);
            // The hint popup appears only for the first invalid field of a validation pass. Later
            // fields get only the color and tooltip.
            if (_showDefaultToolTipMessage == false)
            {
                DevExpress.Utils.ToolTipController.DefaultController.ShowHint(control.ToolTip, control, ToolTipLocation.BottomLeft);
                _showDefaultToolTipMessage = true;
            }
        }

        /// <summary>
        /// Kontroluje, zda je v zadané hodnotě validní typ, daného parametru.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="typeConstraints">The type constraints.</param>
        /// <returns></returns>
        private static bool HasTextValidValueTypeContraints(string text, ValueTypeConstraintsEnum typeConstraints)
        {
            // Empty or whitespace-only text fails every constraint, including vtcNone.
            if (text.Trim().Length == 0) return false;
            switch (typeConstraints)
            {
                case ValueTypeConstraintsEnum.vtcReal:
                    double dResult;
                    // NumberStyles.Any with the current culture accepts signs, thousands
                    // separators, currency symbols and exponents, following that culture's
                    // formats.
                    return double.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture.NumberFormat, out dResult);
                case ValueTypeConstraintsEnum.vtcUnsigned:
                    uint uResult;
                    // NumberStyles.Integer allows only digits, a sign and surrounding whitespace.
                    // The uint range rejects negatives, so "42" passes and "-1" fails.
                    return uint.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture.NumberFormat, out uResult);
                case ValueTypeConstraintsEnum.vtcMask:
                    // The search for '*' starts at index 1, so a leading star is ignored. Any
                    // later star must be the last character. For example, "*abc" finds none (-1)
                    // and passes; "ab*" finds index 2, which is Length - 1, and passes; "a*b"
                    // finds index 1, not 2, and fails.
                    int iResult = text.Length > 0 ? text.IndexOf('*', 1) : -1;
                    return iResult == -1 || iResult == text.Length - 1;
                case ValueTypeConstraintsEnum.vtcDate:
                    DateTime dtResult;
                    // Parsed with the current culture's date format and no extra styles.
                    return DateTime.TryParse(text, CultureInfo.CurrentCulture.DateTimeFormat, System.Globalization.DateTimeStyles.None, out dtResult);
                case ValueTypeConstraintsEnum.vtcNone:
                    // Any non-blank text is accepted, since blank text was rejected above.
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Vrací BO s nastavením zadaným v panelu.
        /// </summary>
        /// <returns></returns>
        public FilterConditionClass ConfigurationBOGet()
        {
            // Builds a new object from the controls on every call. Only the fields that belong to
            // the selected condition type are filled.
            FilterConditionClass fcResult = new FilterConditionClass();
            fcResult.Name = _tbConditionTabName.Text;
            if (this._isFilterLevel)
            {
                // In level mode the selected level's ID and caption are stored. The all-levels
                // item contributes an empty ID.
                DesignerLevelObject selectedLevel = (DesignerLevelObject)this._cbLevel.SelectedValue;
                fcResult.Level = selectedLevel.ID;
                fcResult.LevelCaption = selectedLevel.Caption;
            }
            fcResult.ConditionType = (FilterConditionType)this._cbConditionType.SelectedValue;
            switch (fcResult.ConditionType)
            {
                case FilterConditionType.fctMeasureValue:
                    // The placeholder measure yields an empty ID here.
                    fcResult.Measure = this._oeMeasure.SelectedItem.ID;
                    fcResult.MeasureCaption = this._oeMeasure.SelectedItem.Caption;
                    fcResult.Condition = (FilterCondition)this._cbMeasureCondition.SelectedValue;
                    fcResult.IsNonEmpty = this._ceNonEmpty.Checked;
                    // Parameters are copied as raw text without parsing; DataValidityCheck is what
                    // checks them.
                    fcResult.Parameter1InCurrentCulture = this._tbMeasureX.Text;
                    // The second parameter is set only for two-parameter conditions, so a value
                    // left in the Y box is otherwise dropped.
                    if (FilterConditionClass.ConditionHasTwoParameters(fcResult.Condition))
                    {
                        fcResult.Parameter2InCurrentCulture = this._tbMeasureY.Text;
                    }
                    if (this._generateMode)
                    {
                        fcResult.IsGenerate = this._ceGenerateMode.Checked;
                    }
                    // Once the context has been filled, a new Hierarchies document is built from
                    // the XmlConfiguration of each context control, skipping nulls. ImportNode
                    // with deep = true copies each node into the new document, because a node from
                    // another document cannot be appended directly. Before that, the cached
                    // _lastHierarchiesData is returned as it is.
                    if (this._isUpdedated)
                    {
                        fcResult.HierarchiesData = CreateIniXml();
                        foreach (OlapDragableXmlControl odcHierarchy in this._ocMeasureContext.OdcOverrideContext.ItemControls)
                        {
                            if (odcHierarchy.XmlConfiguration != null)
                            {
                                fcResult.HierarchiesData.FirstChild.AppendChild(fcResult.HierarchiesData.ImportNode(odcHierarchy.XmlConfiguration, true));
                            }
                        }
                    }
                    else fcResult.HierarchiesData = this._lastHierarchiesData;
                    break;
                case FilterConditionType.fctProperty:
                    DesignerPropertyObject selectedProperty = (DesignerPropertyObject)this._cbProperty.SelectedValue;
                    fcResult.Property = selectedProperty.ID;
                    fcResult.PropertyCaption = selectedProperty.Caption;
                    fcResult.PropertyCompatibleLevels = new List<string>(selectedProperty.Level.Split(new char[] { '\u0002' }));
                    // A list as long as the level list is cleared, so an empty list means "all
                    // levels". For example, with 3 filter levels and a property listing 3 IDs, the
                    // list ends up empty. Only the counts are compared.
                    if (fcResult.PropertyCompatibleLevels.Count == this._levels.Count) fcResult.PropertyCompatibleLevels.Clear();
                    fcResult.Comparison = (FilterComparison)this._cbPropertyComparison.SelectedValue;
                    fcResult.Condition = (FilterCondition)this._cbPropertyCondition.SelectedValue;
                    // Takes the date editor's text for a date comparison with a date-flagged
                    // condition, and the text box's text otherwise, matching whichever editor is
                    // visible.
                    fcResult.Parameter1InCurrentCulture = (int)(FilterComparison)this._cbPropertyComparison.SelectedValue == ComparisonDateTime
                        && ((int)(FilterCondition)this._cbPropertyCondition.SelectedValue & ConditionDateFlag) == ConditionDateFlag ? this._dePropertyX.Text : this._tbPropertyX.Text;
                    if (FilterConditionClass.ConditionHasTwoParameters(fcResult.Condition))
                    {
                        fcResult.Parameter2InCurrentCulture = (int)(FilterComparison)this._cbPropertyComparison.SelectedValue == ComparisonDateTime
                            && ((int)(FilterCondition)this._cbPropertyCondition.SelectedValue & ConditionDateFlag) == ConditionDateFlag ? this._dePropertyY.Text : this._tbPropertyY.Text;
                    }
                    // Property conditions always carry an empty context.
                    fcResult.HierarchiesData = CreateIniXml(); // a přidáme do ní prázdný kontext
                    break;
                // An MDX condition stores only its name, level and type.
                case FilterConditionType.fctMDX:
                    break;
                default:
                    break;
            }

            return fcResult;
        }
        #endregion utilities

        #region class OlapEditorFilterCondition
        /// <summary>
        /// Vrací XML konfiguraci pro element tohoto typu.
        /// </summary>
        /// <param name="aParentNode">rodičovský blok</param>
        /// <returns>reprezentace aktuálního objektu v XML</returns>
        public XmlNode ConfigurationGet(XmlNode aParentNode)
        {
            // Serializes a fresh snapshot of the controls under aParentNode through
            // FilterConditionClass.Save and returns Save's result.
            FilterConditionClass fc = this.ConfigurationBOGet();
            return fc.Save(aParentNode);
        }
        #endregion class OlapEditorFilterCondition

        #region method DataBind
        /// <summary>
        /// Plní data do controlů na stránce.
        /// </summary>
        public void DataBind()
        {
            // Without a data source the controls are left as they are.
            if (DataSource == null) return;
            this._tbConditionTabName.Text = this.DataSource.Name;
            // The condition type is set first so that the matching panel is shown before its
            // fields are filled.
            this._cbConditionType.SelectedValue = this.DataSource.ConditionType;
            if (this._isFilterLevel)
            {
                // Resets to all levels, then selects the level whose ID matches the stored one. If
                // no level matches, all levels stays selected.
                this._cbLevel.SelectedIndex = 0;
                foreach (OlapLevelObjectBase item in this._levels)
                {
                    if (item.ID == this._filterCondition.Level) _cbLevel.SelectedValue = item;
                }
            }

            switch (this._filterCondition.ConditionType)
            {
                case FilterConditionType.fctMeasureValue:
                    // The measure is matched by ID. A condition with an empty Measure matches the
                    // placeholder, whose key and ID are empty.
                    if (this._designerMeasureCollection != null)
                    {
                        foreach (DictionaryEntry measure in this._designerMeasureCollection)
                        {
                            if (((OlapMeasureObjectBase)measure.Value).ID == this._filterCondition.Measure)
                            {
                                this._oeMeasure.SelectedItem = (OlapMeasureObjectBase)measure.Value;
                                break;
                            }
                        }
                    }
                    // The measure fields are copied back in the same order that ConfigurationBOGet
                    // reads them.
                    this._cbMeasureCondition.SelectedValue = this._filterCondition.Condition;
                    this._ceNonEmpty.Checked = this._filterCondition.IsNonEmpty;
                    this._tbMeasureX.Text = this._filterCondition.Parameter1InCurrentCulture;
                    if (FilterConditionClass.ConditionHasTwoParameters(this._filterCondition.Condition))
                    {
                        this._tbMeasureY.Text = this._filterCondition.Parameter2InCurrentCulture;
                    }
                    if (this._generateMode)
                    {
                        this._ceGenerateMode.Checked = this._filterCondition.IsGenerate;
                    }
                    // Caches the stored context. ShowConditionPanel or DataUpdate fill the context
                    // controls from it, but only while _isUpdedated is still false.
                    this._lastHierarchiesData = this._filterCondition.HierarchiesData;
                    break;
                case FilterConditionType.fctProperty:
                    // Selects the stored property if the collection has it. Otherwise it selects
                    // the first property, or none (-1) when the collection is empty.
                    if (this._designerPropertyCollection.Contains(this._filterCondition.Property))
                    {
                        this._cbProperty.SelectedValue = this._designerPropertyCollection[this._filterCondition.Property];
                    }
                    else this._cbProperty.SelectedIndex = this._designerPropertyCollection.Count > 0 ? 0 : -1;
                    // musím znovu nastavit controly, aby se naplnily
                    this._cbPropertyComparison.SelectedValue = this._filterCondition.Comparison;
                    // Falls back to the first comparison when the stored one is missing from the
                    // list built for the selected property.
                    if (this._cbPropertyComparison.SelectedValue == null) this._cbPropertyComparison.SelectedIndex = 0;
                    this._cbPropertyCondition.SelectedValue = this._filterCondition.Condition;
                    // Likewise falls back to the first condition when the stored condition is not
                    // offered for this comparison.
                    if (this._cbPropertyCondition.SelectedValue == null) this._cbPropertyCondition.SelectedIndex = 0;

                    // The stored parameters go into the date editors or the text boxes by the same
                    // test that decides which editors are visible.
                    if ((int)(FilterComparison)this._cbPropertyComparison.SelectedValue == ComparisonDateTime
                        && ((int)(FilterCondition)this._cbPropertyCondition.SelectedValue & ConditionDateFlag) == ConditionDateFlag)
                    {
                        this._dePropertyX.Text = this._filterCondition.Parameter1InCurrentCulture;
                    }
                    else
                    {
                        this._tbPropertyX.Text = this._filterCondition.Parameter1InCurrentCulture;
                    }
                    if (FilterConditionClass.ConditionHasTwoParameters(this._filterCondition.Condition))
                    {
                        if ((int)(FilterComparison)this._cbPropertyComparison.SelectedValue == ComparisonDateTime
                            && ((int)(FilterCondition)this._cbPropertyCondition.SelectedValue & ConditionDateFlag) == ConditionDateFlag)
                        {
                            this._dePropertyY.Text = this._filterCondition.Parameter2InCurrentCulture;
                        }
                        else
                        {
                            this._tbPropertyY.Text = this._filterCondition.Parameter2InCurrentCulture;
                        }
                    }
                    // Property and MDX conditions reset the context to an empty Hierarchies
                    // document.
                    this._lastHierarchiesData = CreateIniXml();
                    break;
                case FilterConditionType.fctMDX:
                    this._lastHierarchiesData = CreateIniXml();
                    break;
                default:
                    break;
            }
        }
        #endregion method DataBind

        #region DataValidityCheck
        /// <summary>
        /// Kontroluje validitu zadaných dat a označí chybně vyplněná pole.
        /// </summary>
        /// <returns>true, pokud jsou data validní, jinak false</returns>
        public bool DataValidityCheck()
        {
            // result only ever changes from true to false, and every check runs, so all invalid
            // fields are marked in one pass.
            bool result = true;
            // Clears the marks from a previous pass before checking again.
            this._cbProperty.BackColor = this._tbPropertyY.BackColor = this._tbPropertyX.BackColor = this._tbMeasureY.BackColor = this._tbMeasureX.BackColor = SystemColors.Window;
            this._cbProperty.ToolTip = this._tbPropertyY.ToolTip = this._tbPropertyX.ToolTip = this._tbMeasureY.ToolTip = this._tbMeasureX.ToolTip = null;
            // Allows one hint popup again in this pass.
            this._showDefaultToolTipMessage = false;
            switch ((FilterConditionType)this._cbConditionType.SelectedValue)
            {
                case FilterConditionType.fctMeasureValue:
                    // A measure condition with the real-number bit takes real parameters and any
                    // other takes unsigned integers. The second parameter is checked only for
                    // two-parameter conditions.
                    ValueTypeConstraintsEnum typeMeasure = ((int)(FilterCondition)this._cbMeasureCondition.SelectedValue & ConditionRealNumbers) !=
                                                           ConditionRealNumbers
                        ? ValueTypeConstraintsEnum.vtcUnsigned
                        : ValueTypeConstraintsEnum.vtcReal;

                    if (!HasTextValidValueTypeContraints(this._tbMeasureX.Text, typeMeasure))
                    {
                        result = false;
                        this.PanelControlSetValueTypeContraints(this._tbMeasureX, typeMeasure);
                    }
                    if (FilterConditionClass.ConditionHasTwoParameters((FilterCondition)this._cbMeasureCondition.SelectedValue) &&
                        !HasTextValidValueTypeContraints(this._tbMeasureY.Text, typeMeasure))
                    {
                        result = false;
                        this.PanelControlSetValueTypeContraints(this._tbMeasureY, typeMeasure);
                    }
                    break;
                case FilterConditionType.fctProperty:
                    // With no property selected, the combo is marked using the vtcNone tooltip.
                    if (this._cbProperty.SelectedIndex == -1)
                    {
                        result = false;
                        this.PanelControlSetValueTypeContraints(this._cbProperty, ValueTypeConstraintsEnum.vtcNone);
                    }
                    // Date parameters entered in the date editors skip the text checks. Only
                    // text-box parameters are validated.
                    if ((int)(FilterComparison)this._cbPropertyComparison.SelectedValue != ComparisonDateTime
                        || ((int)(FilterCondition)this._cbPropertyCondition.SelectedValue & ConditionDateFlag) != ConditionDateFlag)
                    {
                        // Rules are tried in order: the real-number bit gives real; the contains
                        // or not-contains condition gives mask; the integer comparison gives
                        // unsigned; anything else gives vtcNone, which only rejects blank text.
                        ValueTypeConstraintsEnum typePropertyRealNumber = ((int)(FilterCondition)this._cbPropertyCondition.SelectedValue & ConditionRealNumbers) ==
                                                                          ConditionRealNumbers
                        ? ValueTypeConstraintsEnum.vtcReal
                        : (int)(FilterCondition)this._cbPropertyCondition.SelectedValue == ConditionContains
                          || (int)(FilterCondition)this._cbPropertyCondition.SelectedValue == ConditionNotContains ? ValueTypeConstraintsEnum.vtcMask
                        : (int)(FilterComparison)this._cbPropertyComparison.SelectedValue == ComparisonInteger ? ValueTypeConstraintsEnum.vtcUnsigned
                             : ValueTypeConstraintsEnum.vtcNone;
                        if (!HasTextValidValueTypeContraints(this._tbPropertyX.Text, typePropertyRealNumber))
                        {
                            result = false;
                            this.PanelControlSetValueTypeContraints(this._tbPropertyX, typePropertyRealNumber);
                        }
                        if (FilterConditionClass.ConditionHasTwoParameters((FilterCondition)this._cbPropertyCondition.SelectedValue) &&
                            (!HasTextValidValueTypeContraints(this._tbPropertyY.Text, typePropertyRealNumber)))
                        {
                            result = false;
                            this.PanelControlSetValueTypeContraints(this._tbPropertyY, typePropertyRealNumber);
                        }
                    }
                    break;
                case FilterConditionType.fctMDX:
                    break;
            }
            return result;
        }
        #endregion DataValidityCheck

        #region DataUpdate
        /// <summary>
        /// Aktualizuje data pro uložení do konfigurace. Při opětovném načtení do formuláře se musí volat opět databind.
        /// </summary>
        public void DataUpdate()
        {
            // Only the measure type needs work. It fills the hierarchy context if the user never
            // opened the measure panel, so that ConfigurationBOGet then reads it from the context
            // controls.
            switch ((FilterConditionType)this._cbConditionType.SelectedValue)
            {
                case FilterConditionType.fctMeasureValue:
                    if (!this._isUpdedated)
                    {
                        this.FillHierarchies(this._lastHierarchiesData.FirstChild, this._lastHierarchiesData.FirstChild, this._odcDimensions, _odcMembers);
                        this._isUpdedated = true;
                    }
                    break;
                case FilterConditionType.fctProperty:
                    break;
                case FilterConditionType.fctMDX:
                    break;
            }
        }
        #endregion DataUpdate

        /// <summary>
        /// Pokud nastavíme DataSource, dojde k vyvolání databind, která naplní controly daty instance FilterConditionClass předaného touto vlastností
        /// </summary>
        /// <value>
        /// The data source.
        /// </value>
        public FilterConditionClass DataSource
        {
            // The setter only stores the object; the controls change only when DataBind is called
            // afterwards.
            get { return _filterCondition; }
            set { _filterCondition = value; }
        }

        /// <summary>
        /// Informuje pokud je v datech uživatelem na taběle označená změna. Pokud je metoda přenastavena na true, řekne že data v tabu jsou změněna a je potřeba je znovu načíst.
        /// </summary>
        /// <value>
        /// The is dirty.
        /// </value>
        public bool IsDirty
        {
            // The page counts as dirty if either its own fields or the hierarchy context control
            // were edited. The setter sets or clears both together.
            get { return _isDirty || this._ocMeasureContext.IsDirty; }
            set { _ocMeasureContext.IsDirty = _isDirty = value; }
        }

        #region FilterManageUC

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Components are disposed only on explicit disposal and only when the container
            // exists; the base class disposes the rest.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._pnlPropertyValue = new AdvancedPanel();
            this._pnlMDX = new AdvancedPanel();
            this._tbPropertyY = new AdvancedTextEdit();
            this._lblPropertyY = new AdvancedLabel();
            this._lblConditionType = new AdvancedLabel();
            this._cbConditionType = new AdvancedComboBox();
            this._tbConditionTabName = new AdvancedTextEdit();
            this._lblConditionTabName = new AdvancedLabel();
            this._cbLevel = new AdvancedComboBox();
            this._lblLevel = new AdvancedLabel();
            this._pnlMeasureValue = new AdvancedPanel();
            this._ceGenerateMode = new AdvancedCheckEdit();
            this._ocMeasureContext = new OverrideContextUC();
            this._tbMeasureY = new AdvancedTextEdit();
            this._lblMeasureY = new AdvancedLabel();
            this._tbMeasureX = new AdvancedTextEdit();
            this._lblMeasureX = new AdvancedLabel();
            this._ceNonEmpty = new AdvancedCheckEdit();
            this._lblMeasureCondition = new AdvancedLabel();
            this._lblMeasure = new AdvancedLabel();
            this._cbMeasureCondition = new AdvancedComboBox();
            this._cbMeasure = new AdvancedComboBox();
            this._oeMeasure = new OlapEdit();
            this._lblProperty = new AdvancedLabel();
            this._cbProperty = new AdvancedComboBox();
            this._cbPropertyCondition = new AdvancedComboBox();
            this._lblPropertyCondition = new AdvancedLabel();
            this._lblPropertyComparison = new AdvancedLabel();
            this._tbPropertyX = new AdvancedTextEdit();
            this._dePropertyX = new DevExpress.XtraEditors.DateEdit();
            this._dePropertyY = new DevExpress.XtraEditors.DateEdit();
            this._lblPropertyX = new AdvancedLabel();
            this._cbPropertyComparison = new AdvancedComboBox();
            this._pnlPropertyValue.SuspendLayout();
            this._pnlMeasureValue.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._oeMeasure.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._ceNonEmpty.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._ceGenerateMode.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // _pnlPropertyValue
            // 
            this._pnlPropertyValue.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this._pnlPropertyValue.Controls.Add(this._lblProperty);
            this._pnlPropertyValue.Controls.Add(this._cbProperty);
            this._pnlPropertyValue.Controls.Add(this._cbPropertyCondition);
            this._pnlPropertyValue.Controls.Add(this._lblPropertyCondition);
            this._pnlPropertyValue.Controls.Add(this._lblPropertyComparison);
            this._pnlPropertyValue.Controls.Add(this._tbPropertyX);
            this._pnlPropertyValue.Controls.Add(this._lblPropertyX);
            this._pnlPropertyValue.Controls.Add(this._cbPropertyComparison);
            this._pnlPropertyValue.Controls.Add(this._tbPropertyY);
            this._pnlPropertyValue.Controls.Add(this._lblPropertyY);
            this._pnlPropertyValue.Controls.Add(this._dePropertyX);
            this._pnlPropertyValue.Controls.Add(this._dePropertyY);
            this._pnlPropertyValue.Location = new Point(0, 58);
            this._pnlPropertyValue.Name = "_pnlPropertyValue";
            this._pnlPropertyValue.Size = new Size(313, 257);
            this._pnlPropertyValue.TabIndex = 7;
            this._pnlPropertyValue.BackColor = Color.Transparent;
            this._pnlPropertyValue.Visible = false;
            // 
            // _pnlMDX
            // 
            this._pnlMDX.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this._pnlMDX.Location = new Point(0, 58);
            this._pnlMDX.Name = "_pnlMDX";
            this._pnlMDX.Size = new Size(313, 257);
            this._pnlMDX.TabIndex = 8;
            this._pnlMDX.BackColor = Color.Transparent;
            this._pnlMDX.Visible = false;
            // 
            // _tbPropertyY
            // 
            this._tbPropertyY.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this._tbPropertyY.Location = new Point(190, 84);
            this._tbPropertyY.Name = "_tbPropertyY";
            this._tbPropertyY.Size = new Size(119, 20);
            this._tbPropertyY.TabIndex = 7;
            this._tbPropertyY.Visible = false;
            this._tbPropertyY.EditValueChanged += new EventHandler(this._FilterManageUC_EditValueChanged);
            // 
            // _dePropertyY
            // 
            this._dePropertyY.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this._dePropertyY.EditValue = DateTime.Now;
            this._dePropertyY.Location = new Point(190, 84);
            this._dePropertyY.Name = "_dePropertyY";
            this._dePropertyY.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this._dePropertyY.Properties.ShowToday = false;
            this._dePropertyY.Properties.ShowWeekNumbers = true;
            this._dePropertyY.Properties.VistaDisplayMode = DevExpress.Utils.DefaultBoolean.True;
            this._dePropertyY.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this._dePropertyY.Size = new Size(119, 20);
            this._dePropertyY.TabIndex = 7;
            this._dePropertyY.Visible = false;
            this._dePropertyY.EditValueChanged += new EventHandler(this._FilterManageUC_EditValueChanged);
            // 
            // _lblPropertyY
            // 
            this._lblPropertyY.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this._lblPropertyY.Location = new Point(170, 87);
            this._lblPropertyY.Name = "_lblPropertyY";
            this._lblPropertyY.ResourceID = "ConditionTabPageUC_lblPropertyY_Text";
            this._lblPropertyY.Size = new Size(19, 13);
            this._lblPropertyY.TabIndex = 6;
            this._lblPropertyY.Visible = false;
            // 
            // _lblConditionType
            // 
            this._lblConditionType.Location = new Point(2, 37);
            this._lblConditionType.Name = "_lblConditionType";
            this._lblConditionType.ResourceID = "ConditionTabPageUC_lblConditionType_Text";
            this._lblConditionType.Size = new Size(70, 13);
            this._lblConditionType.TabIndex = 2;
            // 
            // _cbConditionType
            // 
            this._cbConditionType.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this._cbConditionType.Location = new Point(73, 34);
            this._cbConditionType.Name = "_cbConditionType";
            this._cbConditionType.Properties.TextEditStyle = ((TextEditStyles)(DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor));
            this._cbConditionType.Size = new Size(236, 21);
            this._cbConditionType.TabIndex = 3;
            this._cbConditionType.SelectedValueChanged += new EventHandler(this._cbConditionType_SelectedValueChanged);
            this._cbConditionType.EditValueChanged += new EventHandler(this._FilterManageUC_EditValueChanged);
            // 
            // _tbConditionTabName
            // 
            this._tbConditionTabName.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this._tbConditionTabName.Location = new Point(73, 8);
            this._tbConditionTabName.Name = "_tbConditionTabName";
            this._tbConditionTabName.Size = new Size(236, 20);
            this._tbConditionTabName.TabIndex = 1;
            this._tbConditionTabName.TextChanged += new EventHandler(this._tbConditionTabName_TextChanged);
            // 
            // _lblConditionTabName
            // 
            this._lblConditionTabName.Location = new Point(2, 11);
            this._lblConditionTabName.Name = "_lblConditionTabName";
            this._lblConditionTabName.ResourceID = "ConditionTabPageUC_lblConditionTabName_Text";
            this._lblConditionTabName.Size = new Size(70, 13);
            this._lblConditionTabName.TabIndex = 0;
            // 
            // _cbLevel
            // 
            this._cbLevel.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this._cbLevel.Location = new Point(73, 34);
            this._cbLevel.Name = "_cbLevel";
            this._cbLevel.Properties.TextEditStyle = ((TextEditStyles)(DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor));
            this._cbLevel.Size = new Size(236, 20);
            this._cbLevel.TabIndex = 5;
            this._cbLevel.Visible = false;
            this._cbLevel.SelectedValueChanged += new EventHandler(this._cbLevel_SelectedValueChanged);
            this._cbLevel.EditValueChanged += new EventHandler(this._FilterManageUC_EditValueChanged);
            // 
            // _lblLevel
            // 
            this._lblLevel.Location = new Point(2, 37);
            this._lblLevel.Name = "_lblLevel";
            this._lblLevel.ResourceID = "ConditionTabPageUC_lblLevel_Text";
            this._lblLevel.Size = new Size(70, 13);
            this._lblLevel.TabIndex = 4;
            this._lblLevel.Visible = false;
            // 
            // _pnlMeasureValue
            // 
            this._pnlMeasureValue.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this._pnlMeasureValue.Controls.Add(this._ocMeasureContext);
            this._pnlMeasureValue.Controls.Add(this._ceGenerateMode);
            this._pnlMeasureValue.Controls.Add(this._tbMeasureY);
            this._pnlMeasureValue.Controls.Add(this._lblMeasureY);
            this._pnlMeasureValue.Controls.Add(this._tbMeasureX);
            this._pnlMeasureValue.Controls.Add(this._lblMeasureX);
            this._pnlMeasureValue.Controls.Add(this._ceNonEmpty);
            this._pnlMeasureValue.Controls.Add(this._lblMeasureCondition);
            this._pnlMeasureValue.Controls.Add(this._lblMeasure);
            this._pnlMeasureValue.Controls.Add(this._cbMeasureCondition);
            this._pnlMeasureValue.Controls.Add(this._cbMeasure);
            this._pnlMeasureValue.Controls.Add(this._oeMeasure);
            this._pnlMeasureValue.Location = new Point(0, 58);
            this._pnlMeasureValue.Name = "_pnlMeasureValue";
            this._pnlMeasureValue.Size = new Size(313, 257);
            this._pnlMeasureValue.TabIndex = 6;
            this._pnlMeasureValue.BackColor = Color.Transparent;
            this._pnlMeasureValue.Visible = false;
            // 
            // _ceGenerateMode
            // 
            this._ceGenerateMode.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left)));
            this._ceGenerateMode.Checked = false;
            this._ceGenerateMode.Location = new Point(6, 107);
            this._ceGenerateMode.Name = "_ceGenerateMode";
            this._ceGenerateMode.ResourceID = "Common_ceGenerateMode_Text";
            this._ceGenerateMode.Size = new Size(340, 18);
            this._ceGenerateMode.TabIndex = 9;
            this._ceGenerateMode.Visible = false;
            this._ceGenerateMode.EditValueChanged += new EventHandler(this._FilterManageUC_EditValueChanged);
            // 
            // _ocMeasureContext
            // 
            this._ocMeasureContext.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this._ocMeasureContext.Location = new Point(0, 107);
            this._ocMeasureContext.Name = "_ocMeasureContext";
            this._ocMeasureContext.Size = new Size(313, 148);
            this._ocMeasureContext.TabIndex = 10;
            // 
            // _tbMeasureY
            // 
            this._tbMeasureY.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this._tbMeasureY.Location = new Point(190, 81);
            this._tbMeasureY.Name = "_tbMeasureY";
            this._tbMeasureY.Size = new Size(119, 20);
            this._tbMeasureY.TabIndex = 8;
            this._tbMeasureY.EditValueChanged += new EventHandler(this._FilterManageUC_EditValueChanged);
            // 
            // _lblMeasureY
            // 
            this._lblMeasureY.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this._lblMeasureY.Location = new Point(170, 84);
            this._lblMeasureY.Name = "_lblMeasureY";
            this._lblMeasureY.ResourceID = "ConditionTabPageUC_lblMeasureY_Text";
            this._lblMeasureY.Size = new Size(19, 13);
            this._lblMeasureY.TabIndex = 7;
            // 
            // _tbMeasureX
            // 
            this._tbMeasureX.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this._tbMeasureX.Location = new Point(73, 81);
            this._tbMeasureX.Name = "_tbMeasureX";
            this._tbMeasureX.Size = new Size(91, 20);
            this._tbMeasureX.TabIndex = 6;
            this._tbMeasureX.EditValueChanged += new EventHandler(this._FilterManageUC_EditValueChanged);
            // 
            // _lblMeasureX
            // 
            this._lblMeasureX.Location = new Point(54, 84);
            this._lblMeasureX.Name = "_lblMeasureX";
            this._lblMeasureX.ResourceID = "ConditionTabPageUC_lblMeasureX_Text";
            this._lblMeasureX.Size = new Size(18, 13);
            this._lblMeasureX.TabIndex = 5;
            // 
            // _ceNonEmpty
            // 
            this._ceNonEmpty.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left)));
            this._ceNonEmpty.Checked = false;
            this._ceNonEmpty.Location = new Point(73, 57);
            this._ceNonEmpty.Name = "_ceNonEmpty";
            this._ceNonEmpty.ResourceID = "ConditionTabPageUC_ceNonEmpty_Text";
            this._ceNonEmpty.Size = new Size(250, 18);
            this._ceNonEmpty.TabIndex = 4;
            this._ceNonEmpty.EditValueChanged += new EventHandler(this._FilterManageUC_EditValueChanged);
            // 
            // _lblMeasureCondition
            // 
            this._lblMeasureCondition.Location = new Point(2, 33);
            this._lblMeasureCondition.Name = "_lblMeasureCondition";
            this._lblMeasureCondition.ResourceID = "ConditionTabPageUC_lblMeasureCondition_Text";
            this._lblMeasureCondition.Size = new Size(70, 13);
            this._lblMeasureCondition.TabIndex = 2;
            // 
            // _lblMeasure
            // 
            this._lblMeasure.Location = new Point(2, 6);
            this._lblMeasure.Name = "_lblMeasure";
            this._lblMeasure.ResourceID = "ConditionTabPageUC_lblMeasure_Text";
            this._lblMeasure.Size = new Size(70, 13);
            this._lblMeasure.TabIndex = 0;
            // 
            // _cbMeasureCondition
            // 
            this._cbMeasureCondition.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this._cbMeasureCondition.Location = new Point(73, 30);
            this._cbMeasureCondition.Name = "_cbMeasureCondition";
            this._cbMeasureCondition.Properties.DropDownRows = 13;
            this._cbMeasureCondition.Properties.TextEditStyle = ((TextEditStyles)(DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor));
            this._cbMeasureCondition.Size = new Size(236, 21);
            this._cbMeasureCondition.TabIndex = 3;
            this._cbMeasureCondition.SelectedValueChanged += new EventHandler(this._cbMeasureCondition_SelectedValueChanged);
            this._cbMeasureCondition.EditValueChanged += new EventHandler(this._FilterManageUC_EditValueChanged);
            // 
            // _cbMeasure
            // 
            this._cbMeasure.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this._cbMeasure.Location = new Point(73, 3);
            this._cbMeasure.Name = "_cbMeasure";
            this._cbMeasure.Properties.TextEditStyle = ((TextEditStyles)(DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor));
            this._cbMeasure.Size = new Size(236, 21);
            this._cbMeasure.TabIndex = 1;
            this._cbMeasure.Visible = false;
            this._cbMeasure.EditValueChanged += new EventHandler(this._FilterManageUC_EditValueChanged);
            // 
            // _oeMeasure
            // 
            this._oeMeasure.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this._oeMeasure.Location = new Point(73, 3);
            this._oeMeasure.Name = "_oeMeasure";
            this._oeMeasure.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this._oeMeasure.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.SpinRight)});
            this._oeMeasure.Properties.ReadOnly = false;
            this._oeMeasure.Size = new Size(236, 21);
            this._oeMeasure.TabIndex = 1;
            this._oeMeasure.EditValueChanged += new EventHandler(this._FilterManageUC_EditValueChanged);
            // 
            // _lblProperty
            // 
            this._lblProperty.Location = new Point(2, 6);
            this._lblProperty.Name = "_lblProperty";
            this._lblProperty.ResourceID = "ConditionTabPageUC_lblProperty_Text";
            this._lblProperty.Size = new Size(70, 13);
            this._lblProperty.TabIndex = 0;
            // 
            // _cbProperty
            // 
            this._cbProperty.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this._cbProperty.Location = new Point(73, 3);
            this._cbProperty.Name = "_cbProperty";
            this._cbProperty.Properties.TextEditStyle = ((TextEditStyles)(DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor));
            this._cbProperty.Size = new Size(236, 21);
            this._cbProperty.TabIndex = 1;
            this._cbProperty.SelectedValueChanged += new EventHandler(this._cbProperty_SelectedValueChanged);
            this._cbProperty.EditValueChanged += new EventHandler(this._FilterManageUC_EditValueChanged);
            // 
            // _cbPropertyCondition
            // 
            this._cbPropertyCondition.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this._cbPropertyCondition.Location = new Point(73, 57);
            this._cbPropertyCondition.Name = "_cbPropertyCondition";
            this._cbPropertyCondition.Properties.TextEditStyle = ((TextEditStyles)(DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor));
            this._cbPropertyCondition.Size = new Size(236, 21);
            this._cbPropertyCondition.TabIndex = 3;
            this._cbPropertyCondition.SelectedValueChanged += new EventHandler(this._cbPropertyCondition_SelectedValueChanged);
            this._cbPropertyCondition.EditValueChanged += new EventHandler(this._FilterManageUC_EditValueChanged);
            // 
            // _lblPropertyCondition
            // 
            this._lblPropertyCondition.Location = new Point(2, 60);
            this._lblPropertyCondition.Name = "_lblPropertyCondition";
            this._lblPropertyCondition.ResourceID = "ConditionTabPageUC_lblPropertyCondition_Text";
            this._lblPropertyCondition.Size = new Size(70, 13);
            this._lblPropertyCondition.TabIndex = 2;
            // 
            // _lblPropertyComparison
            // 
            this._lblPropertyComparison.Location = new Point(2, 33);
            this._lblPropertyComparison.Name = "_lblPropertyComparison";
            this._lblPropertyComparison.ResourceID = "ConditionTabPageUC_lblPropertyComparison_Text";
            this._lblPropertyComparison.Size = new Size(70, 13);
            this._lblPropertyComparison.TabIndex = 8;
            // 
            // _tbPropertyX
            // 
            this._tbPropertyX.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this._tbPropertyX.Location = new Point(73, 84);
            this._tbPropertyX.Name = "_tbPropertyX";
            this._tbPropertyX.Size = new Size(91, 20);
            this._tbPropertyX.TabIndex = 5;
            this._tbPropertyX.EditValueChanged += new EventHandler(this._FilterManageUC_EditValueChanged);
            // 
            // _dePropertyX
            // 
            this._dePropertyX.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this._dePropertyX.EditValue = DateTime.Now;
            this._dePropertyX.Location = new Point(73, 84);
            this._dePropertyX.Name = "_dePropertyX";
            this._dePropertyX.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this._dePropertyX.Properties.ShowToday = false;
            this._dePropertyX.Properties.ShowWeekNumbers = true;
            this._dePropertyX.Properties.VistaDisplayMode = DevExpress.Utils.DefaultBoolean.True;
            this._dePropertyX.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this._dePropertyX.Size = new Size(91, 20);
            this._dePropertyX.TabIndex = 5;
            this._dePropertyX.Visible = false;
            this._dePropertyX.EditValueChanged += new EventHandler(this._FilterManageUC_EditValueChanged);
            // 
            // _lblPropertyX
            // 
            this._lblPropertyX.Location = new Point(54, 87);
            this._lblPropertyX.Name = "_lblPropertyX";
            this._lblPropertyX.ResourceID = "ConditionTabPageUC_lblPropertyX_Text";
            this._lblPropertyX.Size = new Size(18, 13);
            this._lblPropertyX.TabIndex = 4;
            // 
            // _cbPropertyComparison
            // 
            this._cbPropertyComparison.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this._cbPropertyComparison.Location = new Point(73, 30);
            this._cbPropertyComparison.Name = "_cbPropertyComparison";
            this._cbPropertyComparison.Properties.TextEditStyle = ((TextEditStyles)(DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor));
            this._cbPropertyComparison.Size = new Size(236, 21);
            this._cbPropertyComparison.TabIndex = 9;
            this._cbPropertyComparison.SelectedValueChanged += new EventHandler(this._cbPropertyComparison_SelectedValueChanged);
            this._cbPropertyComparison.EditValueChanged += new EventHandler(this._FilterManageUC_EditValueChanged);
            // 
            // ConditionTabPageUC
            // 
            this.Controls.Add(this._pnlMeasureValue);
            this.Controls.Add(this._pnlPropertyValue);
            this.Controls.Add(this._pnlMDX);
            this.Controls.Add(this._lblConditionType);
            this.Controls.Add(this._cbConditionType);
            this.Controls.Add(this._lblLevel);
            this.Controls.Add(this._cbLevel);
            this.Controls.Add(this._tbConditionTabName);
            this.Controls.Add(this._lblConditionTabName);
            this.Name = "ConditionTabPageUC";
            this.Padding = new Padding(3);
            this.Size = new Size(315, 315);
            this._pnlPropertyValue.ResumeLayout(false);
            this._pnlPropertyValue.PerformLayout();
            this._pnlMeasureValue.ResumeLayout(false);
            this._pnlMeasureValue.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._oeMeasure.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._ceNonEmpty.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._ceGenerateMode.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
        private AdvancedTextEdit _tbConditionTabName;
        private AdvancedLabel _lblConditionTabName;
        private AdvancedComboBox _cbLevel;
        private AdvancedLabel _lblLevel;
        /// <summary>
        /// Hidden in InitializeComponent. The measure is picked with _oeMeasure, which sits at the
        /// same position.
        /// </summary>
        private AdvancedComboBox _cbMeasure;
        private AdvancedLabel _lblMeasure;
        private AdvancedPanel _pnlMeasureValue;
        private AdvancedLabel _lblConditionType;
        private AdvancedComboBox _cbConditionType;
        private AdvancedLabel _lblMeasureCondition;
        private AdvancedComboBox _cbMeasureCondition;
        private AdvancedTextEdit _tbMeasureY;
        private AdvancedLabel _lblMeasureY;
        private AdvancedTextEdit _tbMeasureX;
        private AdvancedLabel _lblMeasureX;
        private AdvancedPanel _pnlPropertyValue;
        private AdvancedTextEdit _tbPropertyY;
        private AdvancedLabel _lblPropertyY;
        private AdvancedPanel _pnlMDX;
        private AdvancedLabel _lblProperty;
        private AdvancedComboBox _cbProperty;
        private AdvancedComboBox _cbPropertyCondition;
        private AdvancedLabel _lblPropertyCondition;
        private AdvancedLabel _lblPropertyComparison;
        private AdvancedTextEdit _tbPropertyX;
        private AdvancedLabel _lblPropertyX;
        private AdvancedComboBox _cbPropertyComparison;
        /// <summary>
        /// Bound in the constructor to the designer measure collection, including the placeholder
        /// entry.
        /// </summary>
        private OlapEdit _oeMeasure;
        private AdvancedCheckEdit _ceNonEmpty;
        private AdvancedCheckEdit _ceGenerateMode;
        /// <summary>
        /// Holds the hierarchy context controls whose XmlConfiguration is collected by
        /// ConfigurationBOGet. Its IsDirty flag is part of this page's IsDirty.
        /// </summary>
        private OverrideContextUC _ocMeasureContext;
        /// <summary>
        /// Shares its location with _tbPropertyX. The handlers keep exactly one of the two visible,
        /// depending on the date test.
        /// </summary>
        private DevExpress.XtraEditors.DateEdit _dePropertyX;
        /// <summary>
        /// Shares its location with _tbPropertyY. It is visible only for two-parameter date
        /// conditions.
        /// </summary>
        private DevExpress.XtraEditors.DateEdit _dePropertyY;
        #endregion
    }
}
