namespace OlapFramework.Data
{
  using System;
  using System.Collections.Generic;
  using System.Diagnostics;
  using System.Linq;

  /// <summary>
  /// Structure, storing data tree.
  /// </summary>
  [DebuggerDisplay("Caption:{Caption}; ChildrenCount:{ChildrenCount}; IsRegularNode:{IsRegularNode}")]
  [Serializable]
  public class OlapDataTree
  {
    /// <summary>
    /// Can Collapse.
    /// </summary>
    private bool _CanCollapse;

    /// <summary>
    /// Can Expand.
    /// </summary>
    private bool _CanExpand;

    /// <summary>
    /// Node caption.
    /// </summary>
    private string _Caption;

    /// <summary>
    /// Children changed since leafs were collected.
    /// </summary>
    private bool _changed = true;

    /// <summary>
    /// Children.
    /// </summary>
    private List<OlapDataTree> _Children = new List<OlapDataTree>();

    /// <summary>
    /// Count merged.
    /// </summary>
    private int _CountMerged;

    /// <summary>
    /// Depth.
    /// </summary>
    private int _Depth;

    /// <summary>
    /// Enabled.
    /// </summary>
    private bool _Enabled = true;

    /// <summary>
    /// If a node is property.
    /// </summary>
    private bool _IsPropertyNode;

    /// <summary>
    /// Leafs.
    /// </summary>
    private IList<OlapDataTree> _Leafs;

    /// <summary>
    /// LeafsCount.
    /// </summary>
    private int _LeafsCount;

    /// <summary>
    /// Level.
    /// </summary>
    private int _Level;

    /// <summary>
    /// Levels in parent tree.
    /// </summary>
    private int _LevelsInParentTree;

    /// <summary>
    /// Is this tree node visible?
    /// </summary>
    private bool _IsTopVisibleLevel;

    /// <summary>
    /// Name.
    /// </summary>
    private string _Name;

    /// <summary>
    /// Name of a hierarchy.
    /// </summary>
    private string _NameHierchy;

    /// <summary>
    /// Name of a hierarchy level.
    /// </summary>
    private string _NameLevel;

    /// <summary>
    /// Number of a hierarchy level.
    /// </summary>
    private int _NumberLevel;

    /// <summary>
    /// Parent tree.
    /// </summary>
    private OlapDataTree _Parent;

    /// <summary>
    /// Properties before tree.
    /// </summary>
    private int _PropertiesBeforeTree;

    /// <summary>
    /// Properties in leaf.
    /// </summary>
    private List<string> _propertiesInLeaf;

    /// <summary>
    /// Names of properties.
    /// </summary>
    private List<string> _PropertiesToShowNames;

    /// <summary>
    /// Properties values.
    /// </summary>
    private List<string> _PropertiesToShowValues;

    /// <summary>
    /// Property index.
    /// </summary>
    private int _PropertyIndex;

    /// <summary>
    /// Property name to show.
    /// </summary>
    private string _PropertyToShowName;

    /// <summary>
    /// Show before tree.
    /// </summary>
    private bool _ShowBeforeTree;

    /// <summary>
    /// Statistics.
    /// </summary>
    private IDictionary<string, OlapDataTreeStatistics> _Statistics;

    /// <summary>
    /// SuppressRowsColsInit.
    /// </summary>
    private bool _SuppressRowsColsInit;

    /// <summary>
    /// Total.
    /// </summary>
    private bool _IsTotal;

    /// <summary>
    /// Measure caption for total.
    /// </summary>
    private string _measureCaption;

    /// <summary>
    /// Totals.
    /// </summary>
    private int _Totals;

    /// <summary>
    /// Visible.
    /// </summary>
    private bool _Visible = true;

    public OlapDataTree(string aCaption)
      : this(aCaption, aCaption, false, null, null, 0, false)
    {
    }

    public OlapDataTree(
      string aCaption, 
      string aName, 
      bool aCanExpand, 
      string aNameLevel, 
      string aNameHierarchy, 
      int aNumberLevel)
      : this(aCaption, aName, aCanExpand, aNameLevel, aNameHierarchy, aNumberLevel, false)
    {
    }

