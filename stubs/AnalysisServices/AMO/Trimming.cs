// Stand-in for the AMO core (Microsoft.AnalysisServices): Trimming, which spaces processing cuts from a value.
namespace Microsoft.AnalysisServices
{
    /// <summary>Which spaces processing cuts from a value.</summary>
    public enum Trimming
    {
        Right
    }
}
