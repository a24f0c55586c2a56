/*
 * Wraps a single hierarchy name. The implicit conversion from string lets a plain name be added
 * straight to a List<HierarchyStructure>, as DimensionHierarchyAppend does.
 */
namespace OlapFramework.Olap.LocalCubes.InitStructs
{
    public class HierarchyStructure
    {
        #region Constructors
        public HierarchyStructure() { }
        #endregion

        #region Public methods
        public static implicit operator HierarchyStructure(string aHierarchy)
        {
            return new HierarchyStructure {Name = aHierarchy};
        }
        #endregion

        #region Private fields

        private string mName;

        #endregion

        #region Public properties
        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }
        #endregion
    }
}
