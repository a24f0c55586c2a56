// Stand-in for the Analysis Services server: ServerPermission, a cube or dimension permission of a role of the in-process server's model.
namespace OlapFramework.AdomdClient.Server
{
    /// <summary>A permission of a role on a cube or a dimension (Kind "Cube" or "Dimension"); access values as AMO spells them ("Allowed", "None").</summary>
    internal sealed class ServerPermission
    {
        internal string Kind;
        internal string Target;
        internal string Read;
        internal string Write;
        internal string AllowedSet;
        internal string DeniedSet;
    }
}
