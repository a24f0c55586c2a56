/*
 * Searches one combined grid, made of a top header tree, a left header tree and the data cells,
 * for cells whose text contains Pattern, and marks them through their SearchStatus. The indexer
 * maps each grid position to a top-tree cell, a left-tree cell, a data cell, or null for the empty
 * corner, and every search method reads cells through it. FindNext moves a cursor held in LastRow
 * and LastColumn and wraps around the grid; FindAll marks every match; Dispose resets every cell
 * to None. Setting Pattern or MatchCase to a new value raises a flag that makes the next FindNext
 * test the cursor cell itself before it moves on.
 */
namespace OlapFramework.Data
{
    using System;
    using System.Collections.Generic;

    public class OlapSearch : IDisposable
    {
        private readonly TreeToArray FMaxLeft;
        private bool FMatchCase;
        private string FPattern;
        private bool FSearchOptionsChanged;
        private readonly TreeToArray FTopLeft;
        private readonly OlapDataArray FVisibleArray;
        private int LastColumn;
        private int LastRow;

        /// <summary>
        /// Turns data-array coordinates into grid coordinates by adding the header sizes: with 3
        /// top-tree rows and 2 left-tree columns, data cell (2, 4) becomes cursor (5, 6). The
        /// three-argument constructor leaves the cursor at (0, 0).
        /// </summary>
        public OlapSearch(OlapDataTree aTopTree, OlapDataTree aLeftTree, OlapDataArray aGrid, int aGridX, int aGridY) : this(aTopTree, aLeftTree, aGrid)
        {
            this.LastRow = aGridX + this.FTopLeft.Rows;
            this.LastColumn = aGridY + this.FMaxLeft.Columns;
        }

        public OlapSearch(OlapDataTree aTopTree, OlapDataTree aLeftTree, OlapDataArray aGrid)
        {
            this.FTopLeft = new TreeToArray(aTopTree, false);
            this.FMaxLeft = new TreeToArray(aLeftTree, true);
            this.FVisibleArray = aGrid;
        }

        /// <summary>
        /// With Current, only a match is marked, and the cursor moves onto it. With any other
        /// status, a match gets aStatus and a non-match gets the status whose value is 1. Any cell
        /// that is not an OlapDataTree is read as an OlapDataItem.
        /// </summary>
        private bool AssignIfMatch(int aX, int aY, SearchStatus aStatus)
        {
            bool matched = false;
            object cell = this[aX, aY];
            if (cell != null)
            {
                string aValue = (cell is OlapDataTree) ? ((OlapDataTree) cell).Caption : ((OlapDataItem) cell).Text;
                matched = this.CheckString(aValue);
                if (aStatus == SearchStatus.Current)
                {
                    if (matched)
                    {
                        SetStatus(cell, SearchStatus.Current);
                        this.LastRow = aX;
                        this.LastColumn = aY;
                    }
                }
                else
                {
                    SetStatus(cell, (SearchStatus) ((matched ? ((int) aStatus) : 1)));
                }
            }
            return matched;
        }

