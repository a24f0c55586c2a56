// Stand-in for the AMO core (Microsoft.AnalysisServices): ProcessableMajorObjectBody, the body of an object that the server processes.
namespace Microsoft.AnalysisServices
{
    /// <summary>The body of an object that the server processes.</summary>
    internal class ProcessableMajorObjectBody : MajorObjectBody
    {
        /// <summary>Creates the body of the processable object.</summary>
        public ProcessableMajorObjectBody(ProcessableMajorObject owner) : base(owner)
        {
        }
    }
}
