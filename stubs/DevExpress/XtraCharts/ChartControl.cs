// Stand-in for DevExpress.XtraCharts.ChartControl (DevExpress WinForms), a System.Windows.Forms.Control that draws its series with GDI+.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace DevExpress.XtraCharts
{
    public class ChartControl : Control, ISupportInitialize
    {
        private readonly Dictionary<Type, Diagram> mDiagrams = new Dictionary<Type, Diagram>();
        private ChartHitInfo mHotHitInfo;
        private int mInitCount;

        public ChartControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            BackColor = Color.White;
            Series = new ChartSeriesCollection(this);
            Legend = new Legend();
            Titles = new ChartTitleCollection();
            PaletteName = Palettes.PastelKit.Name;
            Chart = new Native.Chart(this);
        }

        public event CustomDrawSeriesPointEventHandler CustomDrawSeriesPoint;
        public event HotTrackEventHandler ObjectHotTracked;

        public SeriesCollection Series { get; private set; }
        public Legend Legend { get; private set; }
        public ChartTitleCollection Titles { get; private set; }
        public string PaletteName { get; set; }

        /// <summary>The renderer that draws the chart.</summary>
        internal Native.Chart Chart { get; private set; }

        /// <summary>The diagram that suits the first series' view; null without series. Each kind is kept with its settings.</summary>
        public Diagram Diagram
        {
            get
            {
                if (Series.Count == 0) return null;
                ViewType viewType = Series[0].View.ViewType;
                Type type = (ViewKind.Get(viewType) == ViewKind.Pie) ? (ViewKind.Is3D(viewType) ? typeof(SimpleDiagram3D) : typeof(SimpleDiagram)) : (ViewKind.Is3D(viewType) ? typeof(XYDiagram3D) : typeof(XYDiagram));
                Diagram diagram;
                if (!mDiagrams.TryGetValue(type, out diagram))
                {
                    diagram = (Diagram)Activator.CreateInstance(type);
                    diagram.Chart = Chart;
                    mDiagrams.Add(type, diagram);
                }
                return diagram;
            }
        }

        public void BeginInit()
        {
            mInitCount++;
        }

        public void EndInit()
        {
            if (mInitCount > 0 && --mInitCount == 0) Invalidate();
        }

        public void ClearSelection()
        {
            Chart.Selected = null;
            Invalidate();
        }

        /// <summary>Draws a series (or point) highlighted.</summary>
        public void SetObjectSelection(object aObject)
        {
            Chart.Selected = aObject;
            Invalidate();
        }

        public void ExportToImage(string aFileName, ImageFormat aFormat)
        {
            using (Bitmap bitmap = ImageCreate())
                bitmap.Save(aFileName, aFormat);
        }

        public void ExportToImage(Stream aStream, ImageFormat aFormat)
        {
            using (Bitmap bitmap = ImageCreate())
                bitmap.Save(aStream, aFormat);
        }

        protected virtual void OnCustomDrawSeriesPoint(CustomDrawSeriesPointEventArgs e)
        {
            CustomDrawSeriesPointEventHandler handler = CustomDrawSeriesPoint;
            if (handler != null) handler(this, e);
        }

        protected virtual void OnObjectHotTracked(HotTrackEventArgs e)
        {
            HotTrackEventHandler handler = ObjectHotTracked;
            if (handler != null) handler(this, e);
        }

        internal void CustomDrawRaise(CustomDrawSeriesPointEventArgs e)
        {
            OnCustomDrawSeriesPoint(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (mInitCount == 0) Chart.DrawContent(e.Graphics, ClientRectangle);
        }

        /// <summary>Reports the series or point the mouse moved onto, or off.</summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // This stub hit-tests on every mouse move and raises ObjectHotTracked whenever the
            // series or point under the cursor changes, including to none, with no
            // RuntimeHitTesting switch; DevExpress raises this event only while RuntimeHitTesting
            // is on.
            ChartHitInfo hitInfo = Chart.HitTest(e.Location);
            if (mHotHitInfo != null && hitInfo.Series == mHotHitInfo.Series && hitInfo.SeriesPoint == mHotHitInfo.SeriesPoint) return;
            mHotHitInfo = hitInfo;
            OnObjectHotTracked(new HotTrackEventArgs(hitInfo));
        }

        private Bitmap ImageCreate()
        {
            Bitmap bitmap = new Bitmap(Math.Max(1, Width), Math.Max(1, Height));
            using (Graphics graphics = Graphics.FromImage(bitmap))
                Chart.DrawContent(graphics, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
            return bitmap;
        }

        private class ChartSeriesCollection : SeriesCollection
        {
            private readonly ChartControl mOwner;

            internal ChartSeriesCollection(ChartControl aOwner)
            {
                mOwner = aOwner;
            }

            protected override void InsertItem(int aIndex, Series aSeries)
            {
                base.InsertItem(aIndex, aSeries);
                aSeries.Owner = mOwner;
                mOwner.Invalidate();
            }

            protected override void RemoveItem(int aIndex)
            {
                this[aIndex].Owner = null;
                base.RemoveItem(aIndex);
                mOwner.Invalidate();
            }

            protected override void ClearItems()
            {
                foreach (Series series in this)
                    series.Owner = null;
                base.ClearItems();
                mOwner.Invalidate();
            }
        }
    }
}
