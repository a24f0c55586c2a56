// Stand-in for the AMO core (Microsoft.AnalysisServices): ReportAction, an action that opens a report of a report server.
namespace Microsoft.AnalysisServices
{
    using System;

    /// <summary>An action that opens a report of a report server.</summary>
    public sealed class ReportAction : Action
    {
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
            return copy;
        }
    }
}
