using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using OlapFramework.Olap.Metadata;
using OlapFramework.Olap.DataPortal;
using OlapFramework.Olap.DataPortal.Parameters;
using OlapFramework.Exceptions;
using OlapFramework.Common;
using OlapFramework.Data;
using FrameworkBase;
using FrameworkBase.Exceptions;
using FrameworkBase.Utils;
using OlapFramework.Utils.Download;
using System.Text;
using System.Threading;
using System.IO;
using OlapFramework.Olap.MDX.TreeMap;
using OlapFramework.Utils;
using OlapFramework.Olap.Attributes;
using System.Globalization;

namespace OlapFramework.Olap.MDX
{
  /// <summary>
  /// This class is responsible for passing an MDX query expression 
  /// from a client (the Web Client and TreeMap Client) to an XMLA provider; 
  /// it also receives a response from the XMLA provider and returns VARIANT With a multidimensional dataset.
  /// This class is a singleton class.
  /// </summary>
  [OlapDataPortal("Default")]
  public class MDXExecuter
  {
    /// <summary>
    /// Gets the instance.
    /// </summary>
    /// <value>The instance.</value>
    public static MDXExecuter Instance { get { return m_Instance; } }

    /// <summary>
    /// The data portal, created on first use.
    /// </summary>
    private OlapDataPortalBase _DataPortal;

    /// <summary>
    /// Singleton Instance.
    /// </summary>
    private static readonly MDXExecuter m_Instance = new MDXExecuter();

    /// <summary>
    /// Send the ancestors query, 
    /// and return the list of ancestors of the member, starting with the topmost one.
    /// If requested, each ancestor holds the estimated children count.
    /// </summary>
    private List<MemberItem> ExecuteAncestorsOfMember(OlapConnectionInfo aConnectionInfo, string aDatabase, string aCube, string aHierarchy, string aMember, bool aIsCalculatedMember, bool aMeasureChildrenCountRequest)
    {
      try
      {
        StringBuilder sbMDX = new StringBuilder();

        // WITH is emitted only when at least one definition follows it, because a bare WITH clause
        // would make the query invalid.
        if (aIsCalculatedMember || aMeasureChildrenCountRequest)
        {
          sbMDX.Append("WITH");
          sbMDX.Append("\n");

          if (aIsCalculatedMember)
          {
            sbMDX.Append("MEMBER ");
            sbMDX.Append(aMember);
            // The calculated member is defined as the constant '1' so that its name exists in the
            // query scope and Ascendants can resolve it.
            sbMDX.Append(" AS '1'");
            sbMDX.Append("\n");
          }

          // add measure for gettings counts of childre
          if (aMeasureChildrenCountRequest)
          {
            sbMDX.Append(MDXBuilderBase.MeasureChildrenCountGet(aHierarchy));
          }
        }

        // query
        sbMDX.Append("SELECT {Ascendants(");
        sbMDX.Append(aMember);
        // CHILDREN_CARDINALITY is requested as a dimension property on every ancestor tuple.
        sbMDX.Append(")} DIMENSION PROPERTIES CHILDREN_CARDINALITY ON COLUMNS,");
        sbMDX.Append("\n");
        sbMDX.Append("{");
        // Without the children count request the rows set stays empty as {}, and only the column
        // axis tuples are read back.
        if (aMeasureChildrenCountRequest)
          sbMDX.Append("[Measures].[ChildrenCount]");
        sbMDX.Append("} ON ROWS");
        sbMDX.Append("\n");

        sbMDX.Append("FROM [");
        sbMDX.Append(aCube);
        sbMDX.Append("]");

        OlapDataPortalParameterMDX lParameter = new OlapDataPortalParameterMDX(aConnectionInfo, aDatabase, sbMDX.ToString());
        OlapDataPortalResultMDDataSet lOlapDataPortalResultMDDataSet = GetDataPortal().MDXExecute(lParameter);
        List<MemberItem> lResult = new List<MemberItem>();

        using (StringReader lStringReader = new StringReader(lOlapDataPortalResultMDDataSet.MDDataSet))
        using (XmlReader lXmlReader = new XmlTextReader(lStringReader) { XmlResolver = null })
        {
          XMLAResultParser.ReadStartElements(lXmlReader, "root");
          lXmlReader.ReadStartElement("root");  // root
          while (lXmlReader.Name != "Axes") lXmlReader.Skip();
          lXmlReader.ReadStartElement("Axes");  // Axes
          //  -> Axis
          lXmlReader.ReadStartElement("Axis");  // Axis
          // An empty Tuples element means the member has no ancestors, so nothing is added and the
          // method returns an empty list.
          if (lXmlReader.IsStartElement("Tuples") && lXmlReader.IsEmptyElement)
            lXmlReader.Skip();
          else
          {
            // This is the depth of Tuples. The loop below keeps reading while the reader is deeper
            // than this, that is, still inside Tuples.
            int lLevelDepth = lXmlReader.Depth;

            lXmlReader.ReadStartElement("Tuples");  // Tuples
            do
            {
              // This is the depth of Tuple, used the same way to stop after its last child
              // element.
              int lTupleLevelDepth = lXmlReader.Depth;

              lXmlReader.ReadStartElement("Tuple");  // Tuple
              do
              {
                // Empty Member elements and any other nodes are skipped. Members that fail IsValid
                // are dropped, which shortens the list.
                if (lXmlReader.IsStartElement("Member") && !lXmlReader.IsEmptyElement)
                {
                  MemberItem lMemberItem = new MemberItem(lXmlReader);
                  if (lMemberItem.IsValid)
                    lResult.Add(lMemberItem);
                }
                else
                  lXmlReader.Skip();

                lXmlReader.MoveToContent();
              } while (lTupleLevelDepth < lXmlReader.Depth);

              lXmlReader.ReadEndElement(); // Tuple

              lXmlReader.MoveToContent();
            } while (lLevelDepth < lXmlReader.Depth);
            lXmlReader.ReadEndElement(); // Tuples
          }


          // extract childrencount
          if (aMeasureChildrenCountRequest)
          {
            // Cell values are read only when the ChildrenCount measure was part of the query.
            XMLAResultParser.SkipToNode(lXmlReader, "CellData");
            if (lXmlReader.IsEmptyElement)
              lXmlReader.Skip();
            else
            {
              int lLevelDepth = lXmlReader.Depth;

              lXmlReader.ReadStartElement("CellData");  // CellData
              do
              {
                XMLAResultParser.SkipToNode(lXmlReader, "Cell");
                if (lXmlReader.IsStartElement("Cell") && !lXmlReader.IsEmptyElement)
                {
                  int lChildrenCountLevelDepth = lXmlReader.Depth;
                  string lCellOrdinalString = lXmlReader.GetAttribute("CellOrdinal");
                  int lCellOrdinal;
                  // CellOrdinal is parsed with the invariant culture. A missing or non-integer
                  // value throws ExceptionInvalidDataset.
                  if (!(int.TryParse(lCellOrdinalString, NumberStyles.Integer, CultureInfo.InvariantCulture, out lCellOrdinal)))
                    throw new ExceptionInvalidDataset(
                      string.Format("Invalid {0} value: \"{1}\". Must be an integer number.", "CellOrdinal", lCellOrdinalString
                    ));

                  lXmlReader.ReadStartElement("Cell");  // Cell
                  do
                  {

                    // Only the Value child is used. Other cell properties are skipped.
                    switch (lXmlReader.Name)
                    {
                      case "Value":
                        // With a single measure on rows, CellOrdinal equals the column position,
                        // so it indexes lResult directly. This holds only while each tuple added
                        // exactly one valid member. XmlConvert.ToInt32 throws a FormatException if
                        // the value is not an integer.
                        lResult[lCellOrdinal].EstimatedChildrenCount = XmlConvert.ToInt32(lXmlReader.ReadString());
                        lXmlReader.ReadEndElement();  // Value
                        break;
                      default:
                        lXmlReader.Skip();
                        break;
                    }

                    lXmlReader.MoveToContent();
                  } while (lChildrenCountLevelDepth < lXmlReader.Depth);

                  lXmlReader.ReadEndElement();  // Cell

                  lXmlReader.MoveToContent();
                }

              } while (lLevelDepth < lXmlReader.Depth);

              lXmlReader.ReadEndElement(); // CellData
            }
          }

        }

        // Ascendants returns the member first and then each parent upward, so reversing puts the
        // topmost ancestor first. For example, server order C, B, A becomes A, B, C. This reversal
        // must stay after the children count loop, because CellOrdinal indexes lResult in server
        // order.
        lResult.Reverse();
        return lResult;
      }
      catch (ExceptionOlapDataPortal e)
      {
        // Data portal failures are wrapped with their Kind preserved. XML reading errors are not
        // caught here and propagate unchanged.
        throw new ExceptionOlapMDXBase("Failed to run AncestorsFetch", e, e.Kind);
      }
    }

