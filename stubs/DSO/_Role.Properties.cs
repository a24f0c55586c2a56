// Stand-in for the DSO COM type library of Analysis Services 2000 (Interop.DSO): more of the _Role interface.
namespace DSO
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    public partial interface _Role
    {
        /// <summary>The name of the role.</summary>
        string Name { [return: MarshalAs(UnmanagedType.BStr)] get; }

        /// <summary>The users and groups of the role, separated by semicolons.</summary>
        string UsersList { [return: MarshalAs(UnmanagedType.BStr)] get; [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        /// <summary>Whether the role's definition is valid.</summary>
        bool IsValid { get; }

        /// <summary>
        /// The permission expression stored under the given key (e.g. "Access", "Dimension:Name").
        /// </summary>
        [SpecialName]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_Permissions([In, MarshalAs(UnmanagedType.BStr)] string Key);
    }
}
