// Stand-in for the AMO core (Microsoft.AnalysisServices): Server, an Analysis Services server.
namespace Microsoft.AnalysisServices
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>An Analysis Services server.</summary>
    public sealed class Server : MajorObject, IMajorObject, ICloneable
    {
        public Server() { }
    }
}
