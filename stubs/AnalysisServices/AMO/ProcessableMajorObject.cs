// Stand-in for the AMO core (Microsoft.AnalysisServices): ProcessableMajorObject, a major object that the server processes.
namespace Microsoft.AnalysisServices
{
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;

    /// <summary>A major object that the server processes: state, last processing time and Process.</summary>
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

        private ProcessableMajorObjectBody Body
        {
            get { return (ProcessableMajorObjectBody)base.Body; }
        }

        /// <summary>The processing state on the server.</summary>
        [Browsable(false), XmlIgnore]
        public AnalysisState State
        {
            get { return Body.state; }
        }

        /// <summary>When the object was last processed.</summary>
        [Browsable(false), XmlIgnore]
        public DateTime LastProcessed
        {
            get { return Body.lastProcessed; }
        }

        /// <summary>Tells whether the object can be processed in the way given.</summary>
        public virtual bool CanProcess(ProcessType processType)
        {
            return processType == ProcessType.ProcessDefault || processType == ProcessType.ProcessFull || processType == ProcessType.ProcessClear;
        }

        /// <summary>Processes the object in the default way.</summary>
        public void Process()
        {
            Process(ProcessType.ProcessDefault);
        }

        /// <summary>Processes the object on the server.</summary>
        public void Process(ProcessType processType)
        {
            ServerOrException.ObjectProcess(this, processType);
        }
    }
}
