using InstallFramework.Business;
using Xunit;

namespace InstallFramework.Tests
{
  /// <summary>A web site identity whose IP has the right shape but is no address gets an IP error when validated.</summary>
  public class WebSiteIdentityTests
  {
    [Fact]
    public void Validate_AddsAnIPErrorForAnAddressOutOfRange()
    {
      var vIdentity = new WebSiteIdentityBO { IP = "300.1.2.3", Port = 80, HostHeader = "site" };
      vIdentity.Validate();
      Assert.NotNull(vIdentity.ErrorMessagesGet()["IP"]);
    }
  }
}
