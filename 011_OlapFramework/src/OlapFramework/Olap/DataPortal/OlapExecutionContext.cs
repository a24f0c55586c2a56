using System;

using AdomdClient = OlapFramework.AdomdClient;

namespace OlapFramework.Olap.DataPortal
{
    /// <summary>
    /// The context in which an object is executed.
    /// </summary>
    public class OlapExecutionContext
    {
        #region _Current

        /// <summary>
        /// Shared by every caller in the process and created on first read of Current, so any
        /// connection stored on it is seen by all later requests.
        /// </summary>
        private static OlapExecutionContext _Current;

        #endregion

        #region _DSOServerIndex

        /// <summary>
        /// Null until code in this assembly assigns a DSO server; null means no DSO server exists.
        /// </summary>
        private DSO.ServerClass _DSOServer = null;

        #endregion

        #region _AMOServerIndex

        /// <summary>
        /// Null until code in this assembly assigns an AMO server; null means no AMO server exists.
        /// </summary>
        private Microsoft.AnalysisServices.Server _AMOServer = null;

        #endregion

        #region _AdomdConnectionIndex

        /// <summary>
        /// Null until assigned; null means no ADOMD connection exists.
        /// </summary>
        private AdomdClient.AdomdConnection _AdomdConnection = null;

        #endregion
        #region Constructors

        /// <summary>
        /// Constructs a new <see cref="OlapExecutionContext"/> instance.
        /// </summary>
        public OlapExecutionContext()
        {
        }

        #endregion
        #region Properties

        /// <summary>
        /// Gets the shared context, creating it if it does not exist yet.
        /// </summary>
        public static OlapExecutionContext Current
        {
            get
            {
                // Only the first read creates the instance; every later read returns that same
                // object.
                if (_Current == null)
                {
                    _Current = new OlapExecutionContext();
                }
                return _Current;
            }
        }

        /// <summary>
        /// Gets the executor <see cref="DSO.Server"/> that is used to execute the <see cref="Action"/> or <see langword="null"/> (<i>Nothing</i> in VB.NET), if no <see cref="DSO.Server"/> exists.
        /// </summary>
        public DSO.ServerClass DSOServer
        {
            get
            {
                return _DSOServer;
            }
            // Only code in this assembly can replace the DSO server; other assemblies can only
            // read it.
            internal set
            {
                _DSOServer = value;
            }
        }

        /// <summary>
        /// Gets the executor <see cref="Server"/> that is used to execute the <see cref="Action"/> or <see langword="null"/> (<i>Nothing</i> in VB.NET), if no <see cref="Server"/> exists.
        /// </summary>
        public Microsoft.AnalysisServices.Server AMOServer
        {
            get
            {
                return _AMOServer;
            }
            internal set
            {
                _AMOServer = value;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="AdomdClient.AdomdConnection"/> that is used to execute the <see cref="Action"/> or <see langword="null"/>, if no <see cref="AdomdClient.AdomdConnection"/> exists.
        /// </summary>
        public AdomdClient.AdomdConnection AdomdConnection
        {
            get
            {
                return _AdomdConnection;
            }
            // Unlike the two servers, the connection can be replaced from any assembly.
            set
            {
                _AdomdConnection = value;
            }
        }
        #endregion
    }
}
