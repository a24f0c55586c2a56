/*
 * Represents one OLAP hierarchy on a report designer surface as a button edit whose
 * XmlConfiguration holds the member selection. The Slice button opens a MemberSelectorForm to edit
 * that selection. The Previous and Next buttons step the selection to a neighbouring member
 * through the nested NextPreviousContextPaging, which asks MDXExecuter for the neighbours. Paging
 * state is reloaded from the XML only when _contextPagingRefreshNeeded is set; the
 * XmlConfiguration setter sets it on every outside change, and the next paging click or paging
 * tooltip request reloads it. ButtonsInitialize must run before ContextPagingApply or the
 * CanUseSlice setter, since both use the buttons it creates.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.ViewInfo;
using FrameworkBase.Log;
using FrameworkBase.Utils;
using FormsFramework.Windows.Forms;
using OlapFramework.Data;
using LorsaZo.Olap.Designer;
using LorsaZo.Log;
using LorsaZo.Windows.Forms.ReportDesigner;
using System.Drawing;
using OlapFramework.Common;
using OlapFramework.Olap.MDX;
using OlapFramework.Olap.MDX.Configuration;
using OlapFramework.Olap.Metadata;
using OlapFramework.AdomdClient;

namespace LorsaZo.Windows.Forms
{
  public class DimensionsDragableControl : OlapDragableXmlControl
  {
    /// <summary>
    /// Shared by all instances and loaded once by the static constructor.
    /// </summary>
    private static readonly System.Drawing.Image IMG_PAGING_NEXT, IMG_PAGING_PREVIOUS, IMG_SELECTION;
    static DimensionsDragableControl()
    {
      // The selection glyph is the first image of its collection; the paging collection holds
      // previous at index 0 and next at index 1.
      var temp5 = AdvancedImageCollection.ImageCollectionGet(typeof(DimensionsDragableControl), "DragableControl.png", new Size(13, 13)).Images;
      IMG_SELECTION = temp5[0];
      var temp6 = AdvancedImageCollection.ImageCollectionGet(typeof(DimensionsDragableControl), "ContextPaging.png", new Size(5, 8)).Images;
      IMG_PAGING_PREVIOUS = temp6[0];
      IMG_PAGING_NEXT = temp6[1];
    }

    /// <summary>
    /// Only passed on to MemberSelectorForm; the shorter constructor leaves it null.
    /// </summary>
    private OlapDimensionCollectionBase _dimensions;
    private bool _showFilter;
    /// <summary>
    /// The parent object of Item; its ID names the hierarchy when paging writes a new selection.
    /// </summary>
    private OlapHierarchyObjectBase _hierarchy;
    private OlapMeasureCollectionBase _measures;
    private EditorButton _nextButton;
    private EditorButton _previousButton;
    /// <summary>
    /// True only while ContextPagingMemberSelect writes XmlConfiguration itself, so the setter does
    /// not mark paging as stale.
    /// </summary>
    private bool _programaticSet;
    private DesignerPropertyCollection _properties;
    private EditorButton _sliceButton;
    private bool _useSlice = true;
    private readonly NextPreviousContextPaging _nextPreviousContextPaging;
    /// <summary>
    /// Starts true, so the first paging click or tooltip request loads the neighbours.
    /// </summary>
    private bool _contextPagingRefreshNeeded = true;
    private bool _recreateOnDrop = true;

    /// <summary>
    /// Item.ParentObject must be a hierarchy object, or the cast throws before paging is built.
    /// </summary>
    public DimensionsDragableControl(OlapMetadataObjectBase aItem, XmlNode aParentNode, OlapMemberCollectionBase aCalculatedMembers) :
      base(string.Empty, aItem, aParentNode, true, aCalculatedMembers)
    {
      this.Text = this.ParentCaption;
      _hierarchy = (OlapHierarchyObjectBase)this.Item.ParentObject;
      _nextPreviousContextPaging = new NextPreviousContextPaging(_hierarchy, aCalculatedMembers);
    }

    /// <summary>
    /// Adds the data the member selector needs; the base chain runs first, so _hierarchy and paging
    /// already exist here.
    /// </summary>
    public DimensionsDragableControl(OlapMetadataObjectBase aItem, XmlNode aParentNode, OlapMemberCollectionBase aCalculatedMembers, OlapMeasureCollectionBase aMeasures, OlapDimensionCollectionBase aDimensions, DesignerPropertyCollection aProperties,
      bool aShowFilter) : this(aItem, aParentNode, aCalculatedMembers)
    {
      _showFilter = aShowFilter;
      _measures = aMeasures;
      _dimensions = aDimensions;
      _properties = aProperties;
    }

    /// <summary>
    /// Enables each paging button only when a current member and that side's neighbour both exist,
    /// and uses the neighbour's caption as its tooltip. With no current member, both buttons are
    /// disabled and their tooltips cleared.
    /// </summary>
    private void ContextPagingApply()
    {
      if (_nextPreviousContextPaging.CurrentMember != null && _nextPreviousContextPaging.PreviousMember != null)
      {
        _previousButton.Enabled = true;
        _previousButton.ToolTip = _nextPreviousContextPaging.PreviousMember.Caption;
      }
      else
      {
        _previousButton.Enabled = false;
        _previousButton.ToolTip = string.Empty;
      }
      if (_nextPreviousContextPaging.CurrentMember != null && _nextPreviousContextPaging.NextMember != null)
      {
        _nextButton.Enabled = true;
        _nextButton.ToolTip = _nextPreviousContextPaging.NextMember.Caption;
      }
      else
      {
        _nextButton.Enabled = false;
        _nextButton.ToolTip = string.Empty;
      }
    }

    /// <summary>
    /// Re-reads the member and level IDs from the configuration, queries the neighbours and
    /// refreshes the buttons, then clears the flag so later calls reuse the result.
    /// </summary>
    private void ContextPagingInitialize()
    {
      if (_contextPagingRefreshNeeded)
      {
        string aLevelID, aMemberID;
        aMemberID = ContextIDsGet(XmlConfiguration, out aLevelID);
        // When neither ID is found, a reset clears every member, so both buttons end up disabled.
        if (aMemberID != null || aLevelID != null)
          _nextPreviousContextPaging.ContextPagingSet(aMemberID, aLevelID);
        else
          _nextPreviousContextPaging.ContextPagingReset();

        ContextPagingApply();
        _contextPagingRefreshNeeded = false;
      }
    }

    /// <summary>
    /// Returns a member ID and passes a level ID out, based on the root's SelectionKind, which
    /// defaults to skTree. A tree selection is searched recursively; a key range yields only its
    /// LevelID. skMDX and any other kind, a null configuration or a missing Selection child give
    /// null for both, and paging is then reset.
    /// </summary>
    private static string ContextIDsGet(XmlNode aXmlConfiguration, out string aLevelID)
    {
      aLevelID = null;
      if (aXmlConfiguration == null)
        return null;

      XmlNode _selection;
      _selection = XmlUtils.ChildNodeFind(aXmlConfiguration, "Selection");
      if (_selection == null)
        return null;

      switch ((HierarchySelectionKindEnum)XmlUtils.AttributeEnumGet(aXmlConfiguration, "SelectionKind", typeof(HierarchySelectionKindEnum), HierarchySelectionKindEnum.skTree))
      {
        case HierarchySelectionKindEnum.skTree :
          {
            return ContextIDsGet(_selection.ChildNodes, out aLevelID);
          }
        case HierarchySelectionKindEnum.skKeyRange :
          {
            aLevelID = XmlUtils.AttributeStringGet(_selection, "LevelID", null);
            return null;
          }
      }

      return null;
    }

    /// <summary>
    /// Depth-first search for the first usable selection. A selected Element gives its MemberID and
    /// LevelID, and an unselected one is searched through its children; a Selected attribute that
    /// is missing counts as true. Example: an unselected Element wrapping a selected Element with
    /// MemberID m1 and LevelID L2 returns m1 with L2. A Set yields only a level ID, and the search
    /// then stops with a null member.
    /// </summary>
    private static string ContextIDsGet(XmlNodeList aChildNodes, out string aLevelID)
    {
      string result;

      aLevelID = null;
      result = null;
      foreach (XmlNode childNode in aChildNodes)
      {
        if (childNode.Name == "Element")
        {
          if (XmlUtils.AttributeBoolGet(childNode, "Selected", true))
          {
            result = XmlUtils.AttributeStringGet(childNode, "MemberID", null);
            aLevelID = XmlUtils.AttributeStringGet(childNode, "LevelID", null);
          }
          else
            result = ContextIDsGet(childNode.ChildNodes, out aLevelID);

          // An Element with no member ID lets the scan go on to its siblings; a later match
          // overwrites the level ID.
          if (!string.IsNullOrEmpty(result))
            return result;
        }
        else if (childNode.Name == "Set")
        {
          if (XmlUtils.AttributeBoolGet(childNode, "Selected", true))
            aLevelID = XmlUtils.AttributeStringGet(childNode, "LevelID", null);
          else
            ContextIDsGet(childNode.ChildNodes, out aLevelID);

          // A level found in a Set ends the search so that level pages on its own, without a
          // member.
          if (!string.IsNullOrEmpty(aLevelID))
            return null;
        }
      }

      return result;
    }

    /// <summary>
    /// Moves the selection one member forward or back. The button tooltips and the configuration
    /// follow the new current member, and a configuration-changed event is raised.
    /// </summary>
    private void ContextPagingMemberSelect(bool aForward)
    {
      // Refreshing first ensures the neighbour checked below matches the current configuration.
      ContextPagingInitialize();
      if ((aForward ? _nextPreviousContextPaging.NextMember : _nextPreviousContextPaging.PreviousMember) == null)
        return;

      if (aForward)
        _nextPreviousContextPaging.PagingForward();
      else
        _nextPreviousContextPaging.PagingBackward();

      // The paging state already matches the XML being written, so the setter must not mark it
      // stale and force another query.
      _programaticSet = true;
      // Rebuilds the configuration so it selects the new current member through its chain of
      // parents in this hierarchy.
      this.XmlConfiguration = OlapConfiguratorBase.ItemSelect(this.XmlConfiguration, this._hierarchy.ID, _nextPreviousContextPaging.CurrentParents);
      ContextPagingApply();

      _programaticSet = false;
      // Processes pending window messages before change handlers run.
      Application.DoEvents();
      this.EventChangedConfigurationRaise();
    }

    internal void RecreateOnDropSet(bool aRecreateOnDrop)
    {
      _recreateOnDrop = aRecreateOnDrop;
    }

    #region Protected Methods (5) 

    /// <summary>
    /// Each button is inserted at index 0, so the final order is Next, Previous, Slice, then the
    /// base buttons. Their strings match the literals that OnButtonClick compares button tags with
    /// by reference.
    /// </summary>
    protected override void ButtonsInitialize()
    {
      base.ButtonsInitialize();

      var temp11 = new EditorButton("Slice", ButtonPredefines.Glyph);
      _sliceButton = temp11;
      _sliceButton.Image = IMG_SELECTION;
      // Visibility comes from _useSlice as it stands when the buttons are built.
      _sliceButton.Visible = _useSlice;
      
      this.Properties.Buttons.Insert(0, _sliceButton);

      var temp12 = new EditorButton("Previous", ButtonPredefines.Glyph);
      temp12.Image = IMG_PAGING_PREVIOUS;
      temp12.ImageLocation = ImageLocation.MiddleLeft;
      temp12.Width = 5;
      temp12.IsLeft = true;
      temp12.Visible = _useSlice;
      _previousButton = temp12;
      this.Properties.Buttons.Insert(0, _previousButton);

      var temp13 = new EditorButton("Next", ButtonPredefines.Glyph);
      temp13.Image = IMG_PAGING_NEXT;
      temp13.ImageLocation = ImageLocation.MiddleLeft;
      temp13.Width = 5;
      temp13.IsLeft = true;
      temp13.Visible = _useSlice;
      _nextButton = temp13;
      this.Properties.Buttons.Insert(0, _nextButton);
    }

    /// <summary>
    /// Only the paging buttons get a tooltip here, and paging is refreshed first so the neighbour
    /// captions are current; any other point gives null.
    /// </summary>
    protected override string ButtonToolTipGet(System.Drawing.Point aPoint)
    {
      ButtonEditViewInfo _viewInfo;

      _viewInfo = this.ViewInfo;
      EditorButtonObjectInfoArgs _args;
      _args = _viewInfo.ButtonInfoByPoint(aPoint);
      if (_args != null)
        if (_args.Button == _previousButton || _args.Button == _nextButton)
        {
          ContextPagingInitialize();
          return _args.Button.ToolTip;
        }

      return null;
    }

    protected override void LanguageUpdate()
    {
      base.ToolTipReset();
      base.LanguageUpdate();
    }

    /// <summary>
    /// The base handler runs first, then the tag decides between the selector and a paging step in
    /// either direction.
    /// </summary>
    protected override void OnButtonClick(ButtonPressedEventArgs aEventArgs)
    {
      base.OnButtonClick(aEventArgs);

      if (object.ReferenceEquals(aEventArgs.Button.Tag, (object)"Slice"))
        this.SelectionShow();
      else if (object.ReferenceEquals(aEventArgs.Button.Tag, (object)"Previous"))
        this.ContextPagingMemberSelect(false);
      else if (object.ReferenceEquals(aEventArgs.Button.Tag, (object)"Next"))
        this.ContextPagingMemberSelect(true);
    }

    /// <summary>
    /// Builds the tooltip from the selection kind: the MDX expression text, the slice captions or
    /// the key range captions. Unknown kinds, a null configuration or any exception leave the
    /// result null before it is clipped.
    /// </summary>
    protected override string ToolTipConstruct()
    {
      string result;

      result = null;
      if (this.XmlConfiguration != null)
      {
        try
        {
          switch ((HierarchySelectionKindEnum)XmlUtils.AttributeEnumGet(this.XmlConfiguration,
                       "SelectionKind", typeof(HierarchySelectionKindEnum),
                       HierarchySelectionKindEnum.skTree))
          {
            case HierarchySelectionKindEnum.skMDX:
              {
                HierarchyConfiguration _config;
                _config = new HierarchyConfiguration(XmlConfiguration);
                result = _config.SelectionMDX.ToString();
              }
              break;
            case HierarchySelectionKindEnum.skTree:
              result = CaptionsConfigurator.CaptionsSliceGet(XmlConfiguration);
              break;
            case HierarchySelectionKindEnum.skKeyRange:
              result = CaptionsConfigurator.CaptionsKeyRangeGet(XmlConfiguration);
              break;
          }
        }
        catch
        {
        }
      }

      return this.ToolTipClip(result);
    }

    #endregion Protected Methods 

    #region Public Methods (1) 

    /// <summary>
    /// Opens the member selector modally and returns true only when it closes with OK.
    /// </summary>
    public bool SelectionShow()
    {
      bool result;

      result = false;
      MemberSelectorForm _selector;
      _selector = null;
      try
      {
        try
        {
          _selector = new MemberSelectorForm(this.Item, this.ParentNode, this.XmlConfiguration, this._dimensions, this._measures,
            CalculatedMembers, this._properties, this._showFilter, false, false, false, false, false, false, null);
        }
        catch (Exception ex)
        {
          // An AdomdErrorResponseException anywhere in the inner exceptions lowers the log level
          // from High to Medium.
          AlviRen.Instance.Write(new LogRecord(nameof(DimensionsDragableControl) + ".SelectionShow()", ExceptionUtils.InnerFindFirst(ex, typeof(AdomdErrorResponseException)) != null ? LogLevel.Medium : LogLevel.High, "Failed to create MemberSelectorForm instance", ex));

          string _caption;
          // MideLia.KnownExceptionCheck supplies an extra caption for the message box; otherwise
          // it stays null.
          if (!MideLia.KnownExceptionCheck(ex, out _caption))
            _caption = null;

          AdvancedMessageBox.Show(this, ResourceUtils.StringGet("DimensionsDragableControl_MSG_ExceptionOnSelectionShow",
            this.ResourceAssembly), null, MessageBoxButtons.OK, MessageBoxIcon.Error, _caption);

          // A control that has no configuration yet is deactivated and detached when its selector
          // cannot open.
          if (this.XmlConfiguration == null)
          {
            this.IsActive = false;
            this.Parent = null;
          }
          return false;
        }

        // The dialog is shown only on a live, undisposed control; otherwise this falls through to
        // the same detach step as a cancel.
        if (this.IsHandleCreated && !this.IsDisposed && !this.Disposing && _selector.ShowDialog(this) == DialogResult.OK)
        {
          Application.DoEvents();
          result = true;
          XmlNode currentXml = this.XmlConfiguration;

          // _programaticSet is false here, so this assignment also marks paging for a reload.
          this.XmlConfiguration = _selector.XmlConfiguration;

          // Events fire only when the XML really changed; IsDirty chooses between the full change
          // event and the non-MDX one.
          if (!XmlUtils.NodeCompare(currentXml, this.XmlConfiguration))
          {
            if (_selector.IsDirty)
              this.EventChangedConfigurationRaise();
            else
              this.EventChangedNonMDXConfigurationRaise();
          }
        }
        else
          if (this.XmlConfiguration == null)
        {
          this.IsActive = false;
          this.Parent = null;

        }
      }
      finally
      {
        // Runs on every path, including the early return after a construction failure.
        if (_selector != null)
          _selector.Dispose();
      }
      return result;
    }

    #endregion Public Methods 

    #region Public Properties (3) 

    /// <summary>Whether the control sits in a vertical (column) layout; the NRP generator lays controls out horizontally.</summary>
    public bool IsVertical { get; set; } = true;

    /// <summary>
    /// The setter uses _sliceButton, so it needs ButtonsInitialize to have run; it changes only the
    /// Slice button's visibility.
    /// </summary>
    public bool CanUseSlice
    {
      get
      {
        return this._useSlice;
      }
      set
      {
        this._useSlice = value;
        this._sliceButton.Visible = value;
      }
    }

    public override bool RecreateOnDrop
    {
      get
      {
        return this._recreateOnDrop;
      }
    }

    /// <summary>
    /// Any outside assignment marks paging stale, so neighbours are re-queried before the next
    /// paging use.
    /// </summary>
    public override XmlNode XmlConfiguration
    {
      get
      {
        return base.XmlConfiguration;
      }
      set
      {
        base.XmlConfiguration = value;
        if (!this._programaticSet)
          this._contextPagingRefreshNeeded = true;
      }
    }

    #endregion Public Properties 
    /// <summary>
    /// Keeps the current member, its previous and next neighbours, and the parent chain of each,
    /// all filled from MDXExecuter.ContextPagingGet.
    /// </summary>
    private sealed class NextPreviousContextPaging
    {
      private readonly OlapMemberCollectionBase _calculatedMembers;
      private readonly OlapHierarchyObjectBase _hierarchy;
      private MemberItem _currentMember;
      private List<MemberItem> _currentParents;
      private MemberItem _nextMember;
      private List<MemberItem> _nextMemberParents;
      private MemberItem _previousMember;
      private List<MemberItem> _previousMemberParents;

      public NextPreviousContextPaging(OlapHierarchyObjectBase aHierarchy, OlapMemberCollectionBase aCalculatedMembers)
      {
        _hierarchy = aHierarchy;
        _calculatedMembers = aCalculatedMembers;
      }

      /// <summary>
      /// Maps each calculated member's ID to its caption for this hierarchy only; a repeated ID
      /// would make Add throw.
      /// </summary>
      private Dictionary<string, string> CalculatedMemberGet()
      {
        var _result = new Dictionary<string, string>();
        foreach (OlapMemberObjectBase _calculatedMember in _calculatedMembers.Values)
          if (_calculatedMember.Hierarchy == _hierarchy.ID)
            _result.Add(_calculatedMember.ID, _calculatedMember.Caption);

        return _result;
      }

      /// <summary>
      /// Loads the current member and both neighbours in one query; on any failure all state is
      /// reset and the error logged at Low, so the buttons disable instead of the exception
      /// spreading.
      /// </summary>
      public void ContextPagingSet(string aMemberID, string aLevelID)
      {
        try
        {
          OlapFramework.Common.ContextPagingInfo _info = MDXExecuter.Instance.ContextPagingGet(
                  this._hierarchy.ConnectionInfo, this._hierarchy.Database, this._hierarchy.Cube,
                  this._hierarchy.ID, aLevelID, aMemberID, CalculatedMemberGet(), true, true);

          _currentMember = _info.CurrentMember;
          _currentParents = _info.CurrentParents;
          _nextMember = _info.NextMember;
          _nextMemberParents = _info.NextMemberParents;
          _previousMember = _info.PreviousMember;
          _previousMemberParents = _info.PreviousMemberParents;
        }
        catch (Exception ex)
        {
          this.ContextPagingReset();
          AlviRen.Instance.Write(new LogRecord(nameof(DimensionsDragableControl), LogLevel.Low, "PagingInfo.Apply - failed", ex));
        }
      }

      public void ContextPagingReset()
      {
        _currentMember = null;
        _currentParents = null;
        _nextMember = null;
        _nextMemberParents = null;
        _previousMember = null;
        _previousMemberParents = null;
      }

      /// <summary>
      /// Slides the window one step: current becomes previous and next becomes current, then only
      /// the new next neighbour is queried. For members A, B, C, D with B current, the result is
      /// previous B, current C and next D. The caller must make sure _nextMember is not null; query
      /// exceptions are not caught here.
      /// </summary>
      public void PagingForward()
      {
        _previousMember = _currentMember;
        _previousMemberParents = _currentParents;

        _currentMember = _nextMember;
        _currentParents = _nextMemberParents;

        // _nextMember still holds the new current member at this point, so the query asks for the
        // member beyond it.
        var _info = MDXExecuter.Instance.ContextPagingGet(this._hierarchy.ConnectionInfo, this._hierarchy.Database,
                this._hierarchy.Cube, this._hierarchy.ID, _nextMember.LevelName, _nextMember.UniqueName, CalculatedMemberGet(), false, true);
        if (_info.CurrentMember != null)
        {
          _nextMember = _info.CurrentMember;
          _nextMemberParents = _info.CurrentParents;
        }
        else
        {
          _nextMember = null;
          _nextMemberParents = null;
        }
      }

      /// <summary>
      /// Mirror of PagingForward: current becomes next and previous becomes current, then the
      /// member before it is queried; _previousMember must not be null.
      /// </summary>
      public void PagingBackward()
      {
        _nextMember = _currentMember;
        _nextMemberParents = _currentParents;

        _currentMember = _previousMember;
        _currentParents = _previousMemberParents;

        var _info = MDXExecuter.Instance.ContextPagingGet(this._hierarchy.ConnectionInfo, this._hierarchy.Database,
                this._hierarchy.Cube, this._hierarchy.ID, _previousMember.LevelName, _previousMember.UniqueName, CalculatedMemberGet(), false, false);
        if (_info.CurrentMember != null)
        {
          _previousMember = _info.CurrentMember;
          _previousMemberParents = _info.CurrentParents;
        }
        else
        {
          _previousMember = null;
          _previousMemberParents = null;
        }
      }

      public MemberItem CurrentMember
      {
        get
        {
          return _currentMember;

        }
      }

      /// <summary>
      /// This parent chain is what ItemSelect writes into the configuration after a paging step.
      /// </summary>
      public List<MemberItem> CurrentParents
      {
        get
        {
          return _currentParents;

        }
      }
       
      public MemberItem NextMember
      {
        get
        {
          return _nextMember;

        }
      }

      public MemberItem PreviousMember
      {
        get
        {
          return _previousMember;

        }
      }
    }

  }
}
