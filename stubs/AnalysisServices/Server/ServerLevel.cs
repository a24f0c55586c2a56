// Stand-in for the Analysis Services server: ServerLevel, a level of a hierarchy of the in-process server's model.
namespace OlapFramework.AdomdClient.Server
{
    using System.Collections.Generic;

    /// <summary>A level: its number from the top (the All level is 0), its members and member property names.</summary>
    internal sealed class ServerLevel
    {
        internal string Name;
        internal string UniqueName;
        internal int Number;
        internal ServerHierarchy Hierarchy;
        internal readonly List<ServerMember> Members = new List<ServerMember>();
        internal readonly List<string> PropertyNames = new List<string>();

        /// <summary>The unique name.</summary>
        public override string ToString()
        {
            return UniqueName;
        }
    }
}
