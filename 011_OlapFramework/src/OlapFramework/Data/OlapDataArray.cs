/*
 * Keeps a grid of cell items whose rows follow the leaves of the left tree and whose columns
 * follow the leaves of the top tree. It also tracks the smallest and largest value stored for each
 * measure. ValueSet places a cell, stamps it with a measure taken from a fixed measure ID or found
 * by walking the trees toward their roots, and widens that measure's extremes. TotalsInit can
 * append total columns and rows after the regular ones, one per measure, summing the numeric cells
 * of leaves chosen by GetTotalFlags. TotalsTranslate, Reverse and Clone keep those totals in the
 * trailing positions.
 */
namespace OlapFramework.Data {
    using System;
    using System.Collections;
    using System.Collections.Generic;

    [Serializable]
    public class OlapDataArray {
        int _ColumnsCount;
        /// <summary>
        /// Indexed [row, column]; a null entry is an empty cell.
        /// </summary>
        OlapDataItem[,] _items;
        /// <summary>
        /// Keyed by measure ID; values are boxed decimals that ValueSet only ever widens.
        /// </summary>
        Hashtable _maxValues;
        string _MeasureCaption;
        /// <summary>
        /// A non-null value fixes the measure of every cell; null makes each cell search the trees.
        /// </summary>
        string _MeasureID;
        Hashtable _minValues;
        int _RowsCount;
        OlapDataTree _TreeLeft;
        OlapDataTree _TreeTop;
        /// <summary>
        /// Number of trailing columns that hold totals, zero when totals are off; _totalRows is the
        /// same for rows.
        /// </summary>
        int _totalColumns;
        int _totalRows;
        /// <summary>
        /// Passes empty strings, not null, so every cell gets an empty measure ID and the trees are
        /// never searched.
        /// </summary>
        public OlapDataArray(OlapDataTree aTreeLeft, OlapDataTree aTreeTop) : this(aTreeLeft, aTreeTop, string.Empty, string.Empty) {
        }

        public OlapDataArray(OlapDataTree aTreeLeft, OlapDataTree aTreeTop, string aMeasureID, string aMeasureCaption) {
            this._MeasureID = aMeasureID;
            this._MeasureCaption = aMeasureCaption;
            this._TreeLeft = aTreeLeft;
            this._TreeTop = aTreeTop;
            // Sizes come from the leaf counts at construction; TotalsInit adds total rows and
            // columns later.
            this._RowsCount = aTreeLeft.Leafs.Count;
            this._ColumnsCount = aTreeTop.Leafs.Count;
            this._items = new OlapDataItem[this._RowsCount, this._ColumnsCount];
            this._maxValues = new Hashtable();
            this._minValues = new Hashtable();
        }

        void GetMeasure(int aRow, int aColumn, out string aMeasureID, out string aMeasureCaption) {
            if (this._MeasureID != null) {
                aMeasureID = this._MeasureID;
                aMeasureCaption = this._MeasureCaption;
            } else if (FindMeasure(this.TreeLeftGet(aRow), out aMeasureID, out aMeasureCaption)) {
                FindMeasure(this.TreeTopGet(aColumn), out aMeasureID, out aMeasureCaption);
            }
        }

        /// <summary>
        /// Walks from the node toward the root and returns false at the first node of the
        /// [Measures] hierarchy, giving its name and caption. The root has no parent and is never
        /// tested. With no match, both outputs are null and it returns true.
        /// </summary>
        static bool FindMeasure(OlapDataTree aNode, out string aMeasureID, out string aMeasureCaption) {
            while (aNode.Parent != null) {
                if (aNode.NameHierchy == "[Measures]") {
                    aMeasureID = aNode.Name;
                    aMeasureCaption = aNode.Caption;
                    return false;
                }
                aNode = aNode.Parent;
            }
            aMeasureID = aMeasureCaption = null;
            return true;
        }

