/*
 * The first wizard page chooses whether the destination cube model is built new from
 * WizardState.InitParams or read from an XML model file, and AcceptProcess then builds
 * WizardState.Cube. The radio group enables the file picker only for the file choice. Changing the
 * choice or the picker's text sets _flgForceSaveColumnCaptions, and AcceptProcess rebuilds the
 * model only while that flag is set, then clears it. Both branches assemble the same server and
 * database chain of source and destination items. The file branch deserializes the cube, while the
 * new branch creates it from a source cube and declares its dimensions. Both then add custom
 * calculated measures from the cube structure that the cube does not yet hold.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.Editors;
using FrameworkBase.Utils;
using OlapFramework.Olap.LocalCubes.Generation.Configuration;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Source;
using OlapFramework.Olap.LocalCubes.InitStructs;

namespace OlapFormsFramework.Modules.Wizards.LCGeneration.Steps
{
    /// <summary>
    /// Krok č. 0 - počáteční.
    /// </summary>
    public class StepStart : StepLCGBase
    {
        /// <summary>
        /// Flag vynuceneho znovusestaveni modelu.
        /// </summary>
        private bool _flgForceSaveColumnCaptions;

        /// <summary>
        /// Skupina prepinacu pro output model.
        /// </summary>
        private AdvancedRadioGroup _rgSettings;

        /// <summary>
        /// Control pro vyber souboru s modelem.
        /// </summary>
        private FilePicker _fpModel;

        /// <summary>
        /// Konstruktor.
        /// </summary>
        public StepStart()
        {
            // Starts set so that the first acceptance always builds a model.
            _flgForceSaveColumnCaptions = true;
            InitializeComponent();

            AddRadioGroupItens();

            // The default button is created between BeginUpdate and EndUpdate so the property
            // change is applied as one update.
            _fpModel.Properties.BeginUpdate();
            _fpModel.Properties.CreateDefaultButton();
            _fpModel.Properties.EndUpdate();

            // The picker is registered as mandatory; AcceptProcess stops when
            // MandatoryControlsCheck fails.
            MandatoryControlsPrepare(_fpModel);
        }

        #region Initialize

        /// <summary>
        /// Pomocná inicializace designeru.
        /// </summary>
        private void InitializeComponent()
        {
            _rgSettings = new AdvancedRadioGroup();
            _fpModel = new FilePicker();
            ((System.ComponentModel.ISupportInitialize)(_rgSettings.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_fpModel.Properties)).BeginInit();
            SuspendLayout();
            // 
            // _rgSettings
            // 
            _rgSettings.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            _rgSettings.CaptionLinesCount = 1;
            _rgSettings.Location = new System.Drawing.Point(14, 66);
            _rgSettings.Name = "_rgSettings";
            _rgSettings.Size = new System.Drawing.Size(370, 71);
            _rgSettings.TabIndex = 0;
            _rgSettings.SelectedIndexChanged += (x, y) =>
                {
                    ModelSourceChoise msch = (ModelSourceChoise)_rgSettings.Properties.Items[_rgSettings.SelectedIndex].Value;
                    switch (msch)
                    {
                        case ModelSourceChoise.mscFile:
                            _fpModel.Enabled = true;
                            break;
                        case ModelSourceChoise.mscNew:
                            _fpModel.Enabled = false;
                            break;
                    }

                    _flgForceSaveColumnCaptions = true;
                };
            _rgSettings.BackColor = BackColor;
            _rgSettings.BorderStyle = BorderStyles.NoBorder;
            // 
            // _fpModel
            // 
            _fpModel.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            _fpModel.AddExtension = false;
            _fpModel.CheckFileExists = true;
            _fpModel.CheckPathExists = true;
            _fpModel.DefaultExt = "";
            _fpModel.DereferenceLinks = true;
            _fpModel.FileName = "";
            _fpModel.FilterResourceID = "StepStart_FpModel_Filter";
            _fpModel.InitialDirectory = "";
            _fpModel.Location = new System.Drawing.Point(29, 140);
            _fpModel.Multiselect = false;
            _fpModel.Name = "_fpModel";
            _fpModel.ReadOnlyChecked = false;
            _fpModel.RestoreDirectory = false;
            _fpModel.ShowReadOnly = false;
            _fpModel.Size = new System.Drawing.Size(355, 20);
            _fpModel.TabIndex = 0;
            _fpModel.Title = "";
            _fpModel.ValidateNames = true;
            _fpModel.Properties.ReadOnly = true;
            _fpModel.TextChanged += FilePicker_TextChanged;

            // 
            // StepStart
            // 
            Controls.Add(_rgSettings);
            Controls.Add(_fpModel);
            Name = "StepStart";
            ((System.ComponentModel.ISupportInitialize)(_rgSettings.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_fpModel.Properties)).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// Pomocna inicializace polozek prepinacu.
        /// </summary>
        private void AddRadioGroupItens()
        {
            // Item values are ModelSourceChoise members, which the SelectedIndexChanged handler
            // casts back from the selected item; index 0 is mscNew and index 1 is mscFile.
            _rgSettings.Properties.Items.Add(new RadioGroupItem(ModelSourceChoise.mscNew, ResourceUtils.StringGet("Wizards_LCGen_ModelSourceChoise_mscNew", ResourceAssembly)));
            _rgSettings.Properties.Items.Add(new RadioGroupItem(ModelSourceChoise.mscFile, ResourceUtils.StringGet("Wizards_LCGen_ModelSourceChoise_mscFile", ResourceAssembly)));
            // Index 0 is mscNew, so the page opens with the new-model choice selected.
            _rgSettings.SelectedIndex = 0;
        } 

        #endregion

        #region Events

        /// <summary>
        /// Zmena souboru vynuti znovusestaveni modelu.
        /// </summary>
        /// <param name="sender">
        /// object
        /// </param>
        /// <param name="e">
        /// event args
        /// </param>
        private void FilePicker_TextChanged(object sender, EventArgs e)
        {
            // A different path in the picker marks the model for rebuilding on the next
            // acceptance.
            _flgForceSaveColumnCaptions = true;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Zakladni hodnota count pro navaznost kroku.
        /// </summary>
        protected override int ID { get { return 0; } }

        /// <summary>
        /// Popis tohoto kroku.
        /// </summary>
        protected override string PageDescription
        {
            get { return ResourceUtils.StringGet("Wizards_LCGen_StepStart_PageDescription", ResourceAssembly); }
        }

        /// <summary>
        /// Zakladni hodnota count pro navaznost kroku.
        /// </summary>
        protected override int PageNext
        {
            get { return 1; }
        }

        /// <summary>
        /// Nazev tohoto kroku.
        /// </summary>
        protected override string PageTitle
        {
            get { return ResourceUtils.StringGet("Wizards_LCGen_StepStart_PageTitle", ResourceAssembly); }
        }

        #endregion

        /// <summary>
        /// Volano pri potvrzeni kroku (Zakladni je true)
        /// </summary>
        /// <returns>true, pokud muze byt krok dokoncen nebo false, pokud ne.</returns>
        protected override bool AcceptProcess()
        {
            // Both checks run before any model work, so a failed check leaves WizardState
            // untouched.
            if (!base.AcceptProcess())
                return false;

            if (!MandatoryControlsCheck())
                return false;

            // When the flag is clear, the WizardState.Cube built on an earlier acceptance is kept
            // as it is.
            if (_flgForceSaveColumnCaptions)
            {
                // Enabled stands for the file choice, as set by the radio group handler.
                if (_fpModel.Enabled)
                {
                    SourceServerItem srv = new SourceServerItem();
                    srv.ServerName = WizardState.InitParams.Server;
                    srv.ServerVersion = WizardState.InitParams.ServerVersion;
                    srv.QueryAccessInfo = WizardState.InitParams.AccessInfo;

                    // The destination server wraps the source server and is marked selected, like
                    // the database below it.
                    DestinationServerItem srvDestination = new DestinationServerItem(srv);
                    srvDestination.Selected = true;

                    SourceDatabaseItem dbase = new SourceDatabaseItem();
                    dbase.DatabaseName = WizardState.InitParams.Database;
                    srv.Items.Add(dbase);

                    DestinationDatabaseItem dbaseDestination = new DestinationDatabaseItem(dbase);
                    dbaseDestination.Selected = true;
                    srvDestination.Items.Add(dbaseDestination);

                    // Created empty; ReadXml fills it from the model file.
                    DestinationCubeItem cubeDestination = new DestinationCubeItem();

                    // No exception is caught here, so a file that cannot be read or parsed ends
                    // AcceptProcess with an exception instead of a false result.
                    using (StreamReader sr = new StreamReader(_fpModel.FileName))
                    using (XmlTextReader xrd = new XmlTextReader(sr))
                    {
                        // With no resolver, external resources referenced from the XML are not
                        // fetched.
                        xrd.XmlResolver = null;
                        ((IXmlSerializable)cubeDestination).ReadXml(xrd);
                    }

                    WizardState.Cube = cubeDestination;
                    WizardState.LCSchemaPath = _fpModel.FileName;

                    // Attaches the deserialized cube to the destination database of the chain
                    // built above.
                    dbaseDestination.Items.Add(cubeDestination);

                    // dostanu cube source cuze kvuli zachovani validace
                    dbaseDestination.SourceDatabase.Items.Add(cubeDestination.SourceCube);

                    // The cube name and restrictions are set from the current init parameters
                    // after reading, so they follow those parameters rather than the file.
                    cubeDestination.SourceCube.CubeName = WizardState.InitParams.Cube;

                    cubeDestination.SourceCube.Restrictions = WizardState.InitParams.Restrictions;

                    // Passing false adds custom calculations that are missing from the file as
                    // unselected entries.
                    DeclareMissingCalculatedMembers(false);
                    WizardState.ModelSource = ModelSourceChoise.mscFile;
                }
                else
                {
                    SourceServerItem srv = new SourceServerItem();
                    srv.ServerName = WizardState.InitParams.Server;
                    srv.ServerVersion = WizardState.InitParams.ServerVersion;
                    srv.QueryAccessInfo = WizardState.InitParams.AccessInfo;

                    DestinationServerItem srvDestination = new DestinationServerItem(srv);
                    srvDestination.Selected = true;

                    SourceDatabaseItem dbase = new SourceDatabaseItem();
                    dbase.DatabaseName = WizardState.InitParams.Database;
                    srv.Items.Add(dbase);

                    DestinationDatabaseItem dbaseDestination = new DestinationDatabaseItem(dbase);
                    dbaseDestination.Selected = true;
                    srvDestination.Items.Add(dbaseDestination);

                    // For a new model, the source cube comes straight from the init parameters and
                    // the destination cube is derived from it.
                    SourceCubeItem cube = new SourceCubeItem();
                    cube.CubeName = WizardState.InitParams.Cube;
                    cube.Restrictions = WizardState.InitParams.Restrictions;

                    dbase.Items.Add(cube);

                    DestinationCubeItem cubeDestination = new DestinationCubeItem(cube);
                    cubeDestination.Selected = true;
                    dbaseDestination.Items.Add(cubeDestination);

                    WizardState.Cube = cubeDestination;

                    // Must run after WizardState.Cube is assigned, since it adds to that cube's
                    // Dimensions.
                    DeclareDimensions();

                    // Passing true selects the visible custom calculations.
                    DeclareMissingCalculatedMembers(true);

                    WizardState.ModelSource = ModelSourceChoise.mscNew;
                }                

                // Cleared only after a successful build, so a later acceptance without changes
                // keeps this model.
                _flgForceSaveColumnCaptions = false;
            }

            return true;
        }

        private void DeclareDimensions()
        {
            // Without a cube structure no dimensions are declared and the cube keeps none.
            if (WizardState.InitParams.CubeStructure == null)
                return;

            // Each dimension is declared by name only and marked selected.
            foreach (DimensionStructure dim in WizardState.InitParams.CubeStructure.Dimensions)
                WizardState.Cube.Dimensions.Add(new DestinationDimensionItem(new SourceDimensionItem { DimensionName = dim.Name }) { Selected = true });
        }

        private void DeclareMissingCalculatedMembers(Boolean setCustomCalculations)
        {
            // Without a cube structure no calculated members are added.
            if (WizardState.InitParams.CubeStructure == null)
                return;

            foreach (CalculatedMeasureStructure cm in WizardState.InitParams.CubeStructure.CalculatedMeasures)
            {
                // Calculated measures of any other type are skipped.
                if (cm.Type == CalculatedMeasureType.cmtCustom)
                {
                    DestinationObjectsCollection<DestinationCalculationItem> target = WizardState.Cube.CustomCalculations;
                    // A calculation the model file already holds keeps its entry and is not added again.
                    if (target.Any(c => c.SourceCalculation.ID == cm.ID))
                        continue;
                    // The source calculation carries the structure's ID, CaptionNew and MDX; the
                    // ID is what the duplicate check above compares.
                    DestinationCalculationItem calc = new DestinationCalculationItem(new SourceCalculationItem(cm.ID, cm.CaptionNew, cm.MDX));
                    // Visible with true selects the calculation, visible with false leaves it
                    // unselected, and a hidden measure is always unselected.
                    calc.Selected = ((cm.Visible) ? setCustomCalculations : false);

                    target.Add(calc);
                }
            }
        }
    }
}
