using System;

namespace OlapFormsFramework
{
    /// <summary>Passes selection summary values to event handlers.</summary>
    public class EventArgsGridSelectionChanged : System.EventArgs
    {
        /// <summary>
        /// The default describes an empty selection, with zero count and every total zero.
        /// </summary>
        public EventArgsGridSelectionChanged()
        {
            mCount = 0;
            mMin = 0;
            mMax = 0;
            mSum = 0;
        }
        /// <summary>
        /// Values are stored as given. Nothing checks that Count is non-negative or that Min is not
        /// above Max.
        /// </summary>
        public EventArgsGridSelectionChanged(
            int aCount,
            double aMin,
            double aMax,
            double aSum
        )
        {
            mCount = aCount;
            mMin = aMin;
            mMax = aMax;
            mSum = aSum;
        }

        /// <summary>
        /// Compares all four values, with exact double equality. Totals that differ only by
        /// rounding compare unequal. aEventArgs must not be null, because its fields are read
        /// directly.
        /// </summary>
        public bool Equals(EventArgsGridSelectionChanged aEventArgs)
        {
            return ((this.mCount == aEventArgs.mCount) && (this.mMin == aEventArgs.mMin) && (this.mMax == aEventArgs.mMax) && (this.mSum == aEventArgs.mSum));
        }

        private int mCount;
        private double mMin;
        private double mMax;
        private double mSum;

        #region Properties

        /// <summary>
        /// Represents number of selected valid cells
        /// </summary>
        public int Count
        {
            get
            {
                return this.mCount;
            }
        }
        /// <summary>
        /// Represents minimal value of selected valid cells
        /// </summary>
        public double Min
        {
            get
            {
                return this.mMin;
            }
        }
        /// <summary>
        /// Represents maximal value of selected valid cells
        /// </summary>
        public double Max
        {
            get
            {
                return this.mMax;
            }
        }
        /// <summary>
        /// Represents sum of selected valid cells
        /// </summary>
        public double Sum
        {
            get
            {
                return this.mSum;
            }
        }


        #endregion Properties
    }
}