        /// <summary>
        /// Decides for each leaf whether its cells go into totals. A first pass finds, per
        /// hierarchy, the lowest level number among regular nodes on the leaf paths. The first
        /// level seen is stored. A lower one replaces it only on a leaf itself, or on a node whose
        /// child below is a regular node of another hierarchy.
        /// </summary>
        static IList<bool> GetTotalFlags(IList<OlapDataTree> aLeafs) {
            Dictionary<string, int> minLevels = new Dictionary<string, int>();
            foreach (OlapDataTree olapDataTree in aLeafs) {
                OlapDataTree node = olapDataTree;
                OlapDataTree previous = null;
                while (node.Parent != null) {
                    if (node.IsRegularNode) {
                        if (!minLevels.ContainsKey(node.NameHierchy)) {
                            minLevels.Add(node.NameHierchy, node.NumberLevel);
                        } else if (node.NumberLevel < minLevels[node.NameHierchy] && (previous == null || (previous.IsRegularNode && node.NameHierchy != previous.NameHierchy))) {
                            minLevels[node.NameHierchy] = node.NumberLevel;
                        }
                    }
                    previous = node;
                    node = node.Parent;
                }
            }
            IList<bool> flags = new List<bool>();
            // Stops at the first total leaf, so flags exist only for the leaves before it; the
            // caller indexes them by regular column or row.
            foreach (OlapDataTree olapDataTree2 in aLeafs) {
                if (olapDataTree2.IsTotal) {
                    break;
                }
                bool flag = true;
                for (OlapDataTree current = olapDataTree2; current.Parent != null; current = current.Parent) {
                    // A leaf gets false when some non-property node on its path sits directly
                    // under a parent of the same hierarchy and is deeper than that hierarchy's
                    // minimum. With minimum 1, a level-2 node under a level-1 node of its
                    // hierarchy excludes every leaf below it; a level-1 node under another
                    // hierarchy does not.
                    if (current.NameHierchy == current.Parent.NameHierchy && !current.IsPropertyNode && current.NumberLevel > minLevels[current.NameHierchy]) {
                        flag = false;
                        break;
                    }
                }
                flags.Add(flag);
            }
            return flags;
        }

        /// <summary>
        /// The total takes the source cell's measure and locale. Its format string comes from the
        /// cell, or from aFormatStrings by measure ID when the cell's is null or empty.
        /// </summary>
        static OlapDataItem CreateTotalItem(OlapDataItem aSource, IDictionary aFormatStrings) {
            return OlapDataItem.TotalCreate(aSource.MeasureID, aSource.MeasureCaption, !string.IsNullOrEmpty(aSource.FormatString) ? aSource.FormatString : (string)aFormatStrings[aSource.MeasureID], aSource.LCID);
        }
        internal void TotalsInit(bool aColumnTotals, bool aRowTotals, List<string> aColumnMeasures, List<string> aRowMeasures, Hashtable aFormatStrings) {
            // Totals are turned off on an axis that has no cells at all.
            aColumnTotals = aColumnTotals & this._ColumnsCount > 0;
            aRowTotals = aRowTotals & this._RowsCount > 0;
            // The grid is rebuilt only when totals switch on or off on either axis; a call with
            // the same on/off state changes nothing.
            if ((this._totalColumns > 0) ^ aColumnTotals || (this._totalRows > 0) ^ aRowTotals) {
                // Existing totals are stripped to get the regular counts, then one total column is
                // added per column measure and one total row per row measure.
                int columns = this._ColumnsCount - this._totalColumns;
                int rows = this._RowsCount - this._totalRows;
                this._ColumnsCount = columns + (aColumnTotals ? aColumnMeasures.Count : 0);
                this._RowsCount = rows + (aRowTotals ? aRowMeasures.Count : 0);
                IList<bool> columnFlags = aColumnTotals ? GetTotalFlags(this._TreeTop.Leafs) : null;
                IList<bool> rowFlags = aRowTotals ? GetTotalFlags(this._TreeLeft.Leafs) : null;
                // Only regular cells are copied, so earlier totals are dropped and summed again
                // from scratch.
                OlapDataItem[,] oldItems = this._items;
                this._items = new OlapDataItem[this._RowsCount, this._ColumnsCount];
                for (int row = 0; row < rows; row++) {
                    for (int column = 0; column < columns; column++) {
                        OlapDataItem item;
                        this._items[row, column] = item = oldItems[row, column];
                        // Only numeric cells are summed, and their Value must hold a boxed decimal
                        // for the unboxing casts below.
                        if (item != null && item.State == OlapDataItemState.odisNumber) {
                            bool toColumnTotal = aColumnTotals && columnFlags[column];
                            bool toRowTotal = aRowTotals && rowFlags[row];
                            // A total goes to the slot of its measure's position in the list; a
                            // measure missing from the list gives -1 and lands in the first slot.
                            // With 3 regular columns and measures [A, B], a B cell adds to column
                            // 4 and an unlisted one to column 3.
                            int totalColumn = columns + Math.Max(aColumnMeasures.IndexOf(item.MeasureID), 0);
                            int totalRow = rows + Math.Max(aRowMeasures.IndexOf(item.MeasureID), 0);
                            if (toColumnTotal) {
                                if (this._items[row, totalColumn] == null) {
                                    this._items[row, totalColumn] = CreateTotalItem(item, aFormatStrings);
                                }
                                this._items[row, totalColumn].TotalAdd((decimal)item.Value);
                            }
                            if (toRowTotal) {
                                if (this._items[totalRow, column] == null) {
                                    this._items[totalRow, column] = CreateTotalItem(item, aFormatStrings);
                                }
                                this._items[totalRow, column].TotalAdd((decimal)item.Value);
                            }
                            // The corner cell where a total row meets a total column sums only
                            // cells flagged on both axes.
                            if (toColumnTotal && toRowTotal) {
                                if (this._items[totalRow, totalColumn] == null) {
                                    this._items[totalRow, totalColumn] = CreateTotalItem(item, aFormatStrings);
                                }
                                this._items[totalRow, totalColumn].TotalAdd((decimal)item.Value);
                            }
                        }
                    }
                }
                // Recorded so a later call can strip these totals before rebuilding.
                this._totalColumns = aColumnTotals ? aColumnMeasures.Count : 0;
                this._totalRows = aRowTotals ? aRowMeasures.Count : 0;
            }
        }