    public OlapDataTree(
      string aCaption,
      string aName,
      bool aCanExpand,
      string aNameLevel,
      string aNameHierarchy,
      int aNumberLevel,
      bool aIsTopVisibleLevel)
    {
      _CanExpand = aCanExpand;
      _Caption = aCaption;
      _CountMerged = 1;
      _Level = 0;
      // A new node counts as one leaf of its own until it gets children.
      _LeafsCount = 1;
      _Name = aName;
      _Parent = null;
      _NumberLevel = aNumberLevel;
      _NameHierchy = aNameHierarchy;
      _NameLevel = aNameLevel;
      _IsTopVisibleLevel = aIsTopVisibleLevel;
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="aCaption">Caption.</param>
    /// <param name="aName">Name.</param>
    /// <param name="aCanExpand">Can Expand flag.</param>
    /// <param name="aNameLevel">Name of a hierarchy level.</param>
    /// <param name="aNameHierarchy">Name of a hierarchy.</param>
    /// <param name="aNumberLevel">Number of a hierarchy level.</param>
    /// <param name="aPropertiesToShowNames">Names of properties.</param>
    /// <param name="aPropertiesToShowValues">Values of properties.</param>
    public OlapDataTree(
      string aCaption, 
      string aName, 
      bool aCanExpand, 
      string aNameLevel,
      string aNameHierarchy, 
      int aNumberLevel, 
      List<string> aPropertiesToShowNames,
      List<string> aPropertiesToShowValues)
      : this(
        aCaption,
        aName,
        aCanExpand,
        aNameLevel,
        aNameHierarchy,
        aNumberLevel,
        aPropertiesToShowNames,
        aPropertiesToShowValues,
        false)
    {
    }

    public OlapDataTree(
      string aCaption,
      string aName,
      bool aCanExpand,
      string aNameLevel,
      string aNameHierarchy,
      int aNumberLevel,
      List<string> aPropertiesToShowNames,
      List<string> aPropertiesToShowValues,
      bool aIsTopVisibleLevel)
      : this(
        aCaption, 
        aName, 
        aCanExpand, 
        aNameLevel,
        aNameHierarchy, 
        aNumberLevel,
        aIsTopVisibleLevel)
    {

      if (aPropertiesToShowNames != null)
      {
        // The lists are copied because PropertiesToLeafsDrop removes entries from them.
        _PropertiesToShowNames = new List<string>(aPropertiesToShowNames);
      }

      if (aPropertiesToShowValues != null)
      {
        _PropertiesToShowValues = new List<string>(aPropertiesToShowValues);
      }
    }

    /// <summary>
    /// Number of merged.
    /// </summary>
    internal int CountMerged
    {
      get { return _CountMerged; }
      set { _CountMerged = value; }
    }

    /// <summary>
    /// Can not expand collapse.
    /// </summary>
    public void CanNotExpandCollapseSet()
    {
      _CanExpand = false;
      _CanCollapse = false;
    }

    /// <summary>
    /// Set CanCollapse property.
    /// </summary>
    /// <param name="aCanCollapse">Can collapse?</param>
    internal void CanCollapseSet(bool aCanCollapse)
    {
      _CanCollapse = aCanCollapse;
    }

    /// <summary>
    /// Set CanExpand property.
    /// </summary>
    /// <param name="aCanExpand">Can expand?</param>
    internal void CanExpandSet(bool aCanExpand)
    {
      _CanExpand = aCanExpand;
    }

    /// <summary>
    /// Merge children.
    /// </summary>
    /// <returns>Number of leaves.</returns>
    internal int ChildenMerge()
    {
      return this.ChildenMerge(this);
    }

    /// <summary>
    /// Add a child, update level of nodes, update number of leaves.
    /// </summary>
    /// <param name="aNewItem">New child node.</param>
    /// <param name="aUpdateChildren">If children levels must be updated.</param>
    internal void ChildAdd(OlapDataTree aNewItem, bool aUpdateChildren)
    {
      for (OlapDataTree node = this; node != null; node = node._Parent)
      {
        node._changed = true;
      }

      if (aUpdateChildren)
      {
        // Level is a height: leaves sit at 0 and a parent is at least one above its children. A
        // diff of exactly 1 needs no shift. A diff above 1 means the new subtree is too short, so
        // it is lifted until its top sits right under this node. Example: this node at 3 and the
        // new item at 0 give diff 3, and the subtree is raised by 2.
        int diff = this.Level - aNewItem.Level;
        if (diff > 1)
        {
          // Levels of children (if any) of the new node should be increase by <diff> - 1.
          aNewItem.ChildrenLevelUpdate(diff - 1);
        }
        else if ((diff < 1) && (_Parent != null))
        {
          // Levels of the root node and its children should be increase by <diff> + 1.
          OlapDataTree olapDataTree = this._Parent;
          while (olapDataTree._Parent != null)
          {
            olapDataTree = olapDataTree._Parent;
          }

          // With diff 0 the whole tree is shifted up by one from the root down, so this node can
          // sit above the new item. The level update below then settles this node and its
          // ancestors.
          olapDataTree.ChildrenLevelUpdate(diff + 1);
        }
        else if ((diff < 1) && (_Parent == null))
        {
          // Levels of children (if any) of this node should be increase by <diff> + 1.
          this.ChildrenLevelUpdate(diff + 1);
        }
      }
      else
      {
        this.LevelUpdate(aNewItem.Level);
      }

      _Children.Add(aNewItem);
      aNewItem._Parent = this;
      this.LevelUpdate(aNewItem.Level, aUpdateChildren);
      // A childless node already counts itself as one leaf, so its first child replaces that leaf
      // rather than adding to it. The count check must therefore come after the Add above.
      // Example: a leaf (1) gets a child with 3 leaves and adds 2, giving 3; a second child with 2
      // leaves then adds 2, giving 5. Every ancestor receives the same delta.
      this.LeafsAdd(_Children.Count == 1 ? aNewItem.LeafsCount - 1 : aNewItem.LeafsCount);
      aNewItem.DepthUpdate(this._Depth);
    }

    /// <summary>
    /// Remove node from children.
    /// </summary>
    /// <param name="aIndex">Node index in the collection of children.</param>
    internal void ChildRemove(int aIndex)
    {
      for (OlapDataTree node = this; node != null; node = node._Parent)
      {
        node._changed = true;
      }
      this._Children.RemoveAt(aIndex);
    }

    /// <summary>
    /// Set IsEnabled property.
    /// </summary>
    /// <param name="aEnable">Enabled?</param>
    internal void EnableSet(bool aEnable)
    {
      this._Enabled = aEnable;
    }

    /// <summary>
    /// Get all measures.
    /// </summary>
    /// <param name="aMeasureIDs">Ids of all measures.</param>
    /// <param name="aMeasureCaptions">Captions of all measures.</param>
    internal void MeasuresGet(out List<string> aMeasureIDs, out List<string> aMeasureCaptions)
    {
      aMeasureIDs = new List<string>();
      aMeasureCaptions = new List<string>();
      OlapDataTree node = this;
      while (true)
      {
        if (node.NameHierchy == "[Measures]")
        {
          // The measure node must have a parent, because all its non-total siblings are taken as
          // the measures.
          foreach (OlapDataTree item in node.Parent.Children)
          {
            if (!item.IsTotal)
            {
              aMeasureIDs.Add(item.Name);
              aMeasureCaptions.Add(item.Caption);
            }
          }

          break;
        }
        if (node.ChildrenCount > 0)
        {
          node = node.Children[0];
        }
        else
        {
          break;
        }
      }

      if (aMeasureIDs.Count == 0)
      {
        // When no measures are found, a single null entry is returned, so a caller passing these
        // captions to TotalsInit still gets one total.
        aMeasureIDs.Add(null);
        aMeasureCaptions.Add(null);
      }
    }

    /// <summary>
    /// Totals initialization.
    /// </summary>
    /// <param name="aTotals">Should totals be shown?</param>
    /// <param name="aMeasureCaptions">Captions of all measures.</param>
    internal void TotalsInit(bool aTotals, List<string> aMeasureCaptions)
    {
      // A node with no children never gets totals.
      aTotals = aTotals & (_Children.Count > 0);
      // Work is done only when the state changes, so calling this again with the same flag neither
      // duplicates nor drops totals.
      if ((this._Totals > 0) != aTotals)
      {
        if (aTotals)
        {
          while (_Totals < aMeasureCaptions.Count)
          {
            // One total node per measure is appended after the regular children, and each counts
            // as one leaf. Example: a node with 3 leaves and 2 measures ends with 5.
            this.ChildAdd(TotalItemGet(aMeasureCaptions[_Totals]), true);
            this._Totals += 1;
          }
        }
        else
        {
          while (_Totals > 0)
          {
            // Totals are always the last _Totals children, so they are removed from the end.
            // ChildRemove leaves counts alone, so each removal takes one leaf back up the chain
            // here.
            this.ChildRemove(_Children.Count - 1);
            this.LeafsRemove(1);
            this._Totals -= 1;
          }
        }
      }
    }

    /// <summary>
    /// Translate totals captions.
    /// </summary>
    internal void TotalsTranslate()
    {
      // Relies on totals being the last children.
      int index = this._Children.Count - this._Totals;
      while (index < _Children.Count)
      {
        _Children[index].TotalTranslate();
        index++;
      }
    }

    /// <summary>
    /// Set Visible property.
    /// </summary>
    /// <param name="aVisible">Visible?</param>
    internal void VisibleSet(bool aVisible)
    {
      _Visible = aVisible;
    }

    /// <summary>
    /// Add new child.
    /// </summary>
    /// <param name="aNewItem">Child.</param>
    public void ChildAdd(OlapDataTree aNewItem)
    {
      this.ChildAdd(aNewItem, true);
    }

    /// <summary>
    /// Clone node.
    /// </summary>
    /// <returns>Cloned item.</returns>
    public OlapDataTree Clone()
    {
      string caption = _Caption;
      string name = _Name;
      bool canExpand = _CanExpand;
      string nameLevel = _NameLevel;

      OlapDataTree result = 
          new OlapDataTree(
            caption, 
            name,
            canExpand, 
            nameLevel,
            this._NameHierchy,
            this._NumberLevel, 
            this._PropertiesToShowNames,
            this._PropertiesToShowValues,
            this._IsTopVisibleLevel)
            {
              _CanCollapse = this._CanCollapse, 
              _CountMerged = this._CountMerged,
              _Depth = this._Depth,
              _LeafsCount = this._LeafsCount,
              _LevelsInParentTree = this._LevelsInParentTree,
              _IsPropertyNode = this._IsPropertyNode,
              _IsTotal = this._IsTotal,
              _Level = this._Level,
              _measureCaption = this._measureCaption,
              _PropertiesBeforeTree = this._PropertiesBeforeTree,
              _PropertyIndex = this._PropertyIndex,
              _SuppressRowsColsInit = this._SuppressRowsColsInit,
              _PropertyToShowName = this._PropertyToShowName,
              _ShowBeforeTree = this._ShowBeforeTree,
              _Totals = this._Totals,
              _Visible = this._Visible,
              SearchStatus = this.SearchStatus
            };
      if (_propertiesInLeaf != null)
      {
        result._propertiesInLeaf = new List<string>();
        foreach (string item in _propertiesInLeaf)
        {
          result._propertiesInLeaf.Add(item);
        }
      }

      if (_Statistics != null)
      {
        foreach (KeyValuePair<string, OlapDataTreeStatistics> pair in _Statistics)
        {
          result.Statistics.Add(
                pair.Key,
                pair.Value.Clone());
        }
      }

      if (_Children != null)
      {
        foreach (OlapDataTree item in _Children)
        {
          // Children are cloned deeply and re-parented. The clone root has no parent and rebuilds
          // its leaf cache on first use.
          OlapDataTree child = item.Clone();
          child._Parent = result;
          result._Children.Add(child);
        }
      }

      return result;
    }

    /// <summary>
    /// Add child level.
    /// </summary>
    /// <param name="aLevel">Child level.</param>
    public void LevelAdd(int aLevel)
    {
      this._Level += aLevel;
      foreach (OlapDataTree item in _Children)
      {
        item.LevelAdd(aLevel);
      }
    }

    /// <summary>
    /// Add the property nodes.
    /// </summary>
    public void PropertyNodesAddAll()
    {
      this.PropertiesNodesAdd(this.Statistics);
      // Depth is reset from this node down, so the inserted property nodes get depths while this
      // node keeps its own.
      this.DepthUpdate(this._Depth - 1);
    }

    /// <summary>
    /// Drop property to leafs nodes.
    /// </summary>
    public void PropertyToLeafsDrop()
    {
       bool[] usedProperties = this.UsedPropertiesGet();
       List<string> PropertiesValues = new List<string>();
       for (int i = 0; i < usedProperties.Length; i++)
       {
         if (usedProperties[i])
         {
           PropertiesValues.Add(string.Empty);
         }
       }

       if (PropertiesValues.Count > 0)
       {
         // One empty slot per used property, plus one for the kept "[]" entry.
         PropertiesValues.Add(string.Empty);
         PropertiesToLeafsDrop(usedProperties, PropertiesValues);
       }
    }

    /// <summary>
    /// Get the level name of the nearest node that is not a property node,
    /// starting from this node and going up to the root.
    /// </summary>
    /// <returns>Level name or null.</returns>
    public string PropertyNodeLevelNameGet()
    {
      OlapDataTree parent = this;
      while ((parent != null) && (parent.IsPropertyNode))
      {
        parent = parent.Parent;
      }

      if (parent != null)
      {
        return parent.NameLevel;
      }

      return null;
    }

    /// <summary>
    /// Can collapse.
    /// </summary>
    public bool CanCollapse
    {
      get { return _CanCollapse; }
    }

    /// <summary>
    /// Can expand.
    /// </summary>
    public bool CanExpand
    {
      get { return _CanExpand; }
    }

    /// <summary>
    /// Caption.
    /// </summary>
    public string Caption
    {
      get { return _Caption; }
    }

    /// <summary>
    /// Children.
    /// </summary>
    public IList<OlapDataTree> Children
    {
      get { return _Children; }
    }

    /// <summary>
    /// ChildrenCount.
    /// </summary>
    public int ChildrenCount
    {
      get { return _Children.Count; }
    }

    /// <summary>
    /// Depth.
    /// </summary>
    public int Depth
    {
      get { return this._Depth; }
    }

    /// <summary>
    /// Enabled.
    /// </summary>
    public bool Enabled
    {
      get { return _Enabled; }
    }

    /// <summary>
    /// Container for properties.
    /// </summary>
    public bool IsPropertyNode
    {
      get { return _IsPropertyNode; }
    }

    /// <summary>
    /// Is this node visible?
    /// </summary>
    public bool IsTopVisibleLevel
    {
      get { return _IsTopVisibleLevel; }
      set { _IsTopVisibleLevel = value; }
    }

    /// <summary>
    /// Total.
    /// </summary>
    public bool IsTotal
    {
      get { return this._IsTotal; }
    }

    /// <summary>
    /// Is this node a regular node?
    /// </summary>
    public bool IsRegularNode
    {
      get
      {
        // Disabled, property and total nodes are not regular.
        return _Enabled && !_IsPropertyNode && !_IsTotal;
      }
    }

    /// <summary>
    /// Level.
    /// </summary>
    public int Level
    {
      get { return _Level; }
    }

    /// <summary>
    /// Levels in parent tree.
    /// </summary>
    public int LevelsInParentTree 
    {
      get { return this._LevelsInParentTree; }
    }

    /// <summary>
    /// Name.
    /// </summary>
    public string Name
    {
      get { return _Name; }
    }

    /// <summary>
    /// NameHierchy.
    /// </summary>
    public string NameHierchy
    {
      get { return _NameHierchy; }
    }

    /// <summary>
    /// NameLevel.
    /// </summary>
    public string NameLevel
    {
      get { return this._NameLevel; }
    }

    /// <summary>
    /// NumberLevel.
    /// </summary>
    public int NumberLevel
    {
      get
      {
        return this._NumberLevel;
      }
    }

    /// <summary>
    /// Parent tree.
    /// </summary>
    public OlapDataTree Parent
    {
      get { return _Parent; }
    }

    /// <summary>
    /// Number of properties before tree.
    /// </summary>
    public int PropertiesBeforeTree
    {
      get { return this._PropertiesBeforeTree; }
    }

    /// <summary>
    /// List of PropertiesToShownNames.
    /// </summary>
    public List<string> PropertiesToShowNames
    {
      get { return _PropertiesToShowNames; }
    }

    /// <summary>
    /// List of PropertiesToShowValues.
    /// </summary>
    public List<string> PropertiesToShowValues
    {
      get { return _PropertiesToShowValues; }
    }
    /// <summary>
    /// Property index.
    /// </summary>
    public int PropertyIndex
    {
      get { return this._PropertyIndex; }
    }
    /// <summary>
    /// Property to show.
    /// </summary>
    public string PropertyToShowName
    {
      get { return this._PropertyToShowName; }
    }

    /// <summary>
    /// Search status of a node.
    /// </summary>
    public SearchStatus SearchStatus { get; set; }

    /// <summary>
    /// Show before tree.
    /// </summary>
    public bool ShowBeforeTree
    {
      get { return _ShowBeforeTree; }
    }

    /// <summary>
    /// Total.
    /// </summary>
    public int Totals
    {
      get { return _Totals; }
    }

    /// <summary>
    /// Visible.
    /// </summary>
    public bool Visible
    {
      get { return _Visible; }
    }

    /// <summary>
    /// Leafs.
    /// </summary>
    public IList<OlapDataTree> Leafs
    {
      get
      {
        // The cache is rebuilt when children of this node or of any descendant have changed.
        if (this._changed)
        {
          _Leafs = LeafsGet();
          _changed = false;
        }

        return _Leafs;
      }
    }

    /// <summary>
    /// LeafsCount.
    /// </summary>
    public int LeafsCount
    {
      get { return _LeafsCount; }
    }

    /// <summary>
    /// Statistics.
    /// </summary>
    public IDictionary<string, OlapDataTreeStatistics> Statistics 
    {
      get
      {
        if (_Statistics == null)
        {
          _Statistics = new Dictionary<string, OlapDataTreeStatistics>();
        }

        return _Statistics; 
      }
    }

    /// <summary>
    /// SuppressRowsColsInit.
    /// </summary>
    public bool SuppressRowsColsInit
    {
      get 
      {
        return _SuppressRowsColsInit; 
      }
      set
      {
        _SuppressRowsColsInit = value; 
      }
    }

    /// <summary>
    /// Merge the list of children.
    /// </summary>
    /// <returns>Number of leaves.</returns>
    private int ChildenMerge(OlapDataTree aRoot)
    {
      this._changed = true;

      if (this._Children.Count > 0)
      {
        List<OlapDataTree> children = new List<OlapDataTree>(this._Children.Count);
        OlapDataTree child = this._Children[0];
        // CountMerged is reset so a repeated merge does not add onto an earlier run.
        child.CountMerged = 1;
        children.Add(child);

        // Let's start from the next node to merge.
        for (int j = 1; j < this._Children.Count; j++)
        {
          var sec = this._Children[j];
          // Only adjacent children with the same name and level are merged. Example: A, A, B, A
          // becomes A (CountMerged 2), B, A.
          if ((sec.Name == child.Name) && (sec.Level == child.Level))
          {
            // && binds tighter than ||. Two nodes therefore merge when both have children whose
            // first child sits at the same level, or when both are leaves.
            if ((sec.ChildrenCount > 0) && (child.ChildrenCount > 0) &&
                (sec.Children[0].Level == child.Children[0].Level) ||
                (sec.ChildrenCount == 0) && (child.ChildrenCount == 0))
            {
              // Inherit expand collapse.
              child._CanExpand = sec._CanExpand;
              child._CanCollapse = sec._CanCollapse;

              // Merge nodes.
              foreach (OlapDataTree item in sec._Children)
              {
                // Children of the duplicate are appended here, not merged; the recursive call
                // below merges them as siblings.
                child._Children.Add(item);
                item._Parent = child;
              }

              // Increase count merged.
              child.CountMerged += 1;
              continue;
            }
          }

          // Initialize next child.
          child = sec;
          child.CountMerged = 1;
          children.Add(child);
        }

        _Children = children;

        this._LeafsCount = 0;
        foreach (OlapDataTree item in children)
        {
          // The leaf count is rebuilt from the merged children, while a leaf keeps its own count.
          this._LeafsCount += item.ChildenMerge(aRoot);
        }
      }

      // Caption statistics are gathered only on leaves with a level name, and always into the
      // root's dictionary, so each level's figures cover the whole tree.
      if ((NameLevel != null) && (_Children.Count == 0))
      {
        OlapDataTreeStatistics statistics;
        if (aRoot.Statistics.ContainsKey(this.NameLevel))
        {
          statistics = aRoot.Statistics[this.NameLevel];
        }
        else
        {
          aRoot.Statistics.Add(
              this.NameLevel,
              statistics = new OlapDataTreeStatistics());
        }

        statistics.Gather(this.Caption);
      }

      return _LeafsCount;
    }

    private void ChildrenLevelUpdate(int aDiff)
    {
      this._Level += aDiff;
      foreach (OlapDataTree item in _Children)
      {
        item.ChildrenLevelUpdate(aDiff);
      }
    }

    private void DepthUpdate(int aParentDepth)
    {
      _Depth = aParentDepth + 1;
      foreach (OlapDataTree item in this._Children)
      {
        item.DepthUpdate(_Depth);
      }
    }

    private void LeafsAdd(int aLeafsCount)
    {
      this._LeafsCount += aLeafsCount;
      if (this._Parent != null)
      {
        _Parent.LeafsAdd(aLeafsCount);
      }
    }

    private IList<OlapDataTree> LeafsGet()
    {
      // A childless node yields an empty list, not itself. Leaves come in left-to-right order.
      List<OlapDataTree> result = new List<OlapDataTree>(this.ChildrenCount);
      foreach (OlapDataTree item in this.Children)
      {
        if (item.ChildrenCount == 0)
        {
          result.Add(item);
        }
        else
        {
          result.AddRange(item.Leafs);
        }
      }

      return result;
    }

    private void LeafsRemove(int aLeafsCount)
    {
      this._LeafsCount -= aLeafsCount;
      if (this._Parent != null)
      {
        _Parent.LeafsRemove(aLeafsCount);
      }
    }

    private void LevelUpdate(int aNewLevel)
    {
      if (this._Level <= aNewLevel)
      {
        // The node goes one above the new level and its siblings are lifted to the same bound. The
        // parent then rises above it.
        this._Level = aNewLevel + 1;
        if (_Parent != null)
        {
          foreach (OlapDataTree item in _Parent._Children)
          {
            item.LevelUpdate(aNewLevel);
          }

          _Parent.LevelUpdate(_Level);
        }
      }
    }

    private void LevelUpdate(int aNewLevel, bool aUpdateChildren)
    {
      if (this._Level <= aNewLevel)
      {
        this._Level = aNewLevel + 1;
        if (_Parent != null)
        {
          foreach (OlapDataTree item in _Parent._Children)
          {
            item.LevelUpdate(aNewLevel, aUpdateChildren);
          }

          _Parent.LevelUpdate(_Level, aUpdateChildren);
        }
      }
      else if (aUpdateChildren && (aNewLevel != _Level - 1))
      {
        // When this node is already high enough but the new child is not right below it, the
        // children are lifted to sit one level under this node. Example: with this node at 4 and a
        // child at 1, the child becomes 3.
        foreach (OlapDataTree item in _Children)
        {
          item.LevelUpdate(_Level - 2, aUpdateChildren);
        }
      }
    }

    private static OlapDataTree TotalItemGet(string aMeasureCaption)
    {
      // Totals have no level or hierarchy name, so the merge pass gathers no statistics for them.
      // The measure caption is kept so the caption can be rebuilt later.
      OlapDataTree result = new OlapDataTree(
        OlapFrameworkDefs.TOTAL_CAPTION(aMeasureCaption),
        "[Total]",
        false,
        null,
        null,
        0)
        {
           _IsTotal = true, _measureCaption = aMeasureCaption
        };
      return result;
    }

    private void TotalTranslate()
    {
      _Caption = OlapFrameworkDefs.TOTAL_CAPTION(this._measureCaption);
    }

    private void PropertiesToLeafsDrop(bool[] aUsedProperties, List<string> aPropertiesValues)
    {
      // Clone the property list.
      List<string> newPropertiesValues = new List<string>(aPropertiesValues);

      // Merge the properties in root and current node
      if (this._PropertiesToShowNames != null)
      {
        // Indices refer to the full property list, so removal runs from the end to keep the
        // remaining positions in place. The "[]" entry is kept even when unused.
        for (int i = _PropertiesToShowNames.Count - 1; i >= 0; i--)
        {
          if ((!aUsedProperties[i]) && (_PropertiesToShowNames[i] != "[]"))
          {
            _PropertiesToShowNames.RemoveAt(i);
            _PropertiesToShowValues.RemoveAt(i);
          }
        }

        for (int i = 0; i < _PropertiesToShowValues.Count; i++)
        {
          // An empty value inherits the value set higher up. A non-empty value overrides it for
          // this subtree only, since the list was copied above.
          if (!string.IsNullOrEmpty(_PropertiesToShowValues[i]))
          {
            newPropertiesValues[i] = _PropertiesToShowValues[i];
          }
        }
      }

      // If the node is a leaf node
      if (_Children.Count == 0)
      {
        // Leaves keep the merged values, which PropertiesNodesAdd later turns into header levels.
        _propertiesInLeaf = newPropertiesValues;
        return;
      }

      // Iterate over children.
      foreach (OlapDataTree item in _Children)
      {
        item.PropertiesToLeafsDrop(aUsedProperties, newPropertiesValues);
      }
    }

    private int PropertiesNodesAdd(IDictionary<string, OlapDataTreeStatistics> aRootStatistics)
    {
      int? newLevel = null;

      foreach (OlapDataTree child in this._Children)
      {
        int result = child.PropertiesNodesAdd(aRootStatistics);
        // This keeps the maximum of the children's results. A node with no children starts from 0.
        if (newLevel.HasValue)
        {
          int oldLevel = newLevel.Value;
          if (oldLevel != result)
          {
            newLevel = Math.Max(result, newLevel.Value);
          }
        }
        else
        {
          newLevel = result;
        }
      }

      if (newLevel == null)
      {
        newLevel = 0;
      }

      if (_propertiesInLeaf != null)
      {
        if (_propertiesInLeaf.Count > 0)
        {
          List<OlapDataTree> children = _Children;
          _Children = new List<OlapDataTree>();
          OlapDataTree el = this;
          bool calculateBeforeTree = false;
          int propertiesBeforeTree = 0;
          for (int i = 0; i < _propertiesInLeaf.Count; i++)
          {
            // The "[]" entry marks where the member stands among its properties: entries before it
            // are shown before the tree and entries after it are shown after. The names list needs
            // an entry at every index of the leaf's values.
            if (_PropertiesToShowNames[i] == "[]")
            {
              calculateBeforeTree = true;
            }
            else
            {
              // Property nodes count down toward 0 along the chain. Example: names [P, "[]", Q] on
              // a leaf give P at level 1 (shown before the tree) and Q at level 0 (shown after
              // it). The marker makes no node, and the leaf itself is then raised by 2.
              int newHightForM = _propertiesInLeaf.Count - 1 - i - (calculateBeforeTree ? 0 : 1);
              OlapDataTree newChild = new OlapDataTree(
                  _propertiesInLeaf[i],
                  _Name + ".[PropertyValue_" + _PropertiesToShowNames[i] + "_" + i + "]",
                  false,
                  "[PropertyFakeHierarchy]" + "." + _NameHierchy + "." +
                    "[" + _PropertiesToShowNames[i] + "]" + "." +
                    "[" + i + "]",
                  "[PropertyFakeHierarchy]",
                  newHightForM);
              newChild._IsPropertyNode = true;
              newChild._Level = children.Count == 0 ? newHightForM : children[0].Level + newHightForM + 1;
              newChild._Parent = el;
              newChild._CanCollapse = false;
              newChild._CanExpand = false;
              newChild._LeafsCount = this._LeafsCount;
              newChild._PropertyToShowName = this._PropertiesToShowNames[i];
              // The index skips the marker, so properties after "[]" are numbered as if it were
              // absent.
              newChild._PropertyIndex = (i - (calculateBeforeTree ? 1 : 0));

              if (!calculateBeforeTree)
              {
                newChild._ShowBeforeTree = true;
                propertiesBeforeTree++;
              }

              el._Children.Add(newChild);

              // Unlike the merge pass, this step leaves empty captions out of the statistics.
              if ((newChild.NameLevel != null) &&
                  (!string.IsNullOrEmpty(newChild.Caption)))
              {
                OlapDataTreeStatistics statistics;
                if (aRootStatistics.ContainsKey(newChild.NameLevel))
                {
                  statistics = aRootStatistics[newChild.NameLevel];
                }
                else
                {
                  aRootStatistics.Add(
                        newChild.NameLevel,
                        statistics = new OlapDataTreeStatistics());
                }

                statistics.Gather(newChild.Caption);
              }

              el = newChild;
            }
          }

          int hypi = children.Count == 0 ? _propertiesInLeaf.Count - 2 : children[0].Level + _propertiesInLeaf.Count - 1;
          el._Children = children;
          foreach (OlapDataTree item in children)
          {
            item._Parent = el;
          }

          OlapDataTree lastPropertyNode = el;
          // The chain holds one node fewer than the value list because the marker adds none, and
          // that many levels are added below this node.
          newLevel += _propertiesInLeaf.Count - 1;
          el = this;
          int depth = 0;
          // The count of properties before the tree is copied to this node and to every ancestor
          // of the same hierarchy. Depth is taken from the topmost of them, using levels as they
          // stand before this pass raises them.
          for (; (el != null) && (NameHierchy == el.NameHierchy); el = el.Parent)
          {
            el._PropertiesBeforeTree = propertiesBeforeTree;
            depth = el.Level + newLevel.Value - hypi;
          }

          el = lastPropertyNode;
          for (int i = 1; i < _propertiesInLeaf.Count; i++)
          {
            el._LevelsInParentTree = depth;
            el = el.Parent;
          }
        }
      }

      // The node is raised by the levels added beneath it and reports that amount, so each parent
      // is lifted by the largest amount of any child.
      _Level += newLevel.Value;
      _changed = true;

      return newLevel.Value;
    }

    private bool[] UsedPropertiesGet()
    {
      if (_PropertiesToShowValues != null)
      {
        bool[] result = new bool[_PropertiesToShowValues.Count];
        for (int i = 0; i < _PropertiesToShowValues.Count; i++)
        {
          // A property counts as used if any node in the subtree has a non-empty value for it.
          result[i] = !string.IsNullOrEmpty(_PropertiesToShowValues[i]);
        }

        bool[] child;
        foreach (OlapDataTree olapDataTree in _Children)
        {
          child = olapDataTree.UsedPropertiesGet();
          for (int i = 0; i < _PropertiesToShowValues.Count && i < child.Length; i++)
          {
            result[i] |= child[i];
          }
        }

        return result;
      }

      // Without its own list, a node takes the length of the longest child result.
      List<bool> resultList = new List<bool>();
      foreach (OlapDataTree olapDataTree in _Children)
      {
        bool[] child = olapDataTree.UsedPropertiesGet();
        for (int i = 0; i < child.Length; i++)
        {
          if (i >= resultList.Count)
          {
            resultList.Add(false);
          }

          resultList[i] |= child[i];
        }
      }

      return resultList.ToArray();
    }
  }
}