    /// <summary>
    /// The portal is created on the first call. GetType() gives the runtime type, so a derived
    /// executer passes its own type to the factory.
    /// </summary>
    private OlapDataPortalBase GetDataPortal()
    {
      if (_DataPortal == null)
        _DataPortal = OlapDataPortalFactory.OlapDataPortalCreate(GetType());
      return _DataPortal;
    }

    /// <summary>
    /// This class is a singleton class.
    /// </summary>
    protected MDXExecuter()
    {
    }

    #region OlapDataportal services
    /// <summary>
    /// Get data from XMLA provider, parse xml file and return List<MemberItem> AncestorsOfMember.
    /// Contains also children count for each ancestor
    /// </summary>
    /// <param name="aConnectionInfo">ConnectionInfo corresponding with XMLA provider, which to send query.</param>
    /// <param name="aDatabase">The name of database, which to send query.</param>
    /// <param name="aCube">Name of cube</param>
    /// <param name="aHierarchy">Hierarchy for which find ancestors</param>
    /// <param name="aMember">Ancestors will be found for this member</param>
    /// <param name="aIsCalculatedMember">If this member is calculated set as true </param>
    public IList AncestorsOfMemberChildrenCountFetch(OlapConnectionInfo aConnectionInfo, string aDatabase, string aCube, string aHierarchy, string aMember, bool aIsCalculatedMember)
    {
      List<MemberItem> lMemberItems = ExecuteAncestorsOfMember(aConnectionInfo, aDatabase, aCube, aHierarchy, aMember, aIsCalculatedMember, true);
      // After the reversal the last item is the requested member itself. A count of zero or less
      // marks it as having no children, and the caller then gets null instead of a list. An empty
      // result skips this check and returns an empty list.
      if ((lMemberItems.Count > 0) && (lMemberItems[lMemberItems.Count - 1].EstimatedChildrenCount <= 0))
        return null;
      List<string> lAncestors = new List<string>(lMemberItems.Count);
      foreach (MemberItem lMemberItem in lMemberItems)
        lAncestors.Add(lMemberItem.UniqueName);

      return lAncestors;
    }

