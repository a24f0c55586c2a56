namespace OlapFormsFramework.Windows.Forms.AdvancedMDXEditor {
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Diagnostics;
  using System.Drawing;
  using System.Windows.Forms;
  using DevExpress.Utils;
  using DevExpress.XtraTreeList;
  using DevExpress.XtraTreeList.Columns;
  using DevExpress.XtraTreeList.Nodes;
  using FormsFramework.Utils;
  using FormsFramework.Windows.Forms;
  using FrameworkBase.Exceptions;
  using FrameworkBase.Log;
  using OlapFormsFramework.Common;

  /// <summary>
  /// A tree showing MDX functions.
  /// </summary>
  public class MDXFunctionsTree : TreeList, IToolTipControlClient, IMDXTree {
    #region Constructors

    /// <summary>
    /// <c>cctor</c>
    /// </summary>
    static MDXFunctionsTree() {
      // Loaded once for the type and shared by every instance. Node image indexes and the drag
      // cursor image both index into this collection.
      _imageCollection = AdvancedImageCollection.ImageCollectionGet(typeof(MDXFunctionsTree), "MDXFunctionsTree.png", new Size(16, 16));
    }

    /// <summary>
    /// Constructor
    /// </summary>
    public MDXFunctionsTree() : base() {
      InitializeMDXFunctionsTree();
      RootValue = -1;
      SelectImageList = _imageCollection;
      // Keeps the cursor set by SetDragCursor in OnMouseDown during the drag instead of the
      // default drag cursors.
      GiveFeedback += FormsFramework.Utils.DragCursorHelper.SetCursorFeedback;
    }

    #endregion

    #region implementation

    /// <summary>
    /// Initializes the tree column headers.
    /// </summary>
    private void InitializeColumns() {
      // Cleared first so that calling DataBind again does not add the columns twice.
      Columns.Clear();
      TreeListColumn colCaption = new TreeListColumn();
      colCaption.Name = "Caption";
      colCaption.Caption = "Caption";
      colCaption.FieldName = "Caption";
      colCaption.VisibleIndex = 0;
      colCaption.ColumnEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
      TreeListColumn colID = new TreeListColumn();
      colID.Name = "ID";
      colID.Caption = "ID";
      colID.FieldName = "ID";
      // The order here must match the value array in NodeAdd: caption first, then name. The ID
      // column gets no VisibleIndex, so it stays hidden.
      Columns.AddRange(new TreeListColumn[] { colCaption, colID });
    }

    /// <summary>
    /// Initializes the component itself.
    /// </summary>
    private void InitializeMDXFunctionsTree() {
      BeginInit();

      OptionsBehavior.AllowIncrementalSearch = true;
      OptionsBehavior.Editable               = false;
      OptionsView.ShowColumns                = false;
      OptionsView.ShowFocusedFrame           = false;
      OptionsView.ShowHorzLines              = false;
      OptionsView.ShowIndicator              = false;
      OptionsView.ShowVertLines              = false;
      OptionsSelection.EnableAppearanceFocusedCell = false;
      TreeLineStyle = LineStyle.Solid;
      BeforeExpand += this.TreeBeforeExpand;
      BeforeCollapse += this.TreeBeforeCollapse;

      EndInit();
    }

    /// <summary>
    /// Adds a new node to the TreeList.
    /// </summary>
    /// <param name="aValue">The group or function to use to initialize the node.</param>
    /// <param name="aParent">The Parent node, if any</param>
    /// <returns>The id of the new node</returns>
    private int NodeAdd(object aValue, TreeListNode aParent) {
      // Anything other than a group or a function gets an empty name and caption and image index
      // -1.
      string tag = aValue is MDXFunctionsGroup ? ((MDXFunctionsGroup)aValue).Name : aValue is MDXFunction ? ((MDXFunction)aValue).Name : string.Empty;
      string cap = aValue is MDXFunctionsGroup ? ((MDXFunctionsGroup)aValue).Caption : aValue is MDXFunction ? ((MDXFunction)aValue).Caption : string.Empty;
      int imgIndex = aValue is MDXFunctionsGroup ? ((MDXFunctionsGroup)aValue).ImageIndex : aValue is MDXFunction ? ((MDXFunction)aValue).ImageIndex : -1;
      var node = AppendNode(new object[] {cap, tag }, aParent, imgIndex, imgIndex, 0);
      // Only top-level nodes show an expand button before their children exist; nodes added under
      // a parent are leaves.
      node.HasChildren = aParent == null;
      // The source object is kept on the node. Expand, collapse, drag, tooltip and SelectedGet all
      // read it back from Tag.
      node.Tag = aValue;
      return node.Id;
    }

    /// <summary>
    /// Populates the tree (and subtrees) using the supplied hierachy of functions away.
    /// </summary>
    /// <param name="aFunctions">The IList containing the functions</param>
    /// <param name="aParent">The parent node, if any. May be null</param>
    private void FunctionsLoad(IList aFunctions, TreeListNode aParent) {
      BeginUpdate();
      foreach (object function in aFunctions)
        NodeAdd(function, aParent);
      EndUpdate();
    }

    /// <summary>
    /// Event handler allowing for reset image of node being collapsed.
    /// </summary>
    /// <param name="aSender">The Sender</param>
    /// <param name="aEventArgs">The 'Before collapse of group.' avent args.</param>
    protected virtual void TreeBeforeCollapse(object aSender, BeforeCollapseEventArgs aEventArgs) {
      // The group is asked for its collapsed image only when the collapse will actually happen.
      if (aEventArgs.CanCollapse) {
        MDXFunctionsGroup functionGroup = aEventArgs.Node.Tag as MDXFunctionsGroup;
        if (functionGroup != null)
          aEventArgs.Node.SelectImageIndex = aEventArgs.Node.ImageIndex = functionGroup.Collapse();
      }
    }

    /// <summary>
    /// Event handler for initializing sub-nodes as user wants to view them.
    /// </summary>
    /// <param name="aSender">The Sender</param>
    /// <param name="aEventArgs">The 'Before expansion of group.' avent args.</param>
    protected virtual void TreeBeforeExpand(object aSender, BeforeExpandEventArgs aEventArgs) {
      MDXFunctionsGroup functionGroup = aEventArgs.Node.Tag as MDXFunctionsGroup;
      // Children load lazily on the first expand. A group with 5 functions has 0 nodes at first,
      // so it loads; on later expands 5 == 5 and the nodes are kept. Any mismatch rebuilds the
      // list from scratch.
      if (functionGroup != null && aEventArgs.Node.Nodes.Count != functionGroup.Functions.Count) {
        aEventArgs.Node.Nodes.Clear();
        FunctionsLoad(functionGroup.Functions, aEventArgs.Node);
      }
      // An empty group, or a vetoed expand, keeps its current image.
      if (aEventArgs.CanExpand && aEventArgs.Node.Nodes.Count > 0) {
        MDXFunctionsGroup function = aEventArgs.Node.Tag as MDXFunctionsGroup;
        if (function != null)
          aEventArgs.Node.SelectImageIndex = aEventArgs.Node.ImageIndex = function.Expand();
      }
    }

    /// <summary>
    /// Override of the <see cref="Control.OnKeyDown(KeyEventArgs)"/> method.
    /// </summary>
    /// <param name="aEventArgs">Enriches the keyeventargs.</param>
    protected override void OnKeyDown(KeyEventArgs aEventArgs) {
      // The base handling runs first. The keys below then give Enter a toggle, make Left collapse
      // or go to the parent, and make Right expand or go to the first child.
      base.OnKeyDown(aEventArgs);
      if (FocusedNode == null)
        return;
      switch (aEventArgs.KeyData) {
        case Keys.Return: // Enter
          FocusedNode.Expanded = !FocusedNode.Expanded; break;
        case Keys.Left:
            if (FocusedNode.Expanded)
                FocusedNode.Expanded = false;
            else if (FocusedNode.ParentNode != null)
                FocusedNode = FocusedNode.ParentNode;
            break;
        case Keys.Right:
          if (FocusedNode.Expanded)
            FocusedNode = FocusedNode.FirstNode;
          else
            FocusedNode.Expanded = true;
          break;
      }
    }

    /// <summary>
    /// Override of the <see cref="Control.OnMouseDown(MouseEventArgs)"/> method.
    ///  Captures that user is going to use the node as starting point for drag-n-drop.
    /// </summary>
    /// <param name="aEventArgs">Enriches the mouseeventargs.</param>
    protected override void OnMouseDown(MouseEventArgs aEventArgs) {
      base.OnMouseDown(aEventArgs);
      if (CanDrag) {
          // Every press resets the pending drag. Only function nodes can be dragged; groups and
          // empty space clear it.
          TreeListNode node = Handler.GetHitTest(new Point(aEventArgs.X, aEventArgs.Y)).Node;
          _dragObject = node != null && node.Tag is MDXFunction ? new MDXItemDragDropObject((MDXFunction)node.Tag) : null;
          if (_dragObject != null)
              FormsFramework.Utils.DragCursorHelper.SetDragCursor(_dragObject.Item.Caption, _imageCollection.Images[_dragObject.Item.ImageIndex]);
      }
    }

    /// <summary>
    /// Captures that user is using control as target for drag-n-drop.
    /// </summary>
    /// <param name="aEventArgs">Enriches the mouseeventargs.</param>
    protected override void OnMouseMove(MouseEventArgs aEventArgs) {
      string method = "MDXFunctionsTree.OnMouseMove()";
      Tracer.Write(TraceLevel.Verbose, method, TraceComment.Entering);
      Tracer.Write(TraceLevel.Verbose, method, "Calling TreeList.OnMouseMove()");
      base.OnMouseMove(aEventArgs);
      Tracer.Write(TraceLevel.Verbose, method, "Checking _dragObject");
      if (_dragObject == null) {
        Tracer.Write(TraceLevel.Verbose, method, TraceComment.Exiting);
        return;
      }
      Tracer.Write(TraceLevel.Verbose, method, "Checking aEventArgs.Button");
      // Once the left button is no longer held, the pending drag is dropped. A later move then
      // cannot start a drag from an old press.
      if (aEventArgs.Button != MouseButtons.Left) {
        Tracer.Write(TraceLevel.Verbose, method, "Nulling _dragObject");
        _dragObject = null;
      } else {
        Tracer.Write(TraceLevel.Verbose, method, "Calling Control.DoDragDrop()");
        // DoDragDrop does not return until the drag ends. An exception recorded on the drag object
        // during the drag is rethrown here, wrapped.
        base.DoDragDrop(_dragObject, DragDropEffects.Move);
        Tracer.Write(TraceLevel.Verbose, method, "Checking _dragObject.Exception");
        if (_dragObject != null && _dragObject.Exception != null) {
            Tracer.Write(TraceLevel.Verbose, method, "Wrapping and Rethrowing _dragObject.Exception");
            throw new ExceptionFramework("An exception occured while performing DoDragDrop().",
                                         _dragObject.Exception);
        }
      }
      Tracer.Write(TraceLevel.Verbose, method, TraceComment.Exiting);
    }
    #endregion

    #region interface
    /// <summary>
    /// Begins rendering in preparation of binding the tree.
    /// Clears out existing nodes.
    /// </summary>
    public void DataBind() {
      // Rebuilds the whole tree. DataSource must be set first, because FunctionsLoad enumerates it
      // and a null list throws. Only groups are added here; functions come on expand.
      Nodes.Clear();
      InitializeColumns();
      FunctionsLoad(DataSource, null);
      // Expanding goes through TreeBeforeExpand, which loads each group's functions.
      if (RootAlwaysExpanded) {
        foreach (TreeListNode fnc in Nodes)
          fnc.Expanded = true;
      }
    }

    /// <summary>
    /// Gets the selected value (if any) as a string containing the MDX.
    /// </summary>
      public string SelectedGet() {
      // Only a focused function yields MDX; a group or no focus gives an empty string.
      if (FocusedNode != null) {
          MDXFunction fnc = FocusedNode.Tag as MDXFunction;
          if (fnc != null)
              return fnc.Value;
      }
      return string.Empty;
    }

    /// <summary>
    /// Whether or not this control supports the user beginning to drag a node.
    /// </summary>
    [DefaultValue(true)]
    public bool CanDrag {
        get { return _canDrag; }
        set { _canDrag = value; }
    }

    /// <summary>
    /// The list of functions in the tree.
    /// </summary>
    [Browsable(false), DefaultValue(null)]
    public List<MDXFunctionsGroup> DataSource
    {
        get { return mdfFunctionsDataSource; }
        set { mdfFunctionsDataSource = value; }
    }

    /// <summary>
    /// A flag indicating if the 'root' nodes in the tree should be
    ///  always expanded. Default is false.
    /// </summary>
    [DefaultValue(false)]
    public bool RootAlwaysExpanded {
        get { return _rootAlwaysExpanded; }
        set {
            // Turning this on expands the current roots at once. Turning it off leaves them as
            // they are.
            if (_rootAlwaysExpanded != value) {
                _rootAlwaysExpanded = value;
                if (_rootAlwaysExpanded) {
                    foreach (TreeListNode fnc in Nodes)
                        fnc.Expanded = true;
                }
            }
        }
    }
    #endregion
    #region IToolTipControlClient

    /// <summary>
    /// Get the tool-tip info associated with the node at the point specified.
    /// </summary>
    /// <param name="aPosition">The position</param>
    /// <returns>The tool-tip information.</returns>
    /// <seealso cref="DevExpress.Utils.IToolTipControlClient.GetObjectInfo"/>
    ToolTipControlInfo IToolTipControlClient.GetObjectInfo(Point aPosition) {
      lock (this) {
          TreeListNode node = Handler.GetHitTest(aPosition).Node;
          if (node != null) {
              MDXFunction function = node.Tag as MDXFunction;
              // The tooltip shows the function's MDX value; group nodes get no tooltip.
              return function != null ? new ToolTipControlInfo(function, function.Value): null;
          }
          return null;
      }
    }

    bool IToolTipControlClient.ShowToolTips {
      get { return true; }
    }
    #endregion
    #region IMDXTree

    /// <summary>
    /// Calculates hit information for the given point on the TreeList.
    /// </summary>
    /// <param name="aPosition">The hit test position</param>
    /// <returns>A <see cref="TreeListHitInfo"/> value.</returns>
    /// <remarks>The Hit <see cref="TreeListHitInfo.HitInfoType">Type</see> is the critical piece of this function.</remarks>
    TreeListHitInfo IMDXTree.CalcHitInfo(Point aPosition) {
      return base.CalcHitInfo(aPosition);
    }
    #endregion
    #region data members

    /// <summary>
    /// ImageCollection shared among all instances of this class.
    /// </summary>
    private static readonly ImageCollection _imageCollection;

    /// <summary>
    /// The data source.
    /// </summary>
    private List<MDXFunctionsGroup> mdfFunctionsDataSource;

    /// <summary>
    /// Member indicating this TreeList can be dragged.
    /// </summary>
    private bool _canDrag = true;

    /// <summary>
    /// Member containing state of drag-n-drop operation.
    /// </summary>
    private MDXItemDragDropObject _dragObject;

    /// <summary>
    /// Whether the tree nodes are always expanded.
    /// </summary>
    private bool _rootAlwaysExpanded = false;

    #endregion
  }
}
