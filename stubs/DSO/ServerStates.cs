// Stand-in for the DSO COM type library of Analysis Services 2000 (Interop.DSO): the connection states of a server.
namespace DSO
{
    /// <summary>
    /// Connection state of a DSO server object.
    /// </summary>
    public enum ServerStates
    {
        /// <summary>Not connected yet, or closed.</summary>
        stateUnknown = 0,
        /// <summary>Connected to the server.</summary>
        stateConnected = 1,
        /// <summary>The last connection attempt failed.</summary>
        stateFailed = 2
    }
}
