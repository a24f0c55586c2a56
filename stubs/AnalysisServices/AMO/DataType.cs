// Stand-in for the AMO core (Microsoft.AnalysisServices): DataType, the format of an XMLA stream.
namespace Microsoft.AnalysisServices
{
    /// <summary>The format of an XMLA stream.</summary>
    public enum DataType
    {
        TextXml
    }
}
