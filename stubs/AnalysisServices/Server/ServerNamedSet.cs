// Stand-in for the Analysis Services server: ServerNamedSet, a named set of a cube of the in-process server's model.
namespace OlapFramework.AdomdClient.Server
{
    /// <summary>A named set of the cube, defined by an MDX set expression.</summary>
    internal sealed class ServerNamedSet
    {
        internal string Name;
        internal string Caption;
        internal string Description;
        internal string Expression;
        internal string Dimensions;
        internal string DisplayFolder;
    }
}
