/*
 * Data source for the tree: children and leaf status are queried by path, and the four events
 * report changed, inserted and removed nodes and structural changes.
 */
namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
{
  using System;
  using System.Collections;

  public interface ITreeModel
  {
    IEnumerable ChildrenGet(TreePath treePath);
    bool IsLeaf(TreePath treePath);
    event EventHandler<TreeModelEventArgs> NodesChanged;
    event EventHandler<TreeModelEventArgs> NodesInserted;
    event EventHandler<TreeModelEventArgs> NodesRemoved;
    event EventHandler<TreePathEventArgs> StructureChanged;
  }
}