    /// <summary>
    /// Get data from XMLA provider, parse xml file and return List[] AncesstorsOfMember.
    /// </summary>
    /// <param name="aConnectionInfo">ConnectionInfo corresponding with XMLA provider, which to send query.</param>
    /// <param name="aDatabase">The name of database, which to send query.</param>
    public IList AncestorsOfMemberFetch(OlapConnectionInfo aConnectionInfo, string aDatabase, string aCube, string aHierarchy, string aMember, bool aIsCalculatedMember)
    {
      // Unlike the children count variant, this one never returns null.
      IList lMemberItems = ExecuteAncestorsOfMember(aConnectionInfo, aDatabase, aCube, aHierarchy, aMember, aIsCalculatedMember, false);
      List<string> lAncestors = new List<string>(lMemberItems.Count);
      foreach (MemberItem lMemberItem in lMemberItems)
        lAncestors.Add(lMemberItem.UniqueName);

      return lAncestors;
    }

    /// <summary>
    /// Get data from XML/A provider, parse xml file and return IList AncestorsOfMember that contain MemberItems.
    /// </summary>
    /// <param name="aConnectionInfo">ConnectionInfo corresponding with XML/A provider, which to send query.</param>
    /// <param name="aDatabase">The name of database, which to send query.</param>
    public IList AncestorsOfMemberMemberItemsFetch(OlapConnectionInfo aConnectionInfo, string aDatabase, string aCube, string aHierarchy, string aMember, bool aIsCalculatedMember)
    {
      // This returns the MemberItem objects themselves, topmost first, without children counts.
      return ExecuteAncestorsOfMember(aConnectionInfo, aDatabase, aCube, aHierarchy, aMember, aIsCalculatedMember, false);
    }

    /// <summary>
    /// Gets the ancestors
    /// </summary>
    /// <param name="aConnectionInfo">The a connection info.</param>
    /// <param name="aDatabase">The a database.</param>
    /// <param name="aCube">The a cube.</param>
    /// <param name="aMemberInfoCollection">Collection of MemberInfo</param>
    /// <param name="aNotFoundObjects">The a not found objects.</param>
    /// <param name="aReturnCaptions">if set to <c>true</c> [a return captions].</param>
    public string[][] AncestorsGet(OlapConnectionInfo aConnectionInfo, string aDatabase, string aCube, ICollection aMemberInfoCollection, out object[] aNotFoundObjects, bool aReturnCaptions)
    {
      try
      {
        OlapDataPortalParameterAncestors lParamter = new OlapDataPortalParameterAncestors(aConnectionInfo, aDatabase, aCube, aMemberInfoCollection, aReturnCaptions);
        OlapDataPortalResultAncestors lResult = GetDataPortal().AncestorsGet(lParamter);
        aNotFoundObjects = lResult.NotFoundObjects;
        return lResult.UniqueNames;
      }
      catch (ExceptionOlapDataPortal e)
      {
        throw new ExceptionOlapMDXBase("Failed to run DataPortal.AncestorsGet()", e, e.Kind);
      }
    }

    /// <summary>
    /// Gets the ancestors
    /// </summary>
    /// <param name="aConnectionInfo">The a connection info.</param>
    /// <param name="aDatabase">The a database.</param>
    /// <param name="aCube">The a cube.</param>
    /// <param name="aHierarchy">The a hierarchy.</param>
    /// <param name="aLevel">The a level.</param>
    /// <param name="aMemberInfoCollection">Collection of MemberInfo</param>
    /// <param name="aNotFoundObjects">The a not found objects.</param>
    /// <param name="aReturnCaptions">if set to <c>true</c> [a return captions].</param>
    public string[][] AncestorsGet(OlapConnectionInfo aConnectionInfo, string aDatabase, string aCube, string aHierarchy, string aLevel, ICollection aMemberInfoCollection, out object[] aNotFoundObjects, bool aReturnCaptions)
    {
      try
      {
        OlapDataPortalParameterAncestors lParamter = new OlapDataPortalParameterAncestors(aConnectionInfo, aDatabase, aCube, aHierarchy, aLevel, aMemberInfoCollection, aReturnCaptions);
        OlapDataPortalResultAncestors lResult = GetDataPortal().AncestorsGet(lParamter);
        aNotFoundObjects = lResult.NotFoundObjects;
        return lResult.UniqueNames;
      }
      catch (ExceptionOlapDataPortal e)
      {
        throw new ExceptionOlapMDXBase("Failed to run DataPortal.AncestorsGet()", e, e.Kind);
      }
    }

