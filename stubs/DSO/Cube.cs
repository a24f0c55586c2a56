// Stand-in for the DSO COM type library of Analysis Services 2000 (Interop.DSO): the Cube coclass interface.
namespace DSO
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// A cube; its members are those of _Cube.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface Cube : _Cube
    {
    }
}