        /// <summary>
        /// Calls TotalCaptionRefresh on every total cell. Cells where a total row meets a total column are reached
        /// by both loops.
        /// </summary>
        internal void TotalsTranslate() {
            // Total columns are the last _totalColumns columns, and total rows are the last
            // _totalRows rows.
            for (int i = this._ColumnsCount - this._totalColumns; i < this._ColumnsCount; i++) {
                for (int j = 0; j < this._RowsCount; j++) {
                    OlapDataItem item = this._items[j, i];
                    if (item != null) {
                        item.TotalCaptionRefresh();
                    }
                }
            }
            for (int k = this._RowsCount - this._totalRows; k < this._RowsCount; k++) {
                for (int z = 0; z < this._ColumnsCount; z++) {
                    OlapDataItem itemSumRow = this._items[k, z];
                    if (itemSumRow != null) {
                        itemSumRow.TotalCaptionRefresh();
                    }
                }
            }
        }

        /// <summary>
        /// Empties every cell but keeps the dimensions, the totals counts and the recorded
        /// extremes.
        /// </summary>
        public void Clear() {
            if (this._items != null) {
                for (int i = 0; i < this._RowsCount; i++) {
                    for (int j = 0; j < this._ColumnsCount; j++) {
                        this._items[i, j] = null;
                    }
                }
            }
        }

        /// <summary>
        /// The trees and every cell are cloned, but the min and max tables are shared, so ValueSet
        /// on either array changes the extremes both report.
        /// </summary>
        public OlapDataArray Clone() {
            OlapDataTree aTreeLeft = this._TreeLeft.Clone();
            OlapDataTree aTreeTop = this._TreeTop.Clone();
            OlapDataArray array = new OlapDataArray(aTreeLeft, aTreeTop, this._MeasureID, this._MeasureCaption) {
                _minValues = this._minValues,
                _maxValues = this._maxValues,
                _totalColumns = this._totalColumns,
                _totalRows = this._totalRows
            };
            for (int i = 0; i < this.RowsCount; i++) {
                for (int j = 0; j < this._ColumnsCount; j++) {
                    OlapDataItem item = this._items[i, j];
                    array._items[i, j] = (item == null) ? null : item.Clone();
                }
            }
            return array;
        }

        /// <summary>
        /// Returns decimal.MaxValue when the measure has no recorded value.
        /// </summary>
        public decimal MaxValueGet(string aMeasureID) {
            object obj2 = this._maxValues[aMeasureID];
            if (obj2 != null) {
                return (decimal)obj2;
            }
            return decimal.MaxValue;
        }

        /// <summary>
        /// Uses the same lookup as GetMeasure: the fixed measure ID if set, then the row's leaf
        /// path, then the column's. It returns null when neither path has a measures node.
        /// </summary>
        public string MeasureIDGet(int aRow, int aColumn) {
            string str;
            string str2;
            if (this._MeasureID != null) {
                return this._MeasureID;
            }
            if (FindMeasure(this.TreeLeftGet(aRow), out str, out str2)) {
                FindMeasure(this.TreeTopGet(aColumn), out str, out str2);
            }
            return str;
        }

