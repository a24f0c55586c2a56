// Stand-in for the AMO core (Microsoft.AnalysisServices): MeasureDataType, the data type of a measure.
namespace Microsoft.AnalysisServices
{
    /// <summary>The data type of a measure.</summary>
    public enum MeasureDataType
    {
        Inherited
    }
}
