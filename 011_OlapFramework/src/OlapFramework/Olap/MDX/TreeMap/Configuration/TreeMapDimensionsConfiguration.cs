using System.Collections.Generic;

namespace OlapFramework.Olap.MDX.TreeMap.Configuration
{
    /// <summary>
    /// This is a list of TreeMapDimensionConfiguration. This is cinstructed from a list of hierarchies
    /// </summary>
    public class TreeMapDimensionsConfiguration
    {
        /// <summary>
        /// This is the list of dimensions configuration
        /// </summary>
        List<TreeMapDimensionConfiguration> fDimensions;

        /// <param name="aHierarchies">This is the list of hierarchies</param>
        public TreeMapDimensionsConfiguration(TreeMapHierarchiesConfiguration aHierarchies)
        {
            // Groups hierarchies by Dimension in order of first appearance, and within a group
            // HierarchyAdd decides the order. Hierarchies with no DimensionID share one group
            // whose DimensionID is null.
            fDimensions = new List<TreeMapDimensionConfiguration>();
            TreeMapDimensionConfiguration cfg;
            for (int i = 0; i < aHierarchies.Hierarchies.Count; i++)
            {
                int pos = fDimensions.FindIndex(delegate(TreeMapDimensionConfiguration a)
                    {
                        return a.DimensionID == aHierarchies.Hierarchies[i].Dimension;
                    });
                // A new group has a null DimensionID until HierarchyAdd sets it from this
                // hierarchy.
                if (pos == -1)
                {
                    cfg = new TreeMapDimensionConfiguration();
                    fDimensions.Add(cfg);
                }
                else
                    cfg = fDimensions[pos];
                cfg.HierarchyAdd(aHierarchies.Hierarchies[i]);
            }
        }

        public List<TreeMapDimensionConfiguration> Dimensions { get { return fDimensions; } }
    }
}
