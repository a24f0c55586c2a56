// Stand-in for Mono's xsp4 web server (Debian 12's mono-xsp4 cannot load Mono.Security's TLS types), built on HttpListener and System.Web.Hosting.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace WebHost
{
	/// <summary>
	/// Serves one ASP.NET application folder on a loopback port: WebHost.exe &lt;folder&gt; &lt;port&gt;. WebHost.exe must be in the folder's bin.
	/// </summary>
	public static class Program
	{
		private static string _Root;
		private static RequestHost _Host;

		/// <summary>
		/// ASP.NET unloads the application's domain when web.config or bin changes: the next request gets a new one.
		/// </summary>
		private static RequestHost HostRenew(RequestHost aUnloaded)
		{
			lock (typeof(Program))
			{
				if (_Host == aUnloaded) _Host = (RequestHost)ApplicationHost.CreateApplicationHost(typeof(RequestHost), "/", _Root);
				return _Host;
			}
		}

		public static void Main(string[] aArgs)
		{
			// The folder and port are required positional arguments, where xsp4 takes --root and
			// --port options that default to the current folder and port 8080.
			string vRoot = Path.GetFullPath(aArgs[0]);
			int vPort = Int32.Parse(aArgs[1]);
			_Root = vRoot;
			_Host = (RequestHost)ApplicationHost.CreateApplicationHost(typeof(RequestHost), "/", vRoot);
			HttpListener vListener = new HttpListener();
			vListener.Prefixes.Add(String.Format("http://127.0.0.1:{0}/", vPort));
			vListener.Start();
			Console.WriteLine("Serving {0} at http://127.0.0.1:{1}/", vRoot, vPort);
			while (true)
			{
				HttpListenerContext vContext = vListener.GetContext();
				ThreadPool.QueueUserWorkItem(delegate { ContextProcess(vContext); });
			}
		}

		private static void ContextProcess(HttpListenerContext aContext)
		{
			try
			{
				HttpListenerRequest vRequest = aContext.Request;
				List<string> vHeaders = new List<string>();
				foreach (string vName in vRequest.Headers.AllKeys)
				{
					vHeaders.Add(vName);
					vHeaders.Add(vRequest.Headers[vName]);
				}
				MemoryStream vBody = new MemoryStream();
				vRequest.InputStream.CopyTo(vBody);
				int vStatus;
				string[] vResponseHeaders;
				byte[] vData;
				for (RequestHost vHost = _Host; ; vHost = HostRenew(vHost))
					try { vData = vHost.RequestProcess(vRequest.HttpMethod, vRequest.Url.AbsolutePath, vRequest.Url.Query.TrimStart('?'), vHeaders.ToArray(), vBody.ToArray(), out vStatus, out vResponseHeaders); break; }
					catch (AppDomainUnloadedException) { }
				HttpListenerResponse vResponse = aContext.Response;
				vResponse.StatusCode = vStatus;
				for (int i = 0; i < vResponseHeaders.Length; i += 2)
				{
					if (String.Equals(vResponseHeaders[i], "Content-Length", StringComparison.OrdinalIgnoreCase)) continue;
					if (String.Equals(vResponseHeaders[i], "Content-Type", StringComparison.OrdinalIgnoreCase)) vResponse.ContentType = vResponseHeaders[i + 1];
					else vResponse.AddHeader(vResponseHeaders[i], vResponseHeaders[i + 1]);
				}
				vResponse.ContentLength64 = vData.Length;
				vResponse.OutputStream.Write(vData, 0, vData.Length);
				vResponse.Close();
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
				aContext.Response.Abort();
			}
		}
	}

	/// <summary>
	/// Lives in the application's domain and runs one request at a time through HttpRuntime, collecting the whole response.
	/// </summary>
	public class RequestHost : MarshalByRefObject
	{
		public override object InitializeLifetimeService() { return null; }

		public byte[] RequestProcess(string aVerb, string aPath, string aQuery, string[] aHeaders, byte[] aBody, out int aStatus, out string[] aResponseHeaders)
		{
			WorkerRequest vRequest = new WorkerRequest(aVerb, aPath, aQuery, aHeaders, aBody);
			HttpRuntime.ProcessRequest(vRequest);
			vRequest.Done.WaitOne();
			aStatus = vRequest.Status;
			aResponseHeaders = vRequest.ResponseHeaders.ToArray();
			return vRequest.Output.ToArray();
		}
	}

	/// <summary>
	/// Request with its headers and body in memory; the response is collected in Output.
	/// </summary>
	public class WorkerRequest : SimpleWorkerRequest
	{
		private readonly string _Verb, _Path, _FilePath, _PathInfo;
		private readonly string[] _Headers;
		private readonly byte[] _Body;
		public readonly ManualResetEvent Done = new ManualResetEvent(false);
		public readonly MemoryStream Output = new MemoryStream();
		public readonly List<string> ResponseHeaders = new List<string>();
		public int Status = 200;

		public WorkerRequest(string aVerb, string aPath, string aQuery, string[] aHeaders, byte[] aBody) : base(aPath.TrimStart('/'), aQuery, TextWriter.Null)
		{
			_Verb = aVerb; _Path = aPath; _Headers = aHeaders; _Body = aBody;
			// SimpleWorkerRequest would take all below the first folder as path info: the file path runs to the first name with an extension.
			int vDot = aPath.IndexOf('.'), vEnd = vDot < 0 ? -1 : aPath.IndexOf('/', vDot);
			_FilePath = vEnd < 0 ? aPath : aPath.Substring(0, vEnd);
			_PathInfo = vEnd < 0 ? String.Empty : aPath.Substring(vEnd);
		}

		private string HeaderGet(string aName)
		{
			for (int i = 0; i < _Headers.Length; i += 2)
				if (String.Equals(_Headers[i], aName, StringComparison.OrdinalIgnoreCase)) return _Headers[i + 1];
			return null;
		}

		public override string GetHttpVerbName() { return _Verb; }
		public override string GetUriPath() { return _Path; }
		public override string GetFilePath() { return _FilePath; }
		public override string GetPathInfo() { return _PathInfo; }
		public override string GetFilePathTranslated() { return Path.Combine(GetAppPathTranslated(), _FilePath.TrimStart('/')); }
		/// <summary>
		/// The client address is fixed here, whereas xsp4 reports the connection's real remote
		/// address.
		/// </summary>
		public override string GetRemoteAddress() { return "127.0.0.1"; }
		public override string GetLocalAddress() { return "127.0.0.1"; }
		public override string GetKnownRequestHeader(int aIndex) { return HeaderGet(GetKnownRequestHeaderName(aIndex)); }
		public override string GetUnknownRequestHeader(string aName) { return HeaderGet(aName); }
		public override string[][] GetUnknownRequestHeaders()
		{
			List<string[]> vHeaders = new List<string[]>();
			for (int i = 0; i < _Headers.Length; i += 2)
				if (GetKnownRequestHeaderIndex(_Headers[i]) < 0) vHeaders.Add(new string[] { _Headers[i], _Headers[i + 1] });
			return vHeaders.ToArray();
		}
		public override byte[] GetPreloadedEntityBody() { return _Body; }
		public override bool IsEntireEntityBodyIsPreloaded() { return true; }
		public override int ReadEntityBody(byte[] aBuffer, int aSize) { return 0; }
		public override void SendStatus(int aStatusCode, string aDescription) { Status = aStatusCode; }
		public override void SendKnownResponseHeader(int aIndex, string aValue) { SendUnknownResponseHeader(GetKnownResponseHeaderName(aIndex), aValue); }
		public override void SendUnknownResponseHeader(string aName, string aValue) { ResponseHeaders.Add(aName); ResponseHeaders.Add(aValue); }
		public override void SendResponseFromMemory(byte[] aData, int aLength) { Output.Write(aData, 0, aLength); }
		public override void SendResponseFromFile(string aFileName, long aOffset, long aLength)
		{
			using (FileStream vFile = File.OpenRead(aFileName))
			{
				byte[] vData = new byte[aLength < 0 ? vFile.Length - aOffset : aLength];
				vFile.Position = aOffset;
				vFile.Read(vData, 0, vData.Length);
				Output.Write(vData, 0, vData.Length);
			}
		}
		/// <summary>
		/// Nothing is sent before the request ends, because ContextProcess writes the whole
		/// gathered Output at once, while xsp4 writes buffered output to the connection as it is
		/// flushed.
		/// </summary>
		public override void FlushResponse(bool aFinalFlush) { }
		public override void EndOfRequest() { Done.Set(); }
	}
}
