/*
 * Shows a modal dialog for editing three sets of format rules, for row headers, column headers and
 * data cells, each on its own tab page above a bottom button panel. The constructors pass the
 * caller's measure and dimension collections to the editor controls on those pages. Before that,
 * they add placeholder entries to the collections, a measures node and a default node keyed by the
 * empty string, so the editors can list them. After the dialog closes, the caller reads the edited
 * rules back through the three getters. Dispose removes the placeholder entries from the shared
 * collections.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Web.UI;
using System.Windows.Forms;

using LorsaZo.Olap.Basic;
using LorsaZo.Olap.Designer;
using LorsaZo.Olap.Formatting;

using DevExpress.XtraTab;

using FormsFramework;
using FormsFramework.Common.EventArguments;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.DMC;

using FrameworkBase.Collections;
using FrameworkBase.Utils;

using OlapFormsFramework.Windows.Forms.Grid.Formatting;

using OlapFramework.Olap.Metadata;

#endregion

namespace LorsaZo.Windows.Forms.Formatting
{
    /// <summary>
    /// Form allows to format columns and rows
    /// </summary>
    public class FormattingForm : AdvancedForm
    {
        private AdvancedTabControl _tcMain;
        private XtraTabPage _tpRows;
        private XtraTabPage _tpColumns;
        private ActionPanel _pnlButtons;
        private FormattingDataUC _fFormattingData;
        private FormattingRowColumnUC _fFormattingRows;
        private FormattingRowColumnUC _fFormattingColumns;
        private XtraTabPage _tpData;
        /// <summary>
        /// Holds a reference to the caller's own dimension collection, so the entries added here
        /// are visible to the caller until Dispose removes them. It stays null when the
        /// measure-only constructor is used.
        /// </summary>
        private OlapDimensionCollectionBase _dimensionsObjects;
        private OlapMeasureCollectionBase _measureObjects;

        #region Constructor

        /// <summary>
        /// Initializes FormattingForm
        /// </summary>
        public FormattingForm( OlapMeasureCollectionBase aMeasures , OlapDimensionCollectionBase aDimensions , FormatRulesClass aDataFormatRules , FormatRulesClass aRowFormatRules , FormatRulesClass aColumnFormatRules , Pair aSelection )
        {
            InitializeComponent();
            _dimensionsObjects = aDimensions;
            _measureObjects = aMeasures;
            // The panel gets the form's resource assembly before DataBind. AcceptButton and
            // CancelButton are read only after binding, so Enter and Esc map to the panel's bound
            // buttons.
            _pnlButtons.ResourceAssembly = ResourceAssembly;
            _pnlButtons.DataBind();
            AcceptButton = _pnlButtons.AcceptButton;
            CancelButton = _pnlButtons.CancelButton;
            // InitUsage must run before the data editor is initialized so that its list includes
            // the default measure entry under the empty key.
            InitUsage();
            _fFormattingData.Initialize( aMeasures , aDataFormatRules );
            // Adds a pseudo-level under the key "[Measures]" so the row and column editors can
            // show all measures as one node. The selection logic below maps measure and KPI names
            // to this key.
            _dimensionsObjects.Add( "[Measures]" , new FormattingMeasuresLevelObject( StringGet( "Common_CaptionCap_Measures" ) ) );

            // Adds a default level with an empty unique name, carrying the collection's connection
            // info. Rules attached to it serve as the fallback entry in the tree.
            BasicLevelObject defaultLevelObject = new BasicLevelObject( "" , StringGet( "Common_CaptionCap_Default" ) );
            defaultLevelObject.ConnectionInfo = _dimensionsObjects.ConnectionInfo;
            _dimensionsObjects.Add( "" , defaultLevelObject );

            // Both the row and column editors receive the same dimension collection, including the
            // two placeholder entries.
            _fFormattingRows.Initialize( _dimensionsObjects , aRowFormatRules );
            _fFormattingColumns.Initialize( _dimensionsObjects , aColumnFormatRules );
            // aSelection.First is the tab index (0 rows, 1 columns, 2 data, matching the order in
            // InitializeComponent) and Second is a member unique name. Both casts throw if the
            // pair holds other types.
            if ( aSelection != null )
            {
                string memberUniqueName = (string)aSelection.Second;
                _tcMain.SelectedTabPageIndex = (int)aSelection.First;
                switch ( _tcMain.SelectedTabPageIndex )
                {
                    case 0:
                        {
                            // Measure and KPI members have no level of their own in the header
                            // editors, so they select the shared measures node. For example,
                            // "[Measures].[Sales]" selects "[Measures]", while any other name is
                            // passed through unchanged.
                            _fFormattingRows.SelectNode( memberUniqueName.StartsWith( "[Measures]" ) || memberUniqueName.StartsWith( "KPI" )
                                                         ? "[Measures]"
                                                         : memberUniqueName );
                            break;
                        }
                    case 1:
                        {
                            _fFormattingColumns.SelectNode( memberUniqueName.StartsWith( "[Measures]" ) || memberUniqueName.StartsWith( "KPI" )
                                                            ? "[Measures]"
                                                            : memberUniqueName );
                            break;
                        }
                    case 2:
                        {
                            // The data tab lists measures directly, so the member name is used as
                            // is.
                            _fFormattingData.SelectNode( memberUniqueName );
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Initializes FormattingForm only for one measure
        /// </summary>
        public FormattingForm( OlapMeasureCollectionBase aMeasures , FormatRulesClass aDataFormatRules , string aSelectedMeasureID , bool aShowFont )
        {
            // Used when only one measure's data formatting is edited. No dimension collection is
            // involved, so _dimensionsObjects stays null and Dispose skips it.
            InitializeComponent();
            _measureObjects = aMeasures;
            _tcMain.SelectedTabPageIndex = 2;
            // Only the data page is selected and the tab headers are hidden, so the other pages
            // cannot be reached.
            _tcMain.ShowTabHeader = TabHeaderShow.False;
            _pnlButtons.ResourceAssembly = ResourceAssembly;
            _pnlButtons.DataBind();
            AcceptButton = _pnlButtons.AcceptButton;
            CancelButton = _pnlButtons.CancelButton;
            // These font settings, with a transparent background, go to the data editor together
            // with the aShowFont flag.
            FontSettings f = new FontSettings( true );
            f.ColorBack = Color.Transparent;
            InitUsage();
            _fFormattingData.Initialize( aMeasures , aDataFormatRules , f , false ,aShowFont );
            // A null or empty ID selects the default entry that InitUsage registered under the
            // empty key.
            _fFormattingData.SelectNode( !String.IsNullOrEmpty( aSelectedMeasureID ) ? aSelectedMeasureID : "" );
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Returns column's format rules
        /// </summary>
        public FormatRulesClass ColumnFormatRulesGet()
        {
            // Each getter returns whatever the matching editor builds from its current state. The
            // form itself does not check the dialog result.
            return _fFormattingColumns.FormatRulesGet();
        }

        /// <summary>
        /// Returns data's format rules
        /// </summary>
        public FormatRulesClass DataFormatRulesGet()
        {
            return _fFormattingData.FormatRulesGet();
        }

        /// <summary>
        /// Returns row's format rules
        /// </summary>
        public FormatRulesClass RowFormatRulesGet()
        {
            return _fFormattingRows.FormatRulesGet();
        }
        #endregion
        #region Private methods

        /// <summary>
        /// Registers a default measure with an empty usage string and unknown measure type under
        /// the empty key. Dispose removes it again.
        /// </summary>
        private void InitUsage ()
        {
            string dimensionUsage = "";
            DesignerMeasureObject defaultMeasureObject = new DesignerMeasureObject( dimensionUsage , StringGet( "Common_CaptionCap_Default" ) );
            defaultMeasureObject.MeasureType = OlapMeasureType.mtUnknown;            
            _measureObjects.Add( "" , defaultMeasureObject );
        }
        #endregion
        #region Windows.Forms Designer generated code
        private void InitializeComponent ()
        {
            _pnlButtons = new ActionPanel ();
            _tcMain = new AdvancedTabControl ();
            _tpRows = new XtraTabPage ();
            _tpColumns = new XtraTabPage ();
            _tpData = new XtraTabPage ();
            _fFormattingData = new FormattingDataUC ();
            _fFormattingRows = new FormattingRowColumnUC ();
            _fFormattingColumns = new FormattingRowColumnUC ();
            _pnlButtons.BeginInit ();
            _tcMain.BeginInit ();
            _tcMain.SuspendLayout ();
            _tpRows.SuspendLayout ();
            _tpColumns.SuspendLayout ();
            _tpData.SuspendLayout ();
            SuspendLayout ();
            //
            //_pnlButtons
            //
            _pnlButtons.ConfigurationFile = "Windows.Forms.Formatting.Config.FormattingForm.xml";
            _pnlButtons.Dock = DockStyle.Bottom;
            _pnlButtons.Location = new Point ( 0 , 611 );
            _pnlButtons.Name = "_pnlButtons";
            _pnlButtons.Size = new Size ( 634 , 51 );
            _pnlButtons.TabIndex = 0;
            _pnlButtons.Text = "actionPanel1";
            // A button whose command key equals FixedCommand.Save closes the dialog with OK. Any
            // other button closes it with Cancel.
            _pnlButtons.EventButtonClick += delegate ( EventArgsCustomButtonClick e )
            {
                DialogResult = e.CommandKey.Equals ( FixedCommand.Save ) ? DialogResult.OK : DialogResult.Cancel;
                Close ();
                return null;
            };
            //
            //_tcMain
            //
            _tcMain.Controls.Add ( _tpRows );
            _tcMain.Controls.Add ( _tpColumns );
            _tcMain.Controls.Add ( _tpData );
            _tcMain.Dock = DockStyle.Fill;
            _tcMain.Location = new Point ( 0 , 0 );
            _tcMain.Name = "_tcMain";
            // The rows page is the initial selection. Both constructors may change it afterwards.
            _tcMain.SelectedTabPage = _tpRows;
            _tcMain.ShowTabHeader = TabHeaderShow.Default;
            _tcMain.Size = new Size ( 634 , 611 );
            _tcMain.TabIndex = 1;
            // The order of this range sets the page indices 0, 1 and 2 that the selection pair and
            // the measure-only constructor rely on.
            _tcMain.TabPages.AddRange( new XtraTabPage [] { _tpRows , _tpColumns , _tpData } );
            _tcMain.Text = "advancedTabControl1";
            //
            //_tpRows
            //
            _tpRows.Controls.Add( _fFormattingRows );
            _tpRows.Name = "_tpRows";
            _tpRows.Size = new Size ( 630 , 585 );
            // Page captions come from the form's resource assembly rather than fixed text.
            _tpRows.Text = ResourceUtils.StringGet( "FormattingForm_tpRows_Text" , ResourceAssembly );
            //
            //_tpColumns
            //
            _tpColumns.Controls.Add( _fFormattingColumns );
            _tpColumns.Name = "_tpColumns";
            _tpColumns.Size = new Size ( 630 , 585 );
            _tpColumns.Text = ResourceUtils.StringGet ( "FormattingForm_tpColumns_Text" , ResourceAssembly );
            //
            //_tpData
            //
            _tpData.Controls.Add ( _fFormattingData );
            _tpData.Name = "_tpData";
            _tpData.Size = new Size ( 630 , 585 );
            _tpData.Text = ResourceUtils.StringGet ( "FormattingForm_tpData_Text" , ResourceAssembly );
            //
            //_fFormattingData
            //
            _fFormattingData.Dock = DockStyle.Fill;
            _fFormattingData.Location = new Point( 0 , 0 );
            _fFormattingData.Name = "_fFormattingData";
            _fFormattingData.Size = new Size ( 630 , 585 );
            _fFormattingData.TabIndex = 0;
            //
            //_fFormattingRows
            //
            _fFormattingRows.Dock = DockStyle.Fill;
            _fFormattingRows.Location = new Point( 0 , 0 );
            _fFormattingRows.Name = "_fFormattingRows";
            _fFormattingRows.Size = new Size ( 630 , 585 );
            _fFormattingRows.TabIndex = 0;
            //
            //_fFormattingColumns
            //
            _fFormattingColumns.Dock = DockStyle.Fill;
            _fFormattingColumns.Location = new Point( 0 , 0 );
            _fFormattingColumns.Name = "_fFormattingColumns";
            _fFormattingColumns.Size = new Size ( 630 , 585 );
            // The editor controls fill their pages completely, so the sizes given here are
            // overridden by docking.
            _fFormattingColumns.TabIndex = 1;
            //
            //Form FormattingForm
            //
            AutoScaleBaseSize = new Size ( 5 , 14 );
            ClientSize = new Size ( 634 , 707 );
            // The tab control is added before the panel. Its Fill docking then takes the space the
            // bottom-docked panel leaves.
            Controls.Add ( _tcMain );
            Controls.Add ( _pnlButtons );
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormattingForm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            // The form caption is resolved from this resource key rather than from the Text
            // property.
            ResourceID = "FormattingForm_FormCaption_Text";
            _pnlButtons.EndInit ();
            _tcMain.EndInit ();
            _tcMain.ResumeLayout ( false );
            _tpRows.ResumeLayout ( false );
            _tpColumns.ResumeLayout ( false );
            _tpData.ResumeLayout ( false );
            ResumeLayout ( false );
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Releases the resources when forms is disposed
        /// </summary>
        /// <param name="aDisposing"></param>
        protected override void Dispose ( bool aDisposing )
        {
            // The shared collections are cleaned up only on explicit disposal, so the caller
            // should dispose the form before reusing them.
            if ( aDisposing )
            {
                // The null check covers the measure-only constructor, which never sets the
                // dimension collection. The measure collection is set by both constructors, so it
                // is not checked.
                if ( _dimensionsObjects != null )
                {
                    _dimensionsObjects.Remove( "[Measures]" );
                    _dimensionsObjects.Remove( "" );
                }
                _measureObjects.Remove( "" );
            }
            base.Dispose ( aDisposing );
        }
        #endregion
    }
}
