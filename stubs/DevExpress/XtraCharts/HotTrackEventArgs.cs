// Stand-in for DevExpress.XtraCharts.HotTrackEventArgs (DevExpress WinForms): the chart element the mouse moved onto.
using System;

namespace DevExpress.XtraCharts
{
    public class HotTrackEventArgs : EventArgs
    {
        public HotTrackEventArgs(ChartHitInfo aHitInfo)
        {
            HitInfo = aHitInfo;
        }

        public ChartHitInfo HitInfo { get; private set; }
    }
}
