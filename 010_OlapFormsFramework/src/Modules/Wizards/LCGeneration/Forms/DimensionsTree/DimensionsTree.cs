/*
 * A tree view that shows the contents of a destination cube item through a DimensionsTreeModel.
 * Each node row has a checkbox, an icon, text and an expand icon. Setting DataSource to a
 * different item only marks the tree as needing a bind. Databind then builds the model, or clears
 * it when the source is null, and further Databind calls do nothing until the source changes
 * again. Nodes added by the model are raised again through NodeAdded with the tree as sender.
 * Expansions in progress can be cancelled for one node or for the whole tree.
 */
using System;
using System.Collections.Generic;
using DevExpress.Utils;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.TreeViewAdv.Tree;
using FormsFramework.Windows.Forms.TreeViewAdv.Tree.NodeControls;
using OlapFormsFramework.Windows.Forms.Editors;
using OlapFormsFramework.Windows.Forms.Grid;
using OlapFormsFramework.Windows.Forms.Grid.Charting;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination;
using OlapFormsFramework.Windows.Forms.Grid.Formatting;
using OlapFramework.Data;
using OlapFormsFramework.Modules.Wizards.LCGeneration.Controls;

namespace OlapFormsFramework.Modules.Wizards.LCGeneration.Forms.DimensionsTree
{
    public class DimensionsTree : FormsFramework.Windows.Forms.TreeViewAdv.Tree.TreeViewAdv
    {
        /// <summary>
        /// Loaded once for the OlapTree type at 16x16 by the static constructor and shared by every
        /// instance. ImageCollectionGet returns it.
        /// </summary>
        static readonly ImageCollection sImgCollection;

        static DimensionsTree()
        {
            sImgCollection = AdvancedImageCollection.ImageCollectionGet(typeof(OlapTree), new System.Drawing.Size(16, 16));
        }

        /// <summary>
        /// The checkbox reads Checked and is shown and editable only where CanCheck is true. The
        /// icon reads Image and the text box reads Text, with incremental search turned on.
        /// </summary>
        public DimensionsTree()
        {
            // Disable load on demand
            AsyncExpanding = false;
            LoadOnDemand = false;

            // Check NodeControl
            NodeControls.Add(new NodeCheckBox
            {
                DataPropertyName = "Checked",
                VisibilityPropertyName = "CanCheck",
                EditEnabled = true,
                LeftMargin = 2,
                ParentColumn = null
            });

            // Icon NodeControl
            NodeControls.Add(new NodeIcon
            {
                DataPropertyName = "Image",
                LeftMargin = 2,
                ParentColumn = null
            });

            // Text NodeControl
            NodeControls.Add(new NodeTextBox
            {
                DataPropertyName = "Text",
                IncrementalSearchEnabled = true,
                LeftMargin = 2,
                ParentColumn = null
            });

            // Expanding icons NodeControl
            NodeControls.Add(new ExpandingIcon { LeftMargin = 1, ParentColumn = null });
        }

        internal static ImageCollection ImageCollectionGet()
        {
            return sImgCollection;
        }

        /// <summary>
        /// Does nothing unless DataSource has changed since the last bind.
        /// </summary>
        public void Databind()
        {
            if ( mDatabindNeeded )
            {
                if (mDataSource != null)
                {
                    DimensionsTreeModel vModel = new DimensionsTreeModel(mDataSource);
                    // Each new model forwards its NodeAdded through onNodeAdded, so subscribers
                    // receive the tree, not the model, as sender.
                    vModel.NodeAdded += (x, y) => { this.onNodeAdded(y); };
                    this.Model = vModel;
                }
                else
                {
                    this.Model = null;
                }
                // Reset in both branches, so binding a null source also counts as done.
                mDatabindNeeded = false;
            }
        }

        private void onNodeAdded(NodeEventArgs x)
        {
            if ( mNodeAdded != null )
                mNodeAdded(this, x);
        }

        public override void NodeCancelExpand(TreeNodeAdv aNode)
        {
            // Only a node that is expanding right now and has a work item has its children, keyed
            // by its Tag, cleared in the model. The base cancel runs in every case.
            if ( aNode.IsExpandingNow && aNode.ExpandingWorkItem != null )
            {
                (this.Model as DimensionsTreeModel).ChildrenClear(aNode.Tag);
            }
            base.NodeCancelExpand(aNode);
        }

        public void TreeCancelExpand()
        {
            // Starts at Root and uses the base recursive cancel to reach every node.
            this.NodeCancelExpandRecursively(this.Root);
        }

        private DestinationCubeItem mDataSource;
        private bool mDatabindNeeded;
        private EventHandler<NodeEventArgs> mNodeAdded;




        #region Properties

        /// <summary>
        /// Gets or sets the destination cube item.
        /// </summary>
        /// <value>Destination cube item</value>
        public DestinationCubeItem DataSource
        {
            get { return mDataSource; }
            set
            {
                // Assigning the item that is already set does not mark the tree for a new bind.
                if ( mDataSource != value )
                {
                    mDataSource = value;
                    mDatabindNeeded = true;
                }
            }
        }

        #endregion Properties

        #region Events

        /// <summary>
        /// Add and remove lock on the instance while they combine or remove delegates on
        /// mNodeAdded.
        /// </summary>
        public event EventHandler<NodeEventArgs> NodeAdded
        {
            add
            {
                lock ( this )
                {
                    this.mNodeAdded = (EventHandler<NodeEventArgs>) Delegate.Combine(this.mNodeAdded, value);
                }
            }
            remove
            {
                lock ( this )
                {
                    this.mNodeAdded = (EventHandler<NodeEventArgs>) Delegate.Remove(this.mNodeAdded, value);
                }
            }
        }

        #endregion Events
    }
}
