// Stand-in for the AMO core (Microsoft.AnalysisServices): ClrAssemblyFileCollection, the files of a CLR assembly.
namespace Microsoft.AnalysisServices
{
    using System.Collections;

    /// <summary>The files of a CLR assembly.</summary>
    public sealed class ClrAssemblyFileCollection : CollectionBase
    {
        /// <summary>Creates an empty collection.</summary>
        internal ClrAssemblyFileCollection()
        {
        }
    }
}
