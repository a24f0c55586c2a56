// Stand-in for the AMO core (Microsoft.AnalysisServices): XmlaMessage, a message the server returned with the result of a command.
namespace Microsoft.AnalysisServices
{
    using System;

    /// <summary>A message the server returned with the result of a command.</summary>
    public abstract class XmlaMessage
    {
        #region Fields
        private readonly string description;
        private readonly string source;
        #endregion

        /// <summary>Creates the message with its text and source.</summary>
        protected XmlaMessage(string description, string source)
        {
            this.description = description;
            this.source = source;
        }

        /// <summary>The text.</summary>
        public string Description
        {
            get { return description; }
        }

        /// <summary>Where the server raised the message.</summary>
        public string Source
        {
            get { return source; }
        }
    }
}
