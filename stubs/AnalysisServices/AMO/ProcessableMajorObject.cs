// Stand-in for the AMO core (Microsoft.AnalysisServices): ProcessableMajorObject, a major object that the server processes.
namespace Microsoft.AnalysisServices
{
    /// <summary>A major object that the server processes.</summary>
    public abstract class ProcessableMajorObject : MajorObject
    {
        /// <summary>Creates an object without ID and name.</summary>
        protected ProcessableMajorObject()
        {
        }

        /// <summary>Creates an object with the name; the ID is the name.</summary>
        protected ProcessableMajorObject(string name) : base(name)
        {
        }

        /// <summary>Creates an object with the name and the ID.</summary>
        protected ProcessableMajorObject(string name, string id) : base(name, id)
        {
        }

        /// <summary>Tells whether the object can be processed in the way given.</summary>
        public virtual bool CanProcess(ProcessType processType)
        {
            return processType == ProcessType.ProcessDefault || processType == ProcessType.ProcessFull || processType == ProcessType.ProcessClear;
        }
    }
}
