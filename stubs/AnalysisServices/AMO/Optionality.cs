// Stand-in for the AMO core (Microsoft.AnalysisServices): Optionality, whether a related member must exist.
namespace Microsoft.AnalysisServices
{
    /// <summary>Whether a related member must exist.</summary>
    public enum Optionality
    {
        Mandatory
    }
}
