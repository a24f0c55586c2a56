// Stand-in for the AMO core (Microsoft.AnalysisServices): XmlaWarning, a warning the server returned.
namespace Microsoft.AnalysisServices
{
    using System;

    /// <summary>A warning the server returned.</summary>
    public sealed class XmlaWarning : XmlaMessage
    {
        /// <summary>Creates the message with its code, text and source.</summary>
        public XmlaWarning(int code, string description, string source) : base(description, source)
        {
        }
    }
}
