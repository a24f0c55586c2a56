// Stand-in for the DSO COM type library of Analysis Services 2000 (Interop.DSO): the processing options of Process and CommitTransEx.
namespace DSO
{
    /// <summary>
    /// Processing options of a cube, partition or dimension.
    /// </summary>
    public enum ProcessTypes
    {
    }
}
