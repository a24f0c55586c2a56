/*
 * Wizard page that shows the cube's measures in a checkable tree for the user to select. Each show
 * rebinds the tree from WizardState.Cube through ThreadExecute and then expands the branches that
 * hold checked measures. When a new model is being built, Tree_NodeAdded pre-checks measures
 * already in the initial cube structure. The action panel's select-all and deselect-all walk the
 * whole tree recursively, unlike on the dimensions page, and refresh rebinds it.
 */
using System;
using FormsFramework.Windows.Forms.Wizards;
using OlapFormsFramework.Modules.Wizards.LCGeneration.Forms.MeasuresTree;
using FormsFramework.Windows.Forms.DMC;
using System.Reflection;
using FormsFramework;
using FormsFramework.Common.EventArguments;
using FormsFramework.Windows.Forms.TreeViewAdv.Tree;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination.Interfaces;
using FrameworkBase.Utils;

namespace OlapFormsFramework.Modules.Wizards.LCGeneration.Steps
{
    public class StepMeasures : StepLCGBase
    {
        private ActionPanel _actionPanel;
        private MeasuresTree _tree;

        public StepMeasures()
            : base()
        {
            InitializeComponent();
            _actionPanel.DataBind();
            _tree.NodeAdded += new EventHandler<NodeEventArgs>(Tree_NodeAdded);
        }

        /// <summary>
        /// Handles the action panel commands; an unknown command name does nothing, and null is
        /// returned in every case.
        /// </summary>
        private object ActionPanel_ButtonClick(EventArgsCustomButtonClick x)
        {
            switch (x.CommandName)
            {
                case "SelectAll":
                    foreach (TreeNodeAdv i in _tree.Root.Children)
                        NodeCheckSet(i, true);
                    _tree.FullUpdate();
                    break;
                case "DeselectAll":
                    foreach (TreeNodeAdv i in _tree.Root.Children)
                        NodeCheckSet(i, false);
                    _tree.FullUpdate();
                    break;
                case "Refresh":
                    TreeRefresh(true);
                    break;
            }
            return null;
        }

        /// <summary>
        /// Recursively expands only non-leaf nodes whose MeasuresTreeNode reports a checked
        /// descendant, so branches with nothing selected stay collapsed; a node whose Tag is not a
        /// MeasuresTreeNode is skipped along with its subtree.
        /// </summary>
        private static void CheckedNodesExpand(TreeNodeAdv x)
        {
            foreach (TreeNodeAdv i in x.Children)
                if (!i.IsLeaf)
                {
                    MeasuresTreeNode j = i.Tag as MeasuresTreeNode;
                    if (j != null && j.HasCheckedChild)
                    {
                        i.Expand();
                        CheckedNodesExpand(i);
                    }
                }
        }
        private void InitializeComponent()
        {
            _tree = new MeasuresTree();
            _actionPanel = new ActionPanel(GetType().Assembly);
            SuspendLayout();
            _tree.SuspendLayout();
            _actionPanel.SuspendLayout();

            _actionPanel.Height = 25;
            _actionPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            _actionPanel.ConfigurationFile = @"Modules.Wizards.LCGeneration.Config.TreeOptionsPanel.xml";
            _actionPanel.EventButtonClick += ActionPanel_ButtonClick;

            _tree.Width = Width;
            _tree.Height = Height;
            _tree.Dock = System.Windows.Forms.DockStyle.Fill;
            _tree.BorderStyle = System.Windows.Forms.BorderStyle.None;

            Controls.Add(_tree);
            Controls.Add(_actionPanel);

            _actionPanel.ResumeLayout(false);
            _tree.ResumeLayout(false);
            ResumeLayout(false);
        }

        private void TreeRefresh(bool x)
        {
            // Passing true clears the data source so a refresh rebinds from scratch; the Databind
            // call right after this runs before the new source is assigned.
            if (x)
                _tree.DataSource = null;
            _tree.Databind();
            _tree.DataSource = WizardState.Cube;
            ThreadExecute(new DoWorkEventHandlerEx(delegate { _tree.Databind(); CheckedNodesExpand(_tree.Root); }), null, false);
        }

        private void Tree_NodeAdded(object x, NodeEventArgs y)
        {
            if (WizardState.ModelSource == ModelSourceChoise.mscNew)
            {
                MeasuresTreeNode i = y.Node as MeasuresTreeNode;
                // A measure is matched to the initial structure by the node's displayed text.
                if (i != null && i.Object is IMeasureObject)
                    i.Checked = WizardState.InitParams.CubeStructure.ContainsMeasure(i.Text);
            }
        }

        /// <summary>
        /// Sets a node that allows checking to y, skipping the assignment when the value is
        /// unchanged. It always expands and recurses into non-leaf nodes, so children are reached
        /// even under a parent that cannot be checked.
        /// </summary>
        private void NodeCheckSet(TreeNodeAdv x, bool y)
        {
            if (((MeasuresTreeNode)x.Tag).CanCheck)
            {
                if (((MeasuresTreeNode)x.Tag).Checked != y)
                    ((MeasuresTreeNode)x.Tag).Checked = y;
            }
            if (!x.IsLeaf)
            {
                x.Expand();
                foreach (TreeNodeAdv i in x.Children)
                    NodeCheckSet(i, y);
            }
        }

        protected override void ShowProcess()
        {
            base.ShowProcess();
            TreeRefresh(false);
        }

        protected override int ID
        {
            get { return 2; }
        }

        protected override string PageDescription
        {
            get { return ResourceUtils.StringGet("Wizards_LCGen_StepMeasures_PageDescription", ResourceAssembly); }
        }

        protected override int PageNext
        {
            get { return 3; }
        }

        protected override string PageTitle
        {
            get { return ResourceUtils.StringGet("Wizards_LCGen_StepMeasures_PageTitle", ResourceAssembly); }
        }
    }
}
