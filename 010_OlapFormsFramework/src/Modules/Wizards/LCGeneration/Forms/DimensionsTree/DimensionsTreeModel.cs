/*
 * Presents a destination cube's dimensions to a tree view through ITreeModel. The root level is
 * built from the cube's dimensions. Deeper levels come from each node's own Children collection.
 * Every node passes through the NodeAdded event before it is shown, so a subscriber can veto it.
 * Expandability is read from each node's CanExpand flag.
 */
#region

using System;
using System.Collections;
using FormsFramework.Windows.Forms.TreeViewAdv.Tree;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination;

#endregion

namespace OlapFormsFramework.Modules.Wizards.LCGeneration.Forms.DimensionsTree
{
    public class DimensionsTreeModel : ITreeModel
    {
        /// <summary>
        /// The cube whose dimensions form the root level; it is set once by the constructor.
        /// </summary>
        private DestinationCubeItem FCube;

        #region Ctors

        public DimensionsTreeModel(DestinationCubeItem aCube)
        {
            FCube = aCube;
        }

        #endregion

        #region Utils
        
        private bool RaiseNodeAdded(DimensionsTreeNode aNode)
        {
            // The delegate is copied to a local so that the null check and the call use the same
            // subscriber list.
            var handler = NodeAdded;
            if (handler != null)
            {
                var args = new NodeEventArgs {Node = aNode};
                handler(this, args);
                // A subscriber hides the node by setting Cancel; with no subscribers every node is
                // kept.
                return (! args.Cancel);
            }
            return true;
        }

        #endregion

        #region ITreeModel Members

        public event EventHandler<TreeModelEventArgs> NodesChanged;

        public event EventHandler<TreeModelEventArgs> NodesInserted;

        public event EventHandler<TreeModelEventArgs> NodesRemoved;

        public event EventHandler<TreePathEventArgs> StructureChanged;

        public event EventHandler<NodeEventArgs> NodeAdded;
        
        public void ChildrenClear(object aTag)
        {
            ((DimensionsTreeNode)aTag).ChildrenClear();
        }

        public IEnumerable ChildrenGet(TreePath aTreePath)
        {
            // Any last node that is not a DimensionsTreeNode is treated as the root request.
            var node = aTreePath.LastNode as DimensionsTreeNode;
            if (node == null)
            {
                // The method is an iterator, so this call runs only when enumeration starts, and
                // again on every enumeration of the root.
                FCube.DimensionsCreate();
                foreach (var dimension in FCube.Dimensions)
                {
                    var dimensionNode = new DimensionsTreeNode
                               {
                                   CanCheck = true,
                                   CanEdit = false,
                                   CanExpand = true,
                                   Object = dimension,
                                   Text = dimension.Name
                               };
                    if (RaiseNodeAdded(dimensionNode))
                        yield return dimensionNode;
                }
            }
            else
            {
                foreach (var childNode in node.Children)
                {
                    if (RaiseNodeAdded(childNode))
                        yield return childNode;
                }
            }
        }

        public bool IsLeaf(TreePath aTreePath)
        {
            // A node with CanExpand true, such as a dimension node, is never reported as a leaf.
            return (! ((DimensionsTreeNode)aTreePath.LastNode).CanExpand);
        }

        #endregion
    }
}
