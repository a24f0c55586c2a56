/*
 * Carries a single MDX statement together with the connection info and database it runs against.
 * The statement is fixed at construction and is read-only afterwards.
 */
using System;


namespace OlapFramework.Olap.DataPortal.Parameters
{
    /// <summary>
    /// Defines object used for execute a MDX.
    /// </summary>
    [Serializable]
    public class OlapDataPortalParameterMDX : OlapDataPortalParameterBase
    {
        #region _MDX
		private string _MDX;
        #endregion

        #region Constructors

        /// <summary>
        /// Leaves MDX null, with no connection info or database set.
        /// </summary>
        public OlapDataPortalParameterMDX() : base()
        {
        }

        public OlapDataPortalParameterMDX(OlapConnectionInfo aConnectionInfo, string aDatabase, string aMDX)
            : base(aConnectionInfo, aDatabase)
        {
            // The MDX text is stored as given, without any check.
            this._MDX = aMDX;
        }
        #endregion
        #region Properties

        /// <summary>
        /// Gets string mdx.
        /// </summary>
        public string MDX
        {
            get
            {
                return _MDX;
            }
        }
        #endregion
    }
}
