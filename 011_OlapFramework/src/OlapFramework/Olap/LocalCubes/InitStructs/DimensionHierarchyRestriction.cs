/*
 * Serializable holder that pairs a dimension name with a list of hierarchy names. The constructor
 * creates the list and its setter is private, so the reference stays fixed and callers change only
 * its contents. DimensionName starts as null.
 */
using System.Collections.Generic;

namespace OlapFramework.Olap.LocalCubes.InitStructs
{
    [System.Serializable]
    public class DimensionHierarchyRestriction
    {
        #region Private fields

        private string mDimensionName;
        private List<string> mHierarchies;

        #endregion

        #region Constructors
        public DimensionHierarchyRestriction()
        {
            Hierarchies = new List<string>();
        }
        #endregion

        #region Public properties
        public string DimensionName
        {
            get { return mDimensionName; }
            set { mDimensionName = value; }
        }

        public List<string> Hierarchies
        {
            get { return mHierarchies; }
            private set { mHierarchies = value; }
        }
        #endregion
    }
}
