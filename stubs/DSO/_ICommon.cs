// Stand-in for the DSO COM type library of Analysis Services 2000 (Interop.DSO): the _ICommon interface.
namespace DSO
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Members common to every DSO object; the target type of Clone.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface _ICommon
    {
    }
}
