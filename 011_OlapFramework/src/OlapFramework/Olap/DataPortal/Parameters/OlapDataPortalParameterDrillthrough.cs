/*
 * Holds a drillthrough query for a database, optionally paired with statements that create and
 * drop a sub-cube. The constructor used decides UseSubCube. Every setter is private, so all values
 * are fixed once the object is built.
 */
using System;

namespace OlapFramework.Olap.DataPortal.Parameters
{
    /// <summary>
    /// Parameter object for getting data.
    /// </summary>
    [Serializable]
    public class OlapDataPortalParameterDrillthrough : OlapDataPortalParameterBase
    {
        #region _DrillQuery
        private string _DrillQuery;
        #endregion
        #region _SubCubeCreate
        private string _SubCubeCreate;
        #endregion
        #region _SubCubeDrop
        private string _SubCubeDrop;
        #endregion
        #region _UseSubCube
        private bool _UseSubCube;
        #endregion

        #region Constructors

        /// <summary>
        /// Leaves every query string null and UseSubCube false.
        /// </summary>
        public OlapDataPortalParameterDrillthrough()
        {
        }

        /// <summary>
        /// With this constructor SubCubeCreate and SubCubeDrop stay null and UseSubCube is false.
        /// </summary>
        public OlapDataPortalParameterDrillthrough(OlapConnectionInfo aConnectionInfo, string aDatabase, string aDrillQuery) : base(aConnectionInfo, aDatabase)
        {
            this.DrillQuery = aDrillQuery;
            this.UseSubCube = false;
        }

        /// <summary>
        /// UseSubCube becomes true whatever the create and drop strings hold, including null or
        /// empty. Only the constructor chosen sets the flag.
        /// </summary>
        public OlapDataPortalParameterDrillthrough(OlapConnectionInfo aConnectionInfo, string aDatabase, string aDrillQuery, string aSubCubeCreate, string aSubCubeDrop)
            : base(aConnectionInfo, aDatabase)
        {
            this.DrillQuery = aDrillQuery;
            this.SubCubeCreate = aSubCubeCreate;
            this.SubCubeDrop = aSubCubeDrop;
            this.UseSubCube = true;
        }
        #endregion

        #region Properties

        public string DrillQuery
        {
            get
            {
                return _DrillQuery;
            }
            // A private setter means only the constructors can assign the query.
            private set
            {
                _DrillQuery = value;
            }
        }

        public string SubCubeCreate
        {
            get
            {
                return _SubCubeCreate;
            }
            private set
            {
                _SubCubeCreate = value;
            }
        }

        public string SubCubeDrop
        {
            get
            {
                return _SubCubeDrop;
            }
            private set
            {
                _SubCubeDrop = value;
            }
        }

        /// <summary>
        /// UseSubCube is never set from the string values; it reflects only which constructor ran.
        /// </summary>
        public bool UseSubCube
        {
            get
            {
                return _UseSubCube;
            }
            private set
            {
                _UseSubCube = value;
            }
        }
        #endregion
    }
}
