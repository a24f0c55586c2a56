namespace OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination.Interfaces
{
    /// <summary>
    /// Kind of an IMeasureObject.
    /// </summary>
    public enum MeasureObjectType
    {
        mtMeasure,
        mtCalculation,
        mtKpi,
    }
}
