using System;

using FrameworkBase.Data;

namespace OlapFramework.Olap.DataPortal.Parameters
{
    /// <summary>
    /// Defines object base used for OLAP.
    /// </summary>
    [Serializable]
    public class OlapDataPortalParameterBase : XmlSerializableBase
    {
        #region _Database

        /// <summary>
        /// Null when built without arguments, and also when the cubes check, metadata and
        /// database-security requests pass null.
        /// </summary>
        private string _Database;

        #endregion

        #region _ConnectionInfo
        private OlapConnectionInfo _ConnectionInfo;
        #endregion

        #region _KillExecutor

        private bool _KillExecutor;

        #endregion

        #region _ResetExecutor

        private bool _ResetExecutor;

        #endregion

        #region Constructors
        /// <summary>
        /// Leaves the connection, the database and both executor flags unset.
        /// </summary>
        public OlapDataPortalParameterBase()
        {
        }

        /// <summary>
        /// OlapDataPortalParameterBase
        /// </summary>
        public OlapDataPortalParameterBase(OlapConnectionInfo aConnectionInfo, string aDatabase)
            : this(aConnectionInfo, aDatabase, false)
        {
        }

        /// <summary>
        /// OlapDataPortalParameterBase
        /// </summary>
        public OlapDataPortalParameterBase(OlapConnectionInfo aConnectionInfo, string aDatabase, bool aKillExecutor)
        {
            this._ConnectionInfo = aConnectionInfo;
            this._Database = aDatabase;
            // ResetExecutor is never set by a constructor; only a derived class can change it
            // through the protected setter.
            this._KillExecutor = aKillExecutor;
        }
        #endregion
        #region Properties

        /// <summary>
        /// Gets the OLAP database to query.
        /// </summary>
        public string Database
        {
            get
            {
                return _Database;
            }
        }

        #region SetDatabase

        /// <summary>
        /// Sets the OLAP database to query.
        /// </summary>
        internal void SetDatabase(string aDatabase)
        {
            this._Database = aDatabase;
        }

        #endregion

        /// <summary>
        /// Gets or sets the connection properties for the server.
        /// </summary>
        public OlapConnectionInfo ConnectionInfo
        {
            get
            {
                return _ConnectionInfo;
            }
            set
            {
                _ConnectionInfo = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="OlapDataPortalParameterBase"/> is a security.
        /// </summary>
        /// <value><c>true</c> if this <see cref="OlapDataPortalParameterBase"/> is a security; otherwise, <c>false</c>.</value>
        public virtual bool IsSecurity
        {
            // Base requests never report as security requests. The setter ignores its value, so
            // assigning true has no effect unless a derived class overrides it.
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets a value indicating whether the executor should be killed.
        /// </summary>
        public bool KillExecutor
        {
            get
            {
                return _KillExecutor;
            }
            // Only a derived class or the three-argument constructor can set this flag; the
            // metadata request passes it through that constructor.
            protected set
            {
                _KillExecutor = value;
            }
        }

        /// <summary>
        /// Should the executor be reseted
        /// </summary>
        public bool ResetExecutor
        {
            get
            {
                return _ResetExecutor;
            }
            protected set
            {
                _ResetExecutor = value;
            }
        }

        #endregion
    }
}
