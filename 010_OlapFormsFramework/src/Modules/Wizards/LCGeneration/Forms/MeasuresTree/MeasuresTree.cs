/*
 * Shows the measures of a destination cube as a checkable tree. A caller assigns DataSource and
 * then calls Databind. Only then is a MeasuresTreeModel built from the cube and installed as the
 * tree's Model. Each NodeAdded event the model raises while its children are enumerated is raised
 * again from the tree with the same node. The node controls added in the constructor read the
 * Checked, CanCheck, Image and Text properties of those nodes.
 */
using System;
using System.Drawing;
using DevExpress.Utils;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.TreeViewAdv.Tree;
using FormsFramework.Windows.Forms.TreeViewAdv.Tree.NodeControls;
using OlapFormsFramework.Windows.Forms.Editors;
using OlapFramework.Olap;
using OlapFramework.Olap.LocalCubes.Generation.Configuration;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination.Interfaces;

namespace OlapFormsFramework.Modules.Wizards.LCGeneration.Forms.MeasuresTree
{
    public class MeasuresTree : TreeViewAdv
    {
        /// <summary>
        /// Cube last assigned through DataSource; only Databind turns it into a model.
        /// </summary>
        private DestinationCubeItem m_DataSource;
        /// <summary>
        /// Set when DataSource receives a different reference and cleared by Databind, so repeated
        /// Databind calls without a new source leave the current model in place.
        /// </summary>
        private bool m_DataSourceChanged;
        /// <summary>
        /// Shared by all instances; it is loaded once in the static constructor with the 16 by 16
        /// images registered for OlapTree and handed out by ImageCollectionGet.
        /// </summary>
        private static readonly ImageCollection IMAGE_COLLECTION;

        static MeasuresTree()
        {
            IMAGE_COLLECTION = AdvancedImageCollection.ImageCollectionGet(typeof(OlapTree), new Size(16, 16));
        }

        public MeasuresTree()
        {
            // Both are switched off, so expansion does not run in the background.
            AsyncExpanding = false;
            LoadOnDemand = false;

            // Controls appear in the order checkbox, state icon, text, expander. Each binds by
            // property name to the node objects the model yields, and the checkbox's visibility
            // follows the node's CanCheck.
            NodeControls.Add(new NodeCheckBox
                                 {
                                     DataPropertyName = "Checked",
                                     VisibilityPropertyName = "CanCheck",
                                     EditEnabled = true,
                                     LeftMargin = 2,
                                     ParentColumn = null
                                 });

            NodeControls.Add(new NodeStateIcon
                                 {
                                     DataPropertyName = "Image",
                                     LeftMargin = 2,
                                     ParentColumn = null
                                 });

            NodeControls.Add(new NodeTextBox
                                 {
                                     DataPropertyName = "Text",
                                     IncrementalSearchEnabled = true,
                                     LeftMargin = 2,
                                     ParentColumn = null
                                 });

            NodeControls.Add(new ExpandingIcon
                                 {
                                     LeftMargin = 1,
                                     ParentColumn = null
                                 });
        }

        #region Event Handlers

        /// <summary>
        /// Forwards the model's event, so subscribers of the tree need not follow the model that
        /// Databind replaces.
        /// </summary>
        private void Model_NodeAdded(object sender, NodeEventArgs e)
        {
            RaiseNodeAdded(e.Node);
        }

        #endregion

        #region Event Raisers

        private void RaiseNodeAdded(object aNode)
        {
            if (NodeAdded != null)
            {
                NodeAdded(this, new NodeEventArgs {Node = aNode});
            }
        }

        #endregion

        internal static ImageCollection ImageCollectionGet()
        {
            return IMAGE_COLLECTION;
        }
        #region Public members

        /// <summary>
        /// With a null DataSource this clears the Model instead of building an empty one; with no
        /// change since the last call it does nothing.
        /// </summary>
        public void Databind()
        {
            if (m_DataSourceChanged)
            {
                if (m_DataSource != null)
                {
                    // The model constructor asks the cube to create its measure groups, KPIs and
                    // calculations, so building it changes m_DataSource.
                    MeasuresTreeModel tree = new MeasuresTreeModel(m_DataSource);
                    tree.NodeAdded += Model_NodeAdded;

                    Model = tree;
                }
                else
                {
                    Model = null;
                }

                m_DataSourceChanged = false;
            }
        }

        #endregion

        #region Public properties

        public DestinationCubeItem DataSource
        {
            get
            {
                return m_DataSource;
            }

            set
            {
                // Reference comparison: assigning the same cube again does not mark the source as
                // changed, so a later Databind keeps the existing model.
                if (m_DataSource != value)
                {
                    m_DataSourceChanged = true;
                    m_DataSource = value;
                }
            }
        }


        #endregion

        #region Event delegates

        public event EventHandler<NodeEventArgs> NodeAdded;
        
        #endregion
    }
}
