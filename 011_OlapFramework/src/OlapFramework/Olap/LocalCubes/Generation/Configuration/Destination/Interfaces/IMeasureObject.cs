using System.Collections.Generic;

namespace OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination.Interfaces
{
    /// <summary>
    /// Measure, calculation or KPI of a destination cube.
    /// </summary>
    public interface IMeasureObject
    {
        List<string> DisplayFolders { get; }
        string Name { get; }
        MeasureObjectType Type { get; }
    }
}