    /// <summary>
    /// Gets the Context paging.
    /// </summary>
    /// <param name="aConnectionInfo">The connection info.</param>
    /// <param name="aDatabase">The database.</param>
    /// <param name="aCube">The cube.</param>
    /// <param name="aHierarchy">The hierarchy.</param>
    /// <param name="aLevel">The level.</param>
    /// <param name="aMember">The member.</param>
    /// <param name="aCalculatedMembers">The calculated members.</param>
    /// <param name="aAll">if set to <c>true</c> [all].</param>
    /// <param name="aNext">if set to <c>true</c> [next].</param>
    public ContextPagingInfo ContextPagingGet(OlapConnectionInfo aConnectionInfo, string aDatabase, string aCube, string aHierarchy, string aLevel, string aMember, Dictionary<string, string> aCalculatedMembers, bool aAll, bool aNext)
    {
      try
      {
        // The server version is passed so the builder can produce MDX suited to that server.
        OlapDataPortalParameterMDX lParameter = new OlapDataPortalParameterMDX(aConnectionInfo, aDatabase, MDXBuilderBase.MDXForContextPagingGet(aConnectionInfo.ServerVersion, aCube, aHierarchy, aLevel, aMember, aCalculatedMembers, aAll, aNext));
        OlapDataPortalResultMDDataSet lOlapDataPortalResultMDDataSet = GetDataPortal().MDXExecute(lParameter);

        try
        {
          using (StringReader lStringReader = new StringReader(lOlapDataPortalResultMDDataSet.MDDataSet))
          using (XmlTextReader lReader = new XmlTextReader(lStringReader) { XmlResolver = null })
          {
            // Whitespace nodes are dropped so the parser sees only elements.
            lReader.WhitespaceHandling = WhitespaceHandling.None;
            return XMLAResultParser.ContextPagingGet(lReader, aHierarchy, aMember, aAll);
          }
        }
        catch (Exception e)
        {
          // A parsing failure is rethrown together with the inputs and the raw dataset, which is
          // attached as MDDataSet.txt for diagnosis.
          ExceptionFramework lE = new ExceptionFramework(string.Format("aHierarchy = {0}  aMember = {1}  aAll = {2}", aHierarchy, aMember, aAll), e);
          lE.ZipAttachments.AddFromByteArray("MDDataSet.txt", System.Text.UTF8Encoding.UTF8.GetBytes(lOlapDataPortalResultMDDataSet.MDDataSet));
          throw lE;
        }
      }
      catch (ExceptionOlapDataPortal e)
      {
        throw new ExceptionOlapMDXBase("Failed to run ContextPagingGet", e, e.Kind);
      }
    }

    /// <summary>
    /// Drillthroughs the specified connection info.
    /// </summary>
    /// <param name="aConnectionInfo">The connection info.</param>
    /// <param name="aDatabase">The database.</param>
    /// <param name="aDrillQuery">The query.</param>
    public DataTable Drillthrough(OlapConnectionInfo aConnectionInfo, string aDatabase, string aDrillQuery, string aSubCubeCreateQuery, string aSubCubeDropQuery, out bool aFailed)
    {
      try
      {
        // The subcube create and drop queries are used only when a create query is given.
        OlapDataPortalParameterDrillthrough lParameter = ((aSubCubeCreateQuery == null) ?
          new OlapDataPortalParameterDrillthrough(aConnectionInfo, aDatabase, aDrillQuery) :
          new OlapDataPortalParameterDrillthrough(aConnectionInfo, aDatabase, aDrillQuery, aSubCubeCreateQuery, aSubCubeDropQuery));

        OlapDataPortalResultTable lResult = GetDataPortal().Drillthrough(lParameter);
        // aFailed comes from the portal, and the table is still built from whatever rows were
        // returned.
        aFailed = lResult.Failed;
        DataTable lTable = new DataTable();
        int lColumnsCount = lResult.ColumnNames.Length;
        int lRowsCount = lResult.Rows.Length;

        // Column "#" holds a 1-based row number ahead of the server columns.
        lTable.Columns.Add("#", FrameworkBaseDefs.TYPE_INT);
        for (int i = 0; i < lColumnsCount; i++)
        {
          string lColumnName = lResult.ColumnNames[i];
          Type lType = lResult.ColumnTypes[i];
          // Duplicate column names get a numeric suffix starting at 2. For example, three "Amount"
          // columns become "Amount", "Amount: 2" and "Amount: 3". A server column named "#"
          // becomes "#: 2".
          if (lTable.Columns.Contains(lColumnName))
          {
            int lCounter = 2;
            while (lTable.Columns.Contains(lColumnName + ": " + lCounter.ToString()))
              lCounter++;
            lColumnName += ": " + lCounter;
          }
          // A column with no reported type is typed as object.
          lTable.Columns.Add(lColumnName, lType ?? typeof(object));
        }
        // The column count is widened by one for the "#" column, so each value array has the right
        // width.
        lColumnsCount++;

        for (int i = 0; i < lRowsCount; i++)
        {
          object[] lValues = new object[lColumnsCount];

          lValues[0] = i + 1;
          ((object[])lResult.Rows[i]).CopyTo(lValues, 1);
          lTable.Rows.Add(lValues);
        }

        return lTable;
      }
      catch (ExceptionOlapDataPortal e)
      {
        throw new ExceptionOlapMDXBase("Failed to run DataPortal.Drillthrough()", e, e.Kind);
      }
    }

