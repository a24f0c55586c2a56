// Stand-in for the DSO COM type library of Analysis Services 2000 (Interop.DSO): the Dimension coclass interface.
namespace DSO
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// A dimension; its members are those of _Dimension.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface Dimension : _Dimension
    {
    }
}
