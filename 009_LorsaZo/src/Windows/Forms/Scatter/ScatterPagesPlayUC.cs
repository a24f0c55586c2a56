/*
 * Lets the user step or play a scatter chart through a list of pages, using a drop area for the
 * pages hierarchy, a page combo, a position trackbar, prev/next/play buttons and a vertical speed
 * trackbar. The position is a float in mPosition, and its fractional part is a point between two
 * pages. Trackbar, combo, buttons and the scatter's own position events all update it through the
 * CurrentPage setter, which redraws the widgets in DrawLabels and then asks the scatter to paint
 * or stop at that position. Two flags break the feedback loops between widgets and scatter.
 * XmlDocument and the metadata collections must be set before anything is dropped, and PagesSet
 * must run whenever the page list changes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using System.Xml;
using LorsaZo.EventArguments;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.Editors;
using OlapFormsFramework.Windows.Forms;
using LorsaZo.Windows.Forms.ReportDesigner;

using OlapFormsFramework;
using OlapFormsFramework.Common;
using OlapFramework;
using OlapFramework.Olap.Metadata;
using OlapFramework.Olap.Metadata.OlapInterfaces;
using OlapFramework.Data;
using LorsaZo.Olap.Designer;

namespace LorsaZo.Windows.Forms.Scatter
{
    public class ScatterPagesPlayUC : AdvancedUserControl
    {
        // properties
        private OlapMemberCollectionBase mCalculatedMembers;
        private OlapDimensionCollectionBase mDimensions;
        /// <summary>
        /// True while a position that came from the scatter (or from PagesSet) is being shown, so
        /// CurrentPage updates only the widgets and does not send it back to the scatter.
        /// </summary>
        private bool mChangingPosition = false;
        /// <summary>
        /// True while the CurrentPage setter runs; widget change handlers test it to ignore the
        /// change events that DrawLabels itself raises.
        /// </summary>
        private bool mChangingPositionInternal = false;
        private bool mIsPlaying = false;
        private OlapMeasureCollectionBase mMeasures;
        /// <summary>
        /// Index of the last page, i.e. page count minus one as set by PagesSet; it becomes -1 for
        /// an empty list.
        /// </summary>
        private int mPagesCount;
        /// <summary>
        /// Starts at -1 so that the first real position always differs; PagesSet clamps it into
        /// 0..mPagesCount.
        /// </summary>
        private float mPosition = -1;

        /// <summary>
        /// Index 0 is the play-button image shown while stopped and index 1 the one shown while
        /// playing (see IsPlaying).
        /// </summary>
        private static readonly DevExpress.Utils.Images mgcImages = AdvancedImageCollection.ImageCollectionGet(typeof(ScatterPagesPlayUC), new System.Drawing.Size(16, 16)).Images;
        private DesignerPropertyCollection mProperties;

        // components
        private readonly ScatterUC mScatterControl;
        private System.Xml.XmlDocument mXmlDocument;

        // events
        private static readonly object mgcEventDragDropOver = new object();
        /// <summary>
        /// Key under which EventChangedConfiguration handlers are also stored, so _OnLockControls
        /// can call them after a drill.
        /// </summary>
        private static readonly object mgcEventDragDropQueryRangesSelection = new object();
        private static readonly object mgcEventChangingConfigBegin = new object();
        private static readonly object mgcEventChangingConfigEnd = new object();

        //designer
        private System.ComponentModel.IContainer components = null;
        private TrackBarControl _tbPagePosition;
        private OlapDragableContainer _odcPages;
        private AdvancedButton _btnPlay;
        private AdvancedButton _btnPrev;
        private AdvancedButton _btnNext;
        private TrackBarControl _tbSpeed;
        private DrillUpDownComboBox _cbePagesList;
        private AdvancedTextEdit _tePages;

        public ScatterPagesPlayUC(ScatterUC aScatterControl)
        {
            mScatterControl = aScatterControl;

            // create designer components
            this.InitializeComponent();

            // attach event handlers
            this._odcPages.EventBeforeDragDrop += _odcPages_EventBeforeDragDrop;
            // Decides whether a dragged item may be dropped; any item whose hierarchy is already
            // in the container is refused.
            this._odcPages.EventDragDropOver += delegate(Control e, OlapDragDropObject es)
            {
                OlapDragableContainer odbContainer = e as OlapDragableContainer;
                if ((odbContainer == null) || (es.MetadataObject == null))
                    return false;

                if (es.Control is DimensionsDragableControl || es.Control is RowsColumnsDragableControl || es.Control is SetDragableControl)
                {
                    if (ControlExists(odbContainer, (IOlapHierarchy)es.Control.Item))
                        return false;

                    // Dimension controls are checked by their own one-level selection test, other
                    // controls by the EventDragDropOver subscribers.
                    return (es.Control is DimensionsDragableControl) ? ((DimensionsDragableControl)es.Control).OneLevelSelectCheck() : this._Validate(es);
                }
                else if (es.MetadataObject is OlapSetObjectBase)
                {
                    return !ControlExists(odbContainer, (IOlapHierarchy)es.MetadataObject) && _Validate(es);
                }
                else
                {
                    // Plain metadata may be replaced by a level that passes validation; null means
                    // no acceptable object was found.
                    OlapMetadataObjectBase mdo = ObjectDragValidate(es.MetadataObject);

                    return ( mdo != null && !ControlExists(odbContainer, (IOlapHierarchy)mdo));
                }
            };

            // Returns the control the container should insert for the dropped item.
            this._odcPages.EventDragDrop += delegate(OlapDragDropObject e)
            {
                if (e.Control is DimensionsDragableControl)
                {
                    DimensionsDragableControl dimControl = (DimensionsDragableControl)e.Control;                    
                    // A dimension control is turned into a rows/columns control that keeps its XML
                    // configuration, and the original is removed from its source container.
                    RowsColumnsDragableControl control1 = this.CreateAxisElementControl(dimControl.PrimaryItem);
                    
                    control1.XmlConfiguration = dimControl.XmlConfiguration;
                    dimControl.ParentContainer.DragableControlRemove(e.Control, false);
                    return control1;
                }
                if (e.Control is RowsColumnsDragableControl)
                {                    
                    RowsColumnsDragableControl rccontrol = (RowsColumnsDragableControl)e.Control;
                    rccontrol.GenerateModeSet(false);
                    return rccontrol;
                }
                else if (e.Control is SetDragableControl)
                {
                    
                    return e.Control;
                }
                else if (e.MetadataObject is OlapSetObjectBase)
                {
                    // Uses the report's XML root, so mXmlDocument must be assigned before a set is
                    // dropped or this throws NullReferenceException.
                    SetDragableControl control = new SetDragableControl(e.MetadataObject, mXmlDocument.DocumentElement);
                    control.CanLevels = true;
                    return control;
                }                
                
                return this.CreateAxisElementControl(ObjectDragValidate(e.MetadataObject));
            };

            this._odcPages.EventObjectAdded += delegate(OlapDragableContainer e, OlapDragableControl item)
            {
                if (item is SetDragableControl)
                {
                    // For a new set control, the set's levels are passed to ReportPageBase for
                    // further setup.
                    ReportPageBase.SetDragableControlAdded(this, (SetDragableControl)item, ((OlapSetObjectBase)item.Item).Levels);
                }

            };

            // Converts the trackbar value to a page position, e.g. value 154 with TickFrequency 77
            // gives 2.0 and value 100 gives about 1.3.
            this._tbPagePosition.ValueChanged += delegate(object sender, EventArgs e)
            {                
                if (!this.mChangingPositionInternal)
                {
                    this.CurrentPage = (float)this._tbPagePosition.Value / (float)this._tbPagePosition.Properties.TickFrequency;
                }
            };

            this._tbPagePosition.MouseDown += this._tbPagePosition_MouseDown;

            // On release the position snaps to the nearest page, and the configuration change
            // opened on MouseDown is closed.
            this._tbPagePosition.MouseUp += delegate(object sender, MouseEventArgs e)
            {
                this.CurrentPage = (float)Math.Round(this.CurrentPage);
                this._FireChangingConfigEnd();
            };

            this._tbPagePosition.MouseWheel += this._tbPagePosition_MouseWheel;
            this._tbSpeed.ValueChanged += new EventHandler(this.HandlerSpeedChanged);
            this._cbePagesList.SelectedIndexChanged += delegate(object sender, EventArgs e)
            {
                if (!this.mChangingPositionInternal)
                {
                    this.CurrentPage = this._cbePagesList.SelectedIndex;
                }
            };
            this._cbePagesList.EventDrillUpDown += new EventHandler<EventArgsItemDrillUpDown>(this._cbePagesList_EventDrillUpDown);
            this.SizeChanged += new EventHandler(this._UpdateControlSizes);
            this.mScatterControl.EventPositionChanged += new EventHandler(this._ScatterControlPositionChanged);

            // After playback stops the position snaps to a whole page; clearing IsPlaying raises
            // the configuration-change end.
            this.mScatterControl.EventPlayStopped += new EventHandler((e, e0) =>
                {
                    this.CurrentPage = (float) Math.Round(this.CurrentPage);

                    // set play state
                    this.IsPlaying = false;
                });

            // setup the state
            this.IsPlaying = false;
        }

        /// <summary>
        /// Shows a read-only caption instead of the drop container, for use when the pages
        /// hierarchy is fixed.
        /// </summary>
        public ScatterPagesPlayUC(ScatterUC aScatterControl, string aPagesCaption)
            : this(aScatterControl)
        {
            SuspendLayout();

            try
            {
                this._odcPages.Visible = false;
                this._tePages.Text = aPagesCaption;
                this._tePages.Visible = true;
            }
            finally
            {
                ResumeLayout();
            }
        }     

        private void _BtnNextClick(object sender, EventArgs e)
        {
            // Goes to the next whole page: 2.4 becomes 3 and 2.0 becomes 3. There is no upper
            // clamp here, since DrawLabels disables Next on the last page.
            this.CurrentPage = (float)Math.Floor(this.CurrentPage) + 1f;
        }

        private void _BtnPrevClick(object sender, EventArgs e)
        {
            // A fractional position goes back to the start of its own page (2.4 to 2); a whole
            // position goes back one page (2.0 to 1).
            float page = (float)Math.Floor(this.CurrentPage);

            if (page == this.CurrentPage)
                page = page - 1f;

            this.CurrentPage = page;
        }

        private void _BtnForwardClick(object sender, EventArgs e)
        {
            // The button toggles play. IsPlaying is not cleared here; the constructor's
            // EventPlayStopped handler clears it.
            if (this.IsPlaying)
            {
                this.mScatterControl.Stop();

                return;
            }

            this.mScatterControl.PlaySpeed = this.PlayDelay;
            
            this.mScatterControl.Play();

            this.IsPlaying = true;
        }

        private int PlayDelay
        {
            get
            {
                // Inverts the speed trackbar so a higher slider means a shorter delay: with range
                // 3000..30000 and value 23000, delta is 10000.
                int delta = (_tbSpeed.Properties.Maximum + _tbSpeed.Properties.Minimum) - _tbSpeed.Value;

                // The delay is split per page, e.g. 10000 with mPagesCount 4 gives 2500; with
                // fewer than two page steps the whole delta is used.
                int delay = mPagesCount >= 2 ? delta / mPagesCount : delta;

                return delay;
            }
        }

        private void _UpdateScatterDelay()
        {
            ScatterUC scatter = mScatterControl;
            scatter.PlaySpeed = this.PlayDelay;
        }

        private void HandlerSpeedChanged(object sender, EventArgs e)
        {
            this._UpdateScatterDelay();
        }

        /// <summary>
        /// Drills the page combo's member in the first control of the page container only, because
        /// the loop breaks after one pass.
        /// </summary>
        private void _cbePagesList_EventDrillUpDown(object sender, EventArgsItemDrillUpDown e)
        {
            
            foreach (OlapDragableXmlControl dimControl in _odcPages.ItemControls)
            {
                // A set control must be converted to a member selection; if the user cancels,
                // nothing is drilled.
                if (dimControl is SetDragableControl && AdvancedMessageBox.Show(this, StringGet("Common_MSG_SetConvertToSelectionQuestion"), null, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                    break;

                OlapHierarchyObjectBase hierarchy = ReportPageBase.ControlHierarchyGet(dimControl);

                bool validDrill;
                XmlNode drillConfig = e.IsDrillUp
                    ? OlapConfiguratorBase.ItemDrillUp(dimControl.XmlConfiguration, hierarchy, e.MemberID, this.mCalculatedMembers.Contains(e.MemberID), out validDrill)
                    : OlapConfiguratorBase.ItemDrillDown(dimControl.XmlConfiguration, hierarchy, e.MemberID, this.mCalculatedMembers.Contains(e.MemberID), out validDrill);

                // On success a set control is replaced by a rows/columns control on level 0 of its
                // hierarchy, while other controls just take the new configuration. Either way,
                // EventChangedConfiguration handlers are then raised.
                if (validDrill)
                {
                    if (dimControl is SetDragableControl)
                    {
                        RowsColumnsDragableControl newControl = this.CreateAxisElementControl(hierarchy.LevelGet(0));
                        newControl.XmlConfiguration = drillConfig;
                        dimControl.ParentContainer.DragableControlReplace(dimControl, newControl, false);                   
                    }
                    else
                        dimControl.XmlConfiguration = drillConfig;

                    this._OnLockControls();
                }
                else
                {
                    AdvancedMessageBox.Show(this, StringGet("Common_MSG_MemberNotExistsInCube"), null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                break;
            }
        }

        /// <summary>
        /// Two items clash when they share the same Hierarchy; every item must implement
        /// IOlapHierarchy or the cast throws.
        /// </summary>
        static bool ControlExists(OlapDragableContainer e, IOlapHierarchy es)
        {
            foreach (OlapDragableControl fatty in e.ItemControls)
            {
                if (((IOlapHierarchy)fatty.Item).Hierarchy == es.Hierarchy)
                    return true;
            }
            return false;
        }

        private void DrawLabels()
        {
            // The whole page drives the combo and buttons; Prev is enabled above page 0 and Next
            // below the last page index.
            int page = (int)Math.Floor(this.mPosition);

            if (this._cbePagesList.SelectedIndex != page)
                this._cbePagesList.SelectedIndex = page;

            this._btnPrev.Enabled = page > 0;
            this._btnNext.Enabled = page < this.mPagesCount;

            // let's do last, but not least
            page = (int)(this.mPosition * this._tbPagePosition.Properties.TickFrequency);

            if (this._tbPagePosition.Value != page)
                this._tbPagePosition.Value = page;
        }

        /// <summary>
        /// Lets EventDragDropOver subscribers veto a drop; with no subscriber every non-null
        /// request is accepted.
        /// </summary>
        private bool _Validate(OlapDragDropObject e)
        {
            if (e == null)
                return false;

            if (base.Events[mgcEventDragDropOver] != null)
                return ((EventHandlerDragDropOver)base.Events[mgcEventDragDropOver])(this, e);

            return true;
        }

        private OlapMetadataObjectBase ObjectDragValidate(OlapMetadataObjectBase e)
        {
            if (e == null)
                return null;

            bool hierarchyFound = false;

            // Only dimensions are retried on lower levels when validation fails.
            if (e is OlapDimensionObjectBase)
                hierarchyFound = true;

            OlapMetadataObjectBase result = ReportPageBase.OlapMetadataObjectSink(e);
            if (result == null)
                return null;

            while (!_Validate(new OlapDragDropObject(result)))
            {
                // A failed dimension object is retried with the first level under the parent of
                // the current result, sunk again by ReportPageBase.
                result = hierarchyFound ? ReportPageBase.OlapMetadataObjectSink(ScatterPage.FirstLevelGet(result.ParentObject)) : null;
            }
            return result;
        }

        private RowsColumnsDragableControl CreateAxisElementControl(OlapMetadataObjectBase e)
        {
            // Needs mXmlDocument and the measure, dimension, calculated-member and property
            // collections to be set beforehand.
            XmlElement root = this.mXmlDocument.DocumentElement;

            return new RowsColumnsDragableControl(e, root, this.mCalculatedMembers, true, this.mMeasures, this.mDimensions, this.mProperties, true, false);
        }

        /// <summary>
        /// Obsluha udalosti OdcPages.EventBeforeDragDrop
        /// </summary>
        private static void _odcPages_EventBeforeDragDrop(OlapDragableContainer e, OlapDragDropObject es)
        {
            // The container holds a single item, so whatever it has is cleared before the new item
            // goes in.
            if (e.ItemControls.Count > 0)
            {
                e.DragableControlsClear(false);
            }
        }

        /// <summary>
        /// Raised in pairs with _FireChangingConfigEnd: trackbar mouse down/up and play start/stop.
        /// </summary>
        private void _FireChangingConfigBegin()
        {
            if (base.Events[mgcEventChangingConfigBegin] != null)
            {
                ((EventHandler)base.Events[mgcEventChangingConfigBegin])(this, EventArgs.Empty);
            }
        }

        private void _FireChangingConfigEnd()
        {
            if (base.Events[mgcEventChangingConfigEnd] != null)
            {
                ((EventHandler)base.Events[mgcEventChangingConfigEnd])(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Calls the handlers registered through EventChangedConfiguration under the shared key.
        /// </summary>
        private void _OnLockControls()
        {
            if (base.Events[mgcEventDragDropQueryRangesSelection] != null)
            {
                ((EventHandler)base.Events[mgcEventDragDropQueryRangesSelection])(this, EventArgs.Empty);
            }
        }

        private void _ScatterControlPositionChanged(object sender, EventArgs e)
        {
            try
            {
                // Marks the position as coming from the scatter so CurrentPage does not send it
                // back.
                this.mChangingPosition = true;

                // update position
                this.CurrentPage = this.mScatterControl.CurrentPage;
            }
            finally
            {
                this.mChangingPosition = false;
            }
        }

        private void _UpdateControlSizes(object sender, EventArgs e)
        {
            this.SuspendLayout();

            int margin = Width;

            // Splits the free width between drop area and combo, e.g. width 384 and left 85 give
            // (384-85-13)/2 = 143, and the combo then starts at 85+143+10 = 238.
            margin = (int) ((margin - _odcPages.Left - 13) / 2.0);

            _cbePagesList.Width = margin;
            _odcPages.Width = margin;
            _tePages.Width = margin;
            _cbePagesList.Left = _odcPages.Right + 10;
            
            // With width 384 and left 80 the trackbar gets 305.
            this._tbPagePosition.Width = this.Width - this._tbPagePosition.Left + 1;

            ResumeLayout(true);
        }        

        private void _HandlerKeyDowns(object sender, KeyEventArgs e)
        {
            // Every key on the position trackbar is swallowed so the keyboard cannot move it.
            e.SuppressKeyPress = true;
        }

        
        private void _tbPagePosition_MouseDown(object sender, MouseEventArgs e)
        {
            this._FireChangingConfigBegin();
        }

        private void _tbPagePosition_MouseWheel(object sender, MouseEventArgs e)
        {
            // Marking the wheel event handled keeps the wheel from moving the position.
            DevExpress.Utils.DXMouseEventArgs.GetMouseArgs(e).Handled = true;

        }

        /// <summary>Get or sets the collection of calculated members for the internal ODCs</summary>
        public OlapMemberCollectionBase CalculatedMembers
        {
            get { return this.mCalculatedMembers; }
            set { this.mCalculatedMembers = value; }
        }

        /// <summary>Get or sets the collection of dimensions for the internal ODCs</summary>
        public OlapDimensionCollectionBase Dimensions
        {
            get { return this.mDimensions; }
            set { this.mDimensions = value; }
        }

        /// <summary>True, if the internal ODCs shows no LabelControls</summary>
        public bool IsViewMode
        {
            // Write-only; in view mode the caption of the first dropped item is shown read-only,
            // or an empty text if nothing is dropped.
            set
            {
                this.SuspendLayout();

                try
                {
                    if (value)
                    {
                        this._odcPages.Visible = false;

                        System.Collections.IList items = this._odcPages.Items;
                        this._tePages.Text = items.Count > 0 ? ((OlapMetadataObjectBase)items[0]).Caption : string.Empty;
                        this._tePages.Visible = true;
                    }
                    else
                    {
                        this._tePages.Visible = false;
                        this._odcPages.Visible = true;
                    }
                }
                finally
                {
                    this.ResumeLayout();
                }
            }
        }

        /// <summary>Get or sets the collection of measures for the internal ODCs</summary>
        public OlapMeasureCollectionBase Measures
        {
            get { return this.mMeasures; }
            set { this.mMeasures = value; }
        }

        public OlapDragableContainer OdcPages
        {
            get { return this._odcPages; }
        }

        public DesignerPropertyCollection Properties
        {
            get { return this.mProperties; }
            set { this.mProperties = value; }
        }

        public XmlDocument XmlDocument
        {
            set { this.mXmlDocument = value; }
        }

        public event EventHandlerCaptionsRequired EventCaptionsRequired
        {
            add { this._odcPages.EventCaptionsRequired += value; }
            remove { this._odcPages.EventCaptionsRequired -= value; }
        }

        /// <summary>Calling when configuration of the internals ODCs has changed</summary>
        public event EventHandler EventChangedConfiguration
        {
            // Handlers are stored both here, for _OnLockControls, and on the container, so they
            // fire on either kind of change.
            add { base.Events.AddHandler(mgcEventDragDropQueryRangesSelection, value); this._odcPages.EventChangedConfiguration += value; }
            remove { base.Events.RemoveHandler(mgcEventDragDropQueryRangesSelection, value); this._odcPages.EventChangedConfiguration -= value; }
        }

        public event EventHandler EventChangedNonMDXConfiguration
        {
            add { this._odcPages.EventChangedNonMDXConfiguration += value; }
            remove { this._odcPages.EventChangedNonMDXConfiguration -= value; }
        }

        public event EventHandlerDragDropOver EventDragDropOver
        {
            add { base.Events.AddHandler(mgcEventDragDropOver, value); }
            remove { base.Events.RemoveHandler(mgcEventDragDropOver, value); }
        }

        public event EventHandlerLockControls EventLockControls
        {
            add { this._odcPages.EventLockControls += value; }
            remove { this._odcPages.EventLockControls -= value; }
        }

        public event EventHandler EventSequencingConfigChangingBegin
        {
            add { base.Events.AddHandler(mgcEventChangingConfigBegin, value); }
            remove { base.Events.RemoveHandler(mgcEventChangingConfigBegin, value); }
        }

        public event EventHandler EventSequencingConfigChangingEnd
        {
            add { base.Events.AddHandler(mgcEventChangingConfigEnd, value); }
            remove { base.Events.RemoveHandler(mgcEventChangingConfigEnd, value); }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private float CurrentPage
        {
            get { return this.mPosition; }
            // No range check is made here; callers and PagesSet keep the value within
            // 0..mPagesCount.
            set
            {
                try
                {
                    // let's break circular game
                    if (this.mChangingPositionInternal || this.mPosition == value)
                        return;

                    this.mChangingPositionInternal = true;

                    // update
                    this.mPosition = value;

                    // renew the given widget
                    this.DrawLabels();

                    // While playing, the scatter is told to stop at the new position; otherwise it
                    // just repaints that page.
                    if (!this.mChangingPosition)
                    {
                        if (this.mIsPlaying)
                            this.mScatterControl.StopAt(this.mPosition);
                        else
                            this.mScatterControl.PaintPage(this.mPosition);
                    }

                }
                finally
                {
                    // Cleared in finally so that an exception in DrawLabels or the scatter does
                    // not leave every later position change ignored.
                    this.mChangingPositionInternal = false;
                }
            }
        
        }

        private bool IsPlaying
        {
            get { return this.mIsPlaying; }
            set
            {
                // The image is refreshed on every set, but the begin/end events fire only when the
                // state really changes.
                this._btnPlay.Image = ScatterPagesPlayUC.mgcImages[value ? 1 : 0];

                if (this.mIsPlaying != value)
                {
                    this.mIsPlaying = value;

                    if (this.mIsPlaying)
                        this._FireChangingConfigBegin();
                    else
                        this._FireChangingConfigEnd();
                }
            }
        }

        public bool CanPlay
        {
            set
            {
                // Setting true does nothing, and it does not re-enable the controls; PagesSet
                // enables them again from the page count.
                if (value)
                    return;

                this.IsPlaying = false;
                this._btnPrev.Enabled = this._btnNext.Enabled = this._tbPagePosition.Enabled = this._btnPlay.Enabled = this._cbePagesList.Enabled = false;
            }
        }

        public bool CanNavigate
        {
            get { return this._cbePagesList.CanDrillUpDown; }
            set { this._cbePagesList.CanDrillUpDown = value; }
        }


        public void PagesSet(List<MemberItem> aPages)
        {
            // With 5 pages this gives 4, so positions run from 0.0 to 4.0.
            this.mPagesCount = aPages.Count - 1;

            OlapHierarchyObjectBase hierarchy = null;

            // Only the first dropped control supplies the hierarchy used for drilling in the
            // combo.
            foreach (OlapDragableControl aDragControl in _odcPages.ItemControls)
            {
                hierarchy = ReportPageBase.ControlHierarchyGet(aDragControl);
                break;
            }

            // Drilling is offered only when a hierarchy is present; its child count minus one is
            // passed along with the list.
            this._cbePagesList.DataInit(aPages, hierarchy!=null, hierarchy!=null? hierarchy.Children.Count - 1 : -1);

            // Ticks are sized from the trackbar's current width, so later resizing leaves them as
            // they are. Example: 5 pages gives mPagesCount 4. A width of 305 gives 76.25 per page,
            // so TickFrequency is 77 and Maximum is 308. With no second page, Maximum is 0.
            double onePageLength = ((double)this._tbPagePosition.Width / (double)Math.Max(1, this.mPagesCount));
            _tbPagePosition.Properties.Maximum = (int)Math.Ceiling(onePageLength) * Math.Max(0, mPagesCount);
            _tbPagePosition.Properties.TickFrequency = (int)Math.Ceiling(onePageLength);
            _tbPagePosition.Properties.LargeChange = _tbPagePosition.Properties.TickFrequency;

            _tbPagePosition.Enabled = _btnPlay.Enabled = aPages.Count > 1;
            _cbePagesList.Enabled = aPages.Count > 0;
            // Play needs at least two pages, the same condition as the trackbar.
            _btnPlay.Enabled = this.mPagesCount > 0;

            // correct the position
            if (this.mPosition > mPagesCount || mPosition<0)
                mPosition = Math.Max(0, Math.Min(mPosition, mPagesCount));

            // mPosition is clamped directly, e.g. -1 becomes 0 and 6 becomes 4 when mPagesCount is
            // 4, so the scatter is not repainted here. The flag keeps change events raised by
            // DrawLabels from reaching the scatter.
            try
            {
                this.mChangingPosition = true;
                this.DrawLabels();
            }
            finally
            {
                this.mChangingPosition = false;
            }

            // The per-page delay depends on mPagesCount, so it is recomputed for the new list.
            _UpdateScatterDelay();
        }

        /// <summary>
        /// Sets up the speed trackbar with range 3000..30000, starting at 23000, so the first delay
        /// is 10000 before it is split per page.
        /// </summary>
        private void InitializeComponent()
        {
            this._tbPagePosition = new DevExpress.XtraEditors.TrackBarControl();
            this._btnPlay = new FormsFramework.Windows.Forms.AdvancedButton();
            this._btnPrev = new FormsFramework.Windows.Forms.AdvancedButton();
            this._btnNext = new FormsFramework.Windows.Forms.AdvancedButton();
            this._tbSpeed = new DevExpress.XtraEditors.TrackBarControl();
            this._cbePagesList = new DrillUpDownComboBox();
            this._odcPages = new OlapFormsFramework.Windows.Forms.OlapDragableContainer();
            this._tePages = new FormsFramework.Windows.Forms.Editors.AdvancedTextEdit();
            ((System.ComponentModel.ISupportInitialize)(this._tbPagePosition)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._tbPagePosition.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._tbSpeed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._tbSpeed.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbePagesList.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._odcPages)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._tePages.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // _tbPagePosition
            // 
            this._tbPagePosition.EditValue = null;
            this._tbPagePosition.Enabled = false;
            this._tbPagePosition.Location = new System.Drawing.Point(80, 30);
            this._tbPagePosition.Name = "_tbPagePosition";
            this._tbPagePosition.Properties.AllowFocused = false;
            this._tbPagePosition.Properties.Maximum = 1;
            this._tbPagePosition.Size = new System.Drawing.Size(305, 45);
            this._tbPagePosition.TabIndex = 0;
            this._tbPagePosition.KeyDown += new System.Windows.Forms.KeyEventHandler(this._HandlerKeyDowns);
            // 
            // _btnPlay
            // 
            this._btnPlay.AllowFocus = false;
            this._btnPlay.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this._btnPlay.IsResourceIDCustom = false;
            this._btnPlay.Location = new System.Drawing.Point(24, 3);
            this._btnPlay.Name = "_btnPlay";
            this._btnPlay.ResourceID = null;
            this._btnPlay.Size = new System.Drawing.Size(43, 26);
            this._btnPlay.TabIndex = 2;
            this._btnPlay.Click += new System.EventHandler(this._BtnForwardClick);
            // 
            // _btnPrev
            // 
            this._btnPrev.Enabled = false;
            this._btnPrev.IsResourceIDCustom = false;
            this._btnPrev.Location = new System.Drawing.Point(24, 34);
            this._btnPrev.Name = "_btnPrev";
            this._btnPrev.ResourceID = null;
            this._btnPrev.Size = new System.Drawing.Size(21, 21);
            this._btnPrev.TabIndex = 3;
            this._btnPrev.Text = "<";
            this._btnPrev.Click += new System.EventHandler(this._BtnPrevClick);
            // 
            // _btnNext
            // 
            this._btnNext.Enabled = false;
            this._btnNext.IsResourceIDCustom = false;
            this._btnNext.Location = new System.Drawing.Point(46, 34);
            this._btnNext.Name = "_btnNext";
            this._btnNext.ResourceID = null;
            this._btnNext.Size = new System.Drawing.Size(21, 21);
            this._btnNext.TabIndex = 4;
            this._btnNext.Text = ">";
            this._btnNext.Click += new System.EventHandler(this._BtnNextClick);
            // 
            // _tbSpeed
            // 
            this._tbSpeed.EditValue = 23000;
            this._tbSpeed.Location = new System.Drawing.Point(3, 0);
            this._tbSpeed.Name = "_tbSpeed";
            this._tbSpeed.Properties.AllowFocused = false;
            this._tbSpeed.Properties.AutoSize = false;
            this._tbSpeed.Properties.LargeChange = 1000;
            this._tbSpeed.Properties.Maximum = 30000;
            this._tbSpeed.Properties.Minimum = 3000;
            this._tbSpeed.Properties.Orientation = System.Windows.Forms.Orientation.Vertical;
            this._tbSpeed.Properties.SmallChange = 100;
            this._tbSpeed.Properties.TickStyle = System.Windows.Forms.TickStyle.None;
            this._tbSpeed.Size = new System.Drawing.Size(20, 59);
            this._tbSpeed.TabIndex = 5;
            this._tbSpeed.Value = 23000;
            // 
            // _cbePagesList
            // 
            this._cbePagesList.Enabled = false;
            this._cbePagesList.Location = new System.Drawing.Point(232, 4);
            this._cbePagesList.Name = "_cbePagesList";
            this._cbePagesList.Properties.AutoHeight = false;
            this._cbePagesList.Size = new System.Drawing.Size(149, 24);
            this._cbePagesList.TabIndex = 6;
            // 
            // _odcPages
            // 
            this._odcPages.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            this._odcPages.BorderStyle = FormsFramework.AdvancedBorderStyle.Default;
            this._odcPages.IsMultiItem = false;
            this._odcPages.Location = new System.Drawing.Point(85, 4);
            this._odcPages.MeasuresFormattingCanChange = false;
            this._odcPages.Name = "_odcPages";
            this._odcPages.Size = new System.Drawing.Size(141, 25);
            this._odcPages.TabIndex = 1;
            // 
            // _tePages
            // 
            this._tePages.Location = new System.Drawing.Point(85, 4);
            this._tePages.Name = "_tePages";
            this._tePages.Properties.Appearance.BackColor = System.Drawing.Color.White;
            this._tePages.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._tePages.Properties.Appearance.Options.UseBackColor = true;
            this._tePages.Properties.Appearance.Options.UseFont = true;
            this._tePages.Properties.AutoHeight = false;
            this._tePages.Properties.ReadOnly = true;
            this._tePages.Size = new System.Drawing.Size(141, 24);
            this._tePages.TabIndex = 7;
            this._tePages.Visible = false;
            // 
            // ScatterPagesPlayUC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._cbePagesList);
            this.Controls.Add(this._tbPagePosition);
            this.Controls.Add(this._odcPages);
            this.Controls.Add(this._btnNext);
            this.Controls.Add(this._btnPrev);
            this.Controls.Add(this._btnPlay);
            this.Controls.Add(this._tbSpeed);
            this.Controls.Add(this._tePages);
            this.Name = "ScatterPagesPlayUC";
            this.Size = new System.Drawing.Size(384, 65);
            ((System.ComponentModel.ISupportInitialize)(this._tbPagePosition.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._tbPagePosition)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._tbSpeed.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._tbSpeed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbePagesList.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._odcPages)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._tePages.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
