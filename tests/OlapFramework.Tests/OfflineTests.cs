/*
 * Tests how connection strings are built and parsed, how the remoting executor traces a connection
 * string, how cube restrictions choose dimensions, and how page XML becomes MDX through
 * MDXBuilder. PageXml builds one fixed table page, and RowsSet runs it through MDXBuilder and cuts
 * out only the rows axis set, so most MDX tests vary just the rows hierarchy's extra XML.
 * Condition wraps filter attributes into a condition on the sales amount measure. Filter and
 * sorting XML is also loaded into FilterClass and SortingClass to check their defaults and what
 * Save writes. The tracing test sets up the global Tracer and closes it before reading the trace
 * file.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using FrameworkBase.Log;
using OlapFramework.Business.Filter;
using OlapFramework.Business.Sorting;
using OlapFramework.Olap;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Source;
using OlapFramework.Olap.LocalCubes.InitStructs;
using OlapFramework.Olap.MDX;
using OlapFramework.Olap.Remoting;
using OlapFramework.Utils;
using Xunit;

namespace OlapFramework.Tests
{
  /// <summary>What 011 does without a server: connection strings, the MDX of a page, filter and sorting rules.</summary>
  public class OfflineTests
  {
    /// <summary>A table page: years on columns, categories on rows (with aRowsExtra inside their Hierarchy), aMeasure in the slice.</summary>
    public static string PageXml(string aRowsExtra, string aMeasure)
    {
      return "<Page PageType='Table'><ReportParameters Cube='Sales'/><Highlight/>" +
        "<Columns><Hierarchies><Hierarchy ID='[Time].[Calendar]'><Selection><Set LevelID='[Time].[Calendar].[Year]' Selected='true'/></Selection></Hierarchy></Hierarchies><Filters/><SortOrders/></Columns>" +
        "<Rows><Hierarchies><Hierarchy ID='[Product].[Categories]'><Selection><Set LevelID='[Product].[Categories].[Category]' Selected='true'/></Selection>" + aRowsExtra + "</Hierarchy></Hierarchies><Filters/><SortOrders/></Rows>" +
        "<Slice><Hierarchies><Hierarchy ID='[Measures]' Kind='hkMeasures'><Selection><Element LevelID='[Measures].[MeasuresLevel]' MemberID='" + aMeasure + "'/></Selection></Hierarchy></Hierarchies></Slice></Page>";
    }

    static string RowsSet(string aRowsExtra)
    {
      // The measure passed here only fills the slice; the rows set checked by callers is built
      // from aRowsExtra.
      string lMdx = new MDXBuilder(PageXml(aRowsExtra, "[Measures].[Sales Amount]"), ASServerVersion.as2005).MDX;
      // The marker "COLUMNS," plus newline and tab is 10 characters, so adding 10 lands on the
      // first character of the rows set.
      int lStart = lMdx.IndexOf("COLUMNS,\n\t") + 10;
      // Searching from lStart skips the columns axis's own DIMENSION PROPERTIES clause; for the
      // MDX expected in the calculated member test this yields "{Order(...)}" up to the closing
      // brace.
      return lMdx.Substring(lStart, lMdx.IndexOf(" DIMENSION", lStart) - lStart);
    }

    /// <summary>
    /// aAttributes is spliced into the tag unescaped, so callers pass ready-made attribute text;
    /// the empty Hierarchies element is kept in every condition.
    /// </summary>
    static string Condition(string aAttributes) { return "<Condition Measure='[Measures].[Sales Amount]' " + aAttributes + "><Hierarchies/></Condition>"; }

    [Fact]
    public void ConnectionStringsForAServerAndForACubeFile()
    {
      ConnectionString lServer = new ConnectionString { DataSource = "localhost", Catalog = "Sales Sample", LocaleID = 1033, UseSSPI = true };
      // Keys come out lower-case, the data source is quoted while the catalog is not, and "MDX
      // Unique Name Style=1" is appended.
      Assert.Equal("data source=\"localhost\";initial catalog=Sales Sample;localeidentifier=1033;integrated security=sspi;MDX Unique Name Style=1", lServer.ToString());
      // Parsing the built string must give back an equal object, so ToString and Parse must stay
      // in step.
      Assert.Equal(lServer, ConnectionString.Parse(lServer.ToString()));
      ConnectionString lCube = ConnectionString.Parse("Data Source=\"/data/sales.cub\";Password=secret;User Id=me");
      Assert.Equal("/data/sales.cub", lCube.DataSource);
      // The parsed keys are written back in a fixed order, User Id before Password, whatever order
      // the input used.
      Assert.Equal("data source=\"/data/sales.cub\";User Id=me;Password=secret;MDX Unique Name Style=1", lCube.ToString());

      OlapConnectionInfo lToServer = new OlapConnectionInfo(new ASServerInfo("localhost", ASServerVersion.as2005));
      Assert.Equal(OlapConnectionType.octAS, lToServer.Type);
      Assert.Equal("Server=localhost, ServerVersion=as2005", lToServer.ToString());
      OlapConnectionInfo lToCube = new OlapConnectionInfo(new LocalCubeInfo("/data/sales.cub", null, ASServerVersion.as2005), MDXUniqueNameStyle.unsKeyPath);
      Assert.Equal(OlapConnectionType.octLocalCube, lToCube.Type);
      Assert.Equal(ASServerVersion.as2005, lToCube.ServerVersion);
      // For a cube file connection ToString gives only the file path, unlike the "Server=...,
      // ServerVersion=..." form above.
      Assert.Equal("/data/sales.cub", lToCube.ToString());
    }

    [Fact]
    public void TheExecutorTracesConnectionStringsWithoutTheirPasswords()
    {
      string lTrace = Path.GetTempFileName();
      // Verbose level is needed so the message about creating the connection is written to the
      // temporary file.
      Tracer.ForceInitialize(lTrace, TraceLevel.Verbose, "OfflineTests");
      try
      {
        new OlapRemotingExecutor().InitializeMD(ConnectionString.Parse("Data Source=localhost;User Id=me;Password=secret"), new OlapConnectionInfo(new ASServerInfo("localhost", ASServerVersion.as2005)), "MSOLAP", 60, 3600, 3600, 3600, false);
      }
      finally { Tracer.Close(); }
      string lText = File.ReadAllText(lTrace);
      File.Delete(lTrace);
      // The password value is replaced by five asterisks while the other keys stay readable.
      Assert.Contains("Before creating new AdoMd connection. Connection string : data source=\"localhost\";User Id=me;Password=*****;", lText);
      Assert.DoesNotContain("secret", lText);
    }

    [Fact]
    public void OnlyDimensionRestrictionsChooseTheDimensionsOfALocalCube()
    {
      SourceServerItem lSource = new SourceServerItem { ServerName = StandInTests.Server.Server, ServerVersion = ASServerVersion.as2005 };
      SourceDatabaseItem lDatabase = new SourceDatabaseItem { DatabaseName = StandInTests.Database };
      lSource.Items.Add(lDatabase);
      SourceCubeItem lCube = new SourceCubeItem { CubeName = StandInTests.Cube };
      lDatabase.Items.Add(lCube);
      // Restricting to one hierarchy must leave only that hierarchy's dimension.
      lCube.Restrictions = new CubeRestrictions { DimensionHierarchyRestrictions = CubeRestrictions.DimensionRestrictionsPrepare(new List<string> { "[Time].[Calendar]" }) };
      lCube.DimensionsFetch();
      Assert.Equal(new[] { "Time" }, lCube.Dimensions.Select(d => d.DimensionName));
      // With only an empty KPI restriction list, no dimension is filtered out, so all three
      // dimensions come back; they are sorted because their order is not asserted.
      lCube.Restrictions = new CubeRestrictions { KpiRestrictions = new List<string>() };
      lCube.DimensionsFetch();
      Assert.Equal(new[] { "Geography", "Product", "Time" }, lCube.Dimensions.Select(d => d.DimensionName).OrderBy(n => n));
    }

    [Fact]
    public void PageWithRowsColumnsFilterSortAndCalculatedMember()
    {
      // A top count of 2 on the rows, then a sort by the calculated margin; Order='1' shows up as
      // DESC in the expected MDX.
      string lRowsExtra = "<Filter><Group>" + Condition("Condition='fcTopCount' Parameter1='2'") + "</Group></Filter>" +
        "<Sorting Order='1'><SortOrder Type='sotMeasure' Measure='[Measures].[Margin]'><Hierarchies/></SortOrder></Sorting>";
      // The format string, expression and solve order 1 given here reappear in the WITH MEMBER
      // clause below.
      Dictionary<string, CalculationMDX> lCalculations = new Dictionary<string, CalculationMDX> { { "[Measures].[Margin]", new CalculationMDX("Currency", "[Measures].[Sales Amount]-[Measures].[Cost]", 1, false, 0) } };
      // The filter nests inside the sort: TopCount is wrapped by Hierarchize and Distinct, then
      // Order applies; the slice measure becomes the WHERE tuple.
      Assert.Equal(
        "WITH\nMEMBER [Measures].[Margin] AS '[Measures].[Sales Amount]-[Measures].[Cost]',\n\tFORMAT_STRING = 'Currency',\n\tSOLVE_ORDER = 1\n" +
        "SELECT\n\t{[Time].[Calendar].[Year].AllMembers} DIMENSION PROPERTIES PARENT_UNIQUE_NAME, CHILDREN_CARDINALITY ON COLUMNS,\n" +
        "\t{Order(Distinct(Hierarchize({TopCount(\n\t{[Product].[Categories].[Category].AllMembers}, \n\t2, ([Measures].[Sales Amount]))})), ([Measures].[Margin]), DESC)} DIMENSION PROPERTIES PARENT_UNIQUE_NAME, CHILDREN_CARDINALITY ON ROWS\n" +
        "FROM [Sales]\nWHERE ([Measures].[Margin])\n",
        new MDXBuilder(PageXml(lRowsExtra, "[Measures].[Margin]"), lCalculations, false, ASServerVersion.as2005).MDX);
    }

    /// <summary>
    /// Greater puts the parameter on the left of "&lt;", Less on the right, Between joins two
    /// "&lt;=" tests with AND, and IsNonEmpty wraps the set in NonEmpty.
    /// </summary>
    [Theory]
    [InlineData("Condition='fcGreater' Parameter1='100'", "100<([Measures].[Sales Amount])")]
    [InlineData("Condition='fcLess' Parameter1='100'", "([Measures].[Sales Amount])<100")]
    [InlineData("Condition='fcBetween' Parameter1='10' Parameter2='20'", "10<=([Measures].[Sales Amount]) AND ([Measures].[Sales Amount])<=20")]
    [InlineData("Condition='fcBottomSum' Parameter1='50' IsNonEmpty='true'", "BottomSum(\n\tNonEmpty(")]
    public void FilterConditionsBecomeMdx(string aAttributes, string aExpected)
    {
      Assert.Contains(aExpected, RowsSet("<Filter><Group>" + Condition(aAttributes) + "</Group></Filter>"));
    }

    [Fact]
    public void FilterGroupsJoinAndSaveOnlyWhatDiffersFromTheDefaults()
    {
      // Two groups joined with fjtOr become a Union of their sets; tabs and newlines are stripped
      // so only the nesting is compared.
      string lTwoGroups = "<Filter JoinType='fjtOr'><Group>" + Condition("Condition='fcTopCount' Parameter1='1'") + "</Group><Group>" + Condition("Condition='fcBottomCount' Parameter1='1'") + "</Group></Filter>";
      Assert.StartsWith("{Distinct(Hierarchize(Union({TopCount(", RowsSet(lTwoGroups).Replace("\t", "").Replace("\n", ""));
      FilterClass lFilter = new FilterClass();
      XmlDocument lDocument = new XmlDocument();
      // The Filter element has no JoinType and the first group is empty.
      lDocument.LoadXml("<Filter><Group/><Group>" + Condition("Condition='fcGreater' Parameter1='100' IsGenerate='true'") + "</Group></Filter>");
      lFilter.Load(lDocument.DocumentElement);
      // A missing JoinType loads as fjtAnd, and IsGenerate on a condition shows through on the
      // filter.
      Assert.Equal(FilterJoinType.fjtAnd, lFilter.JoinType);
      Assert.True(lFilter.IsGenerate);
      XmlNode lSaved = lFilter.Save(lDocument.DocumentElement);
      // The default join type is not written back, and only one child is saved because the empty
      // group is dropped.
      Assert.Null(lSaved.Attributes["JoinType"]);
      Assert.Equal(1, lSaved.ChildNodes.Count);
    }

    [Fact]
    public void SortingNestsLevelRulesAndKeepsOrder()
    {
      // Order='2' loads as sooBASC, and ForAllLevels='false' lets a rule apply to a single level.
      string lSorting = "<Sorting Order='2' ForAllLevels='false'><SortOrder Type='sotMeasure' Measure='[Measures].[Cost]'><Hierarchies/></SortOrder>" +
        "<SortOrder Type='sotProperty' Level='[Product].[Categories].[Product]' Property='Color'/></Sorting>";
      // The property rule for the Product level becomes the true branch of an iif on
      // CurrentMember.Level, using a generated measure named from hierarchy, property and index 0;
      // the measure rule is the fallback.
      Assert.Equal("{Order({[Product].[Categories].[Category].AllMembers}, iif(([Product].[Categories].CurrentMember.Level IS [Product].[Categories].[Product]), " +
        "[Measures].[Product_Categories_Property_Color_0], ([Measures].[Cost])), BASC)}", RowsSet(lSorting));
      SortingClass lLoaded = new SortingClass();
      XmlDocument lDocument = new XmlDocument();
      lDocument.LoadXml(lSorting);
      lLoaded.Load(lDocument.DocumentElement);
      Assert.Equal(SortingOrder.sooBASC, lLoaded.Order);
      Assert.False(lLoaded.ForAllLevels);
      Assert.Equal(2, lLoaded.SortOrders.Count);
      // The rules stay in document order, so the property rule is second.
      Assert.Equal(SortOrderType.sotProperty, ((SortOrderClass)lLoaded.SortOrders[1]).Type);
    }

    [Fact]
    public void AdditionalParametersKeepEqualsSignsInValuesAndSkipBlankItems()
    {
      OlapConnectionInfo lInfo = new OlapConnectionInfo(new ASServerInfo("localhost", ASServerVersion.as2005));
      // The trailing "; " is a blank item and is skipped; the value is split at its first "="
      // only, so the quoted text keeps its own "=" and its quotes.
      lInfo.AdditionalParametersSet("Timeout=30;Extended Properties=\"Provider=MSOLAP\"; ");
      Assert.Equal(2, lInfo.AdditionalParameters.Count);
      Assert.Equal("\"Provider=MSOLAP\"", lInfo.AdditionalParameters["Extended Properties"]);
    }

    [Fact]
    public void MeasuresBeforeAHierarchyOnColumnsLeaveThatHierarchyLastOnColumns()
    {
      string lPage = "<Page PageType='Table'><ReportParameters Cube='Sales'/><Highlight/>" +
        "<Columns><Hierarchies><Hierarchy ID='[Measures]' Kind='hkMeasures'><Selection><Element LevelID='[Measures].[MeasuresLevel]' MemberID='[Measures].[Growth]'/></Selection></Hierarchy>" +
        "<Hierarchy ID='[Time].[Calendar]'><Selection><Set LevelID='[Time].[Calendar].[Year]' Selected='true'/></Selection></Hierarchy></Hierarchies><Filters/><SortOrders/></Columns>" +
        "<Rows><Hierarchies><Hierarchy ID='[Product].[Categories]'><Selection><Set LevelID='[Product].[Categories].[Category]' Selected='true'/></Selection></Hierarchy></Hierarchies><Filters/><SortOrders/></Rows>" +
        "<Slice><Hierarchies/></Slice></Page>";
      // The <<HIERARCHY.LastOnColumns>> placeholder must resolve to the time hierarchy, because
      // measures come first on the columns and time last.
      Dictionary<string, CalculationMDX> lCalculations = new Dictionary<string, CalculationMDX> { { "[Measures].[Growth]", new CalculationMDX("Percent", "[Measures].[Sales Amount]/(<<HIERARCHY.LastOnColumns>>.PrevMember, [Measures].[Sales Amount])", 1, false, 0) } };
      Assert.Contains("/([Time].[Calendar].PrevMember, [Measures].[Sales Amount])", new MDXBuilder(lPage, lCalculations, false, ASServerVersion.as2005).MDX);
    }

    [Fact]
    public void AnEmptyFilterGroupIsSkipped()
    {
      // An empty first group must not stop the second group's TopCount from reaching the rows set.
      Assert.Contains("TopCount(", RowsSet("<Filter><Group/><Group>" + Condition("Condition='fcTopCount' Parameter1='2'") + "</Group></Filter>"));
    }

    [Fact]
    public void ReadBlockCopiesEachCharacterOnce()
    {
      StringWriter lCopy = new StringWriter();
      // Everything read is also written to lCopy, which outlives the reader.
      using (StreamReaderAndWriter lReader = new StreamReaderAndWriter(new MemoryStream(Encoding.UTF8.GetBytes("<Row/>")), Encoding.UTF8, false, lCopy))
      {
        char[] lBuffer = new char[16];
        // The buffer holds 16 characters but the input has 6, so the count is 6.
        Assert.Equal(6, lReader.ReadBlock(lBuffer, 0, lBuffer.Length));
      }
      // The copy must hold the text exactly once.
      Assert.Equal("<Row/>", lCopy.ToString());
    }
  }
}