        /// <summary>
        /// Like the row and column overload, but takes the leaf nodes directly.
        /// </summary>
        public string MeasureIDGet(OlapDataTree aTreeLeft, OlapDataTree aTreeTop) {
            string str;
            string str2;
            if (this._MeasureID != null) {
                return this._MeasureID;
            }
            if (FindMeasure(aTreeLeft, out str, out str2)) {
                FindMeasure(aTreeTop, out str, out str2);
            }
            return str;
        }

        /// <summary>
        /// Also returns decimal.MaxValue for a measure with no recorded value.
        /// </summary>
        public decimal MinValueGet(string aMeasureID) {
            object obj2 = this._minValues[aMeasureID];
            if (obj2 != null) {
                return (decimal)obj2;
            }
            return decimal.MaxValue;
        }

        /// <summary>
        /// Transposes the array: trees, counts and totals counts swap axes, and cell [i, j] comes
        /// from old [j, i]. Totals stay in trailing positions on the other axis. Extremes are
        /// untouched because the cells are the same.
        /// </summary>
        public void Reverse() {
            OlapDataTree treeLeft = this._TreeTop;
            this._TreeTop = this._TreeLeft;
            this._TreeLeft = treeLeft;
            int number = this._RowsCount;
            this._RowsCount = this._ColumnsCount;
            this._ColumnsCount = number;
            int totals = this._totalRows;
            this._totalRows = this._totalColumns;
            this._totalColumns = totals;
            OlapDataItem[,] olapDataItemArray = this._items;
            this._items = new OlapDataItem[this._RowsCount, this._ColumnsCount];
            for (int i = 0; i < this._RowsCount; i++) {
                for (int j = 0; j < this._ColumnsCount; j++) {
                    this._items[i, j] = olapDataItemArray[j, i];
                }
            }
        }

        /// <summary>
        /// The row index is a position in the left tree's Leafs list; out-of-range values throw
        /// from the list indexer.
        /// </summary>
        public OlapDataTree TreeLeftGet(int aRow) {
            IList<OlapDataTree> leafs = this._TreeLeft.Leafs;
            int rootIndex = aRow;
            return leafs[rootIndex];
        }

        public OlapDataTree TreeTopGet(int aColumn) {
            IList<OlapDataTree> leafs = this._TreeTop.Leafs;
            int rootIndex = aColumn;
            return leafs[rootIndex];
        }

        /// <summary>
        /// The measure is resolved and written onto the item, so the extremes are filed under the
        /// same measure ID the cell carries.
        /// </summary>
        public void ValueSet(int aRow, int aColumn, OlapDataItem aItem) {
            string str;
            string str2;
            this.GetMeasure(aRow, aColumn, out str, out str2);
            this._items[aRow, aColumn] = aItem;
            aItem.MeasureSet(str, str2);
            if ((aItem.State == OlapDataItemState.odisNumber) || (aItem.State == OlapDataItemState.odisDateTime)) {
                // A DateTime counts by its OLE Automation date, so dates and numbers of one
                // measure share the same extremes.
                decimal num = aItem.State == OlapDataItemState.odisNumber ? (decimal)aItem.Value : (decimal)((DateTime)aItem.Value).ToOADate();
                object obj2 = this._maxValues[str];
                // An unrecorded measure starts from MinValue and MaxValue, so its first value
                // becomes both its maximum and its minimum. Overwriting a cell never narrows the
                // extremes.
                decimal num2 = (obj2 == null) ? decimal.MinValue : ((decimal)obj2);
                obj2 = this._minValues[str];
                decimal num3 = (obj2 == null) ? decimal.MaxValue : ((decimal)obj2);
                if (num2 < num) {
                    this._maxValues[str] = num;
                }
                if (num3 > num) {
                    this._minValues[str] = num;
                }
            }
        }

        public OlapDataItem this[int aRow, int aColumn] {
            get {
                OlapDataItem[,] itemArray = this._items;
                int item = aRow;
                int colIndex = aColumn;
                return itemArray[item, colIndex];
            }
        }

        public int ColumnsCount {
            get {
                return this._ColumnsCount;
            }
        }

        public int RowsCount {
            get {
                return this._RowsCount;
            }
        }

        public OlapDataTree TreeLeft {
            get {
                return this._TreeLeft;
            }
        }

        public OlapDataTree TreeTop {
            get {
                return this._TreeTop;
            }
        }
    }
}