    /// <summary>
    /// Gets data from XML/A provider via DataPortal.
    /// </summary>
    /// <param name="aConnectionInfo">ConnectionInfo corresponding with XML/A provider, which we send query.</param>
    /// <param name="aDatabase">The name of database, which we send query.</param>
    public OlapDataPortalResultMDDataSet Execute(OlapConnectionInfo aConnectionInfo, string aDatabase, string aCube, string aMDX)
    {
      try
      {
        OlapDataPortalParameterMDX lParameter = new OlapDataPortalParameterMDX(aConnectionInfo, aDatabase, aMDX);
        return GetDataPortal().MDXExecute(lParameter);
      }
      catch (ExceptionOlapDataPortal e)
      {
        throw new ExceptionOlapMDXBase("Failed to run Execute", e, e.Kind);
      }
    }

    /// <summary>
    /// Gets data via Data Portal.
    /// Members on the first Axis are returned.
    /// </summary>
    /// <param name="aConnectionInfo">ConnectionInfo corresponding with XML/A provider, which we send query.</param>
    /// <param name="aDatabase">The name of database, which to send query.</param>
    /// <param name="aPageConfigXML">PageConfigurationXML get thir config - XPATH</param>
    /// <param name="aFirstMeasure">unique name of first measure</param>
    /// <param name="aCalculations">The collection of Calculations for MDX filter simulatation.</param>
    public List<MemberItem> MembersForDrillByGet(OlapConnectionInfo aConnectionInfo, string aDatabase, string aPageConfigXML, string aFirstMeasure, Dictionary<string, CalculationMDX> aCalculations, string aHierarchyID, bool aIsTable)
    {
      try
      {
        // The table view and the treemap view each build their own drill-by MDX.
        var lMDX = aIsTable ? MDXBuilder.MDXForDrillByGet(aPageConfigXML, aCalculations, aHierarchyID, aConnectionInfo.ServerVersion, aFirstMeasure) : TreeMapMDXBuilder.MDXForDrillByGet(aPageConfigXML, aCalculations, aHierarchyID, aConnectionInfo.ServerVersion, aFirstMeasure);

        OlapDataPortalParameterMDX lParameter = new OlapDataPortalParameterMDX
        (
          aConnectionInfo,
          aDatabase,
          lMDX
        );
        OlapDataPortalResultMDDataSet lOlapDataPortalResultMDDataSet = GetDataPortal().MDXExecute(lParameter);
        List<MemberItem> lResult = new List<MemberItem>();

        using (StringReader lStringReader = new StringReader(lOlapDataPortalResultMDDataSet.MDDataSet))
        using (XmlReader lXmlReader = new XmlTextReader(lStringReader) { XmlResolver = null })
        {
          XMLAResultParser.ReadStartElements(lXmlReader, "root");
          lXmlReader.ReadStartElement("root");  // root
          while (lXmlReader.Name != "Axes") lXmlReader.Skip();
          lXmlReader.ReadStartElement("Axes");  // Axes
          //  -> Axis
          lXmlReader.ReadStartElement("Axis");  // Axis
          if (lXmlReader.IsStartElement("Tuples") && lXmlReader.IsEmptyElement)
            lXmlReader.Skip();
          else
          {
            int lLevelDepth = lXmlReader.Depth;

            lXmlReader.ReadStartElement("Tuples");  // Tuples
            do
            {
              int lTupleLevelDepth = lXmlReader.Depth;

              lXmlReader.ReadStartElement("Tuple");  // Tuple
              do
              {
                if (lXmlReader.IsStartElement("Member") && !lXmlReader.IsEmptyElement)
                {
                  MemberItem lMemberItem = new MemberItem(lXmlReader);
                  if (lMemberItem.IsValid)
                    lResult.Add(lMemberItem);
                }
                else
                  lXmlReader.Skip();

                lXmlReader.MoveToContent();
              } while (lTupleLevelDepth < lXmlReader.Depth);

              lXmlReader.ReadEndElement(); // Tuple

              lXmlReader.MoveToContent();
            } while (lLevelDepth < lXmlReader.Depth);
            lXmlReader.ReadEndElement(); // Tuples
          }
        }

        // Members are returned in the reverse order of the first axis.
        lResult.Reverse();
        return lResult;
      }
      catch (ExceptionOlapDataPortal e)
      {
        throw new ExceptionOlapMDXBase("Failed to run MembersForDrillByGet", e, e.Kind);
      }
    }

    /// <summary>
    /// Gets the members for seaching.
    /// </summary>
    /// <param name="aHierarchy">The hierarchy.</param>
    /// <param name="aLevelIDs">The level ids.</param>
    /// <param name="aWhatToSearch">The what to search.</param>
    /// <param name="aKeyMode">if set to <c>true</c> [key mode].</param>
    /// <param name="aProperty">The Member Property Name.</param>
    /// <param name="aAproximateMode">if set to <c>true</c> [approximate mode].</param>
    public List<MemberItem> MembersSearch(OlapHierarchyObjectBase aHierarchy, List<string> aWhatToSearch, string[] aLevelIDs, bool aKeyMode, string aProperty, bool aAproximateMode)
    {
      MDXBuilderForSearch lMDXBuilderForSearch = new MDXBuilderForSearch(aWhatToSearch, aAproximateMode, aHierarchy.ID, aHierarchy.Cube, aLevelIDs, aKeyMode, aProperty, aHierarchy.ConnectionInfo.ServerVersion);
      OlapDataPortalResultMDDataSet lDataSet = Execute(aHierarchy.ConnectionInfo, aHierarchy.Database, aHierarchy.Cube, lMDXBuilderForSearch.MDX);
      // Failures are wrapped by Execute, so this method needs no catch of its own.
      using (StringReader lStringReader = new StringReader(lDataSet.MDDataSet))
      using (XmlReader lXmlReader = new XmlTextReader(lStringReader) { XmlResolver = null })
        return XMLAResultParser.MembersGet(lXmlReader);
    }

