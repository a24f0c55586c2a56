// Stand-in for the Analysis Services server: ServerSession, a session opened by an ADOMD connection on the in-process server.
namespace OlapFramework.AdomdClient.Server
{
    using System.Collections.Generic;

    /// <summary>A session: the data file it reads, its current database, and the undo log of its open transaction (null when none).</summary>
    internal sealed class ServerSession
    {
        internal string File;
        internal string Catalog;
        internal List<KeyValuePair<ServerFact, double[]>> Undo;
    }
}
