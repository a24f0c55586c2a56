// Stand-in for DevExpress.XtraGrid.Views.Base.BaseView (DevExpress WinForms): a view that shows a grid control's data.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraGrid.Views.Base
{
    public abstract class BaseView : Component, ISupportInitialize
    {
        private GridControl mGridControl;
        private int mUpdateCount;

        public event EventHandler DoubleClick;
        public event MouseEventHandler MouseUp;

        public string Name { get; set; }

        public GridControl GridControl
        {
            get { return mGridControl; }
            set
            {
                if (mGridControl == value) return;
                mGridControl = value;
                if (value != null)
                {
                    if (value.MainView == null) value.MainView = this;
                    value.Grid.DoubleClick += (s, e) => { EventHandler handler = DoubleClick; if (handler != null && mGridControl == value) handler(this, e); };
                    value.Grid.MouseUp += (s, e) => { MouseEventHandler handler = MouseUp; if (handler != null && mGridControl == value) handler(this, e); };
                }
                ViewUpdate();
            }
        }

        protected bool IsLockUpdate
        {
            get { return mUpdateCount > 0; }
        }

        public void BeginUpdate()
        {
            mUpdateCount++;
        }

        public void EndUpdate()
        {
            if (mUpdateCount > 0 && --mUpdateCount == 0) ViewUpdate();
        }

        public virtual void BeginInit()
        {
            BeginUpdate();
        }

        public virtual void EndInit()
        {
            EndUpdate();
        }

        /// <summary>Shows the grid control's data source and this view's columns in the grid.</summary>
        internal abstract void ViewUpdate();
    }
}
