// Stand-in for the DSO COM type library of Analysis Services 2000 (Interop.DSO): the OlapCollection coclass interface.
namespace DSO
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// A collection of DSO objects; its members are those of _OlapCollection.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface OlapCollection : _OlapCollection
    {
    }
}
