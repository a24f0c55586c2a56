// Stand-in for the DSO COM type library of Analysis Services 2000 (Interop.DSO): the _Cube interface.
namespace DSO
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// A cube of a database.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface _Cube
    {
        /// <summary>The name of the cube.</summary>
        string Name { [return: MarshalAs(UnmanagedType.BStr)] get; }

        /// <summary>The roles of the cube.</summary>
        OlapCollection Roles { [return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>Saves the changed definition to the repository.</summary>
        void Update();
    }
}
