// Stand-in for the Analysis Services server: ServerRole, a security role of a database of the in-process server's model.
namespace OlapFramework.AdomdClient.Server
{
    using System.Collections.Generic;

    /// <summary>A role: its members (Windows account names) and its cube and dimension permissions.</summary>
    internal sealed class ServerRole
    {
        internal string Name;
        internal string Description;
        internal readonly List<string> Members = new List<string>();
        internal readonly List<ServerPermission> Permissions = new List<ServerPermission>();
    }
}
