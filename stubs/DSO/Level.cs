// Stand-in for the DSO COM type library of Analysis Services 2000 (Interop.DSO): the Level interface.
namespace DSO
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// A level of a dimension.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface Level
    {
        /// <summary>The name of the level.</summary>
        string Name { [return: MarshalAs(UnmanagedType.BStr)] get; }
    }
}
