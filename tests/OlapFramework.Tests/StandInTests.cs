using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using OlapFramework.Olap;
using OlapFramework.Olap.MDX;
using OlapFramework.Olap.Metadata;
using OlapFramework.Olap.Security;
using Xunit;

namespace OlapFramework.Tests
{
  /// <summary>Jobs of 011 run against the Analysis Services stand-in and its sample database (Data/localhost.xml).</summary>
  public class StandInTests
  {
    public const string Database = "Sales Sample", Cube = "Sales";
    public static readonly ASServerInfo Server = new ASServerInfo("localhost", ASServerVersion.as2005);
    public static OlapConnectionInfo Connection { get { return new OlapConnectionInfo(Server); } }
    /// <summary>The test domain has no entry assembly to find OlapExecutor.exe beside; the pool runs in process anyway.</summary>
    static StandInTests() { FrameworkBase.Config.ConfigMapBase.AllowPostDeserializeActions = false; }
    static XElement CubeXml { get { return XDocument.Load(Path.Combine(Path.GetDirectoryName(typeof(MDXExecuter).Assembly.Location), "Data/localhost.xml")).Descendants("Cube").First(); } }

    [Fact]
    public void TestPassesForTheSampleServerAndFailsForAnUnknownOne()
    {
      ServerProperties lProperties;
      Exception lError;
      Assert.True(MDXExecuter.Instance.Test(Connection, Database, Cube, out lProperties, out lError), "" + lError);
      Assert.Equal(ServerPropertiesValidationResult.spvrSuccess, lProperties.ServerVersionValidate());
      Assert.False(MDXExecuter.Instance.Test(new OlapConnectionInfo(new ASServerInfo("nosuchserver", ASServerVersion.as2005)), Database, Cube, out lProperties, out lError));
      Assert.Contains("nosuchserver", lError.Message);
    }
  }
}
