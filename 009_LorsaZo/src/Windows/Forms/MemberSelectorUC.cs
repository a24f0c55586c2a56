/*
 * Lets a user choose members of one OLAP hierarchy, either as a date key range or as checked nodes
 * in a member tree, with optional Filter, Sorting and Options tabs, and turns the choice into a
 * "Hierarchy" XML node. The host calls Initialize first to pick the tabs, then DataInit, which
 * builds a SelectorHierarchyObject from a hierarchy or level, restores any saved XML into the
 * range editor or the tree, and sets up search, filter, sorting and options. CanClose rebuilds the
 * XML through ConfigurationGet and validates it, and the result is then read from
 * XmlConfiguration. HierarchyKeyGet sets fHierarchyDefinition, and most later methods rely on it.
 * The control tells its host when saving becomes possible and which button should accept through
 * two events stored in the Events list.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;
using System.Reflection;
using System.Text;
using System.Collections.Generic;
using System.Collections;

using DevExpress.XtraTab;
using DevExpress.XtraEditors.Controls;

using FrameworkBase.Collections;
using FrameworkBase.Exceptions;
using FrameworkBase.Utils;

using OlapFramework.Olap;
using OlapFramework.Olap.Metadata;
using OlapFramework.Business.Filter;
using OlapFramework.Business.Sorting;
using OlapFramework.Olap.MDX;
using OlapFramework.Olap.MDX.Configuration;

using OlapFormsFramework;
using FormsFramework;
using FormsFramework.Windows.Forms;
using LorsaZo.Olap;
using LorsaZo.Olap.Designer;
using LorsaZo.Olap.Selector;
using LorsaZo.EventArguments;
using LorsaZo.Windows.Forms;

namespace LorsaZo.Windows.Forms
 {
  /// <summary>
  /// Control shown on a member selector form; its public surface is Initialize, DataInit, CanClose,
  /// ConfigurationGet, DataValidityCheck and the IsDirty and ViewOnly flags.
  /// </summary>
  public class MemberSelectorUC : AdvancedUserControl
   {
    /// <summary>
    /// Order matters: SelectionInitialize adds radio items in enum order, so index 0 is dmName, 1
    /// is dmKeyName and 2 is dmAdvanced, and only index 2 enables the property list.
    /// </summary>
    private enum DisplayMode { dmName, dmKeyName, dmAdvanced }

    private SelectorCalculatedMemberCollection fCalculatedMembers = null;
    /// <summary>
    /// DataInit resets this to null on every call; it is passed on to the level-based selector
    /// object, the date range editor and the search panel.
    /// </summary>
    private int? fKeyRangeStepInDays = null;
    /// <summary>
    /// Levels that FindLevelCheck refuses to accept as the chosen find level, compared by ID.
    /// </summary>
    private List<OlapMetadataObjectBase> fDennyLevels = null;
    private SelectorHierarchyObject fItem = null;
    /// <summary>
    /// Acts as this control's own dirty flag: edits set it true, IsDirty ORs it with the child
    /// controls' flags, and DataInit clears it at the end.
    /// </summary>
    private bool fDataInitialized = false;
    private bool fIsOpenedFromFilterOrSorting = false;
    /// <summary>
    /// Remembers whether the search panel was open when switching to key range mode, so returning
    /// to tree mode can reopen it.
    /// </summary>
    private bool fIsHovered = false;
    private bool fOnlyOneLevelSelect = false;
    /// <summary>
    /// Parent node under which ConfigurationGet creates the "Hierarchy" node.
    /// </summary>
    private XmlNode fCurrentConfiguration = null;
    private OlapHierarchyObjectBase fHierarchyDefinition = null;
    private DesignerPropertyCollection fDesignerProperties = null;
    private bool fShowDataFilter = false;
    private bool fShowOptions = false;
    private bool fShowSorting = false;
    private bool fViewOnly = false;
    /// <summary>
    /// Holds the saved configuration passed to DataInit until CanClose replaces it with the newly
    /// built node.
    /// </summary>
    private XmlNode fXmlConfiguration = null;
    /// <summary>
    /// Level ID written as the TopVisibleLevel attribute; an empty string means the attribute is
    /// left out.
    /// </summary>
    private string fEditorButtonValue = String.Empty;

    /// <summary>
    /// Keys into the inherited Events list; each public event below adds and removes its handlers
    /// under one of these.
    /// </summary>
    private static readonly object cEventAcceptButtonChange = new object();
    private static readonly object cEventSaveEnable = new object();

    public MemberSelectorUC()
     {
      InitializeComponent();
     }

    /// <summary>
    /// Decides whether saving is possible for the current kind: index 0 asks the date range editor,
    /// index 1 needs at least one checked tree member, and any other index gives false. It also
    /// marks the control dirty.
    /// </summary>
    private bool AdvancedSearch()
     {
      bool result = false;

      switch (rgKind.SelectedIndex)
       {
        case (0) :
         result = drMemberSelectorDate.ActionSaveEnable();
        break;

        case (1) :
         result = (msMemberSelector.SelectedCountGet() > 0);
        break;
       }

      fDataInitialized = true;

      return result;
     }

    private void cmdOfflineModeDisable_Click(object sender, EventArgs e)
     {
      ceOfflineMode.Checked = false;
     }

    /// <summary>
    /// Checking the box enables the level combo and takes its current value as the top visible
    /// level; unchecking clears the value so ConfigurationGet writes no TopVisibleLevel.
    /// </summary>
    private void ceAutoTopVisibleLevel_EditValueChanged(object sender, EventArgs e)
     {
      if (ceAutoTopVisibleLevel.Checked)
       {
        lblTopVisibleLevel.Enabled = cbTopVisibleLevel.Enabled = true;
        fEditorButtonValue = Convert.ToString(cbTopVisibleLevel.EditValue);
       }
      else
       {
        lblTopVisibleLevel.Enabled = cbTopVisibleLevel.Enabled = false;
        fEditorButtonValue = string.Empty;
       }
      fDataInitialized = true;
     }

    /// <summary>
    /// Copies the combo value whenever it changes, including changes made by code in
    /// SelectionInitialize.
    /// </summary>
    private void ttedtTopVisibleLevel_EditValueChanged(object sender, EventArgs e)
     {
      fEditorButtonValue = Convert.ToString(cbTopVisibleLevel.EditValue);
      fDataInitialized = true;
     }

    /// <summary>
    /// Raises EventAcceptButtonChange only if a handler is attached; a null button with false tells
    /// the host to drop the search panel's accept button.
    /// </summary>
    private void doAcceptButtonChange(IButtonControl oAcceptButton, bool isEnabled)
     {
      if (Events[cEventAcceptButtonChange] != null)
       ((EventHandler<EventArgsAcceptButtonChange>)Events[cEventAcceptButtonChange])(this, new EventArgsAcceptButtonChange(oAcceptButton, isEnabled));
     }

    /// <summary>
    /// Raises EventSaveEnable only if a handler is attached.
    /// </summary>
    private void doSaveEnable(bool enabled)
     {
      if (Events[cEventSaveEnable] != null)
       ((EventHandler<EventArgsSaveEnable>)Events[cEventSaveEnable])(this, new EventArgsSaveEnable(enabled));
     }

    #region [ Help procedures ]
    /// <summary>
    /// Builds the selector object for a hierarchy or for the hierarchy that owns a level, setting
    /// fHierarchyDefinition as a side effect. The caption joins dimension and hierarchy captions,
    /// e.g. "Time" and "Calendar" give "Time.Calendar". Only the level branch passes
    /// fKeyRangeStepInDays; any other metadata type throws a fatal ExceptionFramework.
    /// </summary>
    private SelectorHierarchyObject HierarchyKeyGet(OlapMetadataObjectBase aItem)
     {
      OlapMetadataObjectBase o = aItem;

      OlapDimensionObjectBase dim = null;

      SelectorHierarchyObject item = null;

      if (o is OlapHierarchyObjectBase)
       {
        fHierarchyDefinition = (OlapHierarchyObjectBase)o;
        dim = (OlapDimensionObjectBase)fHierarchyDefinition.ParentObject;
        item = new SelectorHierarchyObject(fHierarchyDefinition.ConnectionInfo,
                                           fHierarchyDefinition.Database ,
                                           fHierarchyDefinition.Cube, fHierarchyDefinition.Dimension,
                                           fHierarchyDefinition.ID,
                                           String.Concat(dim.Caption, ".", fHierarchyDefinition.Caption),
                                           fHierarchyDefinition.HierarchyType,
                                           fHierarchyDefinition.LevelsGet(), fCalculatedMembers);
       }
      else
       {
        if (o is OlapLevelObjectBase) {
          OlapLevelObjectBase level = (OlapLevelObjectBase)o;
          fHierarchyDefinition = (OlapHierarchyObjectBase)level.ParentObject;
          dim = (OlapDimensionObjectBase)fHierarchyDefinition.ParentObject;
          item = new SelectorHierarchyObject(level.ConnectionInfo,
                                            level.Database,
                                            level.Cube, level.Dimension, level.Hierarchy,
                                            String.Concat(dim.Caption, ".", fHierarchyDefinition.Caption),
                                            fHierarchyDefinition.HierarchyType,
                                            fHierarchyDefinition.LevelsGet(), fCalculatedMembers, fKeyRangeStepInDays);
         }
        else
         throw new ExceptionFramework(SystemUtils.ExceptionMethodNameGet(MethodInfo.GetCurrentMethod()) +
                                      "MemberSelectorUC aItem must be either OlapHierarchyObjectBase or OlapLevelObjectBase", ExceptionKind.Fatal);
       }

      // Each key range level comes from the hierarchy if set there, else from the dimension; when
      // both are null the value stays null.
      item.KeyRangeLevelDay = fHierarchyDefinition.KeyRangeLevelDay ?? dim.KeyRangeLevelDay;
      item.KeyRangeLevelMonth = fHierarchyDefinition.KeyRangeLevelMonth ?? dim.KeyRangeLevelMonth;
      item.KeyRangeLevelYear = fHierarchyDefinition.KeyRangeLevelYear ?? dim.KeyRangeLevelYear;
      item.KeyRangeLevelWeek = fHierarchyDefinition.KeyRangeLevelWeek ?? dim.KeyRangeLevelWeek;
      item.KeyRangeLevelQuarter = fHierarchyDefinition.KeyRangeLevelQuarter ?? dim.KeyRangeLevelQuarter;

      return item;
     }

    /// <summary>
    /// Returns level IDs in the hierarchy's own order; DataInit uses this list to order designer
    /// properties.
    /// </summary>
    private static List<string> LevelKaysGet(OlapHierarchyObjectBase hierarchy)
     {
      List<string> result = new List<string>();

      foreach (OlapLevelObjectBase level in hierarchy.LevelsGet())
       result.Add(level.ID);

      return result;
     }

    /// <summary>
    /// Maps level ID to caption, keeping hierarchy order because Sorted is false. Levels whose ID
    /// ends in "[(All)]" are dropped unless aWithAllLevel is true.
    /// </summary>
    private static NameValueCollectionEx SortedLevelsGet(OlapHierarchyObjectBase aSortedHierarchy, bool aWithAllLevel)
     {
      NameValueCollectionEx names = new NameValueCollectionEx();
      names.Sorted = false;
      foreach (OlapLevelObjectBase level in aSortedHierarchy.LevelsGet())
       {
        if (!level.ID.EndsWith("[(All)]") || aWithAllLevel) names.Add(level.ID, level.Caption);
       }

      return names;
     }

    /// <summary>
    /// Loads the saved "Filter" child into a FilterClass and binds it to the filter tab, giving the
    /// tab the hierarchy's levels.
    /// </summary>
    private void PropertiesInitialize(OlapMeasureCollectionBase aMeasures, OlapDimensionCollectionBase aDimensions, DesignerPropertyCollection aProperties,
                                      OlapMemberCollectionBase aCalculatedMembers, bool aOnlyOneLevelSelect, bool aGenerateMode)
     {
      FilterClass filter = new FilterClass();

      filter.Load(XmlUtils.ChildNodeFind(fXmlConfiguration, "Filter"));
      ucMembersFilter.Initialize(aMeasures, aDimensions, aCalculatedMembers, aProperties, fHierarchyDefinition.LevelsGet(), aOnlyOneLevelSelect, aGenerateMode);
      ucMembersFilter.DataSource = filter;
      ucMembersFilter.DataBind();
     }

    /// <summary>
    /// Same pattern as PropertiesInitialize for the "Sorting" child and the sorting tab.
    /// </summary>
    private void SortingInitialize(OlapMeasureCollectionBase aMeasures, OlapDimensionCollectionBase aDimensions,
                                  DesignerPropertyCollection aProperties, OlapMemberCollectionBase aCalculatedMembers)
     {
      SortingClass sorting = new SortingClass();

      sorting.Load(XmlUtils.ChildNodeFind(fXmlConfiguration, "Sorting"));
      ucMembersSorting.Initialize(fHierarchyDefinition, aMeasures, aDimensions, aCalculatedMembers, aProperties);
      ucMembersSorting.DataSource = sorting;
      ucMembersSorting.DataBind();     
     }

    /// <summary>
    /// Shared handler for the tree's node-changed and node-checked events: marks dirty and enables
    /// saving when the count is above zero.
    /// </summary>
    private void AdvancedSearchSelectionsCountCalculate(Control sender, int NoOfAllNodes)
     {
      fDataInitialized = true;
      doSaveEnable(NoOfAllNodes > 0);
     }

    /// <summary>
    /// Makes sure exactly one find level is chosen and that it is not in fDennyLevels. With one
    /// level it is only checked; with several the user picks one, which is written back through
    /// LevelSelect; with none the check passes. Cancel or a denied level returns false after a
    /// message where needed.
    /// </summary>
    private bool FindLevelCheck()
     {
      string selectedFindLevel;

      Dictionary<string, string> levels = ReportDesigner.OlapConfiguratorBase.LevelsGet(fXmlConfiguration, fHierarchyDefinition);
      
      if (levels.Count == 1)
       {
        selectedFindLevel = null;

        // Takes the only key of the one-entry dictionary.
        foreach (string level in levels.Keys)
         {
          selectedFindLevel = level;
          break;
         }

        if ((fDennyLevels != null) && (fDennyLevels.Count > 0) && (fDennyLevels.Exists(p => p.ID == selectedFindLevel)))
         {
          AdvancedMessageBox.Show(this, StringGet("MemberSelectorForm_MSG_LevelExists", levels[selectedFindLevel]), null,
                                  MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
          return false;
         }
       }
      else if (levels.Count > 1)
       {
        // Lists the captions one per line for the selection dialog.
        StringBuilder s = new StringBuilder();

        foreach (string level in levels.Values)
         {
          if (s.Length > 0)
           s.Append("\n");

          s.Append(level);
         }

        object selectedLevel;

        if (AdvancedMessageBox.Show(this, new string[] { StringGet("MemberSelectorForm_MSG_SelectLevel"), s.ToString() }, null, MessageBoxButtons.OKCancel,
                                   MessageBoxIcon.Information, levels, null, out selectedLevel) == DialogResult.OK)
         {
          // The dialog returns the chosen dictionary key, i.e. a level ID.
          selectedFindLevel = (string)selectedLevel;

          if ((fDennyLevels != null)  && (fDennyLevels.Count > 0) && (fDennyLevels.Exists(p => p.ID == selectedFindLevel)))
           {
            AdvancedMessageBox.Show(this, StringGet("MemberSelectorForm_MSG_LevelExists", levels[selectedFindLevel]), null,
                                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return false;
           }
          else
            ReportDesigner.OlapConfiguratorBase.LevelSelect(fXmlConfiguration, selectedFindLevel);
         }
        else 
         return false;
       }

      return true;
     }

    /// <summary>
    /// Fills the Options tab from the saved Selection node: top visible level, display mode radio
    /// items and the ordered list of properties to show.
    /// </summary>
    private void SelectionInitialize(XmlNode aXmlConfiguration, OlapHierarchyObjectBase aHierarchyDefinition, DesignerPropertyCollection aProperties)
     {
      bool visibleLevelExists = false;
      
      XmlNode selection = XmlUtils.ChildNodeFind(aXmlConfiguration, "Selection");
      if (selection != null)
       foreach (XmlAttribute xa in selection.Attributes)
        if (xa.Name == "TopVisibleLevel")
         {
          fEditorButtonValue = xa.Value;
          visibleLevelExists = true;
         }

      if (!visibleLevelExists)
       fEditorButtonValue = String.Empty;

      // The combo lists every level, including "(All)", keyed by level ID.
      cbTopVisibleLevel.Properties.DataSource = (IDictionary)SortedLevelsGet(aHierarchyDefinition, true);
      cbTopVisibleLevel.Properties.DataBind();

      if (visibleLevelExists)
       cbTopVisibleLevel.SelectedValue = fEditorButtonValue;
      else
       {
        // With no saved level, the first real level is preselected: items "(All)", "Year", "Month"
        // give index 1, while a single item or a first item not named "(All)" gives index 0. The
        // value is cleared again afterwards because the combo's change handler may have copied the
        // selection.
        cbTopVisibleLevel.SelectedIndex = ((cbTopVisibleLevel.Properties.Items.Count > 1) && (cbTopVisibleLevel.Properties.Items[0].Description == "(All)")) ? 1 : 0;
        fEditorButtonValue = String.Empty;
       }

      // The checkbox and the combo start checked and enabled only when a TopVisibleLevel was
      // saved.
      ceAutoTopVisibleLevel.Checked = lblTopVisibleLevel.Enabled = cbTopVisibleLevel.Enabled = visibleLevelExists;

      rgDisplayMode.Properties.Items.Clear();

      foreach (DisplayMode mode in Enum.GetValues(typeof (DisplayMode)))
       rgDisplayMode.Properties.Items.Add(new RadioGroupItem(mode, ResourceUtils.StringGet(mode, ResourceAssembly)));

      // One extra slot at index 0 holds "[]", the entry for the member name itself; with 3
      // properties both arrays have length 4.
      string[] allValues = new string[aProperties.Count + 1];
      string[] allDisplayNames = new string[aProperties.Count + 1];

      allValues[0] = "[]";
      allDisplayNames[0] = StringGet("MemberSelectorForm_osflPropertiesToShow_CaptionsTree_Name");

      int i = 1;
      foreach (DictionaryEntry entry in aProperties)
       {
        allValues[i] = ((DesignerPropertyObject)entry.Value).ID;
        allDisplayNames[i] = ((DesignerPropertyObject)entry.Value).Caption; 
        i++;
       }

      // PropertyToShow is a comma-separated ID list; only "[]" and IDs of known properties are
      // kept, in saved order, and "[]" is put first if absent. E.g. "P1,,X" with only P1 known
      // gives ["[]", "P1"].
      string propertyToShow = XmlUtils.AttributeStringGet(selection, "PropertyToShow", String.Empty);
      string[] splittedList = propertyToShow.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
      List<string> defaultToShow = new List<string>();

      // is [] in the list
      foreach (string key in splittedList)
       if (key == "[]")
        defaultToShow.Add(key);
       else
        foreach (DictionaryEntry entry in aProperties)
         if (((DesignerPropertyObject)entry.Value).ID == key)
          {
           defaultToShow.Add(key);
           break;
          }

      if (!defaultToShow.Contains("[]"))
       defaultToShow.Insert(0, "[]");

      osflPropertiesToShow.Initialize(allDisplayNames, allValues, defaultToShow.ToArray(), new string[] { "[]" });

      // Reverses what ConfigurationGet writes: no attribute means name only, exactly Key() + ",[]"
      // (e.g. "Key0,[]") means key and name, anything else means advanced.
      if (String.IsNullOrEmpty(propertyToShow))
       rgDisplayMode.SelectedIndex = 0;
      else if (propertyToShow == Key() + ",[]")
       rgDisplayMode.SelectedIndex = 1;
      else
       rgDisplayMode.SelectedIndex = 2;
     }
    
    /// <summary>
    /// Property ID of the member key: "Key" for as2000 and Version2012Tabular servers, "Key0" for
    /// the others.
    /// </summary>
    private string Key()
     {
      if ((fHierarchyDefinition.ConnectionInfo.ServerVersion == ASServerVersion.as2000) || (fHierarchyDefinition.ConnectionInfo.ServerVersion == ASServerVersion.Version2012Tabular))
       return "Key";
      else
       return "Key0";
     }

    /// <summary>
    /// rgKind index 0 is the date range and any other index the tree; the items exist only for key
    /// range hierarchies, see DataInit.
    /// </summary>
    private void HiearchyKindChangeClick(object sender, EventArgs e)
     {
      switch (rgKind.SelectedIndex)
       {
        case (0) :
         HiearchyMembersShow(HierarchySelectionKindEnum.skKeyRange);
        break;

        default :
         HiearchyMembersShow(HierarchySelectionKindEnum.skTree);
        break;
       }
     }

    /// <summary>
    /// Shows or hides the search panel, swaps the toggle button caption and gives the host the
    /// search panel's accept button while it is visible.
    /// </summary>
    private void SearchPanelVisibilityChange(bool value)
     {
      if (value)
       {
        btnSwitchSearch.ResourceID = "MemberSelectorForm_btnSwtitchSearch_Hide";
        _ucSearch.Visible = true;
        doAcceptButtonChange(_ucSearch.SearchFocus(), true); 
       }
      else
       {
        btnSwitchSearch.ResourceID = "MemberSelectorForm_btnSwtitchSearch_Show";
        _ucSearch.Visible = false;
        doAcceptButtonChange(null, false);
       }
      _ucSearch.Refresh();
     }

    /// <summary>
    /// Switches the Selections tab between the date range editor and the tree, then recomputes
    /// whether saving is possible. Offline mode is disabled in key range mode; skTreeBranch throws
    /// a fatal exception.
    /// </summary>
    private void HiearchyMembersShow(HierarchySelectionKindEnum aHierarchySelectionKind)
     {
      switch (aHierarchySelectionKind)
       {
        case (HierarchySelectionKindEnum.skKeyRange) :
         // Must be read before SearchPanelVisibilityChange(false) hides the panel.
         fIsHovered = _ucSearch.Visible;
         msMemberSelector.Visible = false;
         SearchPanelVisibilityChange(false);
         _pnlShowSearch.Visible = false;
         drMemberSelectorDate.Visible = true;

         pnlOfflineMode.Visible = ceOfflineMode.Enabled = false;
        break;

        case (HierarchySelectionKindEnum.skTree) :
         SearchPanelVisibilityChange(fIsHovered);

         _pnlShowSearch.Visible = true;
         msMemberSelector.Visible = true;
         drMemberSelectorDate.Visible = false;

         // The offline notice follows the checkbox, which becomes editable again in tree mode.
         pnlOfflineMode.Visible = ceOfflineMode.Checked;
         ceOfflineMode.Enabled = true;
        break;

        case (HierarchySelectionKindEnum.skTreeBranch) :
         throw new ExceptionFramework(SystemUtils.ExceptionMethodNameGet(MethodInfo.GetCurrentMethod()) + "SelectionKind=" + aHierarchySelectionKind +
                                                                    " is still not supported by member selector", ExceptionKind.Fatal);
       }

      doSaveEnable(AdvancedSearch());
     }

    /// <summary>
    /// Keeps the user on the current tab while the filter or sorting tab, if present, holds invalid
    /// data.
    /// </summary>
    private void _tcMain_Deselecting(object sender, TabPageCancelEventArgs e)
     {
      if (_tcMain.TabPages.Contains(tpMembersFilter))
       if (!ucMembersFilter.DataValidityCheck())
        e.Cancel = true;

      if (_tcMain.TabPages.Contains(tpMembersSorting))
        if (!ucMembersSorting.DataValidityCheck()) 
         e.Cancel = true;
     }

    #endregion

    #region [ Public methods ]
    /// <summary>
    /// Rebuilds and stores the configuration, then refuses to close when tree mode has nothing
    /// checked or when ConfigurationGet returned null. In one-level mode FindLevelCheck must also
    /// pass, and it may change fXmlConfiguration through LevelSelect.
    /// </summary>
    public bool CanClose()
     {
      fXmlConfiguration = ConfigurationGet();

      if (((rgKind.SelectedIndex == 1) && (msMemberSelector.SelectedCountGet() == 0)) || fXmlConfiguration == null)
       {
        AdvancedMessageBox.Show(this, ResourceUtils.StringGet("MemberSelectorForm_MSG_NoElementSelected", ResourceAssembly), null,
                               MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        return false;
       }

      if (fOnlyOneLevelSelect)
       if (!FindLevelCheck())
        return false;

      return true;
     }

    /// <summary>
    /// Builds the "Hierarchy" node with ID, Kind, SelectionKind, the Selection child and any
    /// non-empty Filter and Sorting children.
    /// </summary>
    public XmlNode ConfigurationGet()
     {
      XmlNode node = XmlUtils.ChildNodeCreate(fCurrentConfiguration, "Hierarchy");

      XmlUtils.AttributeValueSet(node, "ID", fItem.ID);
      XmlUtils.AttributeValueSet(node, "Kind", HierarchyKindEnum.hkMember);
      XmlUtils.AttributeValueSet(node, "SelectionKind",
                                 rgKind.SelectedIndex == 0 ? HierarchySelectionKindEnum.skKeyRange : HierarchySelectionKindEnum.skTree);

      if (fHierarchyDefinition.IsParentChild)
       XmlUtils.AttributeValueSet(node, "IsParentChild", true);

      XmlNode selection = XmlUtils.ChildNodeCreate(node, "Selection");

      if (!String.IsNullOrEmpty(fEditorButtonValue))
       XmlUtils.AttributeValueSet(selection, "TopVisibleLevel", fEditorButtonValue);

      // rgDisplayMode.Enabled mirrors aShowOptions from Initialize. dmName writes nothing; the
      // advanced mode also writes nothing when only "[]" is chosen, so it reads back as dmName.
      if (rgDisplayMode.Enabled)
       switch ((DisplayMode) rgDisplayMode.Properties.Items[rgDisplayMode.SelectedIndex].Value)
        {
         case DisplayMode.dmKeyName:
          XmlUtils.AttributeValueSet(selection, "PropertyToShow", Key() + ",[]");
         break;

         case DisplayMode.dmAdvanced:
          {
           string[] propertiesToShowXml = osflPropertiesToShow.SelectionGet();

           if (propertiesToShowXml.Length > 0)
            {
             if (!(propertiesToShowXml.Length == 1 && propertiesToShowXml[0] == "[]"))
              XmlUtils.AttributeValueSet(selection, "PropertyToShow", String.Join(",", propertiesToShowXml));
            }
          }
         break;
        }

      // Only saved in tree mode, since key range mode disables the checkbox.
      if (ceOfflineMode.Enabled && ceOfflineMode.Checked)
       XmlUtils.AttributeValueSet(selection, "OfflineMode", true);

      node.AppendChild(selection);

      // The active editor writes its own selection into the Selection node.
      switch (rgKind.SelectedIndex)
       {
        // Key range
        case 0 :
         drMemberSelectorDate.ConfigurationGet(selection);
        break;

        default:
         msMemberSelector.ConfigurationGet(selection);
        break;
       }

      if (_tcMain.TabPages.Contains(tpMembersFilter))
       {
        XmlNode nodeFilter = ucMembersFilter.ConfigurationGet(node);

        if (nodeFilter.HasChildNodes)
         node.AppendChild(nodeFilter);
       }

      if (_tcMain.TabPages.Contains(tpMembersSorting))
       {
        XmlNode nodeSorting = ucMembersSorting.ConfigurationGet(node);

        if (nodeSorting.HasChildNodes)
         node.AppendChild(nodeSorting);
       }

      // A tree selection with no child nodes yields null, which CanClose reports as nothing
      // selected; key range mode always returns the node.
      if (!selection.HasChildNodes && (rgKind.SelectedIndex != 0))
       return null;

      return node;
     }

    /// <summary>
    /// Loads one hierarchy or level into the control. Initialize must already have run, because
    /// this reads the show flags and fIsOpenedFromFilterOrSorting. The order matters:
    /// HierarchyKeyGet sets fHierarchyDefinition before anything that uses it.
    /// </summary>
    public void DataInit(OlapMetadataObjectBase aItem, XmlNode aParentNode, XmlNode aXmlConfiguration, OlapDimensionCollectionBase aDimensions, OlapMeasureCollectionBase aMeasures,
                        OlapMemberCollectionBase aCalculatedMembers, DesignerPropertyCollection aProperties, bool aOnlyOneLevelSelect, bool aGenerateMode, bool aShowKeyRangeParentChildLevels,
                        List<OlapMetadataObjectBase> aDennyLevels)
     {
      fCurrentConfiguration = aParentNode;
      fXmlConfiguration = aXmlConfiguration;
      fCalculatedMembers = (SelectorCalculatedMemberCollection)aCalculatedMembers;
      fOnlyOneLevelSelect = aOnlyOneLevelSelect;
      fKeyRangeStepInDays = null;
      fDennyLevels = aDennyLevels;

      fItem = HierarchyKeyGet(aItem);
      msMemberSelector.RootAlwaysExpanded = false;
      msMemberSelector.DataSource = fItem;

      rgKind.Properties.Items.Clear();

      // Only key range hierarchies get the two kind choices: index 0 is the date range and index 1
      // the tree.
      if (fItem.IsKeyRange)
       {
        rgKind.Properties.Items.Add(new RadioGroupItem(null, ResourceUtils.StringGet("MemberSelectorForm_SelectionKind_DateRange", ResourceAssembly)));
        rgKind.Properties.Items.Add(new RadioGroupItem(null, ResourceUtils.StringGet("MemberSelectorForm_SelectionKind_Tree", ResourceAssembly)));
        pnlKind.Visible = true;
        drMemberSelectorDate.IsParentChildLevels = aShowKeyRangeParentChildLevels;
        drMemberSelectorDate.DataInit((IDateRangeHierarchy)fItem, fKeyRangeStepInDays, null, fHierarchyDefinition.LevelsGet());

        if (fXmlConfiguration != null)
         {
          // A missing SelectionKind attribute counts as skTree.
          HierarchySelectionKindEnum selectionKind = (HierarchySelectionKindEnum)XmlUtils.AttributeEnumGet(fXmlConfiguration, "SelectionKind",
                                                                                                            typeof(HierarchySelectionKindEnum), HierarchySelectionKindEnum.skTree);
          if (selectionKind == HierarchySelectionKindEnum.skTree)
           {
            // Assigning SelectedIndex afterwards also runs HiearchyKindChangeClick if the index
            // changes.
            HiearchyMembersShow(HierarchySelectionKindEnum.skTree);
            msMemberSelector.ConfigurationSet(fXmlConfiguration);
            rgKind.SelectedIndex = 1;
           }
          else if (selectionKind == HierarchySelectionKindEnum.skKeyRange)
           {
            HiearchyMembersShow(HierarchySelectionKindEnum.skKeyRange);
            msMemberSelector.DataBind();
            // Passes the first child, which ConfigurationGet writes as Selection because it
            // appends Selection before Filter and Sorting.
            drMemberSelectorDate.ConfigurationSet(fXmlConfiguration.FirstChild);
            rgKind.SelectedIndex = 0;
           }
         }
        else
         {
          msMemberSelector.DataBind();

          // With no saved configuration, a selector opened from a filter or sorting starts in tree
          // mode, otherwise in date range mode.
          if (fIsOpenedFromFilterOrSorting)
           {
            rgKind.SelectedIndex = 1;
            HiearchyMembersShow(HierarchySelectionKindEnum.skTree);
           }
          else
           {
            rgKind.SelectedIndex = 0;
            HiearchyMembersShow(HierarchySelectionKindEnum.skKeyRange);
           }
         }
       }
      else
       {
        // rgKind stays empty here, so its SelectedIndex is not 0 and ConfigurationGet writes
        // skTree and reads the tree.
        HiearchyMembersShow(HierarchySelectionKindEnum.skTree);
        pnlKind.Visible = false;

        if (fXmlConfiguration != null)
         msMemberSelector.ConfigurationSet(fXmlConfiguration);
        else
         msMemberSelector.DataBind();
       }

      // A single root whose level ends in "[(All)]" keeps the root expanded; children that are
      // neither set nor element objects give an empty ID and change nothing.
      if (fItem.Children.Count == 1)
       {
        object child = ((IList)fItem.Children)[0];
        SelectorSetObject so = child as SelectorSetObject;
        SelectorElementObject eo = child as SelectorElementObject;
        string levelId = so != null ? so.ID : eo != null ? eo.Level : String.Empty;
        if (levelId.EndsWith("[(All)]"))
         msMemberSelector.RootAlwaysExpanded = true;
       }

      SearchPanelVisibilityChange(false);

      XmlNode selection = XmlUtils.ChildNodeFind(fXmlConfiguration, "Selection");
      if (selection != null)
       msMemberSelector.IsRefreshed = !(ceOfflineMode.Checked = XmlUtils.AttributeBoolGet(selection, "OfflineMode", false));

      msMemberSelector.SetFocusToFirstSelected();

      fDesignerProperties = aProperties.FilterByHierarchy(fItem.ID).FilterByPropertyType(1, 0).FilterNonQuerryableProperties();

      _ucSearch.Initialize(fHierarchyDefinition, fCalculatedMembers, fDesignerProperties, fKeyRangeStepInDays);

      // Filter and sorting get unique properties ordered by hierarchy level; Options uses the
      // other PropertiesSort overload on the same set.
      if (fShowDataFilter || fShowSorting || fShowOptions)
       {
        DesignerPropertyCollection designerProperties = fDesignerProperties.FilterIDsUnique();
        List<string> orderedLevels = LevelKaysGet(fHierarchyDefinition);
        if (fShowDataFilter || fShowSorting)
         {
          DesignerPropertyCollection properties = designerProperties.PropertiesSort(false, orderedLevels);
          // The filter's one-level flag comes from the server version and is true only for as2005.
          if (fShowDataFilter)
           PropertiesInitialize(aMeasures, aDimensions, properties, aCalculatedMembers,
                                (fHierarchyDefinition.ConnectionInfo.ServerVersion == ASServerVersion.as2005),
                                 aGenerateMode);
          if (fShowSorting)
           SortingInitialize(aMeasures, aDimensions, properties, aCalculatedMembers);
         }

        if (fShowOptions)
         SelectionInitialize(fXmlConfiguration, fHierarchyDefinition, designerProperties.PropertiesSort(false, false, orderedLevels));
       }

      // Cleared last because the setup above runs handlers that mark the control dirty.
      IsDirty = false;

     }

    /// <summary>
    /// Same checks as _tcMain_Deselecting, applied before saving; tabs that were not added are
    /// skipped.
    /// </summary>
    public bool DataValidityCheck()
     {
      XtraTabPageCollection tabPages = _tcMain.TabPages;

      if (tabPages.Contains(tpMembersFilter))
       if (!ucMembersFilter.DataValidityCheck())
        return false;

      if (tabPages.Contains(tpMembersSorting))
       if (!ucMembersSorting.DataValidityCheck())
        return false;

      return true;
     }

    /// <summary>
    /// Must run before DataInit. Adds the Filter and Sorting tabs on request and always adds
    /// Options, whose level and display controls are visible only with aShowOptions; the offline
    /// checkbox stays visible either way.
    /// </summary>
    public void Initialize(bool aShowFilter, bool aShowSorting, bool aShowOptions, bool aIsOpenedFromFilterOrSorting)
     {
      fShowDataFilter = aShowFilter;
      fShowSorting = aShowSorting;
      fShowOptions = aShowOptions;
      fIsOpenedFromFilterOrSorting = aIsOpenedFromFilterOrSorting;

      if (aShowFilter)
       _tcMain.TabPages.Add(tpMembersFilter);
  
      if (aShowSorting)
       _tcMain.TabPages.Add(tpMembersSorting);

      _tcMain.TabPages.Add(tpOptions);

      ceAutoTopVisibleLevel.Visible = lblTopVisibleLevel.Visible = cbTopVisibleLevel.Visible = lblDisplayMode.Visible =
       rgDisplayMode.Visible = rgDisplayMode.Enabled = osflPropertiesToShow.Visible = aShowOptions;

      // The right anchor lets the combo and property list widen with the tab.
      if (aShowOptions)
       {
        cbTopVisibleLevel.Anchor |= AnchorStyles.Right;
        osflPropertiesToShow.Anchor |= AnchorStyles.Right;
       }
     }

    /// <summary>
    /// Position for the tree's find form.
    /// </summary>
    public void MemberSelectorFindFormLocationSet(int aX, int aY)
     {
      msMemberSelector.FindFormLocation = new Point(aX, aY);
     }
    #endregion

    #region [ Properties ]

    public XmlNode XmlConfiguration
     {
      get { return fXmlConfiguration; } 
     }

    /// <summary>
    /// Reading combines this control's flag with the filter, sorting and property list flags;
    /// setting writes the same value to all four.
    /// </summary>
    public bool IsDirty
     {
      get
       {
        return fDataInitialized || ucMembersFilter.IsDirty || ucMembersSorting.IsDirty || osflPropertiesToShow.IsDirty;
       }

      set
       {
        osflPropertiesToShow.IsDirty = ucMembersSorting.IsDirty = ucMembersFilter.IsDirty = fDataInitialized = value;
       }
     }

    /// <summary>
    /// Locks the kind choice, both editors, the filter and sorting tabs and offline mode; it does
    /// not touch the Options level and display controls.
    /// </summary>
    public bool ViewOnly
     {
      get { return fViewOnly; }
      set
       {
        fViewOnly = value;

        rgKind.Properties.ReadOnly = fViewOnly;
        drMemberSelectorDate.Enabled = !fViewOnly;
        msMemberSelector.ReadOnly = fViewOnly;
        tpMembersFilter.Enabled = !fViewOnly;
        tpMembersSorting.Enabled = !fViewOnly;
        ceOfflineMode.Properties.ReadOnly = fViewOnly;
       }
     }


    #endregion

    #region [ Events ]

    /// <summary>
    /// Stored in the Events list under cEventAcceptButtonChange and raised by doAcceptButtonChange.
    /// </summary>
    public event EventHandler<EventArgsAcceptButtonChange> EventAcceptButtonChange
     {
      add
       {
        Events.AddHandler(cEventAcceptButtonChange, value);
       }
      remove
       {
        Events.RemoveHandler(cEventAcceptButtonChange, value);
       }
     }

    /// <summary>
    /// Stored under cEventSaveEnable and raised by doSaveEnable whenever saving may have become
    /// possible or impossible.
    /// </summary>
    public event EventHandler<EventArgsSaveEnable> EventSaveEnable
     {
      add
       {
        Events.AddHandler(cEventSaveEnable, value);
       }
      remove
       {
        Events.RemoveHandler(cEventSaveEnable, value);
       }
     }
    #endregion

    #region Component Designer generated code

    private System.ComponentModel.IContainer components = null;

    private FormsFramework.Windows.Forms.AdvancedTabControl _tcMain;
    private DevExpress.XtraTab.XtraTabPage tpSelections;
    private FormsFramework.Windows.Forms.AdvancedPanel pnlKind;
    private DevExpress.XtraEditors.RadioGroup rgKind;
    private LorsaZo.Windows.Forms.DateRangeUC drMemberSelectorDate;
    private LorsaZo.Windows.Forms.MemberSelector msMemberSelector;
    private FormsFramework.Windows.Forms.AdvancedButton btnSwitchSearch;
    private FormsFramework.Windows.Forms.AdvancedPanel _pnlShowSearch;
    private LorsaZo.Windows.Forms.MemberSearchUC _ucSearch;
    private FormsFramework.Windows.Forms.AdvancedLabel lblKind;
    private DevExpress.XtraTab.XtraTabPage tpOptions;
    private FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit ceAutoTopVisibleLevel;
    private FormsFramework.Windows.Forms.AdvancedLabel lblTopVisibleLevel;
    private FormsFramework.Windows.Forms.Editors.AdvancedComboBox cbTopVisibleLevel;
    private FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit ceOfflineMode;
    private DevExpress.XtraTab.XtraTabPage tpMembersFilter;
    private LorsaZo.Windows.Forms.MemberSelectorFilter.MembersConditionalFilterUC ucMembersFilter;
    private DevExpress.XtraTab.XtraTabPage tpMembersSorting;
    private LorsaZo.Windows.Forms.MemberSelectorSorting.MembersSortingUC ucMembersSorting;
    private FormsFramework.Windows.Forms.AdvancedPanel pnlOfflineMode;
    private FormsFramework.Windows.Forms.AdvancedLabel lblOfflineModeNotification;
    private FormsFramework.Windows.Forms.AdvancedButton cmdOfflineModeDisable;
    private FormsFramework.Windows.Forms.AdvancedLabel lblDisplayMode;
    private DevExpress.XtraEditors.RadioGroup rgDisplayMode;
    private FormsFramework.Windows.Forms.OrderedSelectionFromListUC osflPropertiesToShow;

    /// <summary>
    /// Disposes the designer container before the base control.
    /// </summary>
    protected override void Dispose(bool disposing)
     {
      if (disposing && (components != null))
       {
        components.Dispose();
       }
      base.Dispose(disposing);
     }

    /// <summary>
    /// Creates the controls and wires the handlers: changing tab disposes the tree's find form,
    /// date edits recompute save enabling, and applying a search rebinds the tree to the result
    /// hierarchy, checks the found nodes and turns offline mode on. The search panel reads the
    /// tree's members, and the offline checkbox toggles the notice and the tree's OfflineMode.
    /// </summary>
    private void InitializeComponent()
     {
      this.components = new System.ComponentModel.Container();
      this._tcMain = new FormsFramework.Windows.Forms.AdvancedTabControl();
      this.tpSelections = new DevExpress.XtraTab.XtraTabPage();
      this.drMemberSelectorDate = new LorsaZo.Windows.Forms.DateRangeUC();
      this.msMemberSelector = new LorsaZo.Windows.Forms.MemberSelector();
      this.pnlKind = new FormsFramework.Windows.Forms.AdvancedPanel();
      this.lblKind = new FormsFramework.Windows.Forms.AdvancedLabel();
      this.rgKind = new DevExpress.XtraEditors.RadioGroup();
      this._ucSearch = new LorsaZo.Windows.Forms.MemberSearchUC();
      this._pnlShowSearch = new FormsFramework.Windows.Forms.AdvancedPanel();
      this.btnSwitchSearch = new FormsFramework.Windows.Forms.AdvancedButton();
      this.pnlOfflineMode = new FormsFramework.Windows.Forms.AdvancedPanel();
      this.lblOfflineModeNotification = new FormsFramework.Windows.Forms.AdvancedLabel();
      this.cmdOfflineModeDisable = new FormsFramework.Windows.Forms.AdvancedButton();
      this.tpOptions = new DevExpress.XtraTab.XtraTabPage();
      this.ceAutoTopVisibleLevel = new FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit();
      this.lblTopVisibleLevel = new FormsFramework.Windows.Forms.AdvancedLabel();
      this.cbTopVisibleLevel = new FormsFramework.Windows.Forms.Editors.AdvancedComboBox();
      this.ceOfflineMode = new FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit();
      this.tpMembersFilter = new DevExpress.XtraTab.XtraTabPage();
      this.ucMembersFilter = new LorsaZo.Windows.Forms.MemberSelectorFilter.MembersConditionalFilterUC();
      this.tpMembersSorting = new DevExpress.XtraTab.XtraTabPage();
      this.ucMembersSorting = new LorsaZo.Windows.Forms.MemberSelectorSorting.MembersSortingUC();
      this.lblDisplayMode = new FormsFramework.Windows.Forms.AdvancedLabel();
      this.rgDisplayMode = new DevExpress.XtraEditors.RadioGroup();
      this.osflPropertiesToShow = new FormsFramework.Windows.Forms.OrderedSelectionFromListUC();
      ((System.ComponentModel.ISupportInitialize)(this._tcMain)).BeginInit();
      this._tcMain.SuspendLayout();
      this.tpSelections.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pnlKind)).BeginInit();
      this.pnlKind.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pnlOfflineMode)).BeginInit();
      this.pnlOfflineMode.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.rgKind.Properties)).BeginInit();
      this.drMemberSelectorDate.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.msMemberSelector)).BeginInit();
      this._ucSearch.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this._pnlShowSearch)).BeginInit();
      this._pnlShowSearch.SuspendLayout();
      this.tpOptions.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.ceAutoTopVisibleLevel.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.cbTopVisibleLevel.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.ceOfflineMode.Properties)).BeginInit();
      this.tpMembersFilter.SuspendLayout();
      this.tpMembersSorting.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.rgDisplayMode.Properties)).BeginInit();
      this.osflPropertiesToShow.SuspendLayout();
      this.SuspendLayout();
      // 
      // _tcMain
      // 
      this._tcMain.AutoSize = true;
      this._tcMain.Dock = DockStyle.Fill;
      this._tcMain.Location = new Point(0, 0);
      this._tcMain.Name = "_tcMain";
      this._tcMain.SelectedTabPage = this.tpSelections;
      this._tcMain.TabIndex = 0;
      this._tcMain.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] { this.tpSelections });
      this._tcMain.Deselecting += new DevExpress.XtraTab.TabPageCancelEventHandler(this._tcMain_Deselecting);
      this._tcMain.SelectedPageChanging += delegate(object sender, DevExpress.XtraTab.TabPageChangingEventArgs args)
       {
        msMemberSelector.FindFormDispose();
       };
      // 
      // tpSelections
      // 
      this.tpSelections.AutoSize = true;
      this.tpSelections.Controls.Add(this.drMemberSelectorDate);
      this.tpSelections.Controls.Add(this.msMemberSelector);
      this.tpSelections.Controls.Add(this.pnlKind);
      this.tpSelections.Controls.Add(this._ucSearch);
      this.tpSelections.Controls.Add(this._pnlShowSearch);
      this.tpSelections.Controls.Add(this.pnlOfflineMode);
      this.tpSelections.Name = "_tpSelections";
      this.tpSelections.Text = StringGet("MemberSelectorForm_Tab_Selections_Text");
      // 
      // pnlOfflineMode
      // 
      this.pnlOfflineMode.Appearance.BackColor = Color.FromArgb(255, 255, 168);
      this.pnlOfflineMode.BorderStyle = AdvancedBorderStyle.Simple;
      this.pnlOfflineMode.Controls.Add(this.cmdOfflineModeDisable);
      this.pnlOfflineMode.Controls.Add(this.lblOfflineModeNotification);
      this.pnlOfflineMode.Dock = DockStyle.Top;
      this.pnlOfflineMode.Location = new Point(0, 0);
      this.pnlOfflineMode.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
      this.pnlOfflineMode.LookAndFeel.UseDefaultLookAndFeel = false;
      this.pnlOfflineMode.Name = "_pnlOfflineMode";
      this.pnlOfflineMode.Size = new Size(350, 35);
      this.pnlOfflineMode.TabIndex = 4;
      this.pnlOfflineMode.Visible = false;
      // 
      // lblOfflineModeNotification
      // 
      this.lblOfflineModeNotification.Anchor = ((AnchorStyles) (((AnchorStyles.Top | AnchorStyles.Left)
                  | AnchorStyles.Right)));
      this.lblOfflineModeNotification.Cursor = Cursors.Default;
      this.lblOfflineModeNotification.ForeColor = Color.Red;
      this.lblOfflineModeNotification.IsResourceIDCustom = false;
      this.lblOfflineModeNotification.Location = new Point(4, 4);
      this.lblOfflineModeNotification.Name = "_lblOfflineModeNotification";
      this.lblOfflineModeNotification.Reference = null;
      this.lblOfflineModeNotification.ResourceID = "MemberSelectorForm_lblOfflineModeNotification_Text";
      this.lblOfflineModeNotification.Size = new Size(160, 30);
      this.lblOfflineModeNotification.TabIndex = 0;
      // 
      // cmdOfflineModeDisable
      // 
      this.cmdOfflineModeDisable.Anchor = ((AnchorStyles) ((AnchorStyles.Top | AnchorStyles.Right)));
      this.cmdOfflineModeDisable.IsResourceIDCustom = false;
      this.cmdOfflineModeDisable.Location = new Point(165, 4);
      this.cmdOfflineModeDisable.Name = "_btnOfflineModeDisable";
      this.cmdOfflineModeDisable.ResourceID = "MemberSelectorForm_btnOfflineModeDisable_Text";
      this.cmdOfflineModeDisable.Size = new Size(180, 25);
      this.cmdOfflineModeDisable.TabIndex = 1;
      this.cmdOfflineModeDisable.Click += this.cmdOfflineModeDisable_Click;
      // 
      // pnlKind
      // 
      this.pnlKind.Appearance.BackColor = Color.Transparent;
      this.pnlKind.BorderStyle = AdvancedBorderStyle.Simple;
      this.pnlKind.Controls.Add(this.lblKind);
      this.pnlKind.Controls.Add(this.rgKind);
      this.pnlKind.Dock = DockStyle.Top;
      this.pnlKind.Location = new Point(0, 0);
      this.pnlKind.Name = "_pnlKind";
      this.pnlKind.Size = new Size(350, 28);
      this.pnlKind.TabIndex = 0;
      this.pnlKind.Visible = false;
      // 
      // lblKind
      // 
      this.lblKind.BackColor = Color.White;
      this.lblKind.Dock = DockStyle.Fill;
      this.lblKind.IsResourceIDCustom = false;
      this.lblKind.Location = new Point(258, 2);
      this.lblKind.Name = "_lblKind";
      this.lblKind.Reference = null;
      this.lblKind.ResourceID = null;
      this.lblKind.Size = new Size(90, 24);
      this.lblKind.TabIndex = 2;
      // 
      // rgKind
      // 
      this.rgKind.Dock = DockStyle.Left;
      this.rgKind.Location = new Point(2, 2);
      this.rgKind.Name = "_rgKind";
      this.rgKind.Properties.Appearance.BackColor = Color.White;
      this.rgKind.Properties.Appearance.Options.UseBackColor = true;
      this.rgKind.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this.rgKind.Size = new Size(256, 24);
      this.rgKind.TabIndex = 1;
      this.rgKind.SelectedIndexChanged += new EventHandler(this.HiearchyKindChangeClick);
      // 
      // drMemberSelectorDate
      // 
      this.drMemberSelectorDate.Dock = DockStyle.Fill;
      this.drMemberSelectorDate.Location = new Point(0, 28);
      this.drMemberSelectorDate.Name = "_drMemberSelectorDate";
      this.drMemberSelectorDate.Size = new Size(350, 276);
      this.drMemberSelectorDate.TabIndex = 1;
      this.drMemberSelectorDate.Visible = false;
      this.drMemberSelectorDate.EventEditValueChanged += delegate(object sender, EventArgs args)
       {
        doSaveEnable(AdvancedSearch());
       };
      // 
      // msMemberSelector
      // 
      this.msMemberSelector.Appearance.Empty.BackColor = Color.FromArgb(230, 236, 242);
      this.msMemberSelector.Appearance.Empty.ForeColor = Color.FromArgb(0, 0, 0);
      this.msMemberSelector.Appearance.Empty.Options.UseBackColor = true;
      this.msMemberSelector.Appearance.Empty.Options.UseForeColor = true;
      this.msMemberSelector.Appearance.Row.BackColor = Color.FromArgb(230, 236, 242);
      this.msMemberSelector.Appearance.Row.ForeColor = Color.FromArgb(0, 0, 0);
      this.msMemberSelector.Appearance.Row.Options.UseBackColor = true;
      this.msMemberSelector.Appearance.Row.Options.UseForeColor = true;
      this.msMemberSelector.CanCheck = true;
      this.msMemberSelector.CanDrag = false;
      this.msMemberSelector.DataSource = null;
      this.msMemberSelector.Dock = DockStyle.Fill;
      this.msMemberSelector.FindAllowed = true;
      this.msMemberSelector.Location = new Point(0, 28);
      this.msMemberSelector.Name = "_msMemberSelector";
      this.msMemberSelector.OptionsBehavior.Editable = false;
      this.msMemberSelector.OptionsSelection.EnableAppearanceFocusedCell = false;
      this.msMemberSelector.OptionsView.ShowColumns = false;
      this.msMemberSelector.OptionsView.ShowFocusedFrame = false;
      this.msMemberSelector.OptionsView.ShowHorzLines = false;
      this.msMemberSelector.OptionsView.ShowIndicator = false;
      this.msMemberSelector.OptionsView.ShowVertLines = false;
      this.msMemberSelector.RootValue = -1;
      this.msMemberSelector.Size = new Size(350, 276);
      this.msMemberSelector.TabIndex = 1;
      this.msMemberSelector.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.Percent50;
      this.msMemberSelector.EventNodesChanged += new EventHandlerNodesChanged(this.AdvancedSearchSelectionsCountCalculate);
      this.msMemberSelector.EventNodeChecked += new EventHandlerNodeChecked(this.AdvancedSearchSelectionsCountCalculate);
      // 
      // _ucSearch
      // 
      this._ucSearch.Dock = DockStyle.Bottom;
      this._ucSearch.Location = new Point(0, 328);
      this._ucSearch.Name = "_ucSearch";
      this._ucSearch.Size = new Size(350, 145);
      this._ucSearch.TabIndex = 3;
      this._ucSearch.Visible = false;
      this._ucSearch.EventSearchApply += delegate(object sender, EventArgsSearchApply e)
       {
        msMemberSelector.RootAlwaysExpanded = false;
        msMemberSelector.DataSource = e.Hierarchy;
        msMemberSelector.DataBind();

        ((DevExpress.XtraTreeList.TreeList) msMemberSelector).BeginUpdate();
        
        msMemberSelector.WhileFetchedElementsExpand(null);
        doSaveEnable(false);
        msMemberSelector.LeafNodesCheck();
        if (e.NodesCheck)
         msMemberSelector.NodesCheck(e.SelectedIDs, e.Filters, e.SearchMode, e.AproximateMode);

        ((DevExpress.XtraTreeList.TreeList) msMemberSelector).EndUpdate();

        msMemberSelector.IsRefreshed = false;
        ceOfflineMode.Checked = true;
        msMemberSelector.Refresh();
        doSaveEnable(msMemberSelector.SelectedCountGet() > 0);
       };
      this._ucSearch.EventSearchMembersGet += delegate
       {
        Pair<IList, IList> arr = new Pair<IList, IList>();
        IList members;
        arr.First = msMemberSelector.MembersGet(out members);
        arr.Second = members;
        return arr;
       };
      // 
      // _pnlShowSearch
      // 
      this._pnlShowSearch.Controls.Add(this.btnSwitchSearch);
      this._pnlShowSearch.Dock = DockStyle.Bottom;
      this._pnlShowSearch.Name = "_pnlShowSearch";
      this._pnlShowSearch.Size = new Size(350, 40);
      this._pnlShowSearch.TabIndex = 2;
      // 
      // btnSwitchSearch
      // 
      this.btnSwitchSearch.Anchor = ((AnchorStyles) ((AnchorStyles.Top | AnchorStyles.Left)));
      this.btnSwitchSearch.IsResourceIDCustom = false;
      this.btnSwitchSearch.Location = new Point(4, 10);
      this.btnSwitchSearch.Margin = new Padding(0);
      this.btnSwitchSearch.Name = "_btnSwitchSearch";
      this.btnSwitchSearch.ResourceID = "MemberSelectorForm_btnSwtitchSearch_Show";
      this.btnSwitchSearch.Size = new Size(125, 25);
      this.btnSwitchSearch.TabIndex = 0;
      this.btnSwitchSearch.Click += delegate(object sender, EventArgs e)
       {
        SearchPanelVisibilityChange(!_ucSearch.Visible);
       };
      // 
      // tpOptions
      // 
      this.tpOptions.AutoSize = true;
      this.tpOptions.Controls.Add(this.ceAutoTopVisibleLevel);
      this.tpOptions.Controls.Add(this.lblTopVisibleLevel);
      this.tpOptions.Controls.Add(this.cbTopVisibleLevel);
      this.tpOptions.Controls.Add(this.ceOfflineMode);
      this.tpOptions.Controls.Add(this.lblDisplayMode);
      this.tpOptions.Controls.Add(this.rgDisplayMode);
      this.tpOptions.Controls.Add(this.osflPropertiesToShow);
      this.tpOptions.Name = "_tpOptions";
      this.tpOptions.Text = StringGet("MemberSelectorForm_Tab_Options_Text");
      // 
      // ceAutoTopVisibleLevel
      // 
      this.ceAutoTopVisibleLevel.Anchor = ((AnchorStyles) ((AnchorStyles.Top | AnchorStyles.Left)));
      this.ceAutoTopVisibleLevel.EditValue = false;
      this.ceAutoTopVisibleLevel.Location = new Point(12, 78);
      this.ceAutoTopVisibleLevel.Name = "_ceAutoTopVisibleLevel";
      this.ceAutoTopVisibleLevel.ResourceID = "MemberSelectorForm_ceAutoTopVisibleLevel_Text";
      this.ceAutoTopVisibleLevel.Size = new Size(260, 20);
      this.ceAutoTopVisibleLevel.TabIndex = 1;
      this.ceAutoTopVisibleLevel.EditValueChanged += new EventHandler(this.ceAutoTopVisibleLevel_EditValueChanged);
      // 
      // lblTopVisibleLevel
      // 
      this.lblTopVisibleLevel.Anchor = ((AnchorStyles) ((AnchorStyles.Top | AnchorStyles.Left)));
      this.lblTopVisibleLevel.Cursor = Cursors.Default;
      this.lblTopVisibleLevel.Enabled = false;
      this.lblTopVisibleLevel.IsResourceIDCustom = false;
      this.lblTopVisibleLevel.Location = new Point(12, 108);
      this.lblTopVisibleLevel.Name = "_lblTopVisibleLevel";
      this.lblTopVisibleLevel.Reference = null;
      this.lblTopVisibleLevel.ResourceID = "MemberSelectorForm_lblTopVisibleLevel_Text";
      this.lblTopVisibleLevel.Size = new Size(164, 20);
      this.lblTopVisibleLevel.TabIndex = 2;
      // 
      // cbTopVisibleLevel
      // 
      this.cbTopVisibleLevel.Anchor = ((AnchorStyles) ((AnchorStyles.Top | AnchorStyles.Left)));
      this.cbTopVisibleLevel.Enabled = false;
      this.cbTopVisibleLevel.Location = new Point(180, 106);
      this.cbTopVisibleLevel.Name = "_cbTopVisibleLevel";
      this.cbTopVisibleLevel.Properties.ReadOnly = false;
      this.cbTopVisibleLevel.Properties.Buttons.Clear();
      this.cbTopVisibleLevel.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
      this.cbTopVisibleLevel.Properties.DataMember = null;
      this.cbTopVisibleLevel.Properties.DataSource = null;
      this.cbTopVisibleLevel.Size = new Size(191, 21);
      this.cbTopVisibleLevel.TabIndex = 3;
      this.cbTopVisibleLevel.EditValueChanged += new EventHandler(this.ttedtTopVisibleLevel_EditValueChanged);
      // 
      // ceOfflineMode
      // 
      this.ceOfflineMode.Anchor = ((AnchorStyles) ((AnchorStyles.Top | AnchorStyles.Left)));
      this.ceOfflineMode.EditValue = false;
      this.ceOfflineMode.Location = new Point(12, 12);
      this.ceOfflineMode.Name = "_ceOfflineMode";
      this.ceOfflineMode.ResourceID = "MemberSelectorForm_ceOfflineMode_Text";
      this.ceOfflineMode.Size = new Size(260, 20);
      this.ceOfflineMode.TabIndex = 0;
      this.ceOfflineMode.EditValueChanged += delegate(object sender, EventArgs e)
       {
        Cursor = Cursors.WaitCursor;
        pnlOfflineMode.Visible = msMemberSelector.OfflineMode = ceOfflineMode.Checked;
        doSaveEnable(msMemberSelector.SelectedCountGet() > 0);
        Cursor = Cursors.Default;
       };
      // 
      // tpMembersFilter
      // 
      this.tpMembersFilter.AutoSize = true;
      this.tpMembersFilter.Controls.Add(this.ucMembersFilter);
      this.tpMembersFilter.Name = "_tpMembersFilter";
      this.tpMembersFilter.Text = StringGet("MemberSelectorForm_Tab_MembersFilter_Text");
      // 
      // ucMembersFilter
      // 
      this.ucMembersFilter.Dock = DockStyle.Fill;
      // 
      // tpMembersSorting
      // 
      this.tpMembersSorting.AutoSize = true;
      this.tpMembersSorting.Controls.Add(this.ucMembersSorting);
      this.tpMembersSorting.Name = "_tpMembersSorting";
      this.tpMembersSorting.Text = StringGet("MemberSelectorForm_Tab_MembersSorting_Text");
      // 
      // ucMembersSorting
      // 
      this.ucMembersSorting.Dock = DockStyle.Fill;
      // 
      // lblDisplayMode
      // 
      this.lblDisplayMode.Anchor = ((AnchorStyles) ((AnchorStyles.Top | AnchorStyles.Left)));
      this.lblDisplayMode.Cursor = Cursors.Default;
      this.lblDisplayMode.IsResourceIDCustom = false;
      this.lblDisplayMode.Location = new Point(12, 174);
      this.lblDisplayMode.Name = "_lblDisplayMode";
      this.lblDisplayMode.Reference = null;
      this.lblDisplayMode.ResourceID = "MemberSelectorForm_lblDisplayMode_Text";
      this.lblDisplayMode.Size = new Size(164, 20);
      this.lblDisplayMode.TabIndex = 4;
      // 
      // rgDisplayMode
      // 
      this.rgDisplayMode.Anchor = ((AnchorStyles) ((AnchorStyles.Top | AnchorStyles.Left)));
      this.rgDisplayMode.Location = new Point(12, 190);
      this.rgDisplayMode.Name = "_rgDisplayMode";
      this.rgDisplayMode.Size = new Size(150, 80);
      this.rgDisplayMode.TabIndex = 5;
      this.rgDisplayMode.SelectedIndexChanged += delegate(object sender, EventArgs e)
       {
        osflPropertiesToShow.Enabled = rgDisplayMode.SelectedIndex == 2;
        fDataInitialized = true;
       };
      this.rgDisplayMode.Properties.Appearance.BackColor = Color.Transparent;
      this.rgDisplayMode.Properties.Appearance.Options.UseBackColor = true;
      this.rgDisplayMode.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      // 
      // osflPropertiesToShow
      // 
      this.osflPropertiesToShow.Anchor = ((AnchorStyles) ((AnchorStyles.Top | AnchorStyles.Left)));
      this.osflPropertiesToShow.BackColor = Color.Transparent;
      this.osflPropertiesToShow.Location = new Point(12, 270);
      this.osflPropertiesToShow.Name = "_osflPropertiesToShow";
      this.osflPropertiesToShow.Size = new Size(364, 137);
      this.osflPropertiesToShow.TabIndex = 6;
      // 
      // MemberSelectorUC
      // 
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new Size(411, 534);
      this.Controls.Add(this._tcMain);
      this.MinimumSize = new Size(396, 534);
      this.Name = "MemberSelectorForm";
      ((System.ComponentModel.ISupportInitialize)(this._tcMain)).EndInit();
      this._tcMain.ResumeLayout(false);
      this.tpSelections.ResumeLayout(false);
      this.tpSelections.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pnlOfflineMode)).EndInit();
      this.pnlOfflineMode.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.pnlKind)).EndInit();
      this.pnlKind.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.rgKind.Properties)).EndInit();
      this.drMemberSelectorDate.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.msMemberSelector)).EndInit();
      this._ucSearch.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this._pnlShowSearch)).EndInit();
      this._pnlShowSearch.ResumeLayout(false);
      this.tpOptions.ResumeLayout(false);
      this.tpOptions.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.ceAutoTopVisibleLevel.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.cbTopVisibleLevel.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.ceOfflineMode.Properties)).EndInit();
      this.tpMembersFilter.ResumeLayout(false);
      this.tpMembersFilter.PerformLayout();
      this.tpMembersSorting.ResumeLayout(false);
      this.tpMembersSorting.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.rgDisplayMode.Properties)).EndInit();
      this.osflPropertiesToShow.ResumeLayout(false);
      this.ResumeLayout(false);
     }
    #endregion
  }
 }
