/*
 * Holds the points of a scatter chart in a grid indexed by page and item, together with running
 * minimum and maximum values for each of the four measures. Callers store points through
 * DataItemAdd, which also widens the bounds and records whether any X or Y value appeared.
 * Interpolate then widens a zero-width X or Y range, puts blank points in empty cells and fills
 * gaps between numeric values of one item across pages linearly. XYAxesPrepare sets the absent
 * axis to zero when only one axis has data. Clone copies points and bounds deeply, while Assign
 * shares every reference of a same-sized instance.
 */
using System;
using System.Collections.Generic;
using FrameworkBase.Utils;
using FrameworkBase.Exceptions;

namespace OlapFramework.Data
{
    /// <summary>
    /// Содержит данные для построения точечной диаграммы (OlapScatterChartView)
    /// </summary>
    public class OlapScatterData : ICloneable
    {
        /// <summary>
        /// Starts as an empty list, so ColorsFromLevel stays false unless a list arrives through
        /// Assign or CloneTo.
        /// </summary>
        private List<MemberItem> _ColorsMemberItems;
        private int[] _itemColorParent;
        private readonly int _itemsCount;
        private MemberItem[][] _itemsMemberItems;
        private OlapScatterDataItem _massMax;
        private OlapScatterDataItem _massMin;
        /// <summary>
        /// Jagged array indexed [page][item]; a page row stays null until DataItemAdd or
        /// Interpolate allocates it, and a cell stays null until it is filled.
        /// </summary>
        private OlapScatterDataItem[][] _pages;
        private readonly int _pagesCount;
        private List<MemberItem> _PagesMemberItems;
        private bool _XAxisExists;
        private bool _YAxisExists;

        /// <summary>
        /// Инициализация данных для построения точечной диаграммы (OlapScatterChartView)
        /// </summary>
        /// <param name="aPagesCount">Количиство страничных осей на осях диаграммы</param>
        /// <param name="aItemsCount">Количство столбцевых осей на осях диаграммы</param>
        public OlapScatterData(int aPagesCount, int aItemsCount)
        {
            this._pagesCount = aPagesCount;
            this._itemsCount = aItemsCount;
            this._pages = new OlapScatterDataItem[this._pagesCount][];
            // The low sentinels go into _massMax and the high ones into _massMin, so the first
            // numeric value seen by _checkMinMax replaces both bounds.
            MeasureValue[] minMeasures = new MeasureValue[4];
            MeasureValue[] maxMeasures = new MeasureValue[4];
            for (int i = 0; i < 4; i++)
            {
                minMeasures[i] = new MeasureValue();
                maxMeasures[i] = new MeasureValue();
                minMeasures[i].NumericValue = System.Double.MinValue;
                maxMeasures[i].NumericValue = System.Double.MaxValue;
            }
            this._massMin = new OlapScatterDataItem(maxMeasures);
            this._massMax = new OlapScatterDataItem(minMeasures);
            // Each item starts with -1 in this array.
            this._itemColorParent = new int[this._itemsCount];

            for (int i = 0; i < this._itemsCount; i++)
            {
                this._itemColorParent[i] = -1;
            }
            _ColorsMemberItems = new List<MemberItem>(0);
        }

        /// <summary>
        /// For each measure whose type has the number flag, raises the maximum or lowers the
        /// minimum and sets the number flag on that bound; Interpolate relies on that flag to tell
        /// a real bound from the starting sentinel.
        /// </summary>
        private void _checkMinMax(OlapScatterDataItem anItem)
        {
            MeasureValue[] mv;
            for (int i = 0; i < 4; i++)
            {
                mv = anItem.Measures;
                if ((mv[i].ValueType & MeasureValueType.mvtNumber) != MeasureValueType.mvtNumber)
                {
                    continue;
                }
                if (anItem.Measures[i].NumericValue > this._massMax.Measures[i].NumericValue)
                {
                    this._massMax.Measures[i].NumericValue = anItem.Measures[i].NumericValue;
                    this._massMax.Measures[i].ValueType |= MeasureValueType.mvtNumber;
                }
                if (anItem.Measures[i].NumericValue < this._massMin.Measures[i].NumericValue)
                {
                    this._massMin.Measures[i].NumericValue = anItem.Measures[i].NumericValue;
                    this._massMin.Measures[i].ValueType |= MeasureValueType.mvtNumber;
                }
            }
        }

