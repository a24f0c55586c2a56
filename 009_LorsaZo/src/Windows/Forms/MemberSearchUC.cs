/*
 * A WinForms user control that lets the user type one or more search masks, choose a level and a
 * search mode (caption, key, or a designer property), and search the members of an OLAP hierarchy
 * on a background worker. Initialize must run before any search, because it stores the hierarchy,
 * calculated members, properties and level number that later steps read. SearchPerform checks the
 * masks, saves history and settings, and can ask the host through EventSearchMembersGet for
 * members to merge in. It then runs SearchExecute, which builds a SelectorHierarchyObject tree by
 * linking found members to their parents through ParentUniqueName. The result goes out through
 * EventSearchApply; during tree building, the _memberItem field is shared state between the loop
 * and MemberItemPredicate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using FormsFramework;
using FormsFramework.Common.EventArguments;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.Editors;

using DevExpress.XtraEditors.Controls;

using FrameworkBase.Collections;
using FrameworkBase.Log;
using FrameworkBase.Utils;

using OlapFramework;
using OlapFramework.AdomdClient;
using OlapFramework.Data;
using OlapFramework.Olap.Metadata;
using OlapFramework.Olap.MDX;
using OlapFormsFramework.Windows.Forms.Editors;

using LorsaZo.AppSettings;
using LorsaZo.EventArguments;
using LorsaZo.Log;
using LorsaZo.Olap.Designer;
using LorsaZo.Olap.Selector;

namespace LorsaZo.Windows.Forms
{
  /// <summary>
  /// Returns the found elements (First) and the checked elements (Second) of the search.
  /// </summary>
  public delegate Pair<IList, IList> EventHandlerSearchMembersGet();

  /// <summary>
  /// User control for searching elements by caption.
  /// </summary>
  public class MemberSearchUC : AdvancedUserControl
  {
    #region Private attributes

    /// <summary>
    /// Singleton settings store: the constructor reads the search history and search mode from it,
    /// and SearchPerform writes them back together with the approximate flag.
    /// </summary>
    private readonly BATPrivateRegSettings _settings = BATPrivateRegSettings.Instance;

    /// <summary>
    /// Passed into every hierarchy, collection and element that the search creates.
    /// </summary>
    private SelectorCalculatedMemberCollection _calculatedMembers;
    /// <summary>
    /// Checked level number from Initialize; it goes only into the created hierarchy and element
    /// collections.
    /// </summary>
    private int? _levelNumber;
    /// <summary>
    /// Current parent for MemberItemPredicate; it must be set right before each FindAll that uses
    /// that predicate.
    /// </summary>
    private MemberItem _memberItem;

    /// <summary>
    /// Source hierarchy for the search; it must be set by Initialize before any search, because
    /// every Create helper dereferences it.
    /// </summary>
    private OlapHierarchyObjectBase _hierarchy;

    /// <summary>
    /// Designer properties that feed the search-by combo and LevelIDsGet; it must be set by
    /// Initialize before the level combo changes.
    /// </summary>
    private DesignerPropertyCollection _properties;

    private IContainer components;
    private AdvancedPanel pnlSearchControls;
    private AdvancedLabel lblSearchMode;
    private AdvancedComboBox cbSearchMode;
    private AdvancedLabel lblSearchLevel;
    private AdvancedLabel lblSearch;
    private AdvancedComboBox cbLevels;
    private AdvancedButton btnSearch;
    private AdvancedButton btnSearchAdd;
    private AdvancedMRUEdit mruSearch;
    private DevExpress.XtraEditors.CheckEdit ceAproximateMode;
    
    #endregion

    #region Construction and destruction

    /// <summary>
    /// Construktor.
    /// </summary>
    public MemberSearchUC()
    {
      //Initialize procedures
      InitializeComponent();
      // Runs after InitializeComponent because the designer code adds a Delete button to both
      // combos, which this call removes again.
      ComboButtonsInit();

      // Both buttons stay disabled until mruSearch_TextChanged sees non-empty text.
      btnSearch.Enabled = btnSearchAdd.Enabled = false;

      ceAproximateMode.Properties.Caption = base.StringGet("MemberSelectorForm_ceAproximateMode_Caption");

      //Initialization of history of members searched (publish through application lifecycle)
      if (_settings.MSSearchMRU != null)
      {
        // Restores the history that SearchPerform saved; SearchPerform stores it reversed.
        mruSearch.Properties.Items.AddRange(_settings.MSSearchMRU);
      }//if (_settings.MSSearchMRU != null)

      //History of search modes
      cbSearchMode.SelectedIndex = (int)_settings.MSMembersSearchMode;
    }//MemberSearchUC constructor

    /// <summary>
    /// Disposer overrides base disposer.
    /// </summary>
    /// <param name="disposing"></param>
    protected override void Dispose(bool disposing)
    {
      // Only the designer container is disposed here; the child controls belong to it or to the
      // control tree.
      if (disposing && (components != null))
      {
        components.Dispose();
      }//if (disposing && (components != null))

      base.Dispose(disposing);
    }//Dispose

    #endregion

    #region Public members

    /// <summary>
    /// Initialize dialog before showing.
    /// </summary>
    /// <param name="aHierarchy">Hierarchy for search.</param>
    /// <param name="aCalculatedMembers">Collection of calculated members.</param>
    /// <param name="aProperties">Properties for search usage.</param>
    /// <param name="aCheckedLevelNumber"></param>
    public void Initialize(OlapHierarchyObjectBase aHierarchy, SelectorCalculatedMemberCollection aCalculatedMembers, DesignerPropertyCollection aProperties, int? aCheckedLevelNumber)
    {
      //Initialize procedures
      _hierarchy          = aHierarchy;
      // Stores the inputs that SearchExecute and its Create helpers read later on the worker
      // thread.
      _calculatedMembers  = aCalculatedMembers;
      _properties         = aProperties;
      _levelNumber        = aCheckedLevelNumber;
      
      //Initialize Search Level
      cbLevels.Properties.DataSource = GetHierarchyLevelNames(aHierarchy);
      // The level list leaves out the "(All)" level, as built by GetHierarchyLevelNames.
      cbLevels.Properties.DataBind();

      // Starts with the same property list that cbLevels_SelectedIndexChanged shows when no level
      // is chosen.
      FillSearchByCbProperties(aProperties.FilterIDsUnique());
    }//Initialize

    /// <summary>
    /// Focus gets on search-related control.
    /// </summary>
    public IButtonControl SearchFocus()
    {
      // The search button is returned whether or not focus moved to the text box.
      bool lFocus = mruSearch.Focus();
      return btnSearch;
    }//SearchFocus

    #endregion

    #region Public events

    /// <summary>
    /// Handler of search apply event.
    /// </summary>
    public event EventHandler<EventArgsSearchApply> EventSearchApply
    {
      add
      {
        // Handlers are kept in the component's Events list under a static key rather than in a
        // delegate field.
        Events.AddHandler(_searchApplyEvent, value);
      }//add
      remove
      {
        Events.RemoveHandler(_searchApplyEvent, value);
      }//remove
    }//event EventSearchApply
    /// <summary>
    /// Identity key for EventSearchApply in Events; only its reference matters.
    /// </summary>
    private static readonly object _searchApplyEvent = new object();

    /// <summary>
    /// Event to get found and checked elements.
    /// </summary>
    public event EventHandlerSearchMembersGet EventSearchMembersGet
    {
      add
      {
        Events.AddHandler(_searchMembersGetEvent, value);
      }//add
      remove
      {
        Events.RemoveHandler(_searchMembersGetEvent, value);
      }//remove
    }//event EventSearchMembersGet
    /// <summary>
    /// Identity key for EventSearchMembersGet in Events.
    /// </summary>
    private static readonly object _searchMembersGetEvent = new object();
    
    #endregion

    #region Private members

    /// <summary>
    /// Designer layout of the control.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.ceAproximateMode = new DevExpress.XtraEditors.CheckEdit();
      this.pnlSearchControls = new AdvancedPanel();
      this.mruSearch = new AdvancedMRUEdit();
      this.lblSearchMode = new AdvancedLabel();
      this.cbSearchMode = new AdvancedComboBox();
      this.lblSearchLevel = new AdvancedLabel();
      this.lblSearch = new AdvancedLabel();
      this.cbLevels = new AdvancedComboBox();
      this.btnSearch = new AdvancedButton();
      this.btnSearchAdd = new AdvancedButton();
      ((System.ComponentModel.ISupportInitialize)(this.ceAproximateMode.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pnlSearchControls)).BeginInit();
      this.pnlSearchControls.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.mruSearch.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.cbSearchMode.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.cbLevels.Properties)).BeginInit();
      this.SuspendLayout();
      // 
      // ceAproximateMode
      // 
      this.ceAproximateMode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.ceAproximateMode.Location = new System.Drawing.Point(102, 91);
      this.ceAproximateMode.Name = "_ceAproximateMode";
      this.ceAproximateMode.Size = new System.Drawing.Size(235, 21);
      this.ceAproximateMode.Checked = true;
      this.ceAproximateMode.TabIndex = 7;
      // 
      // pnlSearchControls
      // 
      this.pnlSearchControls.Controls.Add(this.mruSearch);
      this.pnlSearchControls.Controls.Add(this.ceAproximateMode);
      this.pnlSearchControls.Controls.Add(this.lblSearchMode);
      this.pnlSearchControls.Controls.Add(this.cbSearchMode);
      this.pnlSearchControls.Controls.Add(this.lblSearchLevel);
      this.pnlSearchControls.Controls.Add(this.lblSearch);
      this.pnlSearchControls.Controls.Add(this.cbLevels);
      this.pnlSearchControls.Controls.Add(this.btnSearch);
      this.pnlSearchControls.Controls.Add(this.btnSearchAdd);
      this.pnlSearchControls.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.pnlSearchControls.Location = new System.Drawing.Point(3, 0);
      this.pnlSearchControls.Name = "_pnlSearchControls";
      this.pnlSearchControls.Size = new System.Drawing.Size(344, 145);
      this.pnlSearchControls.TabIndex = 0;
      // 
      // mruSearch
      // 
      this.mruSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.mruSearch.Location = new System.Drawing.Point(102, 6);
      this.mruSearch.Name = "_mruSearch";
      this.mruSearch.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo),
        new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)});
      this.mruSearch.Properties.ImmediatePopup = false;
      this.mruSearch.Properties.MaxItemCount = 10;
      this.mruSearch.Properties.MaxLength = 255;
      this.mruSearch.Size = new System.Drawing.Size(235, 20);
      this.mruSearch.TabIndex = 1;
      this.mruSearch.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.mruSearch_ButtonClick);
      this.mruSearch.TextChanged += new System.EventHandler(this.mruSearch_TextChanged);
      this.mruSearch.EventPaste += new EventHandlerPaste(this.mruSearch_Paste);
      // 
      // lblSearchMode
      // 
      this.lblSearchMode.Cursor = System.Windows.Forms.Cursors.Default;
      this.lblSearchMode.IsResourceIDCustom = false;
      this.lblSearchMode.Location = new System.Drawing.Point(3, 67);
      this.lblSearchMode.Name = "_lblSearchMode";
      this.lblSearchMode.Reference = null;
      this.lblSearchMode.ResourceID = "MemberSelectorForm_lblSearchMode";
      this.lblSearchMode.Size = new System.Drawing.Size(97, 20);
      this.lblSearchMode.TabIndex = 5;
      // 
      // cbSearchMode
      // 
      this.cbSearchMode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.cbSearchMode.EditValue = 0;
      this.cbSearchMode.Location = new System.Drawing.Point(102, 64);
      this.cbSearchMode.Name = "_cbSearchMode";
      this.cbSearchMode.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo),
        new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)});
      this.cbSearchMode.Properties.DataMember = null;
      this.cbSearchMode.Properties.DataSource = null;
      this.cbSearchMode.Properties.ReadOnly = false;
      this.cbSearchMode.Size = new System.Drawing.Size(235, 21);
      this.cbSearchMode.TabIndex = 6;
      this.cbSearchMode.SelectedIndexChanged += new System.EventHandler(this.SearchModeChanged);
      // 
      // lblSearchLevel
      // 
      this.lblSearchLevel.Cursor = System.Windows.Forms.Cursors.Default;
      this.lblSearchLevel.IsResourceIDCustom = false;
      this.lblSearchLevel.Location = new System.Drawing.Point(3, 40);
      this.lblSearchLevel.Name = "_lblSearchLevel";
      this.lblSearchLevel.Reference = null;
      this.lblSearchLevel.ResourceID = "MemberSelectorForm_lblSearchLevel";
      this.lblSearchLevel.Size = new System.Drawing.Size(97, 20);
      this.lblSearchLevel.TabIndex = 3;
      // 
      // lblSearch
      // 
      this.lblSearch.Cursor = System.Windows.Forms.Cursors.Default;
      this.lblSearch.IsResourceIDCustom = false;
      this.lblSearch.Location = new System.Drawing.Point(3, 9);
      this.lblSearch.Name = "_lblSearch";
      this.lblSearch.Reference = null;
      this.lblSearch.ResourceID = "MemberSelectorForm_lblSearch";
      this.lblSearch.Size = new System.Drawing.Size(97, 20);
      this.lblSearch.TabIndex = 0;
      // 
      // cbLevels
      // 
      this.cbLevels.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.cbLevels.Location = new System.Drawing.Point(102, 37);
      this.cbLevels.Name = "_cbLevels";
      this.cbLevels.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo),
        new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)});
      this.cbLevels.Properties.DataMember = null;
      this.cbLevels.Properties.DataSource = null;
      this.cbLevels.Properties.ReadOnly = false;
      this.cbLevels.Size = new System.Drawing.Size(235, 21);
      this.cbLevels.TabIndex = 4;
      this.cbLevels.SelectedIndexChanged += new System.EventHandler(this.cbLevels_SelectedIndexChanged);
      // 
      // btnSearch
      // 
      this.btnSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.btnSearch.IsResourceIDCustom = false;
      this.btnSearch.Location = new System.Drawing.Point(102, 117);
      this.btnSearch.Name = "_btnSearch";
      this.btnSearch.ResourceID = "MemberSelectorForm_btnSearch";
      this.btnSearch.Size = new System.Drawing.Size(90, 23);
      this.btnSearch.TabIndex = 8;
      this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
      // 
      // btnSearchAdd
      // 
      this.btnSearchAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnSearchAdd.IsResourceIDCustom = false;
      this.btnSearchAdd.Location = new System.Drawing.Point(198, 117);
      this.btnSearchAdd.Name = "_btnSearchAdd";
      this.btnSearchAdd.ResourceID = "MemberSelectorForm_btnSearchAdd";
      this.btnSearchAdd.Size = new System.Drawing.Size(139, 23);
      this.btnSearchAdd.TabIndex = 9;
      this.btnSearchAdd.Click += new System.EventHandler(this.btnSearchAdd_Click);
      // 
      // MemberSearchUC
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(350, 145);
      this.Controls.Add(this.pnlSearchControls);
      this.Name = "MemberSearchUC";
      this.Padding = new System.Windows.Forms.Padding(3, 0, 3, 0);
      ((System.ComponentModel.ISupportInitialize)(this.ceAproximateMode.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pnlSearchControls)).EndInit();
      this.pnlSearchControls.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.mruSearch.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.cbSearchMode.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.cbLevels.Properties)).EndInit();
      this.ResumeLayout(false);
    }//InitializeComponent

    /// <summary>
    /// Leaves only the drop-down button on the combo boxes.
    /// </summary>
    private void ComboButtonsInit()
    {
      // Keeps only the drop-down button; the designer also added a Delete button.
      cbLevels.Properties.Buttons.Clear();
      cbLevels.Properties.Buttons.Add(new EditorButton(ButtonPredefines.Combo));
      // The combo stays editable here, as in the designer setting.
      cbLevels.Properties.ReadOnly = false;

      // Same button cleanup for the search-mode combo.
      cbSearchMode.Properties.Buttons.Clear();
      cbSearchMode.Properties.Buttons.Add(new EditorButton(ButtonPredefines.Combo));
    }//ComboButtonsInit

    /// <summary>
    /// Thread of search excecution.
    /// </summary>
    /// <param name="aWorker">Excecuting worker.</param>
    /// <param name="aArgs">Executing event arguments.</param>
    private void SearchExecute(BackgroundWorkerEx aWorker, DoWorkEventArgs aArgs)
    {
      // Unpacks the argument array by position, so its order must match the lArgs array built in
      // SearchPerform. Slot 1 holds the property ID, named lCaption here, and slot 2 holds the
      // approximate flag, named lExact here.
      object[] lArgs                = (object[])aArgs.Argument;
      string[] lLevelIDs            = (string[])lArgs[0];
      string lCaption               = (string)lArgs[1];
      bool lExact                   = (bool)lArgs[2];
      List<string> lMasks           = (List<string>)lArgs[3];
      bool lSearchByKey             = (bool)lArgs[4];
      List<MemberItem> lMemberItems = (List<MemberItem>)lArgs[5];

      //Load empty hierarchy
      SelectorHierarchyObject lHierarchy = MemberHierarchyCreate();

      //Empty collection of root elements
      SelectorElementCollection lElements = MembersElementsCreate(null);

      // The server search returns a flat list of members; the parent links in it are used below to
      // rebuild the tree.
      List<MemberItem> lElementsResult = MDXExecuter.Instance.MembersSearch(_hierarchy, lMasks, lLevelIDs, lSearchByKey, lCaption, lExact);

      // Host-supplied members (only in add mode) are appended unless a member with the same
      // UniqueName, compared case-sensitively, was already found. For example, found {A,B} plus
      // given {B,C} gives {A,B,C}.
      if (lMemberItems != null)
      {
        foreach (MemberItem lMemberItem in lMemberItems)
        {
          if (!lElementsResult.Exists(delegate(MemberItem e1) { return e1.UniqueName == lMemberItem.UniqueName; }))
          {
            lElementsResult.Add(lMemberItem);
          }//if (!lElementsResult.Exists(delegate(MemberItem e1) { return e1.UniqueName == lMemberItem.UniqueName; }))
        }//foreach (MemberItem lMemberItem in lMemberItems)
      }//if (lMemberItems != null)

      // A null result is what SearchPerform turns into the "no search result" message.
      if (lElementsResult.Count == 0)
      {
        aArgs.Result = null;
        return;
      }//if (lElementsResult.Count == 0)

      // search for first level items
      List<MemberItem> firstLevel = lElementsResult.FindAll(MemberItemRootPredicate);
      // Roots are items with an empty ParentUniqueName. Each root becomes a top-level element, and
      // its subtree is filled recursively.
      foreach (MemberItem member in firstLevel)
      {
        // Sets the parent that MemberItemPredicate matches inside SearchLoadChildElements.
        _memberItem = member;

        SelectorElementObject lElementObject = MemberElementCreate(member);
        //Add found objects to tree
        SearchLoadChildElements(lElementsResult, lElementObject);
        // Elements are keyed by ID, and each one gets a back reference to the collection that owns
        // it.
        lElements.Add(lElementObject.ID, lElementObject);
        lElementObject.OwnerCollectionSet(lElements);
      }//foreach (MemberItem member in firstLevel)

      lHierarchy.Children = lElements;
      // Turns on manual fetch mode for the result hierarchy, which holds only the members built
      // here.
      lHierarchy.ManualFetchModeSet(true);
      // Read by SearchPerform as the out value from ThreadExecute.
      aArgs.Result = lHierarchy;
    }//SearchExecute

    /// <summary>
    /// Fill search by combo box.
    /// </summary>
    /// <param name="aProperties">List for combo box.</param>
    private void FillSearchByCbProperties(DesignerPropertyCollection aProperties)
    {
      // Rebuilds the list. The first two entries are always the caption and unique-name modes,
      // followed by the sorted designer properties, whose value is the property ID.
      cbSearchMode.Properties.Items.Clear();
      ImageComboBoxItemCollection items = cbSearchMode.Properties.Items;
      items.Add(new ImageComboBoxItem(base.StringGet("MemberSelectorForm_cbSearchMode_ByName"), MembersSearchMode.msmCaption));
      cbSearchMode.Properties.Items.Add(new ImageComboBoxItem(base.StringGet("MemberSelectorForm_cbSearchMode_ByKey"), MembersSearchMode.msmUniqueName));
      if (aProperties != null)
      {
        foreach (DesignerPropertyObject propertyObject in aProperties.PropertiesSort(true, null).Values)
        {
          cbSearchMode.Properties.Items.Add(new ImageComboBoxItem(propertyObject.Caption, propertyObject.ID));
        }//foreach (DesignerPropertyObject propertyObject in aProperties.PropertiesSort(true, null).Values)
      }//if (aProperties != null)
      // When the rebuild leaves nothing selected, the first entry (search by caption) is selected.
      if (cbSearchMode.SelectedIndex < 0)
      {
        cbSearchMode.SelectedIndex = 0;
      }//if (cbSearchMode.SelectedIndex < 0)
    }//FillSearchByCbProperties

    /// <summary>
    /// On change of combobox search mode.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void SearchModeChanged(object sender, EventArgs e)
    {
      // Key search turns approximate mode off and disables it. Other modes enable the check box
      // again but leave it unchecked.
      if (cbSearchMode.SelectedValue.Equals(MembersSearchMode.msmUniqueName))
      {
        ceAproximateMode.Enabled = ceAproximateMode.Checked = false;
        return;
      }//if (cbSearchMode.SelectedValue.Equals(MembersSearchMode.msmUniqueName))

      ceAproximateMode.Enabled = true;
    }//SearchModeChanged

    /// <summary>
    /// On change of search level the search-by combo box is refilled.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void cbLevels_SelectedIndexChanged(object sender, EventArgs e)
    {
      // With no level chosen, every property is offered; otherwise only the properties of the
      // selected level.
      if (string.IsNullOrEmpty(cbLevels.SelectedValue as string))
      {
        FillSearchByCbProperties(_properties.FilterIDsUnique());
        return;
      }//if (string.IsNullOrEmpty(cbLevels.SelectedValue as string))

      FillSearchByCbProperties(_properties.FilterByLevel(cbLevels.SelectedValue as string));
    }//cbLevels_SelectedIndexChanged

    /// <summary>
    /// Remove FindText of mruSearch on ButtonPressed Clear
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void mruSearch_ButtonClick(object sender, ButtonPressedEventArgs e)
    {
      // Only the Delete button clears the text; the Combo button keeps its normal drop-down
      // behavior.
      if (e.Button.Kind == ButtonPredefines.Delete)
      {
        mruSearch.Text = string.Empty;
      }//if (e.Button.Kind == ButtonPredefines.Delete)
    }//mruSearch_ButtonClick

    /// <summary>
    /// On paste, line breaks and tabulators are replaced with semicolons.
    /// </summary>
    /// <param name="e"></param>
    private void mruSearch_Paste(EventArgsPaste e)
    {
      // Workaround to overlap stupid WinForms paste behavior
      e.Buble = false;

      //Select sequence "new line character"-"tabulator" in regular expression
      string lTemText = System.Text.RegularExpressions.Regex.Replace
      (
        e.Text, 
        "[\r\n\t]+", 
        ";",  
        RegexOptions.Compiled | RegexOptions.CultureInvariant | RegexOptions.IgnorePatternWhitespace | RegexOptions.Singleline
      );
      // Caret target is computed before the text changes. For example, with "abcd" and the caret
      // at 2, pasting "x\r\ny" becomes "x;y", giving "abx;ycd" with the caret at 5.
      int lSelStart = mruSearch.SelectionStart + lTemText.Length;
      // With empty text the pasted value replaces it outright, so the Substring calls never run on
      // an empty string.
      if (string.IsNullOrEmpty(mruSearch.Text))
      {
        mruSearch.Text = lTemText;
      }//if (string.IsNullOrEmpty(mruSearch.Text))
      else
      {
        // Replaces the current selection with the cleaned text and keeps the text on both sides.
        mruSearch.Text = mruSearch.Text.Substring(0, mruSearch.SelectionStart) + lTemText + mruSearch.Text.Substring(mruSearch.SelectionStart + mruSearch.SelectionLength);
      }//if (string.IsNullOrEmpty(mruSearch.Text)) else
      // Collapses the selection so the caret sits right after the inserted text.
      mruSearch.SelectionStart = lSelStart;
      mruSearch.SelectionLength = 0;
    }//mruSearch_Paste

    /// <summary>
    /// Changed text in Search Find text match
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void mruSearch_TextChanged(object sender, EventArgs e)
    {
      // Any non-empty text, including whitespace only, enables both buttons; blank masks are
      // rejected later in SearchPerform.
      btnSearch.Enabled = btnSearchAdd.Enabled = mruSearch.Text != string.Empty;
    }//mruSearch_TextChanged

    /// <summary>
    /// On btnSearch click.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void btnSearch_Click(object sender, EventArgs e)
    {
      // Plain search: found members replace the current result.
      SearchPerform(false);
    }//btnSearch_Click

    /// <summary>
    /// On btnSearchAdd click.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void btnSearchAdd_Click(object sender, EventArgs e)
    {
      // Add search: the host is asked for the already found and checked members so they can be
      // merged.
      SearchPerform(true);
    }//btnSearchAdd_Click
    
    /// <summary>
    /// Validates the search input, runs the search and publishes its result.
    /// </summary>
    /// <param name="addFlag">Add found members to already checked ones.</param>
    private void SearchPerform(bool addFlag)
    {
      // Filled by ThreadExecute with the SelectorHierarchyObject from SearchExecute, or null.
      object lResult = null;
      bool lValid = true;
      bool lShowMessage = true;
      bool lApproximate = ceAproximateMode.Checked;
      // Mode from the combo's position; it is used for the level check and saved to settings.
      MembersSearchMode lSearchMode = (MembersSearchMode)cbSearchMode.SelectedIndex;
      string lPropertyID = null;
      bool lAllLevels = false;
      bool lSearchByKey = false;

      // Key search and caption search look across all levels. A property search uses the property
      // ID stored as the item value, and its levels come from the properties.
      if (cbSearchMode.SelectedValue.Equals(MembersSearchMode.msmUniqueName))
      {
        lSearchByKey = true;
        lAllLevels = true;
      }//if (cbSearchMode.SelectedValue.Equals(MembersSearchMode.msmUniqueName))
      else if (cbSearchMode.SelectedValue.Equals(MembersSearchMode.msmCaption))
      {
        lPropertyID = "Caption";
        lAllLevels = true;
      }//else if (cbSearchMode.SelectedValue.Equals(MembersSearchMode.msmCaption))
      else
      {
        lPropertyID = (string)cbSearchMode.SelectedValue;
      }//else

      // Clears any earlier highlight before the new check.
      cbLevels.BackColor = SystemColors.Window;
      // An exact key search with no level selected is refused. It is flagged with a colored combo
      // and a hint instead of a message box.
      if (!lApproximate && lSearchMode == MembersSearchMode.msmUniqueName && cbLevels.SelectedItem == null)
      {
        //Key search needs a level
        cbLevels.BackColor = Color.MistyRose;
        cbLevels.ToolTip = base.StringGet("MemberSelectorForm_KeySearch_ToolTip");
        DevExpress.Utils.ToolTipController.DefaultController.ShowHint(cbLevels.ToolTip, cbLevels, DevExpress.Utils.ToolTipLocation.RightTop);
        lValid = false;
        lShowMessage = false;
      }//if (!lApproximate && lSearchMode == MembersSearchMode.msmUniqueName && cbLevels.SelectedItem == null)

      // Before splitting, "\\" is swapped for a placeholder so an escaped backslash is not read as
      // an escape. Masks are split on ";", with "\;" kept as a literal semicolon.
      List<string> lMaskList = StringUtils.DS_WithDelimeterReplacementToList(mruSearch.Text.Replace(@"\\", OlapFrameworkDefs.CRITERIA_SLASH_REPLACEMENT), ";", @"\;");
      foreach (string lMask in lMaskList)
      {
        // Any blank mask, such as from "a;;b", makes the whole input invalid.
        if (string.IsNullOrEmpty(lMask.Trim()))
        {
          lValid = false;
          break;
        }//if (string.IsNullOrEmpty(lMask.Trim()))
      }//foreach (string lMask in lMaskList)

      if (lValid)
      {
        // Checks the star and escape rules of every mask; see DSLowerBoolRemovedCheck.
        lValid = DSWithDelimeterReplacementListLowerBoolRemovedCheck(lMaskList);
      }//if (lValid)

      if (!lValid)
      {
        // The message box is skipped when the level hint was already shown.
        if (lShowMessage)
        {
          string[] lMessages = new string[] { base.StringGet("MemberSelectorForm_InvalidSearchMask"), base.StringGet("MemberSelectorForm_InvalidSearchExplanation"), null };
          AdvancedMessageBox.Show(this, lMessages, null, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }//if (lShowMessage)
        return;
      }//if (!lValid)

      //History of searches and search settings
      _settings.MSSearchMRU = new ArrayList();
      // Settings are saved before the search runs, so they are kept even when the search fails.
      _settings.MSSearchMRU.AddRange(mruSearch.Properties.Items);
      // Stored reversed; the constructor adds this list back as it is stored.
      _settings.MSSearchMRU.Reverse();
      _settings.MSMembersSearchMode = lSearchMode;
      _settings.MSAproximateMode = ceAproximateMode.Checked;
      _settings.Save();

      // A selected level wins. Otherwise the level list is null (all levels) for key and caption
      // search, or the levels that carry the chosen property.
      string[] lLevelIDs = cbLevels.SelectedItem == null
        ? (lAllLevels ? null : _properties.LevelIDsGet(lPropertyID))
        : new string[] { cbLevels.SelectedValue.ToString() };
      // Same value as lSearchMode; it is passed on to EventSearchApply.
      MembersSearchMode lMode = (MembersSearchMode)cbSearchMode.SelectedIndex;

      IList lFixedElements = null;
      List<MemberItem> lMemberItems = null;
      if (addFlag)
      {
        // First holds the found members and Second the checked members, as returned by the host's
        // handler.
        Pair<IList, IList> lMembers = SearchMembersGetInvoke();
        IList lElements = lMembers.First;
        lFixedElements = lMembers.Second;

        // Found members are converted for merging only when something is checked; otherwise
        // nothing is merged or fixed.
        if (lFixedElements != null && lFixedElements.Count > 0)
        {
          lMemberItems = new List<MemberItem>();
          foreach (OlapMemberObjectBase member in lElements)
          {
            lMemberItems.Add(new MemberItem(member.Hierarchy, member.ID, member.Caption, member.Level, member.LevelNumber, member.Key, member.EstimatedChildrenCount, member.ParentMember));
          }
        }//if (lFixedElements != null && lFixedElements.Count > 0)
        else
        {
          lFixedElements = null;
        }
      }//if (addFlag)

      // Position matters: SearchExecute reads these slots by index. Masks are passed in their
      // trimmed form from DSWithDelimeterReplacementListLowerBoolRemovedAdd.
      object[] lArgs = new object[]
        {
          lLevelIDs,
          lPropertyID,
          lApproximate,
          DSWithDelimeterReplacementListLowerBoolRemovedAdd(lMaskList),
          lSearchByKey,
          lMemberItems
        };

      bool lExecuted = true;
      try
      {
        // Runs SearchExecute on a background worker. When it reports false, this method stops
        // without a message.
        lExecuted = base.ThreadExecute(new DoWorkEventHandlerEx(SearchExecute), lArgs, true, true, out lResult);
      }//try
      catch (Exception ex)
      {
        // Only ADOMD or XMLA errors found anywhere in the inner-exception chain are logged and
        // shown to the user; any other exception is thrown again.
        Exception ceAdomdException = ExceptionUtils.InnerAnyOfFind
          (
            ex,
            typeof(AdomdErrorResponseException),
            typeof(AdomdException),
            typeof(XmlaException),
            typeof(AdomdCacheExpiredException),
            typeof(AdomdConnectionException),
            typeof(AdomdUnknownResponseException),
            typeof(XmlaStreamException)
          );
        if (ceAdomdException == null)
        {
          throw ex;
        }//if (ceAdomdException == null)

        //AlviRen
        AlviRen.Instance.Write
          (
            new LogRecord
            (
              "MemberSelectorForm.SearchPerform()",
              LogLevel.Warning,
              "BackgroundWorkerEx.Join() failed.",
              ex
            )
          );
        //AlviRen

        AdvancedMessageBox.Show(this, ResourceUtils.StringGet("MemberSelectorForm_MSG_ExceptionAdomdException", ResourceAssembly), null, MessageBoxButtons.OK, MessageBoxIcon.Error, ExceptionUtils.ToStringConditional(ceAdomdException));
        // Nothing is published after a reported server error.
        return;
      }//catch (Exception ex)

      if (!lExecuted)
      {
        return;
      }//if (!lExecuted)

      // A null result comes from SearchExecute when nothing was found.
      SelectorHierarchyObject lFoundHierarchy = lResult as SelectorHierarchyObject;
      if (lFoundHierarchy == null)
      {
        AdvancedMessageBox.Show(this, base.StringGet("AdvancedMessageBox_MemberSelectorForm_NoSearchResult"), null, MessageBoxButtons.OK, MessageBoxIcon.Information);
        return;
      }//if (lFoundHierarchy == null)

      // Expansion is saved when checked members were merged or the search ran over all levels.
      bool isExpansionSave = false;

      if (lFixedElements != null || lLevelIDs == null)
      {
        isExpansionSave = true;
        // For an all-levels search, the masks are rewritten in place into match patterns for the
        // receiver. Otherwise (fixed members with a set level) no masks are passed on.
        if (lLevelIDs == null)
        {
          DSWithDelimeterReplacementListLower_boo_RemovedAdd(lMaskList, lApproximate);
        }
        else
        {
          lMaskList = null;
        }
      }//if (lFixedElements != null || lLevelIDs == null)

      // Publishes the result hierarchy together with the flags and masks worked out above.
      SearchDo
        (
          lFoundHierarchy, isExpansionSave,
          lFixedElements, lMaskList,
          lMode, lApproximate
        );
    }//SearchPerform

    #region Private member help

    /// <summary>
    /// Raises EventSearchApply if any handler is attached. The aExact parameter receives the
    /// approximate flag.
    /// </summary>
    private void SearchDo(SelectorHierarchyObject aFoundHierarchy, bool aExpansionSave, IList aFixedElements, List<string> aMaskList, MembersSearchMode aSearchMethod, bool aExact)
    {
      EventHandler<EventArgsSearchApply> lHandler = (EventHandler<EventArgsSearchApply>)Events[_searchApplyEvent];
      if (lHandler != null)
      {
        lHandler(this, new EventArgsSearchApply(aFoundHierarchy, aExpansionSave, aFixedElements, aMaskList, aSearchMethod, aExact));
      }//if (lHandler != null)
    }//SearchDo

    /// <summary>
    /// Returns null when nobody subscribed to EventSearchMembersGet.
    /// </summary>
    private Pair<IList, IList> SearchMembersGetInvoke()
    {
      EventHandlerSearchMembersGet lHandler = (EventHandlerSearchMembersGet)Events[_searchMembersGetEvent];
      if (lHandler != null)
      {
        return lHandler();
      }//if (lHandler != null)
      return null;
    }//SearchMembersGetInvoke

    /// <summary>
    /// Because of &amp;=, every mask is checked even after one fails, and a single failure makes
    /// the result false.
    /// </summary>
    private static bool DSWithDelimeterReplacementListLowerBoolRemovedCheck(List<string> aMasks)
    {
      bool lReturn = true;
      foreach (string lMask in aMasks)
      {
        lReturn &= DSLowerBoolRemovedCheck(lMask);
      }//foreach (string lMask in aMasks)
      return lReturn;
    }//DSWithDelimeterReplacementListLowerBoolRemovedCheck

    /// <summary>
    /// Escaped stars are first swapped for StringUtils.WILDCARD_TEMP_REPLACEMENT. A mask is refused
    /// if it has only stars, contains "**", has a backslash before any character other than "*",
    /// "\" or ";", or ends with a backslash.
    /// </summary>
    private static bool DSLowerBoolRemovedCheck(string aMask)
    {
      //Replace escaped ESCAPE character for known number of ESCAPE character. No ESCAPE character on the end.
      aMask = aMask.Replace(@"\*", StringUtils.WILDCARD_TEMP_REPLACEMENT);

      Match lMatchStart = Regex.Match(aMask, @"[^*]");
      bool lReturn = lMatchStart.Success && (!Regex.Match(aMask, @"(\*\*)|(\\[^\*\\\;])|(\\$)").Success);

      if (!lReturn)
      {
        return false;
      }//if (!lReturn)

      Match lMatch_end = Regex.Match(aMask, @"[^*]", RegexOptions.RightToLeft);
      // The length reduces to end minus start plus one, so this is the span between the first and
      // last non-star characters. For "*ab*": start 1, end 2, giving "ab".
      string lSubStr = aMask.Substring(lMatchStart.Index, aMask.Length - (aMask.Length - lMatch_end.Index - 1) - lMatchStart.Index);
      // Stars are allowed only at the edges, so "*abc*" passes while "a*b" fails.
      if (lSubStr.Contains("*"))
      {
        return false;
      }//if (lSubStr.Contains("*"))

      return lReturn;
    }//DSLowerBoolRemovedCheck

    private static List<string> DSWithDelimeterReplacementListLowerBoolRemovedAdd(List<string> aListMaskList)
    {
      // Returns a new list, one converted entry per mask, in the same order; the input list is not
      // changed.
      List<string> lReturn = new List<string>();
      foreach (string i in aListMaskList)
      {
        lReturn.Add(DSLowerBoolRemovedAdd(i));
      }//foreach (string i in aListMaskList)
      return lReturn;
    }//DSWithDelimeterReplacementListLowerBoolRemovedAdd

    private static string DSLowerBoolRemovedAdd(string aMask)
    {
      //Replace escaped ESCAPE character for known number of ESCAPE character. No ESCAPE character on the end.
      aMask = aMask.Replace(@"\*", StringUtils.WILDCARD_TEMP_REPLACEMENT);
      // Callers pass only masks that passed the check, so both matches succeed. A mask with only
      // stars would give index 0 here.
      Match lMatchStart = Regex.Match(aMask, @"[^*]");
      Match lMatchEnd = Regex.Match(aMask, @"[^*]", RegexOptions.RightToLeft);
      string lSubStr = aMask.Substring(lMatchStart.Index, aMask.Length - (aMask.Length - lMatchEnd.Index - 1) - lMatchStart.Index);
      string lStart = aMask.Substring(0, lMatchStart.Index);
      // Everything after the last non-star character, meaning the trailing stars.
      string lEnd = aMask.Substring(lMatchEnd.Index + 1, ((aMask.Length - lMatchEnd.Index) - 1));
      if (lStart.EndsWith("*"))
      {
        lStart = "*" + lStart.Substring(0, lStart.Length - 1);
      }//if (lStart.EndsWith("*"))

      // Turns the backslash placeholder from SearchPerform back into a single backslash; the
      // escaped-star placeholder stays in place.
      return (lStart + lSubStr + lEnd).Replace(OlapFrameworkDefs.CRITERIA_SLASH_REPLACEMENT, @"\");
    }//DSLowerBoolRemovedAdd

    private static void DSWithDelimeterReplacementListLower_boo_RemovedAdd(List<string> aList, bool aApproximate)
    {
      if (!aApproximate)
      {
        for (int i = 0; i < aList.Count; i++)
        {
          // Here the placeholder goes back to a doubled backslash, so the regex keeps it escaped.
          string lMask = aList[i].Replace(OlapFrameworkDefs.CRITERIA_SLASH_REPLACEMENT, @"\\");
          string lMaskNew = Regex.Replace(lMask, @"(?<!\\)[^\\]", new MatchEvaluator(MatchEval));
          aList[i] = string.Format(@"^{0}$", lMaskNew);
        }//for (int i = 0; i < aList.Count; i++)
      }//if (!aApproximate)
      else
      {
        for (int i = 0; i < aList.Count; i++)
        {
          aList[i] = StringUtils.EdgeWildcardsRemove(aList[i].ToLower().Replace(@"\*", StringUtils.WILDCARD_TEMP_REPLACEMENT)).Replace(OlapFrameworkDefs.CRITERIA_SLASH_REPLACEMENT, @"\").Replace(StringUtils.WILDCARD_TEMP_REPLACEMENT, "*");
        }//for (int i = 0; i < aList.Count; i++)
      }//if (!aApproximate) else
    }//DSWithDelimeterReplacementListLower_boo_RemovedAdd

    private static string MatchEval(Match aMatch)
    {
      if (aMatch.Value[0] == '*')
      {
        return ".*";
      }//if (aMatch.Value[0] == '*')
      return string.Format("\\u{0:X4}", (short)aMatch.Value.ToCharArray()[0]);
    }//MatchEval

    /// <summary>
    /// Empty hierarchy for search result.
    /// </summary>
    private SelectorHierarchyObject MemberHierarchyCreate()
    {
      // Empty result hierarchy that takes its connection, cube and level data from _hierarchy, so
      // Initialize must have run.
      return new SelectorHierarchyObject
      (
        this._hierarchy.ConnectionInfo,
        this._hierarchy.Database,
        this._hierarchy.Cube,
        this._hierarchy.Dimension,
        this._hierarchy.ID,
        this._hierarchy.Caption,
        this._hierarchy.HierarchyType,
        this._hierarchy.LevelsGet(),
        _calculatedMembers,
        _levelNumber
      );
    }//MemberHierarchyCreate

    private SelectorElementCollection MembersElementsCreate(string aParentUniqueName)
    {
      // A null parent unique name gives the root collection used by SearchExecute; a non-null one
      // gives a child collection.
      return new SelectorElementCollection(this._hierarchy.ConnectionInfo, this._hierarchy.Database, this._hierarchy.Cube, this._hierarchy.Dimension, this._hierarchy.ID, aParentUniqueName, this._hierarchy.LevelsGet(), _calculatedMembers, _levelNumber);
    }//MembersElementsCreate

    /// <summary>
    /// Create element for found member.
    /// </summary>
    /// <param name="member"></param>
    /// <returns></returns>
    private SelectorElementObject MemberElementCreate(MemberItem member)
    {
      // Element values come from the found member, and its place in the cube comes from
      // _hierarchy.
      return new SelectorElementObject(_hierarchy.ConnectionInfo, _hierarchy.Database, this._hierarchy.Cube, this._hierarchy.Dimension, this._hierarchy.ID, member.LevelName, member.UniqueName, _hierarchy.LevelsGet(), _calculatedMembers)
      {
        Caption = member.Caption,
        Key = member.Key,
        LevelNumber = member.LevelNumber,
        EstimatedChildrenCount = member.EstimatedChildrenCount
      };
    }//MemberElementCreate

    /// <summary>
    /// Create level list for search control.
    /// </summary>
    /// <param name="aHierarchy">Source hierarchy that contains all Objects.</param>
    /// <returns>Key-value collection of level IDs and captions.</returns>
    private static NameValueCollectionEx GetHierarchyLevelNames(OlapHierarchyObjectBase aHierarchy)
    {
      NameValueCollectionEx lReturn = new NameValueCollectionEx();
      // Unsorted, so levels keep the hierarchy's own order in the combo.
      lReturn.Sorted = false;
      foreach (OlapLevelObjectBase lLevel in aHierarchy.LevelsGet())
      {
        // Levels whose ID ends in "[(All)]" are left out of the level choice.
        if (!lLevel.ID.EndsWith(@"[(All)]"))
        {
          lReturn.Add(lLevel.ID, lLevel.Caption);
        }//if (!lLevel.ID.EndsWith(@"[(All)]"))
      }//foreach (OlapLevelObjectBase lLevel in aHierarchy.LevelsGet())
      return lReturn;
    }//GetHierarchyLevelNames

    /// <summary>
    /// Search filter for member where ParentUniqueName is null.
    /// </summary>
    /// <param name="aItem"></param>
    /// <returns></returns>
    private static bool MemberItemRootPredicate(MemberItem aItem)
    {
      // Both null and empty parent names count as a root.
      return string.IsNullOrEmpty(aItem.ParentUniqueName);
    }//MemberItemRootPredicate

    /// <summary>
    /// Filter members for specific _memberItem.
    /// </summary>
    /// <param name="aItem"></param>
    /// <returns></returns>
    private bool MemberItemPredicate(MemberItem aItem)
    {
      // Compares case-insensitively against the shared _memberItem, so the result depends on what
      // was set just before FindAll.
      return string.Compare(aItem.ParentUniqueName, _memberItem.UniqueName, true) == 0;
    }//MemberItemPredicate

    /// <summary>
    /// Populate element with its childrens recursively
    /// </summary>
    private void SearchLoadChildElements(List<MemberItem> membersAll, SelectorElementObject parent)
    {
      // FindAll runs before the loop, so the recursive calls that change _memberItem do not alter
      // this level's list.
      List<MemberItem> members = membersAll.FindAll(MemberItemPredicate);
      foreach (MemberItem member in members)
      {
        _memberItem = member;
        SelectorElementObject item = MemberElementCreate(member);
        // The child collection is created on first need, with the parent's ID as its parent name.
        if (!parent.HasChildren)
        {
          parent.Children = MembersElementsCreate(parent.ID);
        }

        parent.Children.Add(item.ID, item);
        item.OwnerCollectionSet(parent.Children);

        //Fill children element(s)
        SearchLoadChildElements(membersAll, item);
        // Removes the member from the shared list after its subtree is built, which shrinks later
        // searches. The loop walks the separate members list, not membersAll.
        membersAll.Remove(member);
      }
    }//SearchLoadChildElements
    #endregion
    #endregion
  }//class MemberSearchUC
}//namespace LorsaZo.Windows.Forms
