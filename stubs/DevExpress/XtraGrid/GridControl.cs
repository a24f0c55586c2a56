// Stand-in for DevExpress.XtraGrid.GridControl (DevExpress WinForms), built on a System.Windows.Forms.DataGridView that fills it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Container;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid
{
    /// <summary>Shows its DataSource through its MainView in a DataGridView.</summary>
    public class GridControl : EditorContainer, INavigatableControl
    {
        public const int InvalidRowHandle = int.MinValue;
        public const int NewItemRowHandle = int.MinValue + 1;

        private object mDataSource;
        private BaseView mMainView;

        public GridControl()
        {
            Grid = new DataGridView();
            Grid.Dock = DockStyle.Fill;
            Grid.AutoGenerateColumns = false;
            Grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            Grid.MultiSelect = false;
            Grid.AllowUserToAddRows = false;
            Grid.AllowUserToDeleteRows = false;
            Grid.BorderStyle = BorderStyle.None;
            Grid.BackgroundColor = SystemColors.Window;
            Grid.AllowDrop = true;
            ViewCollection = new List<BaseView>();
            EmbeddedNavigator = new ControlNavigator();
            GridEventsHook();
            Controls.Add(Grid);
        }

        internal DataGridView Grid { get; private set; }

        public List<BaseView> ViewCollection { get; private set; }

        /// <summary>The record navigator of the grid; it is not shown.</summary>
        public ControlNavigator EmbeddedNavigator { get; private set; }

        public object DataSource
        {
            get { return mDataSource; }
            set
            {
                mDataSource = value;
                if (mMainView != null) mMainView.ViewUpdate();
            }
        }

        public BaseView MainView
        {
            get { return mMainView; }
            set
            {
                mMainView = value;
                if (value == null) return;
                if (!ViewCollection.Contains(value)) ViewCollection.Add(value);
                if (value.GridControl != this) value.GridControl = this;
                else value.ViewUpdate();
            }
        }

        public void BeginUpdate()
        {
            Grid.SuspendLayout();
        }

        /// <summary>
        /// Refreshes the main view at every EndUpdate, even a nested one; DevExpress counts
        /// BeginUpdate calls and refreshes only after the last EndUpdate.
        /// </summary>
        public void EndUpdate()
        {
            Grid.ResumeLayout();
            ForceInitialize();
        }

        public void ForceInitialize()
        {
            if (mMainView != null) mMainView.ViewUpdate();
        }

        private MouseEventArgs MouseArgsGet(MouseEventArgs aEventArgs)
        {
            Point point = PointToClient(Grid.PointToScreen(aEventArgs.Location));
            return new MouseEventArgs(aEventArgs.Button, aEventArgs.Clicks, point.X, point.Y, aEventArgs.Delta);
        }

        /// <summary>Passes the DataGridView's input on to this control's On* methods and events.</summary>
        private void GridEventsHook()
        {
            Grid.MouseDown += (s, e) => OnMouseDown(MouseArgsGet(e));
            Grid.MouseUp += (s, e) => OnMouseUp(MouseArgsGet(e));
            Grid.MouseMove += (s, e) => OnMouseMove(MouseArgsGet(e));
            Grid.Click += (s, e) => OnClick(e);
            Grid.DoubleClick += (s, e) => OnDoubleClick(e);
            Grid.KeyDown += (s, e) => OnKeyDown(e);
            Grid.GiveFeedback += (s, e) => OnGiveFeedback(e);
            Grid.DragEnter += (s, e) => { if (AllowDrop) OnDragEnter(e); else e.Effect = DragDropEffects.None; };
            Grid.DragOver += (s, e) => { if (AllowDrop) OnDragOver(e); else e.Effect = DragDropEffects.None; };
            Grid.DragDrop += (s, e) => { if (AllowDrop) OnDragDrop(e); };
            Grid.DragLeave += (s, e) => { if (AllowDrop) OnDragLeave(e); };
            Grid.Validating += (s, e) => OnValidating(e);
        }
    }
}