    /// <summary>
    /// Gets all levels that are part of a given set.
    /// </summary>
    /// <param name="aSet">set</param>
    /// <returns>list of all levels in set</returns>
    public List<OlapLevelObjectBase> SetLevelsGet(OlapSetObjectBase aSet)
    {
      try
      {
        OlapDataPortalParameterMDX lParameter = new OlapDataPortalParameterMDX
        (
          aSet.ConnectionInfo,
          aSet.Database,
          MDXBuilderBase.MDXForSetLevelsGet(aSet)
        );
        OlapDataPortalResultMDDataSet lDataSet = GetDataPortal().MDXExecute(lParameter);
        using (StringReader lStringReader = new StringReader(lDataSet.MDDataSet))
        using (XmlReader lXmlReader = new XmlTextReader(lStringReader) { XmlResolver = null })
        {
          String lLevelNumbers = XMLAResultParser.ScalarGet(lXmlReader);

          if (!String.IsNullOrEmpty(lLevelNumbers))
          {
            // Level numbers arrive separated by ';', and empty entries are dropped. For example,
            // "0;2;" gives 0 and 2. int.Parse throws on any entry that is not a number.
            String[] lNumbersAsStrings = lLevelNumbers.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

            if (lNumbersAsStrings.Length > 0)
            {
              // convert numbers from strings to ints
              List<int> lLevelNumbersList = new List<int>();
              foreach (String s in lNumbersAsStrings)
              {
                lLevelNumbersList.Add(int.Parse(s));
              }

              // take only those levels than are numbered with valid number
              List<OlapLevelObjectBase> lLevelsToReturn = aSet.HierarchyObject.LevelsGet();

              // The loop walks backward so that RemoveAt does not shift items that are still to be
              // checked. With levels 0 to 3 and numbers "0;2", levels 0 and 2 are kept.
              for (int i = lLevelsToReturn.Count - 1; i >= 0; i--)
              {
                if (!lLevelNumbersList.Contains(lLevelsToReturn[i].LevelNumber))
                  lLevelsToReturn.RemoveAt(i);
              };

              return lLevelsToReturn;
            }
          }

          // An empty or missing scalar yields an empty list, not null.
          return new List<OlapLevelObjectBase>(0);
        }
      }
      catch (ExceptionOlapDataPortal e)
      {
        throw new ExceptionOlapMDXBase("Failed to run SetLevelsGet()", e, e.Kind);
      }
    }

    /// <summary>
    /// Gets elements that are part of a given set.
    /// </summary>
    /// <param name="aSet">set</param>
    /// <param name="aLevel">The a level.</param>
    /// <param name="aPageConfigXML">The a page config XML.</param>
    /// <param name="aFirstMeasure">The a first measure.</param>
    /// <param name="aSubSelect">if set to <c>true</c> [a sub select].</param>
    /// <param name="aType">Type of the a.</param>
    /// <param name="aState">State of the a.</param>
    /// <returns>List of pairs: element and boolean information about ChildrenCount &gt; 0</returns>
    public List<Pair<MemberItem, bool>> SetElementsGet(OlapSetObjectBase aSet, OlapLevelObjectBase aLevel, String aPageConfigXML, string aFirstMeasure, bool aSubSelect, SetMDXType aType, Object aState, bool aIsTable)
    {
      try
      {
        OlapDataPortalParameterMDX lParameter = new OlapDataPortalParameterMDX
        (
          aSet.ConnectionInfo,
          aSet.Database,
          aIsTable ? MDXBuilder.MDXForSetElememtsGet(aSet, aPageConfigXML, aFirstMeasure, aSubSelect, aType, aState) : TreeMapMDXBuilder.MDXForSetElememtsGet(aSet, aLevel, aPageConfigXML, aFirstMeasure, aSubSelect, aType, aState)
        );
        OlapDataPortalResultMDDataSet lDataSet = GetDataPortal().MDXExecute(lParameter);
        using (StringReader lStringReader = new StringReader(lDataSet.MDDataSet))
        using (XmlReader lXmlReader = new XmlTextReader(lStringReader) { XmlResolver = null })
          return XMLAResultParser.SetElementsGet(lXmlReader);
      }
      catch (ExceptionOlapDataPortal e)
      {
        throw new ExceptionOlapMDXBase("Failed to run SetElementsGet()", e, e.Kind);
      }
    }

