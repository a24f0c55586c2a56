// Stand-in for the DSO COM type library of Analysis Services 2000 (Interop.DSO): the _MDStore interface.
namespace DSO
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// A multidimensional store: a database, a cube, a partition or an aggregation.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface _MDStore
    {
        /// <summary>The name of the store.</summary>
        string Name { [return: MarshalAs(UnmanagedType.BStr)] get; }

        /// <summary>The stores it holds (the cubes of a database, the partitions of a cube).</summary>
        OlapCollection MDStores { [return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>Its dimensions.</summary>
        OlapCollection Dimensions { [return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>Its roles.</summary>
        OlapCollection Roles { [return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>Saves the changed definition to the repository.</summary>
        void Update();
    }
}
