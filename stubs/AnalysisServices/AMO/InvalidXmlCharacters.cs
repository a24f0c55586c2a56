// Stand-in for the AMO core (Microsoft.AnalysisServices): InvalidXmlCharacters, what processing does with characters XML does not allow.
namespace Microsoft.AnalysisServices
{
    /// <summary>What processing does with characters XML does not allow.</summary>
    public enum InvalidXmlCharacters
    {
        Preserve
    }
}
