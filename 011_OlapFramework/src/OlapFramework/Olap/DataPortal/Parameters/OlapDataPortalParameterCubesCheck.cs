/*
 * Carries a CollectionInfo of cubes for a multi-cube security check, together with the connection
 * info. The base database is left null, so the cubes to check are named only by DatabaseCubes.
 * IsSecurity always reads true, and Success can hold the outcome.
 */
using System;

namespace OlapFramework.Olap.DataPortal.Parameters
{
    /// <summary>
    /// Parameter object for cube security check.
    /// </summary>
    [Serializable]
    public class OlapDataPortalParameterCubesCheck : OlapDataPortalParameterBase
    {
        #region _DatabaseCubes
        private OlapFramework.Olap.Security.CollectionInfo _DatabaseCubes;
        #endregion
        #region _Success
        private bool _Success;
        #endregion

        #region Constructors

        public OlapDataPortalParameterCubesCheck() : base()
        {
        }

        /// <summary>
        /// The database passed to the base is null, so Database reads null unless SetDatabase is
        /// called later.
        /// </summary>
        public OlapDataPortalParameterCubesCheck(OlapConnectionInfo aConnectionInfo, OlapFramework.Olap.Security.CollectionInfo aDatabaseCubes)
            : base(aConnectionInfo, null)
        {
            _DatabaseCubes = aDatabaseCubes;
        }
        #endregion

        #region Properties

        public OlapFramework.Olap.Security.CollectionInfo DatabaseCubes
        {
            get
            {
                return _DatabaseCubes;
            }
            set
            {
                _DatabaseCubes = value;
            }
        }

        /// <summary>
        /// Only the getter is overridden, so assigning IsSecurity has no effect.
        /// </summary>
        public override bool IsSecurity
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Success starts false and changes only through its setter.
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