        /// <summary>
        /// Points and bounds are cloned one by one, while the member lists and _itemColorParent are
        /// shared by reference with the source.
        /// </summary>
        protected virtual void CloneTo(OlapScatterData aData)
        {
            aData._massMin = this._massMin.Clone();
            aData._massMax = this._massMax.Clone();
            aData._pages = new OlapScatterDataItem[this._pagesCount][];
            for (int i = 0; i < this._pagesCount; i++)
            {
                aData._pages[i] = new OlapScatterDataItem[this._itemsCount];
                for (int j = 0; j < this._itemsCount; j++)
                {
                    if (this._pages[i][j] != null)
                    {
                        aData._pages[i][j] = this._pages[i][j].Clone();
                    }
                }
            }
            aData._PagesMemberItems = this._PagesMemberItems;
            aData._itemsMemberItems = this._itemsMemberItems;
            aData._ColorsMemberItems = this._ColorsMemberItems;
            aData._itemColorParent = this._itemColorParent;
            aData._XAxisExists = this._XAxisExists;
            aData._YAxisExists = this._YAxisExists;
        }

        public void Assign(OlapScatterData aData)
        {
            // Only an instance with the same page and item counts is accepted, because the page
            // grid is taken over whole.
            if ((aData == null) || ((aData.ItemsCount != this._itemsCount) || (aData.PagesCount != this._pagesCount)))
            {
                throw new ExceptionFramework("Illegal object to assign from.", ExceptionKind.Critical);
            }
            // Every field is taken by reference, so both instances share the same grid, bounds and
            // lists from this point on.
            this._itemsMemberItems = aData._itemsMemberItems;
            this._massMax = aData._massMax;
            this._massMin = aData.Min;
            this._pages = aData._pages;
            this._PagesMemberItems = aData._PagesMemberItems;
            this._ColorsMemberItems = aData._ColorsMemberItems;
            this._itemColorParent = aData._itemColorParent;
            this._XAxisExists = aData._XAxisExists;
            this._YAxisExists = aData._YAxisExists;
        }

        public virtual object Clone()
        {
            OlapScatterData res = new OlapScatterData(this._pagesCount, this._itemsCount);
            this.CloneTo(res);
            return res;
        }

        /// <summary>
        /// A point already stored at the same page and item is overwritten; both indices must be
        /// within the counts given to the constructor.
        /// </summary>
        public void DataItemAdd(OlapScatterDataItem aItem, int aPageID, int aItemID)
        {
            if (this._pages[aPageID] == null)
            {
                this._pages[aPageID] = new OlapScatterDataItem[this._itemsCount];
            }
            // Only points for which CanShow is true move the bounds, so values of other points do
            // not widen the chart range.
            if (aItem.CanShow)
            {
                this._checkMinMax(aItem);
            }
            if (aItem.CanXShow)
            {
                this._XAxisExists = true;
            }
            if (aItem.CanYShow)
            {
                this._YAxisExists = true;
            }
            this._pages[aPageID][aItemID] = aItem;
        }

