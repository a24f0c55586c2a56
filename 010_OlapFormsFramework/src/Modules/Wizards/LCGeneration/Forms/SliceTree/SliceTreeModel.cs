/*
 * Serves a tree view with the members of one dimension hierarchy, building SliceTreeNode objects
 * as they are asked for. A request for the root level rebuilds the node list from the hierarchy's
 * members, fetching them first when the collection is offline. Requests for deeper levels return
 * the parent node's own Children instead. Each node that is handed out has its check-changed event
 * routed through this model's NodeCheckedChanged. Save applies pending check changes starting from
 * the root nodes, so it does nothing until the root level has been enumerated.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using OlapFramework.Olap.LocalCubes.Generation.Configuration;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination;
using FormsFramework.Windows.Forms.TreeViewAdv.Tree;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination.Interfaces;

namespace OlapFormsFramework.Modules.Wizards.LCGeneration.Forms.SliceTree
{
  public class SliceTreeModel: ITreeModel
  {
    private IDimensionHierarchy mRoot;
    private List<SliceTreeNode> mNodes;
    private readonly SliceTree mTree;

    public SliceTreeModel( IDimensionHierarchy aRoot, SliceTree aTree )
    {
      mTree = aTree;
      mRoot = aRoot;
    }

    private void NodeCheckedChangedHandle( object sender, NodeCheckedChangedEventArgs e )
    {
      if (this.NodeCheckedChanged != null)
      {
        // Re-raises the event with the tree as sender rather than the node, keeping the original
        // event args.
        this.NodeCheckedChanged(this.mTree, e);
      }
    }

    public System.Collections.IEnumerable ChildrenGet( TreePath aTreePath )
    {
      if ( aTreePath.LastNode == null )
      {
        // Runs lazily when enumeration starts; each root enumeration replaces the list, so Save
        // only reaches the nodes from the latest pass.
        mNodes = new List<SliceTreeNode>();
        if ( mRoot.Members.State == DestinationObjectsCollectionState.docsOffline )
        {
          mRoot.MembersFetch();
        }
        foreach ( DestinationMemberItem member in mRoot.Members )
        {
          SliceTreeNode node = new SliceTreeNode();
          node.Member = member;
          node.Model = this;
          node.Checked = SliceTreeNode.MemberCheckStateGet( member );
          node.NodeCheckedChanged += NodeCheckedChangedHandle;
          mNodes.Add( node );
          yield return node;
        }
      }
      else
      {
        SliceTreeNode parentNode = (SliceTreeNode)aTreePath.LastNode;
        foreach ( SliceTreeNode node in parentNode.Children )
        {
          node.NodeCheckedChanged += NodeCheckedChangedHandle;
          yield return node;
        }
      }
    }

    public bool IsLeaf( TreePath aTreePath )
    {
      // A node counts as a leaf whenever its CanExpand is false.
      return !((SliceTreeNode)aTreePath.LastNode).CanExpand;
    }

    public void NodesChangedRaise( object aSender, TreeModelEventArgs aArgs )
    {
      if ( NodesChanged != null )
      {
        NodesChanged( aSender, aArgs );
      }
    }

    public void Save()
    {
      // IsTransactional always returns true, so this skips only when no root enumeration has
      // happened yet.
      if ( IsTransactional && mNodes != null )
      {
        foreach ( SliceTreeNode node in mNodes )
        {
          node.ApplyChangesRecursively();
        }
      }
    }

    public bool IsTransactional
    {
      get { return true; }
    }

    #region ITreeModel Members

    public event EventHandler<NodeCheckedChangedEventArgs> NodeCheckedChanged;

    public event EventHandler<TreeModelEventArgs> NodesChanged;

    public event EventHandler<TreeModelEventArgs> NodesInserted;

    public event EventHandler<TreeModelEventArgs> NodesRemoved;

    public event EventHandler<TreePathEventArgs> StructureChanged;

    #endregion
  }
}
