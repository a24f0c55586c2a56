/*
 * Loads a saved report file into a list of page data objects, which the caller reads through Pages
 * after Read returns true. Read first checks a four-byte header: two signature bytes, a version
 * byte and a status flag byte. It may then open the rest as a zip stream and ask the owner window
 * for a password before walking an XML root element and handing each child page to PageRead.
 * PageRead picks the grid, treemap or scatter reader from the PageType attribute. Each of these
 * takes the Page element's attributes, reads its optional child sections in a fixed order, and
 * passes the forward-only XmlTextReader to XMLAResultParser for the data itself. The static
 * readers share no state; only mPages and mOwner live on the instance.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;

using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;

using FormsFramework.Windows.Forms;

using FrameworkBase.Utils;
using FrameworkBase.Exceptions;
using FrameworkBase.Collections;

using ICSharpCode.SharpZipLib.Zip;

using OlapFramework;
using OlapFramework.Data;
using OlapFramework.Olap;
using OlapFramework.Olap.Metadata;

using OlapFormsFramework.Utils;
using OlapFormsFramework.Windows.Forms;
using OlapFormsFramework.Windows.Forms.Grid;
using OlapFormsFramework.Windows.Forms.Grid.Charting;
using OlapFormsFramework.Windows.Forms.Grid.Formatting;
using OlapFormsFramework.Windows.Forms.Grid.HighlightRules;
using OlapFormsFramework.Windows.Forms.Grid.Scatter;

using LorsaZo.Olap.Designer;

using LorsaZo.Business.Settings;

using LorsaZo.Exceptions;
using LorsaZo.Windows.Forms.Description;

namespace LorsaZo.Viewer
{
    /// <summary>
    /// Holds state only across one Read call: the owner decides whether protected files can be
    /// opened, and the page list holds the outcome of the latest Read.
    /// </summary>
    public class NRPReader
    {
        //----------------------------------------------------------------------------------------------
        #region Data

            private readonly IWin32Window              mOwner                                = null;

            /// <summary>
            /// Null before the first Read and after any Read that returns false or throws; set to a
            /// fresh list just before the XML is parsed.
            /// </summary>
            private List<PageDataBase>                 mPages                                = null;

        #endregion Data
        //----------------------------------------------------------------------------------------------

        #region Constructors

            public NRPReader( IWin32Window aOwner )
            {
                mOwner = aOwner;
            }

        #endregion Constructors
        //----------------------------------------------------------------------------------------------
        #region Options

            private static OlapLevelObjectBase LevelRead( XmlNode aNode )
            {
                // Caption falls back to the ID, so a Level with an ID and no Caption uses the ID
                // as its caption; LevelNumber is 0 when the attribute is absent.
                string lUniqueName = XmlUtils.AttributeStringGet( aNode, "ID", string.Empty );
                string lHierarchy  = XmlUtils.AttributeStringGet( aNode, "Hierarchy", string.Empty );
                string lCaption    = XmlUtils.AttributeStringGet( aNode, "Caption", lUniqueName );
                int    lNumber     = XmlUtils.AttributeIntGet( aNode, "LevelNumber", default( int ) );

                // Null is returned only when ID, Hierarchy and Caption are all missing or empty;
                // since Caption defaults to ID, an element carrying just LevelNumber is such a
                // case.
                if ( !String.IsNullOrEmpty( lUniqueName ) || !String.IsNullOrEmpty( lHierarchy ) || !String.IsNullOrEmpty( lCaption ) )
                {
                    DesignerLevelObject lLevelObject = new DesignerLevelObject( lUniqueName, lCaption ) { Hierarchy = lHierarchy, LevelNumber = lNumber };
                    return lLevelObject;
                }
                else
                    return null;
            }

            /// <summary>
            /// Consumes the whole current element with ReadOuterXml, which also moves the reader
            /// past it, so callers can test for the next sibling straight away.
            /// </summary>
            private static List<OlapLevelObjectBase> LevelsRead( XmlTextReader aReader )
            {
                List<OlapLevelObjectBase> lLevels = new List<OlapLevelObjectBase>();

                XmlDocument lDocument = new XmlDocument();

                lDocument.LoadXml( aReader.ReadOuterXml() );
                if ( lDocument.DocumentElement.HasChildNodes )
                {
                    // GetElementsByTagName matches Level elements at any depth, and a null from
                    // LevelRead is still added, so the list can hold null entries that callers
                    // must skip.
                    foreach ( XmlNode lLevel in lDocument.GetElementsByTagName( "Level" ) )
                        lLevels.Add( LevelRead( lLevel ) );
                }
                return lLevels;
            }

            /// <summary>
            /// Builds a measure collection from the direct Measure children of the current element
            /// and consumes the element; children with other names are ignored.
            /// </summary>
            private static DesignerMeasureCollection MeasuresRead( XmlTextReader aReader )
            {
                // The collection gets a new connection info over a new ASServerInfo plus two null
                // arguments; nothing in this method connects it to a server.
                DesignerMeasureCollection lMeasures = new DesignerMeasureCollection( new OlapConnectionInfo( new ASServerInfo() ), null, null );


                XmlDocument lDocument = new XmlDocument();

                lDocument.LoadXml( aReader.ReadOuterXml() );
                if ( lDocument.DocumentElement.HasChildNodes )
                {
                    foreach ( XmlNode lNode in lDocument.DocumentElement.ChildNodes )
                    {
                        if ( lNode.Name == @"Measure" )
                        {
                            string lID = XmlUtils.AttributeStringGet( lNode, @"ID", string.Empty );
                            // Defaults: the caption falls back to the ID, display folder and
                            // format stay null, and the type becomes mtSum and the value type
                            // mvtUnknown when their attributes are absent.
                            string lCaption = XmlUtils.AttributeStringGet( lNode, @"Caption", lID );
                            string lDisplayFolder = XmlUtils.AttributeStringGet( lNode, @"DisplayFolder", null );
                            OlapMeasureType lType = ( OlapMeasureType ) XmlUtils.AttributeEnumGet( lNode, @"MeasureType", typeof( OlapMeasureType ), OlapMeasureType.mtSum );

                            OlapMeasureValueType lValueType = ( OlapMeasureValueType ) XmlUtils.AttributeEnumGet( lNode, @"MeasureValueType", typeof( OlapMeasureValueType ), OlapMeasureValueType.mvtUnknown );

                            string lFormat = XmlUtils.AttributeStringGet( lNode, @"MeasureFormat", null );

                            DesignerMeasureObject lMeasure = new DesignerMeasureObject( lID, lCaption );
                            lMeasure.DisplayFolder = lDisplayFolder;
                            lMeasure.MeasureType = lType;
                            lMeasure.MeasureValueType = lValueType;
                            lMeasure.FormatString = lFormat;
                            
                            // Measures are keyed by ID, which is how the page readers later look
                            // them up, as in lMeasures[lItem.ID].
                            lMeasures.Add( lID, lMeasure );

                        }
                    }
                }
                return lMeasures;
            }


            /// <summary>
            /// Dispatches on the Page element's PageType attribute while the reader still sits on
            /// that element, so the chosen reader can still take the element's attributes.
            /// </summary>
            private static PageDataBase PageRead( XmlTextReader aReader )
            {
                string lPageType = aReader.GetAttribute( @"PageType" );

                // A missing or empty PageType is read as a table page.
                if ( !string.IsNullOrEmpty( lPageType ) )
                {
                    // Enum.Parse is case-sensitive here and throws ArgumentException for a name
                    // that is not a PageType member; a known member without a case below throws
                    // ExceptionFramework.
                    PageType lType = ( PageType ) Enum.Parse( typeof( PageType ), lPageType );
                    switch ( lType )
                    {
                    case PageType.Table :
                        return GridPageRead( aReader );

                    case PageType.TreeMap :
                        return TreeMapPageRead( aReader );

                    case PageType.Scatter :
                        return ScatterPageRead( aReader );

                    default :
                        throw new ExceptionFramework( "Page type not implemented", ExceptionKind.Coding );
                    }
                }
                else
                    return GridPageRead( aReader );
            }

            /// <summary>
            /// Reads a scatter page whose child sections come in this order: Measures, Levels,
            /// ColorLevel, PageConfig, PageDescription, CalculatedMembers, then the scatter data.
            /// Each section is optional, but one placed out of order is not picked up by its
            /// IsStartElement test.
            /// </summary>
            private static ScatterPageData ScatterPageRead( XmlTextReader aReader )
            {
                ScatterPageData lPage = new ScatterPageData( );

                // Attributes must be taken before ReadStartElement, which moves the reader off the
                // Page element.
                lPage.PageName = aReader.GetAttribute( @"Name" );

                // ReadStartElement throws unless the reader is on a Page start tag.
                aReader.ReadStartElement( @"Page" );
                DesignerMeasureCollection lMeasures = null;
                if ( aReader.IsStartElement( @"Measures" ) )
                {
                    // An empty element such as <Measures/> is skipped so the reader lands on the
                    // next sibling; MeasuresRead is used only when there is content.
                    if ( !aReader.IsEmptyElement )
                        lMeasures = MeasuresRead( aReader );
                    else
                        aReader.Skip();
                }
                lPage.Measures = lMeasures;

                List<OlapLevelObjectBase> lLevels = null;
                if ( aReader.IsStartElement( "Levels" ) )
                {
                    if ( !aReader.IsEmptyElement )
                        lLevels = LevelsRead( aReader );
                    else
                        aReader.Skip();
                }

                OlapLevelObjectBase lColorLevel = null;
                
                if ( aReader.IsStartElement( "ColorLevel" ) )
                {
                    if ( !aReader.IsEmptyElement )
                    {
                        XmlDocument lDocument = new XmlDocument();
                        // ReadInnerXml returns the element's content, so ColorLevel must wrap
                        // exactly one Level element for LoadXml to accept it as a document.
                        lDocument.LoadXml( aReader.ReadInnerXml() );
                        lColorLevel = LevelRead( lDocument.DocumentElement );
                    }
                    else
                        aReader.Skip();
                }

                // Levels must be present and hold at least one entry, or this indexing throws; the
                // first level supplies caption slot 4.
                OlapLevelObjectBase lColorsLevel = lLevels[ 0 ];

                ScatterReportPageSettings lSettings = new ScatterReportPageSettings();
                // Load(null) is applied first, so lSettings has had a load call even when
                // PageConfig is missing or empty; a non-empty PageConfig is then loaded from its
                // inner XML.
                lSettings.Load( null );

                if ( aReader.IsStartElement( "PageConfig" ) )
                {
                    if ( !aReader.IsEmptyElement )
                        lSettings.Load( aReader.ReadInnerXml( ) );
                    else
                        aReader.Skip();
                }
                lPage.Settings = lSettings;

                PageDescription lDescription;
                if ( aReader.IsStartElement( @"PageDescription" ) )
                {
                    if ( !aReader.IsEmptyElement )
                    {
                        // The description is loaded from the outer XML, so XmlLoad receives the
                        // PageDescription element itself.
                        XmlDocument lDocumnet = new XmlDocument();
                        lDocumnet.LoadXml( aReader.ReadOuterXml() );
                        lDescription = new PageDescription();
                        lDescription.XmlLoad( lDocumnet.DocumentElement );
                        lPage.PageDescription = lDescription;
                    }
                    else
                        aReader.Skip();
                }
                
                // Calculated members are skipped whole, their content ignored.
                if ( aReader.IsStartElement( @"CalculatedMembers" ) )
                    aReader.Skip();

                // Four parallel slots in the fixed order X, Y, Size, Color; an item that is null
                // or not a measure keeps a null in both lists so positions stay aligned with
                // lSettings.
                List<string> lIDs = new List<string>(4);
                List<OlapMeasureObjectBase> lItems = new List<OlapMeasureObjectBase>(4);

                foreach ( ItemSettings lItem in new ItemSettings[] {lSettings.XItem, lSettings.YItem, lSettings.SizeItem, lSettings.ColorItem} )
                {
                    lIDs.Add( lItem != null && lItem.IsMeasure ? lItem.ID : null );
                    // Any measure item needs the Measures section, since its ID is looked up in
                    // lMeasures.
                    lItems.Add( lItem != null && lItem.IsMeasure ? (OlapMeasureObjectBase) lMeasures[ lItem.ID ] : null );
                }

                // The reader must now sit on the scatter data; the parser gets the levels, the
                // four measure IDs and the color level.
                OlapScatterData lDataSource = XMLAResultParser.ScatterDataGet( aReader, lLevels, lIDs, lColorLevel );

                // The forms data is sized from the parsed source's page and item counts before
                // Assign copies the content in.
                OlapScatterFormsData lData = new OlapScatterFormsData( lDataSource.PagesCount, lDataSource.ItemsCount );
                lData.Assign( lDataSource );
                lData.Measures = lItems;


                List<FrameworkBase.Utils.Pair<string, string>> lDetailsCaptions = new List<FrameworkBase.Utils.Pair<string, string>>();

                // Each non-null level becomes a details caption pair, except the level used for
                // pages. With PagesItem set, that level's ID is the item ID when IsSet is false,
                // or the LevelID attribute of its XML configuration when IsSet is true. Example:
                // levels A and B with pages level B give a caption for A only.
                foreach ( OlapLevelObjectBase lLevel in lLevels )
                {
                    if ( lLevel != null )
                    {
                        if ( lSettings.PagesItem == null )
                            lDetailsCaptions.Add( new FrameworkBase.Utils.Pair<string, string>( lLevel.ID, lLevel.Caption ) );
                        else
                        {
                            string lLevelID = !lSettings.PagesItem.IsSet ? lSettings.PagesItem.ID : XmlUtils.AttributeStringGet( lSettings.PagesItem.XmlConfiguration, "LevelID", null );
                            if ( lLevel.ID != lLevelID )
                                lDetailsCaptions.Add( new FrameworkBase.Utils.Pair<string, string>( lLevel.ID, lLevel.Caption ) );
                        }
                    }
                }

                lData.DetailsCaptions = lDetailsCaptions;
                lData.ColorLevel = lColorLevel == null ? null: new FrameworkBase.Utils.Pair<string, string>( lColorLevel.ID, lColorLevel.Caption );
                lData.SelectionSet( lSettings.Selection );

                // Colors are computed only after the color level and the selection have been set
                // on lData.
                if ( lData.ColorsFromLevel )
                    lData.ColorsCalculate();

                // Caption slots: 0 is X, 1 is Y, 2 is Size, 3 is the Color measure, replaced by
                // the color level's caption when one exists, and 4 is the first level. Example:
                // X=Sales, no Color measure and ColorLevel Region give slot 3 = Region.
                string[] lCaptions = new string[ 5 ];
                for ( int i = 0; i < 4; i++ )
                    lCaptions[ i ] = lItems[ i ] == null ? string.Empty : lItems[ i ].Caption;

                if ( lColorLevel != null )
                    lCaptions[ 3 ] = lColorLevel.Caption;
                lCaptions[ 4 ] = lColorsLevel == null ? string.Empty : lColorsLevel.Caption;

               

                lPage.Data = lData;
                lPage.Captions = lCaptions;

                return lPage;
            }

            /// <summary>
            /// Reads a table page from the Page element's attributes, then its optional children in
            /// order: root, Measures, HighlightRules, FormatRules, Chart, PageDescription,
            /// CalculatedMembers, VisibleProperties, ReverseData, root.
            /// </summary>
            private static DesignerPageData GridPageRead( XmlTextReader aReader )
            {
                DesignerPageData lPage = new DesignerPageData();

                lPage.PageName = aReader.GetAttribute( @"Name" );
                // Scale is required: a missing attribute makes int.Parse throw. InvariantCulture
                // keeps number parsing independent of the user's locale.
                lPage.Scale = int.Parse( aReader.GetAttribute( @"Scale" ), CultureInfo.InvariantCulture );

                List<ColRowSize> lHeights = ListUtils.StringToList( aReader.GetAttribute( @"CellHeight" ), new ColRowSizeParser( RowSize.Parse ), true ); 
                List<ColRowSize> lWidths  = ListUtils.StringToList( aReader.GetAttribute( @"CellWidth" ), new ColRowSizeParser( ColSize.Parse ), true ); 
                lPage.CellHeight = lHeights;
                lPage.CellWidth = lWidths;

                string lVisualizationMode = aReader.GetAttribute( "Mode" );
                string lVisualizationLayout = aReader.GetAttribute( "Layout" );
                string lPanelSize = aReader.GetAttribute( "PanelSize" );

                bool lTotalColumn;
                bool lTotalRow;
                // TryParse leaves false for a missing or malformed value, so both totals default
                // to off.
                bool.TryParse( aReader.GetAttribute( "TotalColumn" ), out lTotalColumn );
                bool.TryParse( aReader.GetAttribute( "TotalRow" ), out lTotalRow );

                lPage.TotalColumns = lTotalColumn;
                lPage.TotalRows = lTotalRow;
     
                string lMeasureID = aReader.GetAttribute( "MeasureID" );
                // MeasureID and MeasureCaption go to both grid parses; a missing caption becomes
                // the empty string.
                string lMeasureCaption = aReader.GetAttribute( "MeasureCaption" ) ?? string.Empty;

                // Mode, Layout and PanelSize are optional; each one present sets its value and
                // raises the matching Is flag, so callers can tell a stored value from a default.
                if ( !string.IsNullOrEmpty( lVisualizationMode ) )
                {
                    lPage.VisualizationMode = ( OlapVisualizationMode ) Enum.Parse( typeof( OlapVisualizationMode ), lVisualizationMode );
                    lPage.IsMode = true;
                }
                if ( !string.IsNullOrEmpty( lVisualizationLayout ) )
                {
                    lPage.VisualizationLayout = ( OlapVisualizationLayout ) Enum.Parse( typeof( OlapVisualizationLayout ), lVisualizationLayout );
                    lPage.IsLayout = true;
                }

                if ( !string.IsNullOrEmpty( lPanelSize ) )
                {
                    lPage.PanelSize = int.Parse( lPanelSize, CultureInfo.InvariantCulture );
                    lPage.IsPanelSize = true;
                }

                aReader.ReadStartElement( @"Page" );

                OlapDataGrid lGrid = null;
                Hashtable lHighlightValues = null;
                // A grid right after the Page start tag is parsed without measure, property or
                // reverse information; a root found after the metadata sections is parsed again
                // below with that information and replaces lGrid.
                if ( aReader.IsStartElement( @"root" ) )
                    lGrid = XMLAResultParser.DataGridGet( aReader, ref lHighlightValues, new int[]{ int.MaxValue }, new int[]{int.MinValue}, new int[]{int.MaxValue}, new int[]{int.MinValue}, new int[]{int.MaxValue}, new int[]{int.MaxValue}, false, false, lMeasureID, lMeasureCaption, null, null, null, false );

                DesignerMeasureCollection lMeasures = null;
                if ( aReader.IsStartElement( @"Measures" ) )
                {
                    if ( !aReader.IsEmptyElement )
                        lMeasures = MeasuresRead( aReader );
                    else
                        aReader.Skip();
                }
                lPage.Measures = lMeasures;

                List<HighlightRuleClass> lHighlightRules = new List<HighlightRuleClass>();
                // Only direct HighlightRule children become rules; the list is assigned even when
                // the section is absent or empty, so HighlightRules is not left null by this
                // reader.
                if ( aReader.IsStartElement( @"HighlightRules" ) )
                {
                    if ( !aReader.IsEmptyElement )
                    {
                        XmlDocument lDocument = new XmlDocument();
                        lDocument.LoadXml( aReader.ReadOuterXml() );
                        if ( lDocument.DocumentElement.HasChildNodes )
                        {
                            foreach ( XmlNode lNode in lDocument.DocumentElement.ChildNodes )
                            {
                                if ( lNode.Name == @"HighlightRule" )
                                    lHighlightRules.Add( new HighlightRuleClass( lNode ) );
                            }
                        }
                    }
                    else
                        aReader.Skip();
                }
                lPage.HighlightRules = lHighlightRules;

                if ( aReader.IsStartElement( @"FormatRules" ) )
                {
                    if ( !aReader.IsEmptyElement )
                    {
                        XmlDocument lDocument = new XmlDocument();
                        lDocument.LoadXml( aReader.ReadOuterXml() );
                        // Data, Rows and Columns are each looked up as direct children, and
                        // whatever ChildNodeFind returns for a missing one is passed to
                        // FormatRulesClass as is.
                        lPage.DataFormatRules = new FormatRulesClass( XmlUtils.ChildNodeFind( lDocument.DocumentElement, @"Data" ) );
                        lPage.RowFormatRules = new FormatRulesClass( XmlUtils.ChildNodeFind( lDocument.DocumentElement, @"Rows" ) );
                        lPage.ColumnFormatRules = new FormatRulesClass( XmlUtils.ChildNodeFind( lDocument.DocumentElement, @"Columns" ) );
                    }
                    else
                        aReader.Skip();
                }

                // ChartSettings always gets an instance. Unlike the other sections, an empty Chart
                // element that carries attributes is still loaded, so settings held only in
                // attributes are read.
                lPage.ChartSettings = new OlapChartSettings();
                if ( aReader.IsStartElement( @"Chart" ) )
                {
                    if ( aReader.HasAttributes || !aReader.IsEmptyElement )
                    {
                        XmlDocument lDocument = new XmlDocument();
                        lDocument.LoadXml( aReader.ReadOuterXml() );
                        lPage.ChartSettings.Load( lDocument.DocumentElement );
                    }
                    else
                        aReader.Skip();
                }



                PageDescription lDescription;
                if ( aReader.IsStartElement( @"PageDescription" ) )
                {
                    if ( !aReader.IsEmptyElement )
                    {
                        XmlDocument lDocumnet = new XmlDocument();
                        lDocumnet.LoadXml( aReader.ReadOuterXml() );
                        lDescription = new PageDescription();
                        lDescription.XmlLoad( lDocumnet.DocumentElement );
                        lPage.PageDescription = lDescription;
                    }
                    else
                        aReader.Skip();
                }
                
                // Calculated members are skipped whole, their content ignored.
                if ( aReader.IsStartElement( @"CalculatedMembers" ) )
                    aReader.Skip();

                Hashtable lPropertiesID = null;
                Hashtable lPropertiesCaption = null;
                // The visible-property tables stay null when the section is missing or empty;
                // otherwise both are filled and keyed by hierarchy ID.
                if ( aReader.IsStartElement( @"VisibleProperties" ) )
                {
                    if ( !aReader.IsEmptyElement )
                        VisiblePropertiesRead( aReader, out lPropertiesID, out lPropertiesCaption );
                    else
                        aReader.Skip();
                }

                // ReverseData is a flag element: its presence alone turns reversing on, and its
                // content is skipped.
                bool lReverseData = false;
                if ( aReader.IsStartElement( @"ReverseData" ) )
                {
                    lReverseData = true;
                    aReader.Skip();
                }


                // This grid parse gets the measures read above (or null), the visible-property
                // tables and the reverse flag; lHighlightValues is shared by ref with any earlier
                // parse.
                if ( aReader.IsStartElement( @"root" ) )
                    lGrid = XMLAResultParser.DataGridGet( aReader, ref lHighlightValues, new int[]{ int.MaxValue }, new int[]{int.MinValue}, new int[]{int.MaxValue}, new int[]{int.MinValue}, new int[]{int.MaxValue}, new int[]{int.MaxValue}, false, false, lMeasureID, lMeasureCaption, lMeasures == null ? null : lMeasures.Measures, lPropertiesID, lPropertiesCaption, lReverseData );

                lPage.DataGrid = lGrid;
                lPage.HighlightValues = lHighlightValues;

                return lPage;
            }

            /// <summary>
            /// Reads a treemap page: Measures, Levels, TreeMap settings, PageDescription and
            /// CalculatedMembers, then the tree data, which is built from the level list and the
            /// measure captions assembled here.
            /// </summary>
            private static TreeMapPageData TreeMapPageRead( XmlTextReader aReader )
            {
                TreeMapPageData lPage = new TreeMapPageData();

                lPage.PageName = aReader.GetAttribute( @"Name" );

                // A missing EmptyItemsHide counts as False; bool.Parse accepts True or False in
                // any case and throws on other text. The value reaches TreeMapTreeGet as its
                // reverse argument.
                string lEmptyItemsHide = aReader.GetAttribute( @"EmptyItemsHide" );
                if ( lEmptyItemsHide == null )
                    lEmptyItemsHide = @"False";
                bool lReverseData = bool.Parse( lEmptyItemsHide );
               
                // GroupCount is required; int.Parse throws on a missing attribute.
                lPage.GroupCount = int.Parse( aReader.GetAttribute( @"GroupCount" ), CultureInfo.InvariantCulture );

                aReader.ReadStartElement( @"Page" );

                DesignerMeasureCollection lMeasures = null;
                if ( aReader.IsStartElement( @"Measures" ) )
                {
                    if ( !aReader.IsEmptyElement )
                        lMeasures = MeasuresRead( aReader );
                    else
                        aReader.Skip();
                }
                // Measures stay null when the section is missing or empty, so the ID lookups below
                // need it present.
                lPage.Measures = lMeasures;

                List<OlapLevelObjectBase> lLevelsObjs = new List<OlapLevelObjectBase>();
                Dictionary<string, string> lLevelsCaptions = new Dictionary<string, string>();
                if ( aReader.IsStartElement( @"Levels" ) )
                {
                    if ( !aReader.IsEmptyElement )
                    {
                        XmlDocument lDocumnet = new XmlDocument();
                        lDocumnet.LoadXml( aReader.ReadOuterXml() );
                        if ( lDocumnet.DocumentElement.HasChildNodes )
                        {
                            // Levels are read inline so each one feeds both the level list and a
                            // caption map keyed by ID; Dictionary.Add throws when two levels share
                            // an ID.
                            foreach ( XmlNode lLevelElement in lDocumnet.GetElementsByTagName( "Level" ) )
                            {
                                OlapLevelObjectBase lLevel = LevelRead( lLevelElement );
                                lLevelsObjs.Add( lLevel );
                                lLevelsCaptions.Add( lLevel.ID, lLevel.Caption );
                            }
                        }
                    }
                    else
                        aReader.Skip();
                }
                lPage.LevelsCaptions = lLevelsCaptions;

                GradientKindClass lGradient = null;
                FormatRulesClass lMeasuresFormatRules = null;
                string lSizeMeasureID = null;
                string lColorMeasureID = null;
                List<string> lTextMeasureIDs = new List<string>(0);

                if ( aReader.IsStartElement( @"TreeMap" ) )
                {
                    if ( !aReader.IsEmptyElement )
                    {
                        XmlDocument lDocument = new XmlDocument();
                        lDocument.LoadXml( aReader.ReadOuterXml() );
                       
                        // Size and color measure IDs are optional attributes; every child of
                        // TextMeasures must carry an ID attribute.
                        lSizeMeasureID = XmlUtils.AttributeStringGet( lDocument.DocumentElement, "SizeMeasureID", null );
                        lColorMeasureID = XmlUtils.AttributeStringGet( lDocument.DocumentElement, "ColorMeasureID", null );
                        
                        XmlNode lTextMeasures = XmlUtils.ChildNodeFind( lDocument.DocumentElement, "TextMeasures" );
                        if ( lTextMeasures != null )
                        {
                            lTextMeasureIDs = new List<string>( lTextMeasures.ChildNodes.Count );
                            foreach ( XmlNode lNode in lTextMeasures.ChildNodes )
                               lTextMeasureIDs.Add( lNode.Attributes["ID"].Value );
                        }

                        XmlNode lGradientNode = XmlUtils.ChildNodeFind( lDocument.DocumentElement, "ColorGradient" );
                        // Without a ColorGradient child the default gradient from
                        // TreeMapReportPageSettings is used; with no TreeMap element at all, the
                        // gradient and format rules stay null.
                        lGradient = lGradientNode != null ? new GradientKindClass( lGradientNode ) : new GradientKindClass( TreeMapReportPageSettings.DEFAULT_GRADIENT );
                        lMeasuresFormatRules = new FormatRulesClass( XmlUtils.ChildNodeFind( lDocument.DocumentElement, @"MeasuresFormatRules" ) );
                    }
                    else
                        aReader.Skip();
                }
                lPage.Gradient = lGradient;
                lPage.TreeMapMeasuresFormatRules = lMeasuresFormatRules;

                // Measure lists are parallel: slot 0 is size, slot 1 is color, then the text
                // measures in file order. A missing size or color ID keeps its slot, with null ID
                // and caption plus mfUnknown and mvtUnknown. Example: size A, no color and text B
                // give IDs [A, null, B].
                List<string> lMeasuresIDs  = new List<string>(2 + lTextMeasureIDs.Count);
                List<string> lMeasureCaptions = new List<string>(2 + lTextMeasureIDs.Count);
                List<OlapMeasureFormat> lFormats  = new List<OlapMeasureFormat>(2 + lTextMeasureIDs.Count);
                List<OlapMeasureValueType> lValueTypes  = new List<OlapMeasureValueType>(2 + lTextMeasureIDs.Count);
                foreach ( string lID in new string[]{ lSizeMeasureID, lColorMeasureID } )
                {
                    // Every non-null ID must exist in the Measures section; the cast to
                    // DesignerMeasureObject matches the objects MeasuresRead creates.
                    lMeasuresIDs.Add( lID == null ? null : lMeasures[ lID ].ID );
                    lMeasureCaptions.Add( lID == null ? null : lMeasures[ lID ].Caption );
                    lFormats.Add( lID == null ? OlapMeasureFormat.mfUnknown : ((DesignerMeasureObject) lMeasures[ lID ]).MeasureFormat );
                    lValueTypes.Add( lID == null ? OlapMeasureValueType.mvtUnknown : ((DesignerMeasureObject) lMeasures[ lID ]).MeasureValueType );
                }
                foreach ( string lID in lTextMeasureIDs )
                {
                    lMeasuresIDs.Add( lMeasures[ lID ].ID );
                    lMeasureCaptions.Add( lMeasures[ lID ].Caption );
                    lFormats.Add( ((DesignerMeasureObject) lMeasures[ lID ]).MeasureFormat );
                    lValueTypes.Add( ((DesignerMeasureObject) lMeasures[ lID ]).MeasureValueType );
                }

                lPage.MeasuresIDs = lMeasuresIDs;
                lPage.MeasuresCaptions = lMeasureCaptions;
                lPage.MeasuresFormats = lFormats;
                lPage.MeasuresValueTypes = lValueTypes;

                if ( aReader.IsStartElement( @"PageDescription" ) )
                {
                    if ( !aReader.IsEmptyElement )
                    {
                        XmlDocument lDocumnet = new XmlDocument();
                        lDocumnet.LoadXml( aReader.ReadOuterXml() );
                        PageDescription lDescription = new PageDescription();
                        lDescription.XmlLoad( lDocumnet.DocumentElement );
                        lPage.PageDescription = lDescription;
                    }
                    else
                        aReader.Skip();
                }
                
                if ( aReader.IsStartElement( @"CalculatedMembers" ) )
                    aReader.Skip();

                // The captions list, not the IDs, goes to the tree parser, together with the level
                // objects and the EmptyItemsHide flag.
                OlapTreeMapTree lTreeMapTree = XMLAResultParser.TreeMapTreeGet( aReader, lLevelsObjs, lMeasureCaptions, lReverseData );

                lPage.TreeMapTree = lTreeMapTree;

                return lPage;
            }

            /// <summary>
            /// Consumes the VisibleProperties element and maps each Hierarchy child's ID both to
            /// its Property and to its Caption, which defaults to the property name.
            /// </summary>
            private static void VisiblePropertiesRead( XmlTextReader aReader, out Hashtable aPropertiesID, out Hashtable aPropertiesCaption )
            {
                aPropertiesID = new Hashtable();
                aPropertiesCaption = new Hashtable();

                XmlDocument lDocument = new XmlDocument();
                lDocument.LoadXml( aReader.ReadOuterXml() );

                if ( lDocument.DocumentElement != null && lDocument.DocumentElement.HasChildNodes )
                {
                    foreach ( XmlNode lElement in lDocument.DocumentElement.ChildNodes )
                    {
                        if ( lElement.Name == @"Hierarchy" )
                        {
                            string lHierarchy;
                            string lID = lHierarchy = XmlUtils.AttributeStringGet( lElement, @"ID", string.Empty );
                            string lProperty = XmlUtils.AttributeStringGet( lElement, @"Property", string.Empty );
                            string lCaption = XmlUtils.AttributeStringGet( lElement, @"Caption", lProperty );
                            // Hashtable.Add throws on a repeated hierarchy ID, so each hierarchy
                            // may list one visible property; a missing ID is stored under the
                            // empty string.
                            aPropertiesID.Add( lHierarchy, lProperty );
                            aPropertiesCaption.Add( lID, lCaption );
                        }
                    }
                }
            }

        #endregion Options
        //----------------------------------------------------------------------------------------------
        #region Functions

            public bool Read( string aFileName )
            {
                // Reset first, so a false return or an exception leaves Pages null rather than
                // holding pages from an earlier file.
                mPages = null;

                // A missing file returns false without an exception; other failures surface as
                // ExceptionNrpReader.
                if ( !File.Exists( aFileName ) )
                    return false;

                Stream lStream = null;

                try
                {
                    lStream = new FileStream( aFileName, FileMode.Open, FileAccess.Read, FileShare.Read );

                    // The header is four bytes: two signature bytes, a version byte and a status
                    // byte holding flags such as Zipped and PasswordProtected.
                    if ( lStream.Length < 4 )
                        throw new ExceptionNrpReader( ExceptionNrpReaderType.enrtWrongSize );

                    byte lByte1 = ( byte ) lStream.ReadByte();
                    byte lByte2 = ( byte ) lStream.ReadByte();
                    byte lVersion = ( byte ) lStream.ReadByte();
                    NRPStatus lStatus = ( NRPStatus ) ( byte ) lStream.ReadByte();

                    // The nested ifs throw only when the two bytes match the signature in neither
                    // order, so both First-Second and Second-First are accepted.
                    if ( lByte1 != ( byte ) LorsaZoDefs.NRP_SIGNATURE.First || lByte2 != ( byte ) LorsaZoDefs.NRP_SIGNATURE.Second )
                    if ( lByte1 != ( byte ) LorsaZoDefs.NRP_SIGNATURE.Second || lByte2 != ( byte ) LorsaZoDefs.NRP_SIGNATURE.First )
                        throw new ExceptionNrpReader( ExceptionNrpReaderType.enrtWrongSignature );

                    // Versions up to NRP_VERSION are read; a newer file is rejected.
                    if ( lVersion > ( byte ) LorsaZoDefs.NRP_VERSION )
                        throw new ExceptionNrpReader( ExceptionNrpReaderType.enrtWrongVersion );

                    // On the first pass the position after the header is saved, the stream and
                    // lStreamWorm go through StreamCopy, and the position is restored. Later
                    // passes, reached after a wrong password, call StreamCopy again and return to
                    // the saved position before a new zip stream is opened.
                    bool lHeaderWorm = true;
                    MemoryStream lStreamWorm = new MemoryStream();
                    long lStreamPosition = 0;

                    ZipInputStream lZIPStream = null;

                    // lContinue is cleared only by an invalid-password error with an owner
                    // present, which repeats the whole attempt, password prompt included.
                    bool lContinue;
                    do
                    {
                        try
                        {
                            if ( ( ( byte ) lStatus & ( byte ) NRPStatus.Zipped ) == ( byte ) NRPStatus.Zipped )
                            {
                                if ( lHeaderWorm )
                                {
                                    lStreamPosition = lStream.Position;
                                    SystemUtils.StreamCopy( lStream, lStreamWorm );
                                    lStream.Position = lStreamPosition;
                                    lHeaderWorm = false;
                                }
                                else
                                {
                                    SystemUtils.StreamCopy( lStreamWorm, lStream );
                                    lStream.Position = lStreamPosition;
                                }

                            
                                lZIPStream = new ZipInputStream( lStream );
                                // Only the first zip entry is read, so the XML must be in it.
                                lZIPStream.GetNextEntry();
                            }

                            if ( ( ( byte ) lStatus & ( byte ) NRPStatus.PasswordProtected ) == ( byte ) NRPStatus.PasswordProtected )
                            {
                                // A protected file needs an owner window for the prompt; without
                                // one, or when the dialog is not confirmed with OK, Read returns
                                // false and Pages stays null.
                                if ( mOwner != null )
                                {
                                    using ( PasswordForm lForm = new PasswordForm() )
                                    {
                                        if ( lForm.ShowDialog( mOwner ) != DialogResult.OK )
                                            return false;
                                        lZIPStream.Password = lForm.Password;
                                    }
                                }
                                else
                                    return false;
                            }

                            this.mPages = new List<PageDataBase>();

                            using ( XmlTextReader lReader = new XmlTextReader( lZIPStream != null ? (Stream) lZIPStream : (Stream) lStream ) )
                            {
                                lContinue = true;

                                // Whitespace nodes are dropped so Read and Depth in the page loop
                                // step between elements.
                                lReader.WhitespaceHandling = System.Xml.WhitespaceHandling.None;

                                lReader.MoveToContent();
                                lReader.ReadStartElement( @"root" );
                                // ReadStartElement leaves the reader on the first page, one level
                                // below root, so lDepth is root's depth. With root at depth 0,
                                // lDepth is 0, and the loop ends when Read reaches root's end tag
                                // at depth 0 or the stream ends.
                                int lDepth = lReader.Depth - 1;
                                do
                                {
                                    this.mPages.Add( PageRead( lReader ) );
                                } while ( lReader.Read() && ( lDepth < lReader.Depth ) );
                                // ReadEndElement expects the reader on root's end tag.
                                lReader.ReadEndElement();
                            }
                        }
                        catch ( ZipException lException )
                        {
                            // The password error is recognised by its message text; with an owner
                            // the user is told and the loop retries, while any other zip error
                            // becomes enrtZip.
                            if ( lException.Message == "Invalid password" && mOwner != null )
                            {
                                lContinue = false;
                                AdvancedMessageBox.Show( mOwner, ResourceUtils.StringGet( "NRPReader_ErrorMessage_InvalidPassword", typeof( LorsaZoDefs ).Assembly ),
                                    ResourceUtils.StringGet( "NRPReader_ErrorMessage_Caption", typeof( LorsaZoDefs ).Assembly ), MessageBoxButtons.OK, MessageBoxIcon.Error );
                                continue;
                            }
                            else
                                throw new ExceptionNrpReader( ExceptionNrpReaderType.enrtZip, ExceptionUtils.ToString( lException ) );
                        }
                    } while ( !lContinue );
                }
                catch ( ExceptionNrpReader )
                {
                    // Reader errors pass through unchanged; any other exception, XML and parse
                    // errors included, is wrapped as enrtNone with its text.
                    throw;
                }
                catch ( Exception lException )
                {
                    throw new ExceptionNrpReader( ExceptionNrpReaderType.enrtNone, ExceptionUtils.ToString( lException ) );
                }
                finally
                {
                    // Only the file stream is disposed here; the XmlTextReader is disposed by its
                    // using block.
                    if ( lStream != null )
                        lStream.Dispose();
                }
                return true;
            }

        #endregion Functions
        //----------------------------------------------------------------------------------------------
        #region Properties

            public List<PageDataBase> Pages
            {
                // Null until a Read call returns true.
                get { return mPages; }
            }

        #endregion Properties
        //----------------------------------------------------------------------------------------------
    }
}
