using System; using System.Reflection; using Xunit;
public class ZzDebug { [Fact] public void Url() {
  var t = typeof(BATDesktopServiceFramework.Proxy.DesktopWebServiceExecutor);
  var p = (System.Web.Services.Protocols.SoapHttpClientProtocol)t.GetProperty("Proxy", BindingFlags.NonPublic|BindingFlags.Static).GetValue(null);
  throw new Exception("URL=" + p.Url + " cfg=" + System.Configuration.ConfigurationManager.AppSettings["DesktopWebServiceUrl"] + " file=" + AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
}}
