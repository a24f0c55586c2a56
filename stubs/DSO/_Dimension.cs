// Stand-in for the DSO COM type library of Analysis Services 2000 (Interop.DSO): the _Dimension interface.
namespace DSO
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// A dimension of a database or a cube.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface _Dimension
    {
        /// <summary>The name of the dimension (a private dimension is named "Cube^Dimension").</summary>
        string Name { [return: MarshalAs(UnmanagedType.BStr)] get; }

        /// <summary>Whether the dimension is shared by the cubes of the database.</summary>
        bool IsShared { get; }

        /// <summary>The levels of the dimension.</summary>
        OlapCollection Levels { [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
