// Stand-in for the AMO core (Microsoft.AnalysisServices): ProcessableMajorObjectBody, the body of an object that the server processes.
namespace Microsoft.AnalysisServices
{
    using System;

    /// <summary>The body of an object that the server processes: its state and last processing time.</summary>
    internal class ProcessableMajorObjectBody : MajorObjectBody
    {
        #region Fields
        public AnalysisState state;
        public DateTime lastProcessed;
        #endregion

        /// <summary>Creates the body of the processable object.</summary>
        public ProcessableMajorObjectBody(ProcessableMajorObject owner) : base(owner)
        {
        }
    }
}
