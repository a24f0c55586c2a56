// Stand-in for the DSO COM type library of Analysis Services 2000 (Interop.DSO): the Role coclass interface.
namespace DSO
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// A role of a database or a cube; its members are those of _Role.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface Role : _Role
    {
    }
}
