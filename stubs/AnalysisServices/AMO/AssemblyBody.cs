// Stand-in for the AMO core (Microsoft.AnalysisServices): AssemblyBody, the body of an assembly.
namespace Microsoft.AnalysisServices
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>The body of an assembly.</summary>
    internal class AssemblyBody : MajorObjectBody
    {
        public AssemblyBody(Assembly parent) : base(parent) { }
    }
}
