// Stand-in for DevExpress.XtraTreeList.TreeListOptionsView (DevExpress WinForms): display options; ShowRoot and the line options reach the tree view.
using System;

namespace DevExpress.XtraTreeList
{
    public class TreeListOptionsView
    {
        private bool mShowRoot = true;
        private bool mShowButtons = true;

        internal event EventHandler Changed;

        public bool ShowRoot
        {
            get { return mShowRoot; }
            set { mShowRoot = value; OnChanged(); }
        }

        public bool ShowButtons
        {
            get { return mShowButtons; }
            set { mShowButtons = value; OnChanged(); }
        }

        /// <summary>
        /// These default to false in this stub, whereas in DevExpress ShowIndicator and ShowColumns
        /// start as true.
        /// </summary>
        public bool ShowIndicator { get; set; }
        public bool ShowColumns { get; set; }
        public bool ShowFocusedFrame { get; set; }
        public bool ShowHorzLines { get; set; }
        public bool ShowVertLines { get; set; }
        public bool EnableAppearanceEvenRow { get; set; }
        public bool EnableAppearanceOddRow { get; set; }

        private void OnChanged()
        {
            EventHandler handler = Changed;
            if (handler != null) handler(this, EventArgs.Empty);
        }
    }
}
