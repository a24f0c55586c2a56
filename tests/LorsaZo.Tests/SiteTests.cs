/*
 * Runs two checks of the business layer. The first hosts the web services site with WebHost.exe
 * under mono in a throwaway directory, sends it a Table page query through a remote OLAP data
 * portal, and requires every returned cell to equal the sum that LorsaZoFixture.Sums computes from
 * the sample fact rows. The steps run in order: copy the site, the assemblies and the data, pick a
 * free loopback port, start the host, poll its WSDL until it answers, then query and compare. The
 * host process and the directory are removed afterwards, whether or not the test passed. The
 * second check confirms that a report row keeps its own key separate from its cube key, both in
 * insert parameters and in loaded columns.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Xml.Linq;
using FrameworkBase.Business;
using FrameworkBase.Business.DataPortal;
using LorsaZo.Business;
using OlapFramework.Olap;
using OlapFramework.Olap.DataPortal;
using OlapFramework.Olap.DataPortal.Parameters;
using Xunit;

namespace LorsaZo.Tests
{
  /// <summary>009's services site (009_LorsaZo/Site) served by WebHost.exe on a free port, as ./start.sh services serves it, and the rows of its business data portal.</summary>
  public class SiteTests
  {
    [Fact]
    public void PageQueryThroughTheSiteReturnsTheStandInsSums()
    {
      // The Guid makes the site directory unique, so parallel or leftover runs cannot collide.
      // lBase is where the test's own build output lies.
      string lSite = Path.Combine(Path.GetTempPath(), "lorsazo-site-" + Guid.NewGuid().ToString("N")), lBase = AppDomain.CurrentDomain.BaseDirectory;
      // SourceDirGet resolves the site sources relative to this source file, so the test only
      // works inside the source tree. CreateDirectory returns the existing directory on repeat
      // calls.
      foreach (string lFile in Directory.GetFiles(Path.Combine(SourceDirGet(), "../../009_LorsaZo/Site")))
        File.Copy(lFile, Path.Combine(Directory.CreateDirectory(lSite).FullName, Path.GetFileName(lFile)));
      Directory.CreateDirectory(Path.Combine(lSite, "FileCache"));
      Directory.CreateDirectory(Path.Combine(lSite, "bin/Data"));
      // Copies each dll plus WebHost.exe from the test output into bin, leaving out the xunit and
      // test assemblies, so the host loads the same builds as the test.
      foreach (string lName in Directory.GetFiles(lBase).Select(Path.GetFileName).Where(f => (f.EndsWith(".dll") || f == "WebHost.exe") && !f.StartsWith("xunit") && !f.Contains(".Tests")))
        File.Copy(Path.Combine(lBase, lName), Path.Combine(lSite, "bin", lName));
      // Recreates the Data/localhost.xml layout that DataFile expects beside the framework
      // assembly, this time inside the site's bin.
      File.Copy(LorsaZoFixture.DataFile, Path.Combine(lSite, "bin/Data/localhost.xml"));
      // Port 0 lets the operating system choose a free port. The listener is stopped again at once
      // so the host can bind that port.
      TcpListener lListener = new TcpListener(IPAddress.Loopback, 0);
      lListener.Start();
      string lUrl = "http://127.0.0.1:" + ((IPEndPoint)lListener.LocalEndpoint).Port + "/";
      lListener.Stop();
      // Passes the host the site directory "." and the port. The working directory is the site
      // copy, so the relative paths resolve there.
      Process lHost = Process.Start(new ProcessStartInfo("mono", "bin/WebHost.exe . " + new Uri(lUrl).Port) { WorkingDirectory = lSite, UseShellExecute = false });
      try
      {
        // Retries every 500 ms. The WebException is rethrown once 120 seconds have passed or the
        // host has exited, so a crashed host fails the test without waiting out the timeout.
        for (DateTime lEnd = DateTime.Now.AddSeconds(120); ; Thread.Sleep(500))
          try { new WebClient().DownloadString(lUrl + "BATOlapDataPortalService.asmx?wsdl"); break; }
          catch (WebException) { if (DateTime.Now > lEnd || lHost.HasExited) throw; }
        // As LoginFormBase.DataPortalsInit moves a remote portal to the server's services.
        OlapDataPortalRemote lPortal = new OlapDataPortalRemote(new OlapDataPortalDescription { ID = "Default", IsLocal = false, URL = "http://server/Services/BATOlapDataPortalService.asmx" });
        // Replaces the placeholder server URL of the description with the local host's base URL,
        // given twice.
        lPortal.URLSet(lUrl, lUrl);
        // Years of the calendar on columns, countries on rows, and Quantity as the only measure in
        // the slice.
        string lPage = "<Page PageType='Table'><ReportParameters Cube='Sales'/><Highlight/>" +
          "<Columns><Hierarchies><Hierarchy ID='[Time].[Calendar]'><Selection><Set LevelID='[Time].[Calendar].[Year]' Selected='true'/></Selection></Hierarchy></Hierarchies><Filters/><SortOrders/></Columns>" +
          "<Rows><Hierarchies><Hierarchy ID='[Geography].[Locations]'><Selection><Set LevelID='[Geography].[Locations].[Country]' Selected='true'/></Selection></Hierarchy></Hierarchies><Filters/><SortOrders/></Rows>" +
          "<Slice><Hierarchies><Hierarchy ID='[Measures]' Kind='hkMeasures'><Selection><Element LevelID='[Measures].[MeasuresLevel]' MemberID='[Measures].[Quantity]'/></Selection></Hierarchy></Hierarchies></Slice></Page>";
        OlapRequestInfo lRequest = new OlapRequestInfo(RequestKind.rkComplex);
        OlapConnectionInfo lConnection = new OlapConnectionInfo(new ASServerInfo("localhost", ASServerVersion.as2005));
        // Queue returns the request ID that ResultGet needs. The result is written into lResult as
        // an MDDataSet document.
        string lID = lPortal.Queue(new OlapDataPortalParameterPage(lConnection, LorsaZoFixture.Database, LorsaZoFixture.Cube, lPage, null, false, false, null, 0), ref lRequest);
        MemoryStream lResult = new MemoryStream();
        lPortal.ResultGet(lID, lResult, null, null);

        XNamespace lMd = "urn:schemas-microsoft-com:xml-analysis:mddataset";
        XDocument lDocument = XDocument.Load(new MemoryStream(lResult.ToArray()));
        // Captions of each axis in document order. Index 0 is the columns axis (years) and index 1
        // is the rows axis (countries).
        List<List<string>> lAxes = lDocument.Descendants(lMd + "Axis").Select(a => a.Descendants(lMd + "Caption").Select(c => c.Value).ToList()).ToList();
        Dictionary<string, string> lYears = LorsaZoFixture.MemberAt("Time", 0), lCountries = LorsaZoFixture.MemberAt("Geography", 0);
        // Index 0 and index 2 of a fact row's leaf keys are looked up in the Time and Geography
        // maps. Each group key is "country|year", which matches the key built from the axis
        // captions below.
        Dictionary<string, double> lSums = LorsaZoFixture.Sums("Quantity", k => lCountries[k[2]] + "|" + lYears[k[0]]);
        // The distinct years, in the order the data file lists their members, must be exactly the
        // column captions.
        Assert.Equal(lYears.Values.Distinct(), lAxes[0]);
        Assert.Equal(lCountries.Values.Distinct(), lAxes[1]);
        foreach (XElement lCell in lDocument.Descendants(lMd + "Cell"))
        {
          int lOrdinal = (int)lCell.Attribute("CellOrdinal");
          // Cell ordinals run row by row. Example: with 3 years, ordinal 7 is row 7 / 3 = 2 and
          // column 7 % 3 = 1, so it is compared with the sum for country 2 and year 1.
          Assert.Equal(lSums[lAxes[1][lOrdinal / lAxes[0].Count] + "|" + lAxes[0][lOrdinal % lAxes[0].Count]], double.Parse(lCell.Element(lMd + "Value").Value, CultureInfo.InvariantCulture));
        }
        // The counts must match, so the result holds no cell beyond the country and year pairs
        // that have facts.
        Assert.Equal(lSums.Count, lDocument.Descendants(lMd + "Cell").Count());
      }
      finally
      {
        // Kills the host only if it still runs, then waits at most 5 seconds so the directory is
        // no longer locked.
        if (!lHost.HasExited) lHost.Kill();
        lHost.WaitForExit(5000);
        // A directory that is still busy is left behind rather than failing a test that has
        // already passed or failed.
        try { Directory.Delete(lSite, true); } catch (IOException) { }
      }
    }

    /// <summary>A report as the business data portal's sprReport_Select returns it and sprReport_Update takes it.</summary>
    sealed class ReportRow : ReportClass
    {
      /// <summary>
      /// Starts with the NEW_ID key, as a report not yet in the database.
      /// </summary>
      public ReportRow() : base(BusinessObjectBase.NEW_ID) { }
      /// <summary>
      /// Feeds one row through FetchProcessEnd, the way a select result reaches the object.
      /// </summary>
      public void Load(string[] aColumns, params object[] aValues) { FetchProcessEnd(new DataPortalResult(null) { ColumnNames = aColumns, Rows = new object[] { aValues } }); }
      /// <summary>
      /// Takes the parameters of the first command that UpdateProcessBegin builds, which for a new
      /// row is the insert.
      /// </summary>
      public DBParameterCollection Insert() { int lIndex; return UpdateProcessBegin(out lIndex)[0].DBParameters; }
    }

    [Fact]
    public void AReportKeepsItsCubeApartFromItsOwnKey()
    {
      // A new report of cube 3 is inserted with its key still new; report 5 of cube 3 is read back as the select returns it.
      DBParameterCollection lInsert = new ReportRow { Name = "Sales report", CubeID = 3 }.Insert();
      // The report's own key goes out unchanged as NEW_ID, while the cube key is set separately.
      Assert.Equal(BusinessObjectBase.NEW_ID, lInsert["@rptID"].Value);
      Assert.Equal(3, lInsert["@rpt_cubeID"].Value);
      ReportRow lReport = new ReportRow();
      // Column names and values are paired by position: rptID 5, cube 3.
      lReport.Load(new[] { "rptID", "rpt_cubeID", "rptName" }, 5, 3, "Sales report");
      Assert.Equal(new[] { 5, 3 }, new[] { lReport.ID, lReport.CubeID });
    }

    /// <summary>
    /// CallerFilePath fills in, at compile time, the path of this source file; its directory
    /// becomes the base for the relative site path.
    /// </summary>
    private static string SourceDirGet([CallerFilePath] string aFile = "") { return Path.GetDirectoryName(aFile); }
  }
}
