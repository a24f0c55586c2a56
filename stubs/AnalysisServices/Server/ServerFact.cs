// Stand-in for the Analysis Services server: ServerFact, a fact row of a cube of the in-process server's model.
namespace OlapFramework.AdomdClient.Server
{
    /// <summary>A fact row: the leaf member of each dimension (by the dimension's fact index) and the value of each measure.</summary>
    internal sealed class ServerFact
    {
        internal ServerMember[] Members;
        internal double[] Values;
    }
}
