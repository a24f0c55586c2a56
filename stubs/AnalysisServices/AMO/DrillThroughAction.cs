// Stand-in for the AMO core (Microsoft.AnalysisServices): DrillThroughAction, an action that returns the fact rows behind a cell.
namespace Microsoft.AnalysisServices
{
    using System;

    /// <summary>An action that returns the fact rows behind a cell.</summary>
    public sealed class DrillThroughAction : Action
    {
        /// <summary>Creates an action without name.</summary>
        public DrillThroughAction()
        {
        }

        /// <summary>Creates the action with the name and the ID.</summary>
        public DrillThroughAction(string name, string id) : base(name, id)
        {
        }

        /// <summary>Makes a copy without an owner.</summary>
        public override Action Clone()
        {
            DrillThroughAction copy = new DrillThroughAction();
            CopyTo(copy);
            return copy;
        }
    }
}
