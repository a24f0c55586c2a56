/*
 * Provides four singleton file loggers built on LoggerBase, each created lazily on first use of
 * Instance and differing mainly in where the log files live. Every logger names its current file
 * after today's date in yyyy-MM-dd form with a .log extension and lists existing files matching
 * *.log in the same directory. AlviRen writes under the shared user settings directory, in one
 * subfolder per server, and stamps records with the active user before writing. The BAT loggers
 * write to fixed folders under the web application's physical path, and BATServerLogger also
 * traces its calls.
 */
#region Using.

using System;
using System.IO;
using System.Text.RegularExpressions;
using FrameworkBase;
using FrameworkBase.Log;
using System.Collections;
using System.Globalization;
using LorsaZo.Windows.Forms;

#endregion

namespace LorsaZo.Log
{
	/// <summary>
	/// Logs messages to file.
	/// </summary>
	[Serializable]
	public class AlviRen : LoggerBase
	{
		#region Data.

		/// <summary>
		/// Created on first access and reused afterwards; the private constructor leaves Instance
		/// as the only way to obtain this logger.
		/// </summary>
		private static AlviRen _Instance;

		private AlviRen()
		{
		}

		#endregion

		#region Properties.

		private string LogDirectory
		{
			get
			{
				if (string.IsNullOrEmpty(MideLia.Server))
				{
					return Path.Combine(LorsaZoDefs.UserFileSettingsSharedDir, "Logs\\NoServer");
				}
				string strFileName = MideLia.Server.ToLower().Trim(new char[] { ' ', '/', '?' });
				strFileName = Regex.Replace(strFileName, "[\\?,\\*,\\\\,\\/,\\:,\\<,\\>,\\\",\\|]", "_");
				return Path.Combine(LorsaZoDefs.UserFileSettingsSharedDir, string.Format("Logs\\{0}", strFileName));
			}
		}

		#endregion

		#region Overrides' properties.

		/// <summary>
		/// Gets the current log file
		/// </summary>
		/// <returns>The string with the full path of the current log file</returns>
		protected override string CurrentLogFileGet()
		{
			// The pieces are joined with a literal backslash, and the invariant culture keeps the
			// file name format the same under any user locale.
			return LogDirectory + @"\" + DateTime.Today.Date.ToString(@"yyyy-MM-dd", CultureInfo.InvariantCulture.DateTimeFormat) + ".log";
		}

		/// <summary>
		/// Gets a list of paths of all log files.
		/// </summary>
		/// <returns>A list of paths of all log files.</returns>
		protected override IEnumerable LogFilesListGet()
		{
			return Directory.GetFiles(this.LogDirectory, "*.log");
		}

		#endregion

		#region Protected methods.

		/// <summary>
		/// Both this hook and OnBeforeWrite attach the active user to every record after the base
		/// processing; when no user is active, the records are left unchanged.
		/// </summary>
		protected override void OnBeforeLocalWrite(params LogRecord[] aLogRecords)
		{
			base.OnBeforeLocalWrite(aLogRecords);
			if (MideLia.ActiveUserInfo != null)
			{
				foreach (LogRecord log in aLogRecords)
				{
					log.UserInfo = MideLia.ActiveUserInfo;
				}
			}
		}

		protected override void OnBeforeWrite(params LogRecord[] aLogRecords)
		{
			base.OnBeforeWrite(aLogRecords);
			if (MideLia.ActiveUserInfo != null)
			{
				foreach (LogRecord log in aLogRecords)
				{
					log.UserInfo = MideLia.ActiveUserInfo;
				}
			}
		}

		#endregion

		#region Properties.

		/// <summary>
		/// Logger instance.
		/// </summary>
		public static AlviRen Instance
		{
			get
			{
				if (_Instance == null)
				{
					_Instance = new AlviRen();
				}
				return _Instance;
			}
		}

		#endregion
	}

