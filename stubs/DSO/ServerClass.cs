// Stand-in for DSO.ServerClass of the DSO COM type library of Analysis Services 2000: no Analysis Services 2000 exists here, so it never connects.
namespace DSO
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The DSO server object. The Analysis Services 2000 DSO library is not registered on this host,
    /// so Connect fails with the COMException DSO raises for it and the object stays unconnected.
    /// </summary>
    public class ServerClass
    {
        #region Fields
        /// <summary>HRESULT of a COM class that is not registered.</summary>
        private const int REGDB_E_CLASSNOTREG = unchecked((int)0x80040154);

        private string _name;
        private ServerStates _state = ServerStates.stateUnknown;
        #endregion

        #region Properties
        /// <summary>The name of the server last connected to.</summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>The server object itself.</summary>
        public ServerClass Server
        {
            get { return this; }
        }

        /// <summary>The connection state.</summary>
        public ServerStates State
        {
            get { return _state; }
        }

        /// <summary>The databases of the server; only to be had while connected.</summary>
        public OlapCollection MDStores
        {
            get { throw this.NotConnectedExceptionGet(); }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Connects to the named Analysis Services 2000 server.
        /// </summary>
        public void Connect(string ServerName)
        {
            _name = ServerName;
            _state = ServerStates.stateFailed;
            throw new COMException(string.Format("Cannot connect to the Analysis Services 2000 server '{0}': the DSO library is not registered.", ServerName), REGDB_E_CLASSNOTREG);
        }

        /// <summary>
        /// Closes the connection.
        /// </summary>
        public void CloseServer()
        {
            _state = ServerStates.stateUnknown;
        }

        private COMException NotConnectedExceptionGet()
        {
            return new COMException(string.Format("Not connected to the Analysis Services 2000 server '{0}'.", _name), REGDB_E_CLASSNOTREG);
        }
        #endregion
    }
}