        /// <summary>
        /// A null or empty pattern never matches. Without MatchCase, a window the size of the
        /// pattern slides along the value and is compared ignoring case under the current culture:
        /// "Sales" and "LES" test "Sal", "ale" and "les", and match on the last. If the pattern is
        /// longer than the value, lastStart is negative and the loop does not run.
        /// </summary>
        private bool CheckString(string aValue)
        {
            if (string.IsNullOrEmpty(this.FPattern))
            {
                return false;
            }
            if (this.FMatchCase)
            {
                return aValue.Contains(this.FPattern);
            }
            int lastStart = aValue.Length - this.FPattern.Length;
            for (int i = 0; i <= lastStart; i++)
            {
                if (aValue.Substring(i, this.FPattern.Length).Equals(this.FPattern, StringComparison.CurrentCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns how many times the pattern occurs without overlap and where each occurrence
        /// starts; for example, "aaaa" with "aa" gives 2 at indexes 0 and 2. A null or empty
        /// pattern gives 0 and an empty list.
        /// </summary>
        public int CheckString(string aValue, out List<int> aIndexes)
        {
            aIndexes = new List<int>();
            if (string.IsNullOrEmpty(this.FPattern))
            {
                return 0;
            }
            if (this.FMatchCase)
            {
                int startIndex = 0;
                while ((startIndex = aValue.IndexOf(this.FPattern, startIndex)) >= 0)
                {
                    aIndexes.Add(startIndex);
                    startIndex += this.FPattern.Length;
                }
            }
            else
            {
                int lastStart = aValue.Length - this.FPattern.Length;
                for (int i = 0; i <= lastStart; i++)
                {
                    if (aValue.Substring(i, this.FPattern.Length).Equals(this.FPattern, StringComparison.CurrentCultureIgnoreCase))
                    {
                        aIndexes.Add(i);
                        // Together with the loop's i++, this moves i to just past the match, which
                        // is what keeps the matches from overlapping.
                        i += this.FPattern.Length - 1;
                    }
                }
            }
            return aIndexes.Count;
        }

        private static void SetStatus(object aObj, SearchStatus aStatus)
        {
            if (aObj is OlapDataTree)
            {
                (aObj as OlapDataTree).SearchStatus = aStatus;
            }
            else
            {
                (aObj as OlapDataItem).SearchStatus = aStatus;
            }
        }

        /// <summary>
        /// Skips null cells, the empty top-left corner among them.
        /// </summary>
        private void SetStatusMatch(int aX, int aY, SearchStatus aStatus)
        {
            object cell = this[aX, aY];
            if (cell != null)
            {
                SetStatus(cell, aStatus);
            }
        }
        /// <summary>
        /// Clears every mark, current and match alike, so no highlight stays behind once the search
        /// is disposed.
        /// </summary>
        void IDisposable.Dispose()
        {
            this.SetStatusAll(SearchStatus.None);
        }

        public bool FindNext(bool aForward)
        {
            // A step of 0 tests the cursor cell itself, which suits a new pattern or case option;
            // a step of 1 moves past the last hit. The flag is cleared at once, so any recursive
            // call below runs with step 1.
            int step = this.FSearchOptionsChanged ? 0 : 1;
            this.FSearchOptionsChanged = false;
            if (aForward)
            {
                bool firstRow = true;
                // Only the cursor's row starts at the cursor column; every later row starts at
                // column 0.
                for (int i = this.LastRow; i < this.Rows; i++)
                {
                    int startColumn = firstRow ? (this.LastColumn + step) : 0;
                    firstRow = false;
                    for (int j = startColumn; j < this.Columns; j++)
                    {
                        if (this.AssignIfMatch(i, j, SearchStatus.Current))
                        {
                            return true;
                        }
                    }
                }
                // If the scan did not begin at the grid's start, the cursor is moved to row 0,
                // column -step, and the scan runs again from the top. A pass that already began
                // there is not repeated, so a grid with no match returns false instead of looping.
                if ((this.LastRow != 0) || (this.LastColumn != -step))
                {
                    this.LastRow = 0;
                    this.LastColumn = -step;
                    return this.FindNext(true);
                }
            }
            else
            {
                bool firstRowBackward = true;
                for (int k = this.LastRow; k >= 0; k--)
                {
                    // The backward scan mirrors the forward one: the cursor row starts just left
                    // of the cursor, and every earlier row starts at the last column.
                    int startColumnBackward = firstRowBackward ? (this.LastColumn - step) : (this.Columns - 1);
                    firstRowBackward = false;
                    for (int m = startColumnBackward; m >= 0; m--)
                    {
                        if (this.AssignIfMatch(k, m, SearchStatus.Current))
                        {
                            return true;
                        }
                    }
                }
                // Wraps to the bottom-right corner the same way, stopping once a pass has begun
                // there.
                if ((this.LastRow != (this.Rows - 1)) || (this.LastColumn != ((this.Columns - 1) + step)))
                {
                    this.LastRow = this.Rows - 1;
                    this.LastColumn = (this.Columns - 1) + step;
                    return this.FindNext(false);
                }
            }
            return false;
        }

        public void FindAll()
        {
            for (int i = 0; i < this.Rows; i++)
            {
                for (int j = 0; j < this.Columns; j++)
                {
                    this.AssignIfMatch(i, j, SearchStatus.Match);
                }
            }
        }

        public void SetStatusAll(SearchStatus aStatus)
        {
            for (int i = 0; i < this.Rows; i++)
            {
                for (int j = 0; j < this.Columns; j++)
                {
                    this.SetStatusMatch(i, j, aStatus);
                }
            }
        }

        public int LastX
        {
            get
            {
                return this.LastRow;
            }
        }

        public int LastY
        {
            get
            {
                return this.LastColumn;
            }
        }

        public bool MatchCase
        {
            get
            {
                return this.FMatchCase;
            }
            set
            {
                if (this.FMatchCase != value)
                {
                    this.FMatchCase = value;
                    this.FSearchOptionsChanged = true;
                }
            }
        }

        public string Pattern
        {
            get
            {
                return this.FPattern;
            }
            set
            {
                if (this.FPattern != value)
                {
                    this.FPattern = value;
                    this.FSearchOptionsChanged = true;
                }
            }
        }

        public bool SearchOptionsChanged
        {
            get
            {
                return this.FSearchOptionsChanged;
            }
        }

        /// <summary>
        /// Total rows are the top-tree rows plus the left-tree rows; for example, 2 and 10 give a
        /// 12-row grid. Columns are summed the same way.
        /// </summary>
        public int Rows
        {
            get
            {
                return (this.FMaxLeft.Rows + this.FTopLeft.Rows);
            }
        }

        public int Columns
        {
            get
            {
                return (this.FMaxLeft.Columns + this.FTopLeft.Columns);
            }
        }

        public int TopTreeRows
        {
            get
            {
                return this.FTopLeft.Rows;
            }
        }

        public int LeftTreeColumns
        {
            get
            {
                return this.FMaxLeft.Columns;
            }
        }

        /// <summary>
        /// With 2 top-tree rows and 3 left-tree columns, [1,5] reads top-tree cell [1,2], [4,1]
        /// reads left-tree cell [2,1], [4,5] reads data cell [2,2], and [0,0] falls in the empty
        /// corner and returns null.
        /// </summary>
        public object this[int x, int y]
        {
            get
            {
                if (x >= this.FTopLeft.Rows)
                {
                    if (y >= this.FMaxLeft.Columns)
                    {
                        return this.FVisibleArray[x - this.FTopLeft.Rows, y - this.FMaxLeft.Columns];
                    }
                    return this.FMaxLeft[x - this.FTopLeft.Rows, y];
                }
                if (y >= this.FMaxLeft.Columns)
                {
                    return this.FTopLeft[x, y - this.FMaxLeft.Columns];
                }
                return null;
            }
        }
    }
}
