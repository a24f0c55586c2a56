/*
 * Runs the framework's query executor, metadata collections, security manager, local cube
 * generation and several helper classes against the sample server "localhost", whose content comes
 * from the XML data file beside the test assembly. Most expected values are derived from that file
 * rather than written out, so a test checks that results match what the file holds. PageCells
 * turns an MDX result file into cells keyed "year|category", and TopMembers maps the data file's
 * leaf keys to the same captions, so the two can be compared. Fetched fills a metadata collection
 * and returns its keys. The nested classes are minimal subclasses of the framework's metadata
 * bases that the collections create their items from.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using OlapFramework.Business.Filter;
using OlapFramework.Business.Sorting;
using OlapFramework.Data;
using OlapFramework.Exceptions;
using OlapFramework.Olap;
using OlapFramework.Olap.DataPortal;
using OlapFramework.Olap.DataPortal.Parameters;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination.Actions;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Source;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Source.Actions;
using OlapFramework.Olap.MDX;
using OlapFramework.Olap.Metadata;
using OlapFramework.Olap.Security;
using Xunit;

namespace OlapFramework.Tests
{
  /// <summary>Jobs of 011 run against the Analysis Services stand-in and its sample database (Data/localhost.xml).</summary>
  public class StandInTests
  {
    /// <summary>
    /// The single database and cube of the data file; the Members constructor reads them as well.
    /// </summary>
    public const string Database = "Sales Sample", Cube = "Sales";
    public static readonly ASServerInfo Server = new ASServerInfo("localhost", ASServerVersion.as2005);
    /// <summary>
    /// Each read builds a new OlapConnectionInfo, so no test shares a connection object with
    /// another.
    /// </summary>
    public static OlapConnectionInfo Connection { get { return new OlapConnectionInfo(Server); } }
    /// <summary>The test domain has no entry assembly to find OlapExecutor.exe beside; the pool runs in process anyway.</summary>
    static StandInTests() { FrameworkBase.Config.ConfigMapBase.AllowPostDeserializeActions = false; }
    /// <summary>
    /// Resolved from the folder of the assembly holding MDXExecuter, so the file is found whatever
    /// the working directory is.
    /// </summary>
    static string DataFile { get { return Path.Combine(Path.GetDirectoryName(typeof(MDXExecuter).Assembly.Location), "Data/localhost.xml"); } }
    /// <summary>
    /// Reloads and parses the file on every read and takes the first Cube element only.
    /// </summary>
    static XElement CubeXml { get { return XDocument.Load(DataFile).Descendants("Cube").First(); } }

    [Fact]
    public void TestPassesForTheSampleServerAndFailsForAnUnknownOne()
    {
      ServerProperties lProperties;
      Exception lError;
      // Prefixing "" turns a null error into an empty message, so a failed Test shows its
      // exception in the assertion text.
      Assert.True(MDXExecuter.Instance.Test(Connection, Database, Cube, out lProperties, out lError), "" + lError);
      Assert.Equal(ServerPropertiesValidationResult.spvrSuccess, lProperties.ServerVersionValidate());
      // An unknown host must make Test return false and report an error of exactly this connection
      // exception type, because IsType does not accept derived types.
      Assert.False(MDXExecuter.Instance.Test(new OlapConnectionInfo(new ASServerInfo("nosuchserver", ASServerVersion.as2005)), Database, Cube, out lProperties, out lError));
      Assert.IsType<OlapFramework.AdomdClient.AdomdConnectionException>(lError);
    }

    [Fact]
    public void CollectionsFetchWhatTheDataFileHolds()
    {
      XElement lCube = CubeXml;
      Assert.Equal(new[] { Database }, Fetched(new Dbs(Connection)));
      Assert.Equal(new[] { Cube }, Fetched(new Cubes(Connection, Database)));
      // The expected set is every Dimension element's Name in brackets plus "[Measures]". Both
      // sides are sorted, so only the names are compared and not their order.
      Assert.Equal(lCube.Elements("Dimension").Select(d => "[" + d.Attribute("Name").Value + "]").Concat(new[] { "[Measures]" }).OrderBy(n => n), Fetched(new Dims(Connection, Database, Cube)).OrderBy(n => n));
      Assert.Equal(new[] { "[Time].[Calendar]" }, Fetched(new Hiers(Connection, Database, Cube, "[Time]")));
      // Expects "(All)" first, then the Level elements of the first Dimension element in file
      // order; a Level named Year gives "[Time].[Calendar].[Year]".
      Assert.Equal(new[] { "(All)" }.Concat(lCube.Element("Dimension").Elements("Level").Select(l => l.Attribute("Name").Value)).Select(n => "[Time].[Calendar].[" + n + "]"), Fetched(new Levels(Connection, Database, Cube, "[Time]", "[Time].[Calendar]")));
      Assert.Equal(lCube.Descendants("Measure").Select(m => "[Measures].[" + m.Attribute("Name").Value + "]").OrderBy(n => n), Fetched(new Measures(Connection, Database, Cube)).OrderBy(n => n));
      // A level with a null parent lists all members of the City level.
      Members lCities = new Members(Connection, "[Geography].[Locations]", "[Geography].[Locations].[City]", null);
      // Expected captions are the Geography Member elements with no child elements, in file order,
      // so this also checks the order in which the members come back.
      Assert.Equal(lCube.Elements("Dimension").Single(d => d.Attribute("Name").Value == "Geography").Descendants("Member").Where(m => !m.HasElements).Select(m => m.Attribute("Name").Value), Fetched(lCities).Select(id => lCities[id].Caption));
    }

    [Fact]
    public void DrillDownReturnsTheChildrenOfTheMember()
    {
      Members lYears = new Members(Connection, "[Time].[Calendar]", "[Time].[Calendar].[Year]", null);
      // Single fails unless exactly one year has the caption "2023"; its unique ID becomes the
      // parent for the drill-down.
      string l2023 = Fetched(lYears).Single(id => lYears[id].Caption == "2023");
      // A null level with a parent member ID asks for that member's children, which must come back
      // as the four quarters in order.
      Members lQuarters = new Members(Connection, "[Time].[Calendar]", null, l2023);
      Assert.Equal(new[] { "Q1 2023", "Q2 2023", "Q3 2023", "Q4 2023" }, Fetched(lQuarters).Select(id => lQuarters[id].Caption));
    }

    [Fact]
    public void SecurityManagerReadsTheSampleRole()
    {
      RoleInfo lRole = SecurityManager.Instance.RoleInfoGet(Server, Database, Cube, "Sales Readers");
      Assert.Equal("Sales Readers", lRole.Name);
      Assert.True(lRole.DrillthroughEnabled);
      Assert.False(lRole.WriteBackEnabled);
      XElement lPermission = XDocument.Load(DataFile).Descendants("DimensionPermission").Single();
      // AllowedSet is a braced, comma-separated set; the braces are trimmed, it is split on commas
      // and each name is trimmed, and the result must equal the restriction array stored under
      // "[Geography].[City]". Single requires exactly one DimensionPermission in the file.
      Assert.Equal(lPermission.Attribute("AllowedSet").Value.Trim('{', '}').Split(',').Select(m => m.Trim()), (string[])lRole.Restrictions["[Geography].[City]"]);
    }

    [Fact]
    public void CubesCheckKeepsTheCubesThatExist()
    {
      CollectionInfo lCubes = new CollectionInfo();
      // Items maps a database name to its list of cube names; the second cube does not exist.
      lCubes.Items.Add(Database, new List<string> { Cube, "No Such Cube" });
      CollectionInfo lFound = SecurityManager.Instance.CubesExistCheck(Server, lCubes);
      // The returned collection keeps only the cubes the server has.
      Assert.Equal(new[] { Cube }, (List<string>)lFound.Items[Database]);
    }

    [Fact]
    public void RoleSetDeletedAndRestoredKeepsItsRights()
    {
      // The final assertion expects both drillthrough and write-back to come back enabled for this
      // role.
      RoleInfo lRole = new RoleInfo("Test Writers", true, true);
      lRole.Restrictions["[Product].[Product]"] = new[] { "[Product].[Categories].&[P01]" };
      SecurityManager.Instance.RoleInfoSet(Server, Database, Cube, lRole);
      // The backup is taken before the delete, so it still holds the role and its restriction.
      RolesBackupInfo lBackup = SecurityManager.Instance.RolesBackupGet(Server, Database, new List<string> { lRole.Name });
      SecurityManager.Instance.RoleInfoDelete(Server, Database, Cube, lRole.Name);
      Assert.Null(SecurityManager.Instance.RoleInfoGet(Server, Database, Cube, lRole.Name));
      // Overwrite restores the role from the backup; the null third argument is passed as it
      // stands.
      SecurityManager.Instance.RolesBackupRestore(Server, Database, null, lBackup, RolesRestoreKind.rrkOverwrite);
      RoleInfo lRestored = SecurityManager.Instance.RoleInfoGet(Server, Database, Cube, lRole.Name);
      // The role is removed again before the assertions, so an assertion that fails does not leave
      // it on the server.
      SecurityManager.Instance.RoleInfoDelete(Server, Database, lRole.Name);
      Assert.True(lRestored.DrillthroughEnabled && lRestored.WriteBackEnabled);
      Assert.Equal(new[] { "[Product].[Categories].&[P01]" }, (string[])lRestored.Restrictions["[Product].[Product]"]);
    }

    [Fact]
    public void DrillthroughReturnsTheFactRowsOfTheCell()
    {
      bool lFailed;
      // The drillthrough statement for the cell of one product category and Sales Amount gets a
      // DRILLTHROUGH MAXROWS 1000 prefix; 1000 is above the 114 expected rows, so the cap does not
      // cut the result.
      string lQuery = "DRILLTHROUGH MAXROWS 1000\n" + MDXBuilderBase.MDXForDrillthroughGet("[Sales]", new[] { "[Product].[Categories].&[BIK]" }, "[Measures].[Sales Amount]");
      System.Data.DataTable lRows = MDXExecuter.Instance.Drillthrough(Connection, Database, lQuery, null, null, out lFailed);
      Assert.False(lFailed);
      Assert.Equal(114, lRows.Rows.Count);
      // The column name carries the measure group's name, and each value is cast to double before
      // the rows are summed.
      Assert.Equal(590900d, lRows.Rows.Cast<System.Data.DataRow>().Sum(r => (double)r["[Internet Sales].[Sales Amount]"]));
    }

    [Fact]
    public void ActionOnAnUnknownServerFailsWithTheConnectionError()
    {
      // ActionExecutor wraps the failure, so the connection exception is expected as the inner
      // exception, not as the thrown one.
      Exception lError = Assert.ThrowsAny<Exception>(() => ActionExecutor.ExecuteAction(new ScriptsFetchAction("nosuchserver", ASServerVersion.as2005, Database, Cube), null));
      Assert.IsType<OlapFramework.AdomdClient.AdomdConnectionException>(lError.InnerException);
    }

    [Fact]
    public void PageQueryReturnsTheSumsOfTheFactRows()
    {
      // Server cells are compared with sums computed here straight from the fact rows.
      Dictionary<string, double> lCells = PageCells(Connection), lSums = new Dictionary<string, double>();
      Dictionary<string, string> lYears = TopMembers(CubeXml, "Time"), lCategories = TopMembers(CubeXml, "Product");
      foreach (XElement lFact in CubeXml.Descendants("F"))
      {
        // The k attribute holds space-separated leaf keys, Time first and Product second.
        string[] lKeys = lFact.Attribute("k").Value.Split(' ');
        string lCell = lYears[lKeys[0]] + "|" + lCategories[lKeys[1]];
        // The first value of the m attribute is summed per cell; two facts of one year and
        // category with values 10 and 5 give 15.
        lSums[lCell] = (lSums.ContainsKey(lCell) ? lSums[lCell] : 0) + double.Parse(lFact.Attribute("m").Value.Split(' ')[0], CultureInfo.InvariantCulture);
      }
      // Every year and category pair must have a cell; PageCells keeps only cells that have a
      // value, so an empty pair fails here.
      Assert.Equal(lYears.Values.Distinct().SelectMany(y => lCategories.Values.Distinct().Select(c => y + "|" + c)).OrderBy(k => k), lCells.Keys.OrderBy(k => k));
      foreach (string lCell in lCells.Keys)
        Assert.Equal(lSums[lCell], lCells[lCell], 6);
    }

    [Fact]
    public void LocalCubeHoldsTheChosenDimensionsMeasuresAndSlice()
    {
      SourceServerItem lSource = new SourceServerItem { ServerName = "localhost", ServerVersion = ASServerVersion.as2005 };
      // Each destination item wraps its source item; the server, database and cube are chained on
      // both sides and all are selected.
      DestinationServerItem lServer = new DestinationServerItem(lSource) { Selected = true };
      SourceDatabaseItem lDatabase = new SourceDatabaseItem { DatabaseName = Database };
      lSource.Items.Add(lDatabase);
      lServer.Items.Add(new DestinationDatabaseItem(lDatabase) { Selected = true });
      SourceCubeItem lSourceCube = new SourceCubeItem { CubeName = Cube };
      lDatabase.Items.Add(lSourceCube);
      DestinationCubeItem lCube = new DestinationCubeItem(lSourceCube) { Selected = true };
      lServer.Items[0].Items.Add(lCube);
      // Dimensions, measure groups and their items are created before the selection loops below,
      // which walk HierarchyItems and the items of the first measure group.
      lCube.DimensionsCreate();
      lCube.MeasureGroupsCreate();
      foreach (DestinationDimensionItem lDimension in lCube.Dimensions)
        lDimension.ItemsCreate();
      lCube.MeasureGroups[0].ItemsCreate();
      foreach (DestinationDimensionItem lDimension in lCube.Dimensions)
        foreach (DestinationHierarchyItem lHierarchy in lDimension.HierarchyItems)
          lHierarchy.Selected = lDimension.Selected = lDimension.Name != "Geography";
      foreach (DestinationMeasureItem lMeasure in lCube.MeasureGroups[0].Items)
        lMeasure.Selected = lMeasure.Name == "Sales Amount";
      DestinationHierarchyItem lTime = lCube.Dimensions.Cast<DestinationDimensionItem>().Single(d => d.Name == "Time").HierarchyItems[0];
      // Members are fetched before the slice is marked, and the first member's children are
      // created so that they can be selected.
      lTime.MembersFetch();
      lTime.HasSliceDefined = true;
      lTime.Members[0].ItemsCreate();
      foreach (DestinationMemberItem lMember in lTime.Members[0].Items)
        lMember.Selected = lMember.Name.Contains("2024");
      GenerationAction lAction = lServer.CreateActionExecute();
      // The thread exception is used as the message, so a failed generation shows its cause.
      Assert.True(lAction.Status == ActionStatus.asSuccessed, "" + lAction.ExecutionThreadException);
      // The generated file is opened as a local cube with key-path unique names.
      Dictionary<string, double> lCells = PageCells(new OlapConnectionInfo(new LocalCubeInfo(lAction.LCPath, null, ASServerVersion.as2005), MDXUniqueNameStyle.unsKeyPath));
      // The local cube must give exactly the server's 2024 cells; leaving out Geography does not
      // change the year and category totals.
      Assert.Equal(PageCells(Connection).Where(c => c.Key.StartsWith("2024|")), lCells);
      XDocument lFile = XDocument.Load(lAction.LCPath);
      // Dimension elements, then Measure elements, in file order: Geography and every measure
      // except Sales Amount must be absent.
      Assert.Equal(new[] { "Time", "Product", "Sales Amount" }, lFile.Descendants("Dimension").Concat(lFile.Descendants("Measure")).Select(e => e.Attribute("Name").Value));
    }

    /// <summary>The cells of the page of years by categories with Sales Amount, keyed "year|category".</summary>
    static Dictionary<string, double> PageCells(OlapConnectionInfo aConnection)
    {
      OlapRequestInfo lRequest = new OlapRequestInfo(RequestKind.rkComplex);
      string lFile = Path.GetTempFileName();
      // The result is written to the temporary file, and ResultGet must finish before that file is
      // read below.
      string lID = MDXExecuter.Instance.Queue(aConnection, Database, Cube, OfflineTests.PageXml("", "[Measures].[Sales Amount]"), null, false, false, lFile, 0, ref lRequest);
      MDXExecuter.Instance.ResultGet(lID, null, new MemoryStream(), null);
      XNamespace lMd = "urn:schemas-microsoft-com:xml-analysis:mddataset";
      XDocument lResult = XDocument.Load(lFile);
      // The slicer axis is skipped. Axis 0 holds the year captions (columns) and axis 1 the
      // category captions (rows), one caption per tuple.
      List<List<string>> lAxes = lResult.Descendants(lMd + "Axis").Where(a => (string)a.Attribute("name") != "SlicerAxis").Select(a => a.Descendants(lMd + "Caption").Select(c => c.Value).ToList()).ToList();
      // Cells are keyed by CellOrdinal; empty cells have no Cell element and so no entry.
      Dictionary<int, double> lValues = lResult.Descendants(lMd + "Cell").ToDictionary(c => (int)c.Attribute("CellOrdinal"), c => double.Parse(c.Element(lMd + "Value").Value, CultureInfo.InvariantCulture));
      Dictionary<string, double> lCells = new Dictionary<string, double>();
      // The ordinal is row times column count plus column; with 3 columns, row 1 and column 2 give
      // ordinal 5. Missing ordinals are skipped, and each key is "column caption|row caption".
      for (int lRow = 0; lRow < lAxes[1].Count; lRow++)
        for (int lColumn = 0; lColumn < lAxes[0].Count; lColumn++)
          if (lValues.ContainsKey(lRow * lAxes[0].Count + lColumn))
            lCells[lAxes[0][lColumn] + "|" + lAxes[1][lRow]] = lValues[lRow * lAxes[0].Count + lColumn];
      return lCells;
    }

    /// <summary>The caption of the top level member above each leaf key of a dimension of the data file.</summary>
    static Dictionary<string, string> TopMembers(XElement aCube, string aDimension)
    {
      // Ancestors lists the nearest ancestor first, so Last is the top-level member. A leaf with
      // no Member ancestor makes Last throw, and a repeated Key makes ToDictionary throw.
      return aCube.Elements("Dimension").Single(d => d.Attribute("Name").Value == aDimension).Descendants("Member").Where(m => !m.HasElements)
        .ToDictionary(m => m.Attribute("Key").Value, m => m.Ancestors("Member").Last().Attribute("Name").Value);
    }

    static List<string> Fetched(OlapMetadataCollectionBase aCollection)
    {
      aCollection.Fetch();
      // After Fetch the collection is keyed by unique ID, and those IDs are what the tests
      // compare.
      return aCollection.Keys.Cast<string>().ToList();
    }

    #region The metadata classes a program derives from 011's bases
    /// <summary>
    /// Each object returns null from ChildCollectionCreate, so none of them exposes a child
    /// collection.
    /// </summary>
    class Db : OlapDatabaseObjectBase { public Db(string aID, string aCaption) : base(aID, aCaption) { } protected override OlapMetadataCollectionBase ChildCollectionCreate() { return null; } }
    class CubeObject : OlapCubeObjectBase { public CubeObject(string aID, string aCaption) : base(aID, aCaption) { } protected override OlapMetadataCollectionBase ChildCollectionCreate() { return null; } }
    class Dim : OlapDimensionObjectBase { public Dim(string aID, string aCaption) : base(aID, aCaption) { } protected override OlapMetadataCollectionBase ChildCollectionCreate() { return null; } }
    class Hier : OlapHierarchyObjectBase { public Hier(string aID, string aCaption) : base(aID, aCaption) { } protected override OlapMetadataCollectionBase ChildCollectionCreate() { return null; } }
    class Measure : OlapMeasureObjectBase { public Measure(string aID, string aCaption) : base(aID, aCaption) { } protected override OlapMetadataCollectionBase ChildCollectionCreate() { return null; } }
    class Member : OlapMemberObjectBase { public Member(string aID, string aCaption) : base(aID, aCaption) { } protected override OlapMetadataCollectionBase ChildCollectionCreate() { return null; } }
    class Dbs : OlapDatabaseCollectionBase { public Dbs(OlapConnectionInfo aConnection) : base(aConnection, typeof(Db)) { } }
    class Cubes : OlapCubeCollectionBase { public Cubes(OlapConnectionInfo aConnection, string aDatabase) : base(aConnection, typeof(CubeObject), aDatabase) { } }
    class Dims : OlapDimensionCollectionBase { public Dims(OlapConnectionInfo aConnection, string aDatabase, string aCube) : base(aConnection, typeof(Dim), aDatabase, aCube) { } }
    class Hiers : OlapHierarchyCollectionBase { public Hiers(OlapConnectionInfo aConnection, string aDatabase, string aCube, string aDimension) : base(aConnection, typeof(Hier), aDatabase, aCube, aDimension) { } }
    /// <summary>
    /// Levels uses OlapLevelObjectBase itself as its item type.
    /// </summary>
    class Levels : OlapLevelCollectionBase { public Levels(OlapConnectionInfo aConnection, string aDatabase, string aCube, string aDimension, string aHierarchy) : base(aConnection, typeof(OlapLevelObjectBase), aDatabase, aCube, aDimension, aHierarchy) { } }
    class Measures : OlapMeasureCollectionBase { public Measures(OlapConnectionInfo aConnection, string aDatabase, string aCube) : base(aConnection, typeof(Measure), aDatabase, aCube) { } }
    class Members : OlapMemberCollectionBase
    {
      public Members(OlapConnectionInfo aConnection, string aHierarchy, string aLevel, string aParentMember)
        : base(aConnection, typeof(Member), StandInTests.Database, StandInTests.Cube, aHierarchy.Substring(0, aHierarchy.IndexOf(']') + 1), aHierarchy, aLevel, aParentMember) { }
      protected override OlapMemberObjectBase MemberGet(string aID, string aCaption) { return new Member(aID, aCaption); }
    }
    #endregion

    [Fact]
    public void LocalCubeWithoutMeasuresOpensAndShowsItsMembers()
    {
      XDocument lData = XDocument.Load(DataFile);
      // With every MeasureGroup element removed, the saved copy describes a cube without measures.
      lData.Descendants("MeasureGroup").Remove();
      string lFile = Path.ChangeExtension(Path.GetTempFileName(), ".cub"), lResult = Path.GetTempFileName();
      lData.Save(lFile);
      OlapConnectionInfo lLocal = new OlapConnectionInfo(new LocalCubeInfo(lFile, null, ASServerVersion.as2005), MDXUniqueNameStyle.unsKeyPath);
      Assert.Contains("[Measures]", Fetched(new Dims(lLocal, Database, Cube)));
      // "[Measures]" is still listed as a dimension, but it has no measures.
      Assert.Empty(Fetched(new Measures(lLocal, Database, Cube)));
      OlapRequestInfo lRequest = new OlapRequestInfo(RequestKind.rkComplex);
      MDXExecuter.Instance.ResultGet(MDXExecuter.Instance.Queue(lLocal, Database, Cube, OfflineTests.PageXml("", ""), null, false, false, lResult, 0, ref lRequest), null, new MemoryStream(), null);
      XNamespace lMd = "urn:schemas-microsoft-com:xml-analysis:mddataset";
      // With no measure, the rows axis must still list the distinct top-level Product captions, in
      // order of first appearance in the file.
      Assert.Equal(TopMembers(CubeXml, "Product").Values.Distinct(), XDocument.Load(lResult).Descendants(lMd + "Axis").Single(a => (string)a.Attribute("name") == "Axis1").Descendants(lMd + "Caption").Select(c => c.Value));
    }

    [Fact]
    public void TreeMapTileSizesFollowAddedAndMergedTiles()
    {
      // The 2 matches the two values that Tile gives each tile.
      OlapTreeMapTree lRoot = new OlapTreeMapTree(2, new OlapFramework.Data.MemberItem("[Product]", "[Product].[All]", 0, null));
      lRoot.Add(Tile("[Product].&[A]", 3));
      lRoot.Add(Tile("[Product].&[B]", 2));
      double lMin = double.MaxValue, lMax = double.MinValue;
      // Minimum and maximum start at the opposite extremes, so the first value seen replaces both.
      lRoot.ChildrenSortParentsUpdate(ref lMin, ref lMax);
      lRoot.Add(Tile("[Product].&[C]", 4));
      // Adding C after sorting must update the root's size to 3 + 2 + 4 = 9 and place C first,
      // ahead of the larger-to-smaller order of the others.
      Assert.Equal(9d, lRoot.Measures[OlapTreeMapTree.M_SIZE_ID]);
      Assert.Equal(new[] { 4d, 3d, 2d }, lRoot.Childrens.Select(t => t.Measures[OlapTreeMapTree.M_SIZE_ID]));

      // Two tiles share the unique name A, and the later one receives child A1 only after it has
      // been added to the root.
      OlapTreeMapTree lMerged = new OlapTreeMapTree(2, new OlapFramework.Data.MemberItem("[Product]", "[Product].[All]", 0, null)), lLater = Tile("[Product].&[A]", 0);
      lMerged.Add(Tile("[Product].&[A]", 1));
      lMerged.Add(lLater);
      lLater.Add(Tile("[Product].&[A1]", 1));
      lMerged.SubTreeRearange();
      // Rearranging must merge the two A tiles into one, which then holds A1 as its single child.
      Assert.Equal(new[] { "[Product].&[A1]" }, lMerged.Childrens.Single().Childrens.Select(t => t.MemberItem.UniqueName));
    }

    static OlapTreeMapTree Tile(string aUniqueName, double aSize)
    {
      // The values are the size and 0, the two captions are null and both values are numeric; the
      // member sits at level 1 under "[Product]".
      return new OlapTreeMapTree(new[] { aSize, 0d }, new string[2], new[] { MeasureValueType.mvtNumber, MeasureValueType.mvtNumber }, new OlapFramework.Data.MemberItem("[Product]", aUniqueName, 1, null));
    }

    [Fact]
    public void FilterAndSortConditionsSaveAndLoadAgain()
    {
      XmlDocument lDocument = new XmlDocument();
      lDocument.LoadXml("<Rules/>");
      FilterConditionClass lCondition = new FilterConditionClass { ConditionType = FilterConditionType.fctMeasureValue, Measure = "[Measures].[Sales Amount]", Parameter1 = "3" };
      FilterConditionClass lLoaded = new FilterConditionClass();
      // Save writes the condition under the Rules element, and Load reads the returned node back
      // into a new object.
      lLoaded.Load(lCondition.Save(lDocument.DocumentElement));
      Assert.Equal("[Measures].[Sales Amount]", lLoaded.Measure);
      // A measure-value condition that names no hierarchies does not override the context.
      Assert.False(lLoaded.ContextIsOverridden());

      lDocument.LoadXml("<SortOrder Type='1' Measure='[Measures].[Cost]'><Hierarchies><Hierarchy ID='[Time].[Calendar]'/></Hierarchies></SortOrder>");
      SortOrderClass lSortOrder = new SortOrderClass();
      lSortOrder.Load(lDocument.DocumentElement);
      // Loading twice into the same object must still leave the measure and the overridden context
      // that the XML states.
      lSortOrder.Load(lDocument.DocumentElement);
      Assert.Equal("[Measures].[Cost]", lSortOrder.Measure);
      // A Hierarchies list in the saved sort order makes the context count as overridden.
      Assert.True(lSortOrder.ContextIsOverridden());
    }

    [Fact]
    public void SearchWithoutAHitEndsInBothDirections()
    {
      OlapDataTree lTop = new OlapDataTree("Years"), lLeft = new OlapDataTree("Categories");
      lTop.ChildAdd(new OlapDataTree("2023"));
      lLeft.ChildAdd(new OlapDataTree("Bikes"));
      OlapSearch lSearch = new OlapSearch(lTop, lLeft, new OlapDataArray(lLeft, lTop)) { Pattern = "Boats" };
      // With no match, the search must stop and return false both forward and backward.
      Assert.False(lSearch.FindNext(true));
      Assert.False(lSearch.FindNext(false));
      lSearch.Pattern = "bikes";
      // The lowercase pattern finds "Bikes", so matching ignores case.
      Assert.True(lSearch.FindNext(true));
    }

    [Fact]
    public void LocalCubeFailureKeepsItsTypeAcrossProcesses()
    {
      ExceptionLocalCube lSent = new ExceptionLocalCube(ExceptionLocalCubeType.elcLockedFile, new IOException("in use"));
      System.Runtime.Serialization.Formatters.Binary.BinaryFormatter lFormatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
      MemoryStream lStream = new MemoryStream();
      lFormatter.Serialize(lStream, lSent);
      lStream.Position = 0;
      // A binary serialization round trip, as used between processes, must keep the exception's
      // Type.
      Assert.Equal(ExceptionLocalCubeType.elcLockedFile, ((ExceptionLocalCube)lFormatter.Deserialize(lStream)).Type);
    }

    [Fact]
    public void ConnectionStringsWithPasswordsOfOtherCaseDiffer()
    {
      // Passwords that differ only in case give different connection strings.
      Assert.NotEqual(ConnectionString.Parse("Data Source=localhost;User Id=me;Password=Secret"), ConnectionString.Parse("Data Source=localhost;User Id=me;Password=secret"));
      // Data source and user ID are compared without regard to case.
      Assert.Equal(ConnectionString.Parse("Data Source=localhost;User Id=me;Password=Secret"), ConnectionString.Parse("Data Source=LOCALHOST;User Id=ME;Password=Secret"));
    }
  }
}
