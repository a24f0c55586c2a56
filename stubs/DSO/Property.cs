// Stand-in for the DSO COM type library of Analysis Services 2000 (Interop.DSO): the Property coclass interface.
namespace DSO
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// A custom property of a DSO object; its members are those of _Property.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface Property : _Property
    {
    }
}
