using System; using System.Reflection; using Xunit; using System.Configuration;
public class ZzDebug { [Fact] public void Url() {
  string s = "entry=" + Assembly.GetEntryAssembly() + " count=" + ConfigurationManager.AppSettings.Count + " dl=" + ConfigurationManager.AppSettings["DesktopDownloadUrl"] + " ws=" + ConfigurationManager.AppSettings["DesktopWebServiceUrl"];
  var t = typeof(BATDesktopServiceFramework.Proxy.DesktopWebServiceExecutor);
  var p = (System.Web.Services.Protocols.SoapHttpClientProtocol)t.GetProperty("Proxy", BindingFlags.NonPublic|BindingFlags.Static).GetValue(null);
  throw new Exception(s + " URL=" + p.Url + " cfg=" + System.Configuration.ConfigurationManager.AppSettings["DesktopWebServiceUrl"]);
}}