        public void Interpolate()
        {
            #region PrepareMinMax

            #region Fill in MassMax and MassMin
            // A zero-width X range is widened on both sides by half its absolute value, capped at
            // one million; for example 10 gives 5 to 15, and 0 gives -2 to 2 through the fallback
            // of 2.
            if ((this._massMin.MX.NumericValue == this._massMax.MX.NumericValue) && ((this._massMin.MX.ValueType & MeasureValueType.mvtNumber) == MeasureValueType.mvtNumber))
            {
                double l = Math.Min(Math.Abs(this._massMin.MX.NumericValue) / 2, (Math.Pow(10, 6)));
                // Caps the widening at Double.MaxValue minus itself.
                l = Math.Min(System.Double.MaxValue - l, l);
                if (l==0)
                    l = 2;
                _massMin.MX.NumericValue -= l;
                _massMax.MX.NumericValue += l;
            }

            // Same widening for the Y range.
            if ((this._massMin.MY.NumericValue == this._massMax.MY.NumericValue) && ((this._massMin.MY.ValueType & MeasureValueType.mvtNumber) == MeasureValueType.mvtNumber))
            {
                double l = Math.Min(Math.Abs(this._massMin.MY.NumericValue) / 2, (Math.Pow(10, 6)));
                l = Math.Min(System.Double.MaxValue - l, l);
                if (l == 0)
                    l = 2;
                _massMin.MY.NumericValue -= l;
                _massMax.MY.NumericValue += l;
            }
            #endregion
            #endregion


            // For each item and measure, records the last page index that held a numeric value, or
            // -1 while none has been seen.
            int[,] numArray = new int[this._itemsCount, 4];
            MeasureValue[] measures = new MeasureValue[4];
            for (int m = 0; m < 4; m++)
            {
                measures[m] = new MeasureValue();
            }
            for (int j = 0; j < this._itemsCount; j++)
            {
                for (int l = 0; l < 4; l++)
                {
                    numArray[j, l] = -1;
                }
            }
            for (int i = 0; i < this._pagesCount; i++)
            {
                if (this._pages[i] == null)
                {
                    this._pages[i] = new OlapScatterDataItem[this._itemsCount];
                }
                for (int j = 0; j < this._itemsCount; j++)
                {
                    if (this._pages[i][j] != null)
                    {
                        for (int l = 0; l < 4; l++)
                        {
                            if (this._pages[i][j].Measures[l].ValueType == MeasureValueType.mvtNumber)
                            {
                                // When the previous numeric value lies two or more pages back, the
                                // pages between get evenly spaced values; for example 10 on page 0
                                // and 40 on page 3 give a step of 10, so pages 1 and 2 get 20 and
                                // 30 and are marked as interpolated.
                                if ((numArray[j, l] < (i - 1)) && (numArray[j, l] != -1))
                                {
                                    double num3 = (this._pages[i][j].Measures[l].NumericValue - this._pages[numArray[j, l]][j].Measures[l].NumericValue) / ((double)(i - numArray[j, l]));
                                    // Every page between already has a point at this item, because
                                    // earlier passes of the page loop either found one or created
                                    // a placeholder.
                                    for (int k = numArray[j, l] + 1; k < i; k++)
                                    {
                                        this._pages[k][j].MeasureInterpolatedSet(l, true);
                                        this._pages[k][j].Measures[l].NumericValue = this._pages[k - 1][j].Measures[l].NumericValue + num3;
                                        this._pages[k][j].Measures[l].ValueType = MeasureValueType.mvtNumber;
                                    }
                                }
                                numArray[j, l] = i;
                            }
                        }
                        continue;
                    }
                    // An empty cell gets a placeholder point built from a copy of the default
                    // measures, so later pages can write interpolated values into it; values
                    // before the first or after the last numeric page are not filled.
                    this._pages[i][j] = new OlapScatterDataItem(FrameworkBase.Utils.BaseUtils.ArrayClone<MeasureValue>(measures));
                }
            }
        }

        public void XYAxesPrepare()
        {
            // Acts only when exactly one of the X and Y axes has data.
            if (this._XAxisExists ^ this._YAxisExists)
            {
                // Picks the absent axis: Y (1) when only X has data, X (0) when only Y has data.
                int index = this._XAxisExists ? 1 : 0;
                for (int i = 0; i < this._pagesCount; i++)
                {
                    for (int j = 0; j < this._itemsCount; j++)
                    {
                        // Reads each page row by index, so every row must already be allocated by
                        // DataItemAdd or Interpolate.
                        OlapScatterDataItem item = this._pages[i][j];
                        if (item != null)
                        {
                            MeasureValue measure = item.Measures[index];
                            measure.ValueType = MeasureValueType.mvtNumber;
                            measure.Value = 0;
                            measure.NumericValue = 0;
                            // Running the bounds again takes in the new zero value of the absent
                            // axis.
                            this._checkMinMax(item);
                        }
                    }
                }
            }
        }

        public bool ColorsFromLevel
        {
            get
            {
                return this._ColorsMemberItems.Count > 0;
            }
        }

        public List<MemberItem> ColorsMemberItems
        {
            get
            {
                return this._ColorsMemberItems;
            }
        }

        /// <summary>
        /// One entry per item, set to -1 by the constructor.
        /// </summary>
        public int[] ItemColorParent
        {
            get
            {
                return this._itemColorParent;
            }
        }

        public int ItemsCount
        {
            get
            {
                return this._itemsCount;
            }
        }

        public MemberItem[][] ItemsMemberItems
        {
            get
            {
                return this._itemsMemberItems;
            }
            set
            {
                this._itemsMemberItems = value;
            }
        }

        public OlapScatterDataItem Max
        {
            get
            {
                return this._massMax;
            }
        }

        public OlapScatterDataItem Min
        {
            get
            {
                return this._massMin;
            }
        }

        public OlapScatterDataItem[][] Pages
        {
            get
            {
                return this._pages;
            }
        }

        public int PagesCount
        {
            get
            {
                return this._pagesCount;
            }
        }

        public bool PagesPresent
        {
            get
            {
                // Returns false when the list was never set as well as when it is empty.
                return ((this._PagesMemberItems != null) && (this._PagesMemberItems.Count > 0));
            }
        }

        public List<MemberItem> PagesMemberItems
        {
            get
            {
                return this._PagesMemberItems;
            }
            set
            {
                this._PagesMemberItems = value;
            }
        }

        public bool XAxisExists
        {
            get
            {
                return this._XAxisExists;
            }
        }

        public bool YAxisExists
        {
            get
            {
                return this._YAxisExists;
            }
        }
    }
}
