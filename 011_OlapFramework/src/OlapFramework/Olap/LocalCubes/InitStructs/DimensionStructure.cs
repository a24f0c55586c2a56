/*
 * Describes one dimension by its name and its hierarchies, which CubeStructure fills through
 * DimensionHierarchyAppend. The hierarchy list is created on first access. ContainsHierarchy
 * compares names ordinally and case-sensitively, which keeps appended hierarchy names unique.
 */
using System.Collections.Generic;

namespace OlapFramework.Olap.LocalCubes.InitStructs
{
    public class DimensionStructure
    {
        #region Private fields

        private List<HierarchyStructure> mHierarchies;
        private string mName;

        #endregion

        #region Constructors
        public DimensionStructure() { }
        #endregion

        #region Public methods
        public bool ContainsHierarchy(string aName)
        {
            return Hierarchies.Find(a => string.Equals(a.Name, aName)) != null;
        }
        #endregion

        #region Public properties
        public List<HierarchyStructure> Hierarchies
        {
            get { return mHierarchies ?? (mHierarchies = new List<HierarchyStructure>()); }
        }

        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }
        #endregion
    }
}
