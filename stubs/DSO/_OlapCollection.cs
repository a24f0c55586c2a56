// Stand-in for the DSO COM type library of Analysis Services 2000 (Interop.DSO): the _OlapCollection interface.
namespace DSO
{
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// A collection of DSO objects (databases, cubes, dimensions, levels, roles), looked up by name or index.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface _OlapCollection : IEnumerable
    {
        /// <summary>
        /// The object at the given name or index.
        /// </summary>
        object Item([In, MarshalAs(UnmanagedType.Struct)] object Index);

        /// <summary>
        /// The object at the given name or index (the collection's default member).
        /// </summary>
        [IndexerName("ItemDefault")]
        object this[[In, MarshalAs(UnmanagedType.Struct)] object Index] { get; }

        /// <summary>
        /// Creates an object with the given name and subclass and adds it to the collection.
        /// </summary>
        object AddNew([In, MarshalAs(UnmanagedType.BStr)] string Name, [In] SubClassTypes SubClassType = SubClassTypes.sbclsRegular);

        /// <summary>
        /// Removes the object at the given name or index.
        /// </summary>
        void Remove([In, MarshalAs(UnmanagedType.Struct)] object Index);

        /// <summary>
        /// Whether the collection holds an object with the given name or index.
        /// </summary>
        bool Find([In, MarshalAs(UnmanagedType.Struct)] object Index);
    }
}
