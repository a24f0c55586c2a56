using System;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using FrameworkBase.Utils;

namespace FrameworkBase.Log
{
	/// <summary>
	/// Diagnostic trace of an application into a text file, one line per call:
	/// time, thread, level, category and message. Calls above the trace level are dropped.
	/// Unless <see cref="ForceInitialize"/> says otherwise, the level is the appSettings value
	/// "TraceLevel" (Error when absent) and the file is &lt;entry assembly&gt;.trace.log in the temp folder.
	/// </summary>
	public static class Tracer
	{
		#region Private Members
		private static readonly object _Lock = new object();
		private static StreamWriter _Writer;
		private static TraceLevel _Level = TraceLevel.Off;
		private static bool _Initialized;
		private static bool _HasErrors;
		#endregion

		#region Private Methods
		private static void Initialize()
		{
			if (_Initialized)
				return;
			string vLevel = null;
			try { vLevel = ConfigurationManager.AppSettings["TraceLevel"]; }
			catch (ConfigurationErrorsException) { }
			Assembly vEntry = Assembly.GetEntryAssembly();
			string vName = vEntry == null ? "FrameworkBase" : vEntry.GetName().Name;
			ForceInitialize(Path.Combine(Path.GetTempPath(), vName + ".trace.log"),
				string.IsNullOrEmpty(vLevel) ? TraceLevel.Error : (TraceLevel)Enum.Parse(typeof(TraceLevel), vLevel, true), vName);
		}

		private static void LineWrite(TraceLevel aLevel, string aText)
		{
			lock (_Lock)
			{
				if (aLevel == TraceLevel.Error)
					_HasErrors = true;
				Initialize();
				if (aLevel > _Level || _Writer == null)
					return;
				_Writer.WriteLine("{0} [{1}] {2}: {3}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture),
					System.Threading.Thread.CurrentThread.ManagedThreadId, aLevel, aText);
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Starts tracing into <paramref name="aFileName"/> (appended) up to <paramref name="aLevel"/>;
		/// the first line names <paramref name="aApplicationName"/>.
		/// </summary>
		public static void ForceInitialize(string aFileName, TraceLevel aLevel, string aApplicationName)
		{
			lock (_Lock)
			{
				Close();
				_Initialized = true;
				_Level = aLevel;
				if (aLevel == TraceLevel.Off)
					return;
				try
				{
					_Writer = new StreamWriter(aFileName, true) { AutoFlush = true };
					_Writer.WriteLine("=== {0} started {1} ===", aApplicationName, DateTime.Now.ToString("u", CultureInfo.InvariantCulture));
				}
				catch (Exception e)
				{
					// The trace is optional: an unwritable file leaves it off.
					System.Diagnostics.Debug.WriteLine("Tracer: " + e.Message);
					_Writer = null;
				}
			}
		}

		public static void Write(TraceLevel aLevel, string aMessage)
		{
			LineWrite(aLevel, aMessage);
		}

		public static void Write(TraceLevel aLevel, string aCategory, string aMessage)
		{
			LineWrite(aLevel, aCategory + ": " + aMessage);
		}

		public static void Write(TraceLevel aLevel, string aCategory, Exception aException)
		{
			LineWrite(aLevel, aCategory + ": " + ExceptionUtils.ToString(aException));
		}

		public static void Write(TraceLevel aLevel, string aCategory, string aMessage, Exception aException)
		{
			LineWrite(aLevel, aCategory + ": " + aMessage + Environment.NewLine + ExceptionUtils.ToString(aException));
		}

		public static void WriteError(string aCategory, Exception aException)
		{
			Write(TraceLevel.Error, aCategory, aException);
		}

		public static void WriteError(string aCategory, string aMessage)
		{
			Write(TraceLevel.Error, aCategory, aMessage);
		}

		public static void EnterMethod(string aMethodName)
		{
			Write(TraceLevel.Verbose, aMethodName, TraceComment.Enter);
		}

		public static void ExitMethod(string aMethodName)
		{
			Write(TraceLevel.Verbose, aMethodName, TraceComment.Exit);
		}

		/// <summary>Writes a verbose line in debug builds of the caller only.</summary>
		[Conditional("DEBUG")]
		public static void DebugWrite(string aMessage)
		{
			Write(TraceLevel.Verbose, aMessage);
		}

		/// <summary>Closes the trace file; a later write opens the default one again.</summary>
		public static void Close()
		{
			lock (_Lock)
			{
				if (_Writer != null)
					_Writer.Close();
				_Writer = null;
				_Initialized = false;
			}
		}
		#endregion

		#region Public Properties
		/// <summary>True once an error was traced (whatever the level).</summary>
		public static bool HasErrors { get { return _HasErrors; } }
		#endregion
	}
}
