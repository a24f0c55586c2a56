using System;
using System.IO;
using BATDesktopLicenser;
using BATDesktopLicenser.License;
using FrameworkBase.Utils;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;
using Xunit;

namespace BATDesktopLicenser.Tests
{
  /// <summary>
  /// Keys that are not valid are refused with their KeyCheckCode, shown to the user as "Error code [n]".
  /// </summary>
  public class KeyCheckTests
  {
    private static readonly RsaKeyParameters PublicKey = PublicKeyCreate();

    private static RsaKeyParameters PublicKeyCreate()
    {
      var vGenerator = new RsaKeyPairGenerator();
      vGenerator.Init(new KeyGenerationParameters(new SecureRandom(), 1024));
      return (RsaKeyParameters)vGenerator.GenerateKeyPair().Public;
    }

    private class TestLicenseChecker : LicenseCheckerBase
    {
      protected override RsaKeyParameters DecryptingKey { get { return PublicKey; } }
      protected override byte ApplicationID { get { return 3; } }
      protected override byte ApplicationVersion { get { return 1; } }
      protected override string LicenseFilePath { get { return Path.Combine(Path.GetTempPath(), "BATDesktopLicenserTests", "desktop.license"); } }
      protected override string LicenseRegPath { get { return @"BATDesktopLicenserTests\Desktop"; } }
    }

    [Theory]
    [InlineData("", "KeyCheckResult_KeyNotValid", "Error code [0]")]
    [InlineData("not a base64 key!", "KeyCheckResult_UnknownError", null)]
    public void KeyCheckFull_RefusesKeysThatAreNotValid(string aKey, string aMessageKey, string aCode)
    {
      var vResult = new TestLicenseChecker().KeyCheckFull(aKey);
      var vInfo = vResult.InfoGet();
      Assert.False(vResult);
      Assert.Equal(ResourceUtils.StringGet(aMessageKey, typeof(LicenseCheckerBase).Assembly), vInfo.Message);
      if (aCode != null) Assert.Equal(aCode, vInfo.AdditionalMessage);
    }

    [Fact]
    public void KeyCheckFull_RefusesWellFormedKeyWhoseRsaBlockFails()
    {
      var vChecker = new TestLicenseChecker();
      var vKey = Convert.ToBase64String(new byte[128]);
      Assert.False(vChecker.KeyCheck(vKey));
      Assert.Equal("Error code [0]", vChecker.KeyCheckFull(vKey).InfoGet().AdditionalMessage);
      Assert.False(vChecker.LicenseSave(vKey));
    }
  }
}
