// Stand-in for the DSO COM type library of Analysis Services 2000 (Interop.DSO): the _Command interface.
namespace DSO
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// A DSO command object; the target type of Clone on commands.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface _Command
    {
    }
}
