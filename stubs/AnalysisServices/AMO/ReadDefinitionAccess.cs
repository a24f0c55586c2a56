// Stand-in for the AMO core (Microsoft.AnalysisServices): ReadDefinitionAccess, the permission to read the definition of an object.
namespace Microsoft.AnalysisServices
{
    /// <summary>The permission to read the definition of an object.</summary>
    public enum ReadDefinitionAccess
    {
        Allowed
    }
}
