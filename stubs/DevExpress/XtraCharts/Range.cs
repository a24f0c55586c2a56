// Stand-in for DevExpress.XtraCharts.Range (DevExpress WinForms): the shown range of an axis; with Auto it is fitted to the data at once.
namespace DevExpress.XtraCharts
{
    public class Range
    {
        private readonly AxisBase mAxis;
        private bool mAuto = true;
        private double mMinValue;
        private double mMaxValue;

        internal Range(AxisBase aAxis)
        {
            mAxis = aAxis;
        }

        public bool Auto
        {
            get { return mAuto; }
            set { mAuto = value; }
        }

        public object MinValue
        {
            get { return MinValueInternal; }
            set { MinValueInternal = System.Convert.ToDouble(value); }
        }

        public object MaxValue
        {
            get { return MaxValueInternal; }
            set { MaxValueInternal = System.Convert.ToDouble(value); }
        }

        /// <summary>Setting a bound fixes the range: the other bound keeps its current value.</summary>
        public double MinValueInternal
        {
            get { return mAuto ? AutoGet(true) : mMinValue; }
            set { RangeFix(); mMinValue = value; }
        }

        public double MaxValueInternal
        {
            get { return mAuto ? AutoGet(false) : mMaxValue; }
            set { RangeFix(); mMaxValue = value; }
        }

        private void RangeFix()
        {
            if (!mAuto) return;
            mMinValue = AutoGet(true);
            mMaxValue = AutoGet(false);
            mAuto = false;
        }

        private double AutoGet(bool aMin)
        {
            double min, max;
            mAxis.AutoRangeGet(out min, out max);
            return aMin ? min : max;
        }
    }
}
