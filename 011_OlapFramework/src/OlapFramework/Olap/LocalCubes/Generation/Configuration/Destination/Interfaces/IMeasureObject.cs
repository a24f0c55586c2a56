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
        /// <summary>
        /// Top folder of the measures tree; SubGroup is the folder below it (null for none).
        /// </summary>
        string Group { get; }
        string SubGroup { get; }
        List<IMeasureObject> Childs { get; }
        string DataType { get; }
    }
}
