// Stand-in for the AMO core (Microsoft.AnalysisServices): XmlaSR, the texts of the XMLA client, read from the AMO strings.
namespace Microsoft.AnalysisServices
{
    /// <summary>The texts of the XMLA client.</summary>
    internal static class XmlaSR
    {
        /// <summary>An internal error of the client.</summary>
        internal static string InternalError
        {
            get { return SR.Keys.GetString("InternalError") ?? "Internal error."; }
        }

        /// <summary>The server answered in an unknown format.</summary>
        internal static string UnknownServerResponseFormat
        {
            get { return SR.Keys.GetString("UnknownServerResponseFormat") ?? "Unknown server response format."; }
        }
    }
}
