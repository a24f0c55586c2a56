// Stand-in for the DSO COM type library of Analysis Services 2000 (Interop.DSO): the MDStore coclass interface.
namespace DSO
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// A multidimensional store (database, cube, partition); its members are those of _MDStore.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface MDStore : _MDStore
    {
    }
}
