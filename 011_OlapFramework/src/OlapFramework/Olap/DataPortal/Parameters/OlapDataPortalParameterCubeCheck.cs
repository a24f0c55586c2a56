/*
 * Carries the connection, database and cube for a single-cube security check. IsSecurity always
 * reads true. Cube, IsPerspective and Success are all settable, so the same object can hold both
 * the request and its result.
 */
using System;


namespace OlapFramework.Olap.DataPortal.Parameters
{
    /// <summary>
    /// Parameter object for cube security check.
    /// </summary>
    [Serializable]
    public class OlapDataPortalParameterCubeCheck : OlapDataPortalParameterBase
    {
        #region _Cube
        private string _Cube;
        #endregion

        #region _IsPerspective
        private bool _IsPerspective;
        #endregion
        #region _Success
        private bool _Success;
        #endregion

        #region Constructors

        public OlapDataPortalParameterCubeCheck()
        {
        }

        /// <summary>
        /// IsPerspective and Success start false, and a caller must set IsPerspective separately if
        /// it is needed.
        /// </summary>
        public OlapDataPortalParameterCubeCheck(OlapConnectionInfo aConnectionInfo, string aDatabase, string aCube) : base(aConnectionInfo, aDatabase)
        {
            _Cube = aCube;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Unlike Database, which is read-only outside the assembly, the cube name can be replaced
        /// after construction.
        /// </summary>
        public string Cube
        {
            get
            {
                return _Cube;
            }
            set
            {
                _Cube = value;
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is perspective.
        /// </summary>
        /// <value><c>true</c> if this instance is perspective; otherwise, <c>false</c>.</value>
        public bool IsPerspective
        {
            get
            {
                return _IsPerspective;
            }
            set
            {
                _IsPerspective = value;
            }
        }

        /// <summary>
        /// Only the getter is overridden, so the inherited empty setter still applies: assigning
        /// IsSecurity does nothing and it keeps reading true.
        /// </summary>
        public override bool IsSecurity
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Success stays false until something sets it.
        /// </summary>
        public bool Success
        {
            get
            {
                return _Success;
            }
            set
            {
                _Success = value;
            }
        }
        #endregion
    }
}
