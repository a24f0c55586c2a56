// Stand-in for the AMO core (Microsoft.AnalysisServices): ReportAction, an action that opens a report of a report server.
namespace Microsoft.AnalysisServices
{
    using System;

    /// <summary>An action that opens a report of a report server.</summary>
    public sealed class ReportAction : Action
    {
        #region Fields
        private string reportServer;
        private string path;
        #endregion

        /// <summary>The report server.</summary>
        public string ReportServer
        {
            get { return reportServer; }
            set { reportServer = value; }
        }

        /// <summary>The path of the report on the server.</summary>
        public string Path
        {
            get { return path; }
            set { path = value; }
        }

        /// <summary>Creates an action without name.</summary>
        public ReportAction()
        {
        }

        /// <summary>Creates the action with the name and the ID.</summary>
        public ReportAction(string name, string id) : base(name, id)
        {
        }

        /// <summary>Makes a copy without an owner.</summary>
        public override Action Clone()
        {
            ReportAction copy = new ReportAction();
            CopyTo(copy);
            copy.reportServer = reportServer; copy.path = path;
            return copy;
        }
    }
}
