// Stand-in for the AMO core (Microsoft.AnalysisServices): PartitionBody, the body of a partition.
namespace Microsoft.AnalysisServices
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>The body of a partition.</summary>
    internal class PartitionBody : ProcessableMajorObjectBody
    {
        public PartitionBody(Partition parent) : base(parent) { }
    }
}
