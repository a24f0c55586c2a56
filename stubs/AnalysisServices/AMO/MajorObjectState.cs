// Stand-in for the AMO core (Microsoft.AnalysisServices): MajorObjectState, the load state of a major object.
namespace Microsoft.AnalysisServices
{
    /// <summary>The load state of a major object.</summary>
    internal enum MajorObjectState
    {
        /// <summary>Complete and in use.</summary>
        Ready = 0,
        /// <summary>Being read from a script or from the server.</summary>
        Loading = 1
    }
}
