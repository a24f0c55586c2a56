/*
 * Wizard page that shows the cube's dimensions in a checkable tree so the user can select
 * hierarchies. Each time the page is shown, the tree is bound to WizardState.Cube and filled
 * through ThreadExecute. When a new model is being built, Tree_NodeAdded pre-checks each hierarchy
 * that the initial cube structure already holds, as its node arrives. An action panel docked at
 * the bottom offers select-all, deselect-all and refresh commands.
 */
using System;
using FormsFramework.Windows.Forms.Wizards;
using OlapFormsFramework.Modules.Wizards.LCGeneration.Forms.DimensionsTree;
using FormsFramework.Windows.Forms.DMC;
using System.Reflection;
using FormsFramework;
using FormsFramework.Common.EventArguments;
using OlapFramework.Olap.LocalCubes.InitStructs;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination.Interfaces;
using FormsFramework.Windows.Forms.TreeViewAdv.Tree;
using FrameworkBase.Utils;

namespace OlapFormsFramework.Modules.Wizards.LCGeneration.Steps
{
    public class StepDimensions : StepLCGBase
    {
        private DimensionsTree _tree;
        private ActionPanel _actionPanel;

        public StepDimensions()
            : base()
        {
            InitializeComponent();
            _actionPanel.DataBind();
            _tree.NodeAdded += new EventHandler<NodeEventArgs>(Tree_NodeAdded);
        }

        /// <summary>
        /// Select-all and deselect-all change only the top-level nodes, then FullUpdate redraws the
        /// tree.
        /// </summary>
        private void InitializeComponent()
        {
            _tree = new DimensionsTree();
            _actionPanel = new ActionPanel(GetType().Assembly);
            SuspendLayout();
            _tree.SuspendLayout();
            _actionPanel.SuspendLayout();

            _actionPanel.Height = 25;
            _actionPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            _actionPanel.ConfigurationFile = @"Modules.Wizards.LCGeneration.Config.TreeOptionsPanel.xml";
            _actionPanel.EventButtonClick += delegate(EventArgsCustomButtonClick x)
                {
                    switch (x.CommandName)
                    {
                        case "SelectAll":
                            foreach (TreeNodeAdv i in _tree.Root.Children)
                                if (!((DimensionsTreeNode)i.Tag).Checked)
                                    ((DimensionsTreeNode)i.Tag).Checked = true;
                            _tree.FullUpdate();
                            break;
                        case "DeselectAll":
                            foreach (TreeNodeAdv i in _tree.Root.Children)
                                if (((DimensionsTreeNode)i.Tag).Checked)
                                    ((DimensionsTreeNode)i.Tag).Checked = false;
                            _tree.FullUpdate();
                            break;
                        case "Refresh":
                            TreeRefresh(true);
                            break;
                    }
                    return null;
                };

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

        /// <summary>
        /// When x is true, the data source is cleared first so the tree rebinds from scratch even
        /// if WizardState.Cube is the same object; ShowProcess passes false.
        /// </summary>
        private void TreeRefresh(bool x)
        {
            if (x)
                _tree.DataSource = null;
            _tree.DataSource = WizardState.Cube;
            ThreadExecute(new DoWorkEventHandlerEx(delegate { _tree.Databind(); }), null, false);
        }

        private void Tree_NodeAdded(object x, NodeEventArgs y)
        {
            // Pre-checking applies only to a new model; other model sources leave each node's
            // check state as the tree set it.
            if (WizardState.ModelSource == ModelSourceChoise.mscNew)
            {
                DimensionsTreeNode i = (DimensionsTreeNode)y.Node;
                if (i.Object is IDimensionHierarchy)
                {
                    IDimensionHierarchy j = (IDimensionHierarchy)i.Object;
                    DimensionStructure k = WizardState.InitParams.CubeStructure.DimensionGetByName(j.ParentDimension.Name);
                    // A hierarchy whose dimension is absent from the initial structure keeps its
                    // default check state.
                    if (k != null)
                        i.Checked = k.ContainsHierarchy(j.Name);
                }
            }
        }

        protected override void ShowProcess()
        {
            base.ShowProcess();
            TreeRefresh(false);
        }

        protected override bool AcceptProcess()
        {
            if (!base.AcceptProcess())
                return false;
            _tree.TreeCancelExpand();
            return true;
        }

        protected override int ID
        {
            get { return 1; }
        }

        protected override string PageDescription
        {
            get { return ResourceUtils.StringGet("Wizards_LCGen_StepDimensions_PageDescription", ResourceAssembly); }
        }

        protected override int PageNext
        {
            get { return 2; }
        }

        protected override string PageTitle
        {
            get { return ResourceUtils.StringGet("Wizards_LCGen_StepDimensions_PageTitle", ResourceAssembly); }
        }
    }
}
