// Stand-in for the AMO core (Microsoft.AnalysisServices): XmlaResultCollection, the results of an XMLA request.
namespace Microsoft.AnalysisServices
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>The results of an XMLA request.</summary>
    public sealed class XmlaResultCollection : ICollection
    {
        
    }
}
