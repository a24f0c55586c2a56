using System;
using System.Diagnostics;
using System.Reflection;

namespace Install.Utils
{
    /// <summary>
    /// <c>EventLogger</c> is class for writing info to event log.
    /// </summary>
    public static class EventLogger
    {
        /// <summary>
        /// Overloads without an entry type log as Error, and those without a log name write to the
        /// Application log.
        /// </summary>
        private static EventLogEntryType fDefaultEntryType = EventLogEntryType.Error;
        private static string fLogName = "Application";

        #region Methods
        /// <summary>
        /// For writing specified string to event log with DefaultEntryType.
        /// </summary>
        /// <param name="aMessage">String message for event log</param>
        public static void Write(string aMessage)
        {
            Write(fLogName, aMessage);
        }
        /// <summary>
        /// For writing specified string to event log with some event log entry type.
        /// </summary>
        /// <param name="aMessage">String message for event log</param>
        /// <param name="aEntryType">Some event type.</param>
        public static void Write(string aMessage, EventLogEntryType aEntryType)
        {
            Write(fLogName, aMessage, aEntryType);
        }
        /// <summary>
        /// For writing specified string to event log with DefaultEntryType.
        /// </summary>
        /// <param name="aLogName">Event log name</param>
        /// <param name="aMessage">String message for event log</param>
        public static void Write(string aLogName, string aMessage)
        {
            Write(aLogName, aMessage, fDefaultEntryType);
        }
        
        /// <summary>
        /// For writing specified string to event log.
        /// </summary>
        /// <param name="aLogName">Event log name</param>
        /// <param name="aMessage">String message for event log</param>
        /// <param name="aEntryType">Some event type.</param>
        public static void Write(string aLogName, string aMessage, EventLogEntryType aEntryType)
        {
            // Any failure, such as having no entry assembly or lacking the rights to register a
            // source, is swallowed so that logging never interrupts setup.
            try
            {
                // The entry assembly name is the event source, so entries show the running
                // executable.
                string lSourceName = Assembly.GetEntryAssembly().GetName().Name;
                if (!EventLog.SourceExists(lSourceName))
                {
                    // Registration happens only on first use and binds the source to the log named
                    // in that call.
                    EventLog.CreateEventSource(lSourceName, aLogName);
                }
                
                EventLog lEventLog = new EventLog(aLogName);
                lEventLog.Source = lSourceName;
                lEventLog.WriteEntry(aMessage, aEntryType);
                lEventLog.Close();
            }
            catch { }
        }
        #endregion
    }
}
