/*
 * A wizard page that lists one HierarchySliceControl for each dimension of WizardState.Cube that
 * has a slice defined. Each time the page is shown, ShowProcess rebuilds the panel from the cube.
 * For each such dimension it uses the first attribute with a slice, and only if no attribute has
 * one, the first hierarchy with a slice. The add button opens a HierarchySelectionForm on the same
 * cube. It then appends a control for the chosen item, added with Visible set to false, and calls
 * SliceSelectorShow on it. The ID of 3 and PageNext of 4 place this page in the wizard's step
 * order.
 */
using System.Windows.Forms;
using FormsFramework.Windows.Forms;
using FrameworkBase.Utils;
using OlapFramework.Olap.LocalCubes.Generation.Configuration;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination;
using OlapFormsFramework.Modules.Wizards.LCGeneration.Forms;

namespace OlapFormsFramework.Modules.Wizards.LCGeneration.Steps
{
    /// <summary>
    /// Krok č. 3 - Slices.
    /// </summary>
    public class StepSlice : StepLCGBase
    {
        /// <summary>
        /// Kontejner pro slice restrikce.
        /// </summary>
        private FlowLayoutPanel _flpPages;

        /// <summary>
        /// Kontejner pro tlačítko pro výběr slices
        /// </summary>
        private AdvancedPanel _pnlButtons;

        /// <summary>
        /// Tlačítko pro výběr slices.
        /// </summary>
        private AdvancedButton _btnAddSlice;

        /// <summary>
        /// Konstruktor.
        /// </summary>
        public StepSlice()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Pomocná inicializace designeru.
        /// </summary>
        private void InitializeComponent()
        {
            _flpPages = new FlowLayoutPanel();
            _pnlButtons = new AdvancedPanel();
            _btnAddSlice = new AdvancedButton();

            _pnlButtons.SuspendLayout();
            _flpPages.SuspendLayout();

            //
            // _pnlButtons
            //
            _pnlButtons.Name = "_pnlButtons";
            _pnlButtons.Dock = DockStyle.Top;
            _pnlButtons.Height = 30;

            //
            // _btnAddSlice
            //
            _btnAddSlice.Name = "_btnAddSlice";
            _btnAddSlice.Location = new System.Drawing.Point(14, 5);
            _btnAddSlice.Size = new System.Drawing.Size(130, 22);
            _btnAddSlice.ResourceID = "StepSlice_BtnAddSlice_Text";
            _btnAddSlice.Click += 
                (x, y) =>
                    {
                        using (HierarchySelectionForm selector = new HierarchySelectionForm())
                        {
                            selector.DataInit(WizardState.Cube);
                            if (selector.ShowDialog(this) == DialogResult.OK)
                            {
                                HierarchySliceControl crtl = new HierarchySliceControl();
                                crtl.Visible = false;
                                crtl.Hierarchy = selector.SelectedItem;
                                _flpPages.Controls.Add(crtl);
                                crtl.Width = _flpPages.Width - 8;
                                crtl.SliceSelectorShow();
                            }
                        }
                    };

            _pnlButtons.Controls.Add(_btnAddSlice);

            //
            // _flpPages
            //
            _flpPages.Dock = DockStyle.Fill;
            _flpPages.FlowDirection = FlowDirection.TopDown;
            _flpPages.BackColor = System.Drawing.Color.White;

            Controls.Add(_flpPages);
            Controls.Add(_pnlButtons);

            _pnlButtons.ResumeLayout(false);
            _flpPages.ResumeLayout(false);
        }

        /// <summary>
        /// Zakladni hodnota count pro navaznost kroku.
        /// </summary>
        protected override int ID { get { return 3; } }

        /// <summary>
        /// Popis tohoto kroku.
        /// </summary>
        protected override string PageDescription
        {
            get { return ResourceUtils.StringGet("Wizards_LCGen_StepSlice_PageDescription", ResourceAssembly); }
        }

        /// <summary>
        /// Zakladni hodnota count pro navaznost kroku.
        /// </summary>
        protected override int PageNext
        {
            // Accepting this page moves the wizard to the step whose ID is 4.
            get { return 4; }
        }

        /// <summary>
        /// Nazev tohoto kroku.
        /// </summary>
        protected override string PageTitle
        {
            get { return ResourceUtils.StringGet("Wizards_LCGen_StepSlice_PageTitle", ResourceAssembly); }
        }

        /// <summary>
        /// Volano pri zobrazeni kroku.
        /// </summary>
        protected override void ShowProcess()
        {
            base.ShowProcess();

            // Controls from an earlier showing are dropped, so the panel reflects only what
            // WizardState.Cube currently records.
            _flpPages.Controls.Clear();
            foreach (DestinationDimensionItem dim in WizardState.Cube.Dimensions)
            {
                // Dimensions without a slice get no control at all.
                if (dim.HasSliceDefined)
                {
                    // Records whether an attribute already produced a control, so hierarchies are
                    // searched only as a fallback and each dimension yields at most one control.
                    bool flag = false;
                    foreach (DestinationAttributeItem attr in dim.AttributeItems)
                    {
                        if (attr.HasSliceDefined)
                        {
                            // The control is 8 pixels narrower than the panel, e.g. a 400-pixel
                            // panel gives a 392-pixel control, the same sizing the add button
                            // uses.
                            _flpPages.Controls.Add(
                                new HierarchySliceControl
                                    {
                                        Hierarchy = attr,
                                        Width = _flpPages.Width - 8
                                    });

                            flag = true;
                            // Only the first attribute with a slice is shown; later ones in the
                            // same dimension are not listed.
                            break;
                        }
                    }

                    if (!flag)
                    {
                        // Reached only when no attribute of the dimension has a slice.
                        foreach (DestinationHierarchyItem hierarchy in dim.HierarchyItems)
                        {
                            if (hierarchy.HasSliceDefined)
                            {
                                _flpPages.Controls.Add(
                                    new HierarchySliceControl
                                        {
                                            Hierarchy = hierarchy,
                                            Width = _flpPages.Width - 8
                                        });
                                // As with attributes, only the first hierarchy with a slice gets a
                                // control.
                                break;
                            }
                        }
                    }
                }
            }
        }
    }
}