    /// <summary>
    /// Executes given MDX with calculatedSets and returns the hierarchies, that where created without
    /// errors.
    /// </summary>
    /// <param name="aSets">The calculated-sets.</param>
    /// <param name="aID">ID of the set in treeView.</param>
    /// <param name="aConfiguration">Configuration of the set.</param>
    /// <param name="aMDX">The mdx, which to execute.</param>
    public IList<string> TestForCalculatedSet(OlapSetCollectionBase aSets, string aID, XmlNode aConfiguration, string aMDX)
    {
      try
      {
        OlapDataPortalParameterMDX lParameter = new OlapDataPortalParameterMDX(aSets.ConnectionInfo, aSets.Database, MDXBuilderBase.MDXTestForCalculatedSetCreateGet(aSets.Cube, aID, aConfiguration, aMDX, aSets.CalculationMDXs, aSets.ConnectionInfo.ServerVersion));
        OlapDataPortalResultMDDataSet lDataSet = GetDataPortal().MDXExecute(lParameter);

        using (StringReader lStringReader = new StringReader(lDataSet.MDDataSet))
        using (XmlTextReader lXmlReader = new XmlTextReader(lStringReader) { XmlResolver = null })
          return XMLAResultParser.CalculatedSetHierarchiesGet(lXmlReader);
      }
      catch (ExceptionOlapDataPortal e)
      {
        throw new ExceptionOlapMDXBase("Failed to run TestForCalculatedSet()", e, e.Kind);
      }
      catch (ExceptionASReturnedErrorsInMDDataSet e)
      {
        throw new ExceptionOlapMDXBase("Failed to run TestForCalculatedSet()", e, e.Kind);
      }
    }

    /// <summary>
    /// Runs an update query on the cube. Only DML and cube maniuplation commands line INSERT, DELETE, PROCESS CUBE are allowed.
    /// </summary>
    /// <param name="aConnectionInfo">  Connection info. </param>
    /// <param name="aDatabase">        Name of database. </param>
    /// <param name="aUpdateQuery">    Update query. </param>
    /// <returns>
    /// true if it succeeds, false if it fails.
    /// </returns>
    /// <exception cref="OlapFramework.Exceptions.ExceptionOlapMDXBase">Failed to run DataPortal.UpdateCube()</exception>
    public bool UpdateCube(OlapConnectionInfo aConnectionInfo, string aDatabase, string aUpdateQuery)
    {
      try
      {
        // The query text is passed to the portal as given.
        OlapDataPortalParameterUpdateCube lParameter = new OlapDataPortalParameterUpdateCube(aConnectionInfo, aDatabase, aUpdateQuery);
        OlapDataPortalResultStatus lResult = GetDataPortal().UpdateCube(lParameter);
        // Status comes from the portal. Failures that raise a portal exception are thrown instead
        // of returning false.
        return lResult.Status;
      }
      catch (ExceptionOlapDataPortal e)
      {
        throw new ExceptionOlapMDXBase("Failed to run DataPortal.UpdateCube()", e, e.Kind);
      }
    }

    /// <summary>
    /// Cancels the specified ID.
    /// </summary>
    /// <param name="aID">The ID.</param>
    public void Cancel(string aID)
    {
      try
      {
        // The ID must be one returned by Queue.
        GetDataPortal().Cancel(aID);
      }
      catch (ExceptionOlapDataPortal e)
      {
        throw new ExceptionOlapMDXBase("Failed to cancel MDX.", e, e.Kind);
      }
    }

    /// <summary>
    /// Pings the data portal for the query with the specified ID.
    /// </summary>
    /// <param name="aID">ID of query to check.</param>
    public void Ping(string aID)
    {
      try
      {
        GetDataPortal().Ping(aID);
      }
      catch (ExceptionOlapDataPortal e)
      {
        throw new ExceptionOlapMDXBase("Failed to ping", e, e.Kind);
      }
    }

    /// <summary>
    /// Queue the an MDX execution.
    /// Execution can be halted using <see cref="Cancel" />.
    /// </summary>
    /// <param name="aConnectionInfo">The a connection info.</param>
    /// <param name="aDatabase">The a database.</param>
    /// <param name="aCube">The a cube.</param>
    /// <param name="aPageConfigXML">The a page config XML.</param>
    /// <param name="aCalculations">The a calculations.</param>
    /// <param name="aIsChildrenCount">True if this is set structure children count query. If true, the COUNT filter (per measure tab) will be disregarded.</param>
    /// <param name="aTmpFileToWrite">The Temporary file to write - if file is provided, afterdownload the function will rename the file to this name.</param>
    /// <param name="aUserID">The user ID.</param>
    /// <param name="aSubSelect">
    /// Indicates if the axis filtering (from the second axis to the last one) should be done via member key in hierarchy (TRUE) or using the IN filtering condition - subSelect (FALSE).
    /// </param>
    /// <param name="aRequestInfo">Additional information about executed query</param>
    /// <returns>ID of query. This ID is used in <see cref="Cancel"/>. This function should be called always from new thread becasue of long running time.</returns>
    public String Queue(OlapConnectionInfo aConnectionInfo, string aDatabase, string aCube, String aPageConfigXML, Dictionary<string, CalculationMDX> aCalculations, bool aIsChildrenCount, bool aSubSelect, string aTmpFileToWrite, Int32 aUserID, ref OlapRequestInfo aRequestInfo)
    {
      try
      {
        // FilenamePhysical tells the portal which file to write the result to.
        OlapDataPortalParameterPage lParameter = new OlapDataPortalParameterPage(aConnectionInfo, aDatabase, aCube, aPageConfigXML, aCalculations, aIsChildrenCount, aSubSelect, null, aUserID) { FilenamePhysical = aTmpFileToWrite };
        // aRequestInfo is passed by reference, so the portal can update the caller's request info.
        return GetDataPortal().Queue(lParameter, ref aRequestInfo);
      }
      catch (ExceptionOlapDataPortal e)
      {
        throw new ExceptionOlapMDXBase("Failed to run MDX.", e, e.Kind);
      }
    }

