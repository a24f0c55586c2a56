/*
 * Holds one node of the measures tree: its label, tooltip, node kind and the configuration object
 * it stands for, linked to its parent and children. Passing a parent to the constructor appends
 * the node to that parent's Children, so a tree is built top-down by creating nodes in order. The
 * check state is not stored on the node. It is read from and written to the Selected flag of the
 * wrapped destination object, and HasCheckedChild walks the subtree to find any selected
 * descendant. The icon is chosen from the wrapped measure object's type.
 */
using System;
using System.Collections.Generic;
using FormsFramework.Windows.Forms.TreeViewAdv.Tree;
using OlapFramework.Olap.LocalCubes.Generation.Configuration;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination.Interfaces;

namespace OlapFormsFramework.Modules.Wizards.LCGeneration.Forms.MeasuresTree
{
  public class MeasuresTreeNode
  {
    /// <summary>
    /// Created on the first read of Children; HasCheckedChild reads the field directly, so checking
    /// a leaf never allocates a list.
    /// </summary>
    private List<MeasuresTreeNode> _children;

    private bool _canCheck = false;
    private bool _canEdit = false;
    private bool _canExpand = false;
    private object _object;
    private string _text;
    private string _toolTip;
    private NodeTypeEnum _nodeType;
    private MeasuresTreeNode _parent;

    public MeasuresTreeNode()
    {
    }

    public MeasuresTreeNode(string aText, string aToolTip, object aObject, NodeTypeEnum aNodeType, MeasuresTreeNode aParent)
    {
      _text = aText;
      _toolTip = aToolTip;
      _object = aObject;
      _nodeType = aNodeType;
      _parent = aParent;
      if (aParent != null)
        aParent.Children.Add(this);
      // Only measure-group nodes start expandable and only nodes with an object start checkable;
      // both flags can still be changed later through their setters.
      _canExpand = aNodeType == NodeTypeEnum.MeasureGroup;
      _canCheck = aObject != null;
    }

    #region Properties

    public bool CanCheck
    {
      get { return _canCheck; }
      set { _canCheck = value; }
    }

    public bool CanEdit
    {
      get { return _canEdit; }
      set { _canEdit = value; }
    }

    public bool CanExpand
    {
      get { return _canExpand; }
      set { _canExpand = value; }
    }

    /// <summary>
    /// For an object that is not a DestinationObjectBase, including null, the getter returns false
    /// and the setter does nothing.
    /// </summary>
    public bool Checked
    {
      get 
      {
        DestinationObjectBase destinationObject = Object as DestinationObjectBase;

        if (destinationObject == null)
          return false;

        return destinationObject.Selected;
      }
      set 
      {
        DestinationObjectBase destinationObject = Object as DestinationObjectBase;

        if (destinationObject == null)
          return;

        destinationObject.Selected = value;
      }
    }

    public List<MeasuresTreeNode> Children
    {
      get
      {
        if (_children == null)
        {
          _children = new List<MeasuresTreeNode>(); 
        }

        return _children;
      }
    }

    /// <summary>
    /// Recurses depth-first and stops at the first selected descendant; the node's own Checked
    /// state is not counted.
    /// </summary>
    public bool HasCheckedChild 
    { 
      get 
      { 
        if (_children != null) 
        {
          foreach (MeasuresTreeNode child in _children)
          {
            if (child.Checked || child.HasCheckedChild)
              return true;
          }
        }

        return false; 
      } 
    }

    public System.Drawing.Image Image
    {
      get
      {
        int imageIndex = GetImageIndex();

        // -1 means there is no icon, for example for a node whose object is not a measure object.
        if (imageIndex == -1)
          return null;

        return MeasuresTree.ImageCollectionGet().Images[imageIndex];
      }
    }

    /// <summary>
    /// KPIs reuse the missing-member icon; any other type, or an object that is not an
    /// IMeasureObject, gives -1.
    /// </summary>
    private int GetImageIndex()
    {
      if (Object is IMeasureObject)
        switch (((IMeasureObject)Object).Type)
        {
          case MeasureObjectType.mtCalculation:
            return (int)TreeNodeImageIndex.CalcMember;

          case MeasureObjectType.mtMeasure:
            return (int)TreeNodeImageIndex.Measure;

          case MeasureObjectType.mtKpi:
            return (int)TreeNodeImageIndex.MissingMember;
        }

      return -1;
    }

    public object Object
    {
      get { return _object; }
      set { _object = value; }
    }

    public string Text
    {
      get { return _text; }
      set { _text = value; }
    }

    /// <summary>
    /// ToolTip, NodeType and Parent have no setters, so only the constructor sets them.
    /// </summary>
    public string ToolTip
    {
      get { return _toolTip; }
    }

    public NodeTypeEnum NodeType
    {
      get { return _nodeType; }
    }

    public MeasuresTreeNode Parent
    {
      get { return _parent; }
    }
    #endregion Properties
  }
}
