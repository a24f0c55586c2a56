// Stand-in for the AMO core (Microsoft.AnalysisServices.XmlaSerialization): XMLConstants, the element names and values of the ASSL scripts.
namespace Microsoft.AnalysisServices.XmlaSerialization
{
    /// <summary>The element names and values of the ASSL scripts.</summary>
    internal static class XMLConstants
    {
        internal const string XMLEL_Column = "Column";
        internal const string XMLEL_SourceColumnID = "SourceColumnID";
        internal const string XMLEL_Translation = "Translation";
        internal const string UsageInput = "Input";
        internal const string UsageKey = "Key";
        internal const string UsagePredict = "Predict";
        internal const string UsagePredictOnly = "PredictOnly";
    }
}