    /// <summary>
    /// Wait for result of the query and write result into stream. If there is no result in stream, 
    /// read result from the file, that was specified in Queue function. This function should be 
    /// called always from new thread becasue of long running time. 
    /// Result is written into file or to stream once this function returns.
    /// </summary>
    /// <param name="aID">ID of query (this ID was returned by Queue function).</param>
    /// <param name="aDownloadProgressCallback">Callback reporting the download progress.</param>
    /// <param name="aStreamToWriteInto">Stream into which to write the result.
    /// Results are written directly into file on server, so aStreamToWriteInto is use only for passing result on web application.
    /// </param>
    /// <param name="aCancelDownloadEvent">The a cancel download event.</param>
    /// <returns>Information about the size of descendants</returns>
    public Dictionary<string, KeyRangeInfo> ResultGet(String aID, EventHandlerDownloadProgressChanged aDownloadProgressCallback, Stream aStreamToWriteInto, WaitHandle aCancelDownloadEvent)
    {
      try
      {
        // The portal takes the stream before the callback, which is the reverse of this method's
        // parameter order.
        return GetDataPortal().ResultGet(aID, aStreamToWriteInto, aDownloadProgressCallback, aCancelDownloadEvent);
      }
      catch (ExceptionOlapDataPortal e)
      {
        throw new ExceptionOlapMDXBase("Failed to get the results of MDX execution.", e, e.Kind);
      }
    }

    /// <summary>
    /// Test the specified server and database without resetting the executor.
    /// </summary>
    /// <param name="aConnectionInfo">The connection info.</param>
    /// <param name="aDatabase">The database.</param>
    /// <param name="aCube">The cube.</param>
    /// <param name="aServerProperties">The server properties.</param>
    /// <param name="aException">The error.</param>
    public bool Test(OlapConnectionInfo aConnectionInfo, string aDatabase, string aCube, out ServerProperties aServerProperties, out Exception aException)
    {
      // This overload tests without resetting the executor.
      return Test(aConnectionInfo, aDatabase, aCube, out aServerProperties, out aException, false);
    }

    /// <summary>
    /// Test the specified server and database.
    /// Tests are performed as usual user - if state (to test) was saved by administrator - uses connectionString that was saved instead of is provided.
    /// </summary>
    /// <param name="aConnectionInfo">The connection info.</param>
    /// <param name="aDatabase">The database.</param>
    /// <param name="aCube">The cube.</param>
    /// <param name="aServerProperties">The server properties.</param>
    /// <param name="aException">The error.</param>
    public bool Test(OlapConnectionInfo aConnectionInfo, string aDatabase, string aCube, out ServerProperties aServerProperties, out Exception aException, bool aResetExecutor)
    {
      try
      {
        // A false flag means children are not fetched, unlike the overload that returns
        // aFetchedChildren.
        OlapDataPortalResultTest lResult = GetDataPortal().Test(new OlapDataPortalParameterTest(aConnectionInfo, false, aDatabase, aCube, aResetExecutor));
        aException = lResult.Exception;
        aServerProperties = lResult.ServerProperties;
        return lResult.Success;
      }
      catch (ExceptionOlapDataPortal e)
      {
        // A Win32 error inside a portal failure is reported as a failed test with null server
        // properties, rather than thrown.
        ExceptionWin32 lE = ExceptionUtils.InnerExceptionWin32Find(e);
        if (lE != null)
        {
          aException = lE;
          aServerProperties = null;
          return false;
        }
        // Any other portal failure is rethrown without its Kind, and the message includes the
        // connection info.
        throw new ExceptionOlapMDXBase("Failed to perform a test of server: " + aConnectionInfo, e);
      }
    }

    /// <summary>
    /// Test the specified server and database.
    /// Tests are performed as usual user - if state (to test) was saved by administrator - uses connectionString that was saved instead of is provided.
    /// </summary>
    /// <param name="aConnection">The connection info.</param>
    /// <param name="aFetchedChildren">The fetched children.</param>
    /// <param name="aServerProperties">The server properties.</param>
    /// <param name="aException">The error.</param>
    public bool Test(OlapConnectionInfo aConnection, string aDatabase, string aCube, out object[] aFetchedChildren, out ServerProperties aServerProperties, out Exception aException)
    {
      try
      {
        // A true flag requests the fetched children. This overload does not pass a reset flag.
        OlapDataPortalResultTest lResult = GetDataPortal().Test(new OlapDataPortalParameterTest(aConnection, true, aDatabase, aCube));
        aFetchedChildren = lResult.FetchedChildren;
        aException = lResult.Exception;
        aServerProperties = lResult.ServerProperties;
        return lResult.Success;
      }
      catch (ExceptionOlapDataPortal e)
      {
        // As in the other overload, a Win32 error becomes a false result with null outputs instead
        // of an exception.
        ExceptionWin32 lE = ExceptionUtils.InnerExceptionWin32Find(e);
        if (lE != null)
        {
          aException = lE;
          aFetchedChildren = null;
          aServerProperties = null;
          return false;
        }
        throw new ExceptionOlapMDXBase("Failed to perform a test of server: " + aConnection, e);
      }
    }
    #endregion //OlapDataportal services


  }
}
