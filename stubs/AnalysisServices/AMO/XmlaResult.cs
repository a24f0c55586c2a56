// Stand-in for the AMO core (Microsoft.AnalysisServices): XmlaResult, the result of one command of an XMLA request.
namespace Microsoft.AnalysisServices
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>The result of one command of an XMLA request.</summary>
    public sealed class XmlaResult
    {
        public XmlaResult() { }
    }
}
