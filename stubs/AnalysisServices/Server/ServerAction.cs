// Stand-in for the Analysis Services server: ServerAction, an action of a cube of the in-process server's model.
namespace OlapFramework.AdomdClient.Server
{
    /// <summary>An action: its type (1 URL), the coordinate type it applies to (4 member) and target, and the MDX string expression of its content.</summary>
    internal sealed class ServerAction
    {
        internal string Name;
        internal string Caption;
        internal string Description;
        internal int ActionType;
        internal int CoordinateType;
        internal string Target;
        internal string Expression;
    }
}
