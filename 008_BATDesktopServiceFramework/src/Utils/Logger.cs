/*
 * Process-wide singleton file logger built on LoggerBase. This subclass only supplies where the
 * log files live: a Logs folder under BATDesktopServiceFrameworkDefs.APPLICATION_DIRECTORY, with
 * one file per day. That directory must be set before the logger is first used.
 */
using System;
using BATDesktopServiceFramework;
using FrameworkBase.Log;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using System.IO;

#pragma warning disable 1591

namespace BATDesktopServiceFramework.Utils
{
    [Serializable]
    public class Logger : LoggerBase
    {
        #region Private Members
        private static Logger _Instance;
        #endregion

        #region Private Properties
        private static string LogDirectory
        {
            get
            {
                return Path.Combine(BATDesktopServiceFrameworkDefs.APPLICATION_DIRECTORY, "Logs");
            }
        }
        #endregion

        #region Ctor
        private Logger() { }
        #endregion

        #region Protected Methods

        protected override string CurrentLogFileGet()
        {
            // Named after today's local date as yyyy-MM-dd, using the invariant culture, so file
            // names sort by date and do not change with the user's regional settings.
            return LogDirectory + "\\" + DateTime.Today.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture.DateTimeFormat) + ".log";
        }

        protected override IEnumerable LogFilesListGet()
        {
            // Lists every daily .log file in the folder. Directory.GetFiles throws if the folder
            // does not exist yet.
            return Directory.GetFiles(LogDirectory, @"*.log");
        }
        #endregion

        #region Public properties
        public static Logger Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new Logger();
                }
                return _Instance;
            }
        }
        #endregion
    }
}
