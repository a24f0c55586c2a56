/*
 * A tree view that shows a destination cube's hierarchies through a HierarchiesTreeModel, drawing
 * an icon, a text and an expand button for each node. The caller sets DataSource and then calls
 * DataBind, because setting DataSource alone leaves the current model in place. A single 16×16
 * image collection is loaded once by the static constructor, shared by every instance and handed
 * out through GetInternalImageCollection.
 */
namespace OlapFormsFramework.Modules.Wizards.LCGeneration.Forms.HierarchiesTree {
using System.Drawing;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination;

    using FormsFramework.Windows.Forms;
    using FormsFramework.Windows.Forms.TreeViewAdv.Tree.NodeControls;

    using OlapFormsFramework.Windows.Forms.Editors;

    public class HierarchiesTree:FormsFramework.Windows.Forms.TreeViewAdv.Tree.TreeViewAdv {
        private static readonly DevExpress.Utils.ImageCollection _imageCollection;

        private DestinationCubeItem _dataSource;

        static HierarchiesTree() {
            _imageCollection=AdvancedImageCollection.ImageCollectionGet(typeof(OlapTree),new Size(16,16));                
        }

        #region Constructors and Destructors

        public HierarchiesTree() {
            // Nodes load their children only when expanded, and the expansion runs asynchronously.
            AsyncExpanding = true;
            LoadOnDemand = true;

            // The icon and text controls read the properties named Image and Text from each node
            // object. The three controls are added in the order icon, text, expander.
            NodeControl __iconNodeControl = new NodeIcon{DataPropertyName="Image",LeftMargin=2,ParentColumn=null};
            NodeControl __nodeTextBox = new
                FormsFramework.Windows.Forms.TreeViewAdv.Tree.NodeControls.NodeTextBox{
                DataPropertyName="Text",IncrementalSearchEnabled=true,LeftMargin=2,ParentColumn=null};
            NodeControl __expandingNodeControl = new ExpandingIcon{LeftMargin=1,ParentColumn=null};
          
            NodeControls.Add(__iconNodeControl); 
            NodeControls.Add(__nodeTextBox);    
            NodeControls.Add(__expandingNodeControl); 
        }
        #endregion

        #region Public Properties

        public DestinationCubeItem DataSource {
            get { return _dataSource; }
            set { _dataSource = value; }
        }

        #endregion

        #region Public Methods

        public void DataBind() {
            if (DataSource != null) {
                // Each call builds a new model, and a null DataSource clears the tree.
                Model = new HierarchiesTreeModel(DataSource);
            } else {
                Model = null;
            }
        }

        #endregion

        internal static DevExpress.Utils.ImageCollection GetInternalImageCollection() {
            return _imageCollection;
        }
    }
}
