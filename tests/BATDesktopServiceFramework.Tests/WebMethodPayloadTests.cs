using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;
using BATDesktopServiceFramework.Web.Services.WebMethodParameters;
using BATDesktopServiceFramework.Web.Services.WebMethodResults;
using FrameworkBase.Utils.Security;
using Xunit;

namespace BATDesktopServiceFramework.Tests
{
  /// <summary>
  /// The desktop service's parameters and results travel as SOAP elements through their property bags.
  /// </summary>
  public class WebMethodPayloadTests
  {
    /// <summary>
    /// The value goes through XmlSerializer to a string and back, so a property that is not written
    /// out returns as whatever the constructor left.
    /// </summary>
    private static T RoundTrip<T>(T aValue)
    {
      var vSerializer = new XmlSerializer(typeof(T));
      using (var vWriter = new StringWriter())
      {
        vSerializer.Serialize(vWriter, aValue);
        using (var vReader = new StringReader(vWriter.ToString()))
          return (T)vSerializer.Deserialize(vReader);
      }
    }

    [Fact]
    public void ParametersAndResults_RoundTrip()
    {
      var vParameter = RoundTrip(new UpdateCheckParameter { InstalledVersion = new Version(2, 1, 3, 4) });
      Assert.Equal(new Version(2, 1, 3, 4), vParameter.InstalledVersion);

      var vLog = RoundTrip(new ErrorLogParameter { Email = "user@example.com", Message = "It failed", ScreenShots = new List<Bitmap> { new Bitmap(4, 3) } });
      Assert.Equal("user@example.com", vLog.Email);
      Assert.Equal("It failed", vLog.Message);
      Assert.Equal(new Size(4, 3), vLog.ScreenShots[0].Size);
      // Phone is never set, yet it comes back as an empty string, not null.
      Assert.Equal(string.Empty, vLog.Phone);

      var vResult = RoundTrip(new UpdateCheckResult { NewerMajorVersion = new Version(3, 0), Exception = new InvalidOperationException("No catalogue") });
      Assert.Equal(new Version(3, 0), vResult.NewerMajorVersion);
      // An unset version stays null after the trip.
      Assert.Null(vResult.NewerMinorVersion);
      // Status is never set; giving the result an Exception is enough for it to come back as
      // sError.
      Assert.Equal(Status.sError, vResult.Status);
      Assert.Equal("No catalogue", vResult.ExceptionMessage);
    }
  }
}
