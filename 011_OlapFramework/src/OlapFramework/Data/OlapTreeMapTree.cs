/*
 * Builds a treemap tree in which each node holds parallel lists of measure values, formatted texts
 * and value-type flags. Index M_SIZE_ID holds the area size and index M_COLOR_ID holds the color
 * value. Nodes are linked with Add, and then one call to ChildrenSortParentsUpdate on the root
 * adds each node's size into its parent, ORs flags upward, sorts children by descending size and
 * finds the range of leaf color values. After that pass, Add keeps the totals and the order
 * current. SubTreeRearange merges siblings that share a member unique name, and LeafsGet flattens
 * the leaves in their current order.
 */
namespace OlapFramework.Data
{
    using FrameworkBase.Exceptions;
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class OlapTreeMapTree
    {
        /// <summary>
        /// Positions inside the Measures and MeasuresFlags lists; the constructor reads index 0,
        /// and ChildrenSortParentsUpdate reads index 1 of every child.
        /// </summary>
        public static readonly int M_COLOR_ID = 1;
        public static readonly int M_SIZE_ID = 0;
        private List<OlapTreeMapTree> _Childrens;
        private IList<string> _FormattedMeasures;
        private bool _isProcessed;
        private IList<double> _Measures;
        private IList<MeasureValueType> _MeasuresFlags;
        private MemberItem _MemberItem;
        private OlapTreeMapTree _Parent;
        private byte _VerticeHeight;

        /// <summary>
        /// Creates all-zero measures of the given length. The length must be at least 1, because
        /// the main constructor reads index M_SIZE_ID.
        /// </summary>
        public OlapTreeMapTree(int aMeasuresCount) : this(new double[aMeasuresCount], new string[aMeasuresCount], new MeasureValueType[aMeasuresCount], null)
        {
        }

        public OlapTreeMapTree(int aMeasuresCount, MemberItem aMemberItem) : this(new double[aMeasuresCount], new string[aMeasuresCount], new MeasureValueType[aMeasuresCount], aMemberItem)
        {
        }

        /// <summary>
        /// Only the measure and formatted-text counts are compared. The lists are kept by
        /// reference, so a negative size is rewritten in the caller's own lists: -5 becomes 5, and
        /// mvtNegative is ORed into that slot's flag.
        /// </summary>
        public OlapTreeMapTree(IList<double> aMeasures, IList<string> aFormattedMeasures, IList<MeasureValueType> aMeasuresFlags, MemberItem aMemberItem)
        {
            this._VerticeHeight = 0;
            if (aMeasures.Count != aFormattedMeasures.Count)
            {
                throw new ExceptionFramework("Count of measures and formatted measures must be equal", ExceptionKind.Internal);
            }
            this._FormattedMeasures = aFormattedMeasures;
            this._MeasuresFlags = aMeasuresFlags;
            this._Measures = aMeasures;
            if (this._Measures[M_SIZE_ID] < 0.0)
            {
                this._Measures[M_SIZE_ID] = Math.Abs(aMeasures[M_SIZE_ID]);
                this._MeasuresFlags[M_SIZE_ID] = this._MeasuresFlags[M_SIZE_ID] | MeasureValueType.mvtNegative;
            }
            this._MemberItem = aMemberItem;
            this._Parent = null;
            this._isProcessed = false;
        }

        public void Add(OlapTreeMapTree aTree)
        {
            if (this._Childrens == null)
            {
                this._Childrens = new List<OlapTreeMapTree>();
            }
            aTree._Parent = this;
            // The height is parent plus one, taken at the moment of attaching; nodes already below
            // aTree keep their earlier heights, and the byte cast wraps past 255.
            aTree._VerticeHeight = (byte) (this._VerticeHeight + 1);
            // Before processing, children are only appended, and ChildrenSortParentsUpdate later
            // totals and sorts them. After it, the new size and flags are added up the chain from
            // this node itself. The child goes before the first smaller sibling, which keeps the
            // order descending.
            if (this._isProcessed)
            {
                this.CalculateMeasuresChanges(this, aTree, true);
                int index = this._Childrens.FindIndex(a => a._Measures[M_SIZE_ID] < aTree._Measures[M_SIZE_ID]);
                if (index != -1)
                {
                    this._Childrens.Insert(index, aTree);
                }
                else
                {
                    this._Childrens.Add(aTree);
                }
            }
            else
            {
                this._Childrens.Add(aTree);
            }
        }

        /// <summary>
        /// Each child is finished first, so its size already contains its own subtree before it is
        /// added here. The _isProcessed guard keeps repeated calls from adding sizes twice, yet the
        /// color range is still gathered on every call. The caller supplies the starting bounds:
        /// starting from +∞ and -∞, leaves with colors 3 and 8 give 3 and 8. A node without
        /// children is never marked processed.
        /// </summary>
        public void ChildrenSortParentsUpdate(ref double aMinColorValue, ref double aMaxColorValue)
        {
            if (this._Childrens != null)
            {
                foreach (OlapTreeMapTree tree in this._Childrens)
                {
                    tree.ChildrenSortParentsUpdate(ref aMinColorValue, ref aMaxColorValue);
                    if (!this._isProcessed)
                    {
                        this.CalculateMeasuresChanges(this, tree, false);
                    }
                    // Only leaves count, and only when the color flag equals mvtNumber or
                    // mvtDateTime exactly, so a flag with any other bit set is left out of the
                    // range.
                    if (((tree.MeasuresFlags[M_COLOR_ID] == MeasureValueType.mvtNumber) || (tree.MeasuresFlags[M_COLOR_ID] == MeasureValueType.mvtDateTime)) && (tree._Childrens == null))
                    {
                        if (tree.Measures[M_COLOR_ID] < aMinColorValue)
                        {
                            aMinColorValue = tree.Measures[M_COLOR_ID];
                        }
                        if (tree.Measures[M_COLOR_ID] > aMaxColorValue)
                        {
                            aMaxColorValue = tree.Measures[M_COLOR_ID];
                        }
                    }
                }
                if (!this._isProcessed)
                {
                    // The comparison takes b before a, so the largest size comes first.
                    this._Childrens.Sort((a, b) => b.Measures[M_SIZE_ID].CompareTo(a.Measures[M_SIZE_ID]));
                    this._isProcessed = true;
                }
            }
        }

        /// <summary>
        /// Only the size measure is summed; the other measures stay as they were, while every flag
        /// is ORed in. With aRecurse, the child's size is added to each ancestor: adding 4 under a
        /// node of 10 whose parent has 30 gives 14 and 34.
        /// </summary>
        private void CalculateMeasuresChanges(OlapTreeMapTree aUpperTree, OlapTreeMapTree aTree, bool aRecurse)
        {
            aUpperTree._Measures[M_SIZE_ID] = aUpperTree._Measures[M_SIZE_ID] + aTree._Measures[M_SIZE_ID];
            for (int i = 0; i < aUpperTree._MeasuresFlags.Count; i++)
            {
                aUpperTree._MeasuresFlags[i] = aUpperTree._MeasuresFlags[i] | aTree.MeasuresFlags[i];
            }
            if (aRecurse && (aUpperTree._Parent != null))
            {
                this.CalculateMeasuresChanges(aUpperTree._Parent, aTree, aRecurse);
            }
        }

        /// <summary>
        /// Collects leaves depth-first in the current child order; a node with no children returns
        /// a list holding only itself.
        /// </summary>
        public List<OlapTreeMapTree> LeafsGet()
        {
            List<OlapTreeMapTree> list = new List<OlapTreeMapTree>();
            if (this._Childrens == null)
            {
                list.Add(this);
            }
            else
            {
                foreach (OlapTreeMapTree tree in this._Childrens)
                {
                    list.AddRange(tree.LeafsGet());
                }
            }
            return list;
        }

        /// <summary>
        /// After sorting by unique name, equal names sit next to each other, and each later
        /// duplicate is folded into the one before it: its children move over and get their Parent
        /// reset, and its flags are ORed into this node's flags. The removed node's size is not
        /// added anywhere, and the merged child lists are not sorted again. Every child must have a
        /// MemberItem, because its UniqueName is read here.
        /// </summary>
        public void SubTreeRearange()
        {
            if (this._Childrens != null)
            {
                this._Childrens.Sort((a, b) => string.Compare(a._MemberItem.UniqueName, b._MemberItem.UniqueName));
                int index = 1;
                int count = this._Childrens.Count;
                while (index < count)
                {
                    if (this._Childrens[index]._MemberItem.UniqueName == this._Childrens[index - 1]._MemberItem.UniqueName)
                    {
                        if (this._Childrens[index]._Childrens != null)
                        {
                            if (this._Childrens[index - 1]._Childrens == null)
                            {
                                this._Childrens[index - 1]._Childrens = new List<OlapTreeMapTree>();
                            }
                            this._Childrens[index - 1]._Childrens.AddRange(this._Childrens[index]._Childrens);
                            foreach (OlapTreeMapTree tree in this._Childrens[index]._Childrens)
                            {
                                tree._Parent = this._Childrens[index - 1];
                            }
                        }
                        for (int i = 0; i < this._MeasuresFlags.Count; i++)
                        {
                            this._MeasuresFlags[i] = this._MeasuresFlags[i] | this._Childrens[index]._MeasuresFlags[i];
                        }
                        this._Childrens.RemoveAt(index);
                        // The count shrinks and index stays put, so three equal names in a row
                        // fold into the first one.
                        count--;
                    }
                    else
                    {
                        index++;
                    }
                }
                foreach (OlapTreeMapTree child in this._Childrens)
                {
                    child.SubTreeRearange();
                }
            }
        }

        public List<OlapTreeMapTree> Childrens
        {
            get
            {
                return this._Childrens;
            }
        }

        public IList<string> FormattedMeasures
        {
            get
            {
                return this._FormattedMeasures;
            }
        }

        public IList<double> Measures
        {
            get
            {
                return this._Measures;
            }
        }

        public IList<MeasureValueType> MeasuresFlags
        {
            get
            {
                return this._MeasuresFlags;
            }
        }

        public MemberItem MemberItem
        {
            get
            {
                return this._MemberItem;
            }
        }

        public OlapTreeMapTree Parent
        {
            get
            {
                return this._Parent;
            }
        }

        public byte VerticeHeight
        {
            get
            {
                return this._VerticeHeight;
            }
        }
    }
}
