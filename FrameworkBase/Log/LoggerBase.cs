using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using FrameworkBase.Exceptions;

namespace FrameworkBase.Log
{
	/// <summary>
	/// Writes log records into the current log file of the derived logger (one file per day, as
	/// the derived class names it). Records that could not be written are kept and written again
	/// by the next write or by <see cref="Flush"/>.
	/// </summary>
	[Serializable]
	public abstract class LoggerBase
	{
		#region Private Members
		private readonly List<LogRecord> _Pending = new List<LogRecord>();
		#endregion

		#region Protected Methods
		/// <summary>Full path of the file the records go to now.</summary>
		protected abstract string CurrentLogFileGet();

		/// <summary>Paths of all log files of this logger.</summary>
		protected abstract IEnumerable LogFilesListGet();

		/// <summary>Called before records are written by <see cref="Write"/>: a place to complete them.</summary>
		protected virtual void OnBeforeWrite(params LogRecord[] aLogRecords) { }

		/// <summary>Called before records are written into the local file.</summary>
		protected virtual void OnBeforeLocalWrite(params LogRecord[] aLogRecords) { }
		#endregion

		#region Public Methods
		/// <summary>Logs the records.</summary>
		public void Write(params LogRecord[] aLogRecords)
		{
			OnBeforeWrite(aLogRecords);
			LocalWrite(aLogRecords);
		}

		/// <summary>
		/// Appends the records to the current log file, after any kept from a failed write.
		/// Throws <see cref="ExceptionLoggerFailure"/> (the records are kept) when the file cannot be written.
		/// </summary>
		public void LocalWrite(params LogRecord[] aLogRecords)
		{
			OnBeforeLocalWrite(aLogRecords);
			lock (_Pending)
			{
				_Pending.AddRange(aLogRecords);
				Flush();
			}
		}

		/// <summary>Writes the records kept from failed writes.</summary>
		public void Flush()
		{
			lock (_Pending)
			{
				if (_Pending.Count == 0)
					return;
				try
				{
					string vFile = CurrentLogFileGet().Replace('\\', Path.DirectorySeparatorChar);
					Directory.CreateDirectory(Path.GetDirectoryName(vFile));
					StringBuilder vText = new StringBuilder();
					foreach (LogRecord vRecord in _Pending)
						vText.AppendLine(vRecord.ToString());
					File.AppendAllText(vFile, vText.ToString(), Encoding.UTF8);
					_Pending.Clear();
				}
				catch (Exception e)
				{
					throw new ExceptionLoggerFailure(e, _Pending.ToArray());
				}
			}
		}
		#endregion
	}
}
