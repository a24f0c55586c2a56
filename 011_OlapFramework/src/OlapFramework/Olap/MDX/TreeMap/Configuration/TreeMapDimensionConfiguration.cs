/*
 * Keeps the hierarchy configurations of one dimension in a single ordered list. HierarchyAdd takes
 * the dimension from the first hierarchy it gets and rejects hierarchies of any other dimension.
 * It then places each new hierarchy among the entries with the same ID, using HierarchyDiff as the
 * ordering rule, so entries that share an ID stay next to each other.
 */
using System;
using System.Collections.Generic;
using OlapFramework.Olap.MDX.Configuration;
using FrameworkBase.Exceptions;

namespace OlapFramework.Olap.MDX.TreeMap.Configuration
{
    /// <summary>
    /// This is a configuration of one dimensions
    /// </summary>
    public class TreeMapDimensionConfiguration
    {
        /// <summary>
        /// This is an ID (name) of the dimension
        /// </summary>
        string fDimensionID;
        /// <summary>
        /// This list of hierarchies from the dimension
        /// </summary>
        List<TreeMapHierarchyConfiguration> fHierarchies;

        public TreeMapDimensionConfiguration()
        {
            fHierarchies = new List<TreeMapHierarchyConfiguration>();
        }

        /// <summary>
        /// A negative result puts a before b and a positive one puts it after. The result is 0 when
        /// either kind is the enum default or when the pair of kinds is not handled below.
        /// </summary>
        private int HierarchyDiff(TreeMapHierarchyConfiguration a, TreeMapHierarchyConfiguration b)
        {
            //For undefined selection kind
            if (a.SelectionKind == default(HierarchySelectionKindEnum) || b.SelectionKind == default(HierarchySelectionKindEnum))
                return 0;

            //For SelectionKeyRange
            if (a.SelectionKind == HierarchySelectionKindEnum.skKeyRange && b.SelectionKind == HierarchySelectionKindEnum.skKeyRange)
            {
                // Only the bit picked by the mask 0x10000 is compared, so a key range without that
                // bit sorts before one with it.
                int ka = (int)a.SelectionKeyRange.KeyRangeKind & 0x10000;
                int kb = (int)b.SelectionKeyRange.KeyRangeKind & 0x10000;
                if (ka < kb)
                    return -1;
                if (ka > kb)
                    return 1;
                return 0;
            }

            //For tree selections
            if (a.SelectionKind == HierarchySelectionKindEnum.skTree && b.SelectionKind == HierarchySelectionKindEnum.skTree)
            {
                List<string> aLIDs = a.LevelIDsGet();
                List<string> bLIDs = b.LevelIDsGet();
                // Two trees never compare equal. For example, a with levels [Year] and b with
                // [Year, Month] gives 1, while b with [Quarter] gives -1. An empty level list for
                // a makes this index throw.
                if (!bLIDs.Contains(aLIDs[aLIDs.Count - 1]))
                    return -1;
                return 1;
            }

            //For key range compared with tree selection
            if (a.SelectionKind == HierarchySelectionKindEnum.skKeyRange && b.SelectionKind == HierarchySelectionKindEnum.skTree)
            {
                // In both mixed cases the key range is put first unless its level is one of the
                // tree's levels.
                if (!b.LevelIDsGet().Contains(a.SelectionKeyRange.LevelID))
                    return -1;
                return 1;
            }

            //For tree selection compared with key range
            if (a.SelectionKind == HierarchySelectionKindEnum.skTree && b.SelectionKind == HierarchySelectionKindEnum.skKeyRange)
            {
                if (!a.LevelIDsGet().Contains(b.SelectionKeyRange.LevelID))
                    return 1;
                return -1;
            }

            return 0;
        }

        public void HierarchyAdd(TreeMapHierarchyConfiguration aHierarchy)
        {
            // If the first hierarchy has a null Dimension, DimensionID stays null and the next
            // call sets it again.
            if (fDimensionID == null)
                fDimensionID = aHierarchy.Dimension;
            else
            {
                if (fDimensionID != aHierarchy.Dimension)
                    throw new ExceptionFramework("TreeMapDimensionConfiguration can have only hierarchies from one dimension", ExceptionKind.BadMethodCalling);
            }

            // pos is the first same-ID entry that the new one should precede. idpos is the last
            // same-ID entry seen before the scan stops.
            int pos = -1;
            int idpos = -1;
            for (int i = 0; i < fHierarchies.Count; i++)
            {
                if (fHierarchies[i].ID == aHierarchy.ID)
                {
                    idpos = i;
                    if (HierarchyDiff(fHierarchies[i], aHierarchy) < 0)
                    {
                        pos = i;
                        break;
                    }
                }
            }
            if (idpos == -1)
                fHierarchies.Add(aHierarchy);
            else
            {
                // For example, with [A1, B1, A2] and a new A3: if HierarchyDiff(A1, A3) is
                // negative, A3 goes to index 0; if no comparison is negative, it goes to index 3,
                // right after A2.
                if (pos != -1)
                    fHierarchies.Insert(pos, aHierarchy);
                else
                    fHierarchies.Insert(idpos + 1, aHierarchy);
            }
        }

        /// <summary>
        /// This is an ID (name) of the dimension
        /// </summary>
        public string DimensionID { get { return fDimensionID; } }
        public List<TreeMapHierarchyConfiguration> Hierarchies { get { return fHierarchies; } }
    }
}