	[Serializable]
	public class BATScheduleServiceLogger : LoggerBase
	{
		#region Data.

		private static BATScheduleServiceLogger _Instance;

		#endregion

		#region Constructors.

		private BATScheduleServiceLogger()
		{
		}

		#endregion

		#region Overrides' properties.

		protected override string CurrentLogFileGet()
		{
			return Path.Combine(LogDirectory, DateTime.Today.Date.ToString(@"yyyy-MM-dd", CultureInfo.InvariantCulture.DateTimeFormat) + ".log");
		}

		protected override IEnumerable LogFilesListGet()
		{
			return Directory.GetFiles(LogDirectory, "*.log");
		}

		#endregion

		#region Properties.

		/// <summary>
		/// Fixed folder under the web application's physical path; the other two BAT loggers follow
		/// the same pattern with BATLogs and ServerLogs.
		/// </summary>
		private static string LogDirectory
		{
			get { return Path.Combine(FrameworkBaseDefs.WebAppPhysicalPath, "ScheduleServiceLogs"); }
		}

		public static BATScheduleServiceLogger Instance
		{
			get
			{
				return _Instance ?? (_Instance = new BATScheduleServiceLogger());
			}
		}

		#endregion
	}

	[Serializable]
	public class BATWSSLogger : LoggerBase
	{
		#region Data.

		private static BATWSSLogger _Instance;

		private BATWSSLogger()
		{
		}

		#endregion

		#region Properties.

		private string LogDirectory
		{
			get { return Path.Combine(FrameworkBaseDefs.WebAppPhysicalPath, "BATLogs"); }
		}

		public static BATWSSLogger Instance
		{
			get
			{
				return _Instance ?? (_Instance = new BATWSSLogger());
			}
		}

		#endregion

		#region Overrides' properties.

		protected override string CurrentLogFileGet()
		{
			return Path.Combine(LogDirectory, DateTime.Today.Date.ToString(@"yyyy-MM-dd", CultureInfo.InvariantCulture.DateTimeFormat) + ".log");
		}

		protected override IEnumerable LogFilesListGet()
		{
			return Directory.GetFiles(LogDirectory, "*.log");
		}

		#endregion
	}

	[Serializable]
	public class BATServerLogger : LoggerBase
	{
		#region Data.

		private static BATServerLogger _Instance;

		#endregion

		#region Constructors.

		private BATServerLogger()
		{
		}

		#endregion

		#region Overrides' properties.

		/// <summary>
		/// Tracer entry and exit calls surround the path computation, and the exit message carries
		/// the resulting file name.
		/// </summary>
		protected override string CurrentLogFileGet()
		{
			Tracer.EnterMethod("BATServerLogger.CurrentLogFileGet");
			string retVal = Path.Combine(LogDirectory, DateTime.Today.Date.ToString(@"yyyy-MM-dd", CultureInfo.InvariantCulture.DateTimeFormat) + ".log");
			Tracer.ExitMethod("BATServerLogger.CurrentLogFileGet - " + retVal);
			return retVal;
		}

		protected override IEnumerable LogFilesListGet()
		{
			return Directory.GetFiles(LogDirectory, "*.log");
		}

		#endregion

		#region Properties.

		private string LogDirectory
		{
			get
			{
				Tracer.EnterMethod("BATServerLogger.LogDirectory");
				string retVal = Path.Combine(FrameworkBaseDefs.WebAppPhysicalPath, "ServerLogs");
				Tracer.ExitMethod("BATServerLogger.LogDirectory - " + retVal);
				return retVal;
			}
		}

		public static BATServerLogger Instance
		{
			get
			{
				Tracer.EnterMethod("BATServerLogger.Instance");
				if (_Instance == null)
				{
					_Instance = new BATServerLogger();
				}
				Tracer.ExitMethod("BATServerLogger.Instance");
				return _Instance;
			}
		}

		#endregion
	}
}
