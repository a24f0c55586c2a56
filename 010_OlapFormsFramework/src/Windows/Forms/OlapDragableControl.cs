/*
 * Implements a WinForms editor control representing one OLAP metadata item (measure, set or other)
 * that can be dragged between containers, closed with a delete button, and shows cached tooltips.
 * The constructor picks a colour and group from the item's type, stores the item, and builds the
 * buttons. A drag starts in OnMouseDown, which creates a pending OlapDragDropObject and drag
 * cursor; OnMouseMove then runs DoDragDrop while the left button stays down. Events live in the
 * inherited Events list under static keys and are raised through protected helpers. The
 * bar-manager holder and tooltip info are created lazily and cleared on disposal or ToolTipReset.
 */
namespace OlapFormsFramework.Windows.Forms
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;

    using DevExpress.Utils;
    using DevExpress.XtraBars;
    using DevExpress.XtraBars.Ribbon;

    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.ViewInfo;

    using FormsFramework.Common;
    using FormsFramework.Windows.Forms;

    using OlapFramework;
    using OlapFramework.Olap.Metadata;

    using OlapFormsFramework.Common;
    using OlapFormsFramework.Common.EventArguments;
    using OlapFormsFramework.Windows.Forms.Editors;

    public class OlapDragableControl : PopupContainerEdit, IToolTipControlClient, IMultiLanguage
    {
        // Constants definition - Properties

        protected const string TOOLTIPS_ELLIPSIS = "...";
        /// <summary>
        /// Count and separator values for tooltip text; ToolTipClip below only uses TOOLTIPS_LENGTH
        /// and TOOLTIPS_ELLIPSIS.
        /// </summary>
        protected const int TOOLTIPS_ITEMS = 64;
        /// <summary>
        /// Maximum tooltip length, 1048 characters, including the ellipsis added when text is
        /// clipped.
        /// </summary>
        protected const int TOOLTIPS_LENGTH = 1024 + 24;
        protected const string TOOLTIPS_SEPARATOR = ", ";

        // Constans definition - Methods (Public)

        public const int GROUP_ID_DEFAULT = -1;
        /// <summary>
        /// Group assigned to measure items; every other item type gets GROUP_ID_DEFAULT.
        /// </summary>
        public const int GROUP_ID_MEASURE = 0;

        // Members declaration

        private BarManagerHolder _BarManagerHolder;
        /// <summary>
        /// Calculated members passed to the constructor; the public property can replace them
        /// later.
        /// </summary>
        private OlapMemberCollectionBase _CalculatedMembers;
        /// <summary>
        /// Created in ButtonsInitialize; CanClose's setter uses it, so that setter relies on
        /// ButtonsInitialize having run.
        /// </summary>
        private EditorButton _CloseButton;
        private bool _CanClose = true;
        private bool _CanDrag = true;
        private OlapDragDropObject _DragDropObject;
        /// <summary>
        /// Fixed by the constructor from the item's type and never changed afterwards.
        /// </summary>
        private readonly int _GroupID;
        /// <summary>
        /// Serialises access to _DragDropObject between the mouse-down and mouse-move handlers.
        /// </summary>
        private readonly object _Lock = new object();
        private bool _LevelsFormattingCanChange;
        /// <summary>
        /// Current item; Initialize can replace it, unlike _PrimaryItem, which keeps the
        /// constructor's item.
        /// </summary>
        private OlapMetadataObjectBase _Item;
        /// <summary>
        /// Starts true, so the constructor's IsActive assignment changes nothing and ActiveImageSet
        /// must be called explicitly there.
        /// </summary>
        private bool _IsActive = true;
        private bool _MeasuresFormattingCanChange;
        private OlapDragableContainer _ParentContainer;
        private OlapDragableContainer _ParentContainerOld;
        /// <summary>
        /// Item given to the constructor; readonly, so it stays fixed even if Initialize later
        /// replaces _Item.
        /// </summary>
        private readonly OlapMetadataObjectBase _PrimaryItem;
        private RibbonControl _RibbonControl;
        /// <summary>
        /// Cached tooltip built on first request by GetObjectInfo; ToolTipReset clears it so the
        /// next request rebuilds it.
        /// </summary>
        private ToolTipControlInfo _ToolTipInfo;
        private string _ToolTipCaption;
        /// <summary>
        /// Assembly of the runtime type, exposed as ResourceAssembly for the bar-manager holder and
        /// language updates.
        /// </summary>
        private Assembly _UserAssembly;
        private BarManager _BarManager;

        // Constructors

        protected OlapDragableControl(string aText, OlapMetadataObjectBase aItem)
            : this(aText, aItem, null)
        {
        }

        /// <summary>
        /// Measures get group 0 and the KPI or measure colour; sets and all other items get group
        /// -1 with their own colours.
        /// </summary>
        protected OlapDragableControl(string aText, OlapMetadataObjectBase aItem, OlapMemberCollectionBase aCalculatedMembers)
        {
            // GetType returns the runtime type, so a derived class declared in another assembly
            // stores that assembly, not this one.
            this.AssemblySet(base.GetType().Assembly);
            if (aItem is OlapMeasureObjectBase)
            {
                OlapMeasureObjectBase olapMeasure = (OlapMeasureObjectBase)aItem;
                base.BackColor = olapMeasure.IsKPI ? BACK_COLOR_KPI : BACK_COLOR_MEASURE;
                this._GroupID = GROUP_ID_MEASURE;
            }
            else if (aItem is OlapSetObjectBase)
            {
                base.BackColor = BACK_COLOR_SET;
                this._GroupID = GROUP_ID_DEFAULT;
            }
            else
            {
                base.BackColor = BACK_COLOR_DEFAULT;
                this._GroupID = GROUP_ID_DEFAULT;
            }
            // The popup never opens; the control behaves as a captioned, draggable tag with
            // buttons.
            this.Properties.ShowDropDown = ShowDropDown.Never;
            this.ShowToolTips = true;
            this.IsActive = true;
            // Called directly because IsActive's setter only calls ActiveImageSet when the value
            // changes, and it was already true.
            this.ActiveImageSet();
            base.ButtonClick += new ButtonPressedEventHandler(this.ButtonClickHandler);
            // Set before Initialize so PrimaryItem and Item both start as the constructor's item.
            this._PrimaryItem = aItem;
            this.Initialize(aText, aItem);
            this._CalculatedMembers = aCalculatedMembers;
            // Runs after _CanClose's initializer, so the close button starts visible.
            this.ButtonsInitialize();

            // Drag feedback is handled by the shared cursor helper, which shows the cursor set in
            // OnMouseDown.
            base.GiveFeedback += new GiveFeedbackEventHandler(FormsFramework.Utils.DragCursorHelper.SetCursorFeedback);
        }

        // Events definition - Members

        private static readonly object _EventCaptionsRequired = new object();
        private static readonly object _EventChangedConfiguration = new object();
        private static readonly object _EventChangedNonMDXConfiguration = new object();
        private static readonly object _EventDragableControlAction = new object();
        private static readonly object _EventMembersFormattingChange = new object();
        private static readonly object _EventPropertiesChange = new object();
        private static readonly object _EventSizeChange = new object();

        // Constants definition - Members

        protected static readonly Color BACK_COLOR_DEFAULT = Color.FromArgb(0xCF, 0xDF, 0xF4);
        protected static readonly Color BACK_COLOR_MEASURE = Color.FromArgb(0xCF, 0xF4, 0xDF);
        protected static readonly Color BACK_COLOR_KPI = Color.FromArgb(0xFA, 0xD8, 0xC8);
        protected static readonly Color BACK_COLOR_SET = Color.FromArgb(0xDF, 0xCF, 0xF4);

        // Methods (Private Static)

        private static string ImageGetFromMetadataObject(OlapMetadataObjectBase aItem, out int aImageIndex)
        {
            // A null item yields no caption and image index -1.
            if (aItem == null)
            {
                aImageIndex = -1;
                return null;
            }

            OlapMetadataObjectBase olapHierarchy = aItem;
            // Walks up ParentObject links to the nearest hierarchy, so a level or member under a
            // hierarchy shows the hierarchy's caption and icon.
            while ((olapHierarchy != null) && !(olapHierarchy is OlapHierarchyObjectBase)) /* To get actual Hierarchy */
            {
                olapHierarchy = olapHierarchy.ParentObject;
            }

            if (olapHierarchy != null)
            {
                aImageIndex = olapHierarchy.ImageIndex;
                return olapHierarchy.Caption;
            }

            // No hierarchy ancestor (a measure, for example) falls back to the item's own caption
            // and image.
            aImageIndex = aItem.ImageIndex;
            return aItem.Caption;
        }

        // Methods (Event Handlers)

        private void ButtonClickHandler(object aSender, ButtonPressedEventArgs aEvent)
        {
            // Routes through the virtual OnButtonClick so derived classes can handle extra
            // buttons.
            this.OnButtonClick(aEvent);
        }

        // Methods (Event Raisers + Accessors: Events)

        internal void EventChangedConfigurationAdd(EventHandler aEvent)
        {
            // These internal accessors add and remove handlers on the inherited Events list, keyed
            // by the static objects above.
            base.Events.AddHandler(_EventChangedConfiguration, aEvent);
        }

        internal void EventChangedConfigurationRemove(EventHandler aEvent)
        {
            base.Events.RemoveHandler(_EventChangedConfiguration, aEvent);
        }

        internal void EventChangedNonMDXConfigurationAdd(EventHandler aEvent)
        {
            base.Events.AddHandler(_EventChangedNonMDXConfiguration, aEvent);
        }

        internal void EventChangedNonMDXConfigurationRemove(EventHandler aEvent)
        {
            base.Events.RemoveHandler(_EventChangedNonMDXConfiguration, aEvent);
        }

        internal void EventDragableControlActionAdd(EventHandler<EventArgsDragableControlAction> aEvent)
        {
            base.Events.AddHandler(_EventDragableControlAction, aEvent);
        }

        internal void EventDragableControlActionRemove(EventHandler<EventArgsDragableControlAction> aEvent)
        {
            base.Events.RemoveHandler(_EventDragableControlAction, aEvent);
        }

        // Methods (Protected)

        protected virtual void ActiveImageSet()
        {
        }

        protected void Initialize(string aText, OlapMetadataObjectBase aItem)
        {
            this._Item = aItem;

            base.Text = aText;
        }

        protected virtual void ButtonsInitialize()
        {
            // Removes the editor's default buttons so only the ones added here (or by overrides)
            // remain.
            this.Properties.Buttons.Clear();
            // Text cannot be typed; the control only shows its caption and buttons.
            this.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;

            this._CloseButton = new EditorButton("Close", ButtonPredefines.Delete);
            this._CloseButton.Visible = this._CanClose;

            this.Properties.Buttons.Add(_CloseButton);
        }

        /// <summary>
        /// Default has no button tooltips; GetObjectInfo then falls back to the control tooltip.
        /// </summary>
        protected virtual string ButtonToolTipGet(Point aPoint)
        {
            return null;
        }

        protected override void Dispose(bool aDisposing)
        {
            if (aDisposing)
            {
                // Unhooks the constructor's subscription before base disposal.
                this.ButtonClick -= new ButtonPressedEventHandler(this.ButtonClickHandler);

                // The holder exists only if the BarManagerHolder property was ever read.
                if (this._BarManagerHolder != null)
                {
                    ((IDisposable) this._BarManagerHolder).Dispose();
                }

                // Drops references to the ribbon and containers without disposing them; other code
                // owns them.
                this._RibbonControl = null;

                this._ParentContainer = null;
                this._ParentContainerOld = null;
            }

            base.Dispose(aDisposing);
        }

        /// <summary>
        /// Returns null when no handler is subscribed; with several handlers, the delegate call
        /// returns the last handler's result.
        /// </summary>
        protected object EventCaptionsRequiredRaise(CaptionsRequest aRequest, string aParameter)
        {
            if (base.Events[_EventCaptionsRequired] != null)
            {
                return ((EventHandlerCaptionsRequired)base.Events[_EventCaptionsRequired])(this, aRequest, aParameter);
            }
            return null;
        }

        protected void EventChangedConfigurationRaise()
        {
            if (base.Events[_EventChangedConfiguration] != null)
            {
                ((EventHandler)base.Events[_EventChangedConfiguration])(this, EventArgs.Empty);
            }
        }

        protected void EventChangedNonMDXConfigurationRaise()
        {
            if (base.Events[_EventChangedNonMDXConfiguration] != null)
            {
                ((EventHandler)base.Events[_EventChangedNonMDXConfiguration])(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Forwards with a null state.
        /// </summary>
        protected object EventDragableControlActionRaise(string aAction)
        {
            return this.EventDragableControlActionRaise(aAction, null);
        }

        /// <summary>
        /// Handlers may read and replace State; the final State is returned. With no subscribers it
        /// returns null, not aState.
        /// </summary>
        protected object EventDragableControlActionRaise(string aAction, object aState)
        {
            if (base.Events[_EventDragableControlAction] != null)
            {
                EventArgsDragableControlAction eventArgs = new EventArgsDragableControlAction(aAction);
                eventArgs.State = aState;

                ((System.EventHandler<EventArgsDragableControlAction>)base.Events[_EventDragableControlAction])(this, eventArgs);

                return eventArgs.State;
            }
            return null;
        }

        protected void EventMeasuresFormattingChangeRaise(string aMeasureID)
        {
            if (base.Events[_EventMembersFormattingChange] != null)
            {
                ((EventHandlerMembersFormattingChange)base.Events[_EventMembersFormattingChange])(this, aMeasureID);
            }
        }

        /// <summary>
        /// aSender is ignored; the control is passed as sender.
        /// </summary>
        protected void EventPropertiesChangedRaise(object aSender, EventArgsMeasureProperties aEventArgs)
        {
            if (base.Events[_EventPropertiesChange] != null)
            {
                // MeasureID is overwritten with the current item's ID, and only when a handler is
                // subscribed.
                aEventArgs.MeasureID = this.Item.ID;

                ((EventHandlerMeasurePropertiesChanged)base.Events[_EventPropertiesChange])(this, (EventArgsMeasureProperties)aEventArgs);
            }
        }

        protected virtual void LanguageUpdate()
        {
            // Does nothing until the bar-manager holder has been created.
            if (this._BarManagerHolder != null)
            {
                ((IMultiLanguage)this._BarManagerHolder).LanguageUpdate();
            }
        }

        protected virtual void OnButtonClick(ButtonPressedEventArgs aEventArgs)
        {
            // The delete (close) button detaches the control from its parent; it does not dispose
            // it.
            if (aEventArgs.Button.Kind == ButtonPredefines.Delete)
            {
                this.Parent = null;
            }
        }

        protected override void OnMouseDown(MouseEventArgs aEventArgs)
        {
            base.OnMouseDown(aEventArgs);
            // Drag only starts with a left press on the editor's button area as reported by the
            // hit test, and only when CanDrag is set.
            if ((this.CanDrag) && (aEventArgs.Button == MouseButtons.Left) &&
                (this.ViewInfo.CalcHitInfo(new Point(aEventArgs.X, aEventArgs.Y)).HitTest == EditHitTest.ButtonEditor))
            {
                lock (this._Lock)
                {
                    // Pending drag object; OnMouseMove starts the actual drag while the left
                    // button stays down.
                    this._DragDropObject = new OlapDragDropObject(this);
                    string mdx;
                    int imageIndex;
                    mdx = ImageGetFromMetadataObject(this._DragDropObject.MetadataObject, out imageIndex);
                    if (!string.IsNullOrEmpty(mdx))
                    {
                        // Shows the hierarchy caption and icon in the drag cursor; if no caption
                        // is found, the control's own text is used.
                        FormsFramework.Utils.DragCursorHelper.SetDragCursor(mdx, OlapTree.ImageByIndexGet(imageIndex));
                    }
                    else
                    {
                        FormsFramework.Utils.DragCursorHelper.SetDragCursor(base.Text);
                    }
                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs aEventArgs)
        {
            base.OnMouseMove(aEventArgs);
            lock (this._Lock)
            {
                // Nothing happens unless OnMouseDown left a pending drag object.
                if ((this.CanDrag) && (this._DragDropObject != null))
                {
                    if (aEventArgs.Button == MouseButtons.Left)
                    {
                        // DoDragDrop blocks until the drop finishes; any exception captured in the
                        // drag object is then rethrown wrapped.
                        this.DoDragDrop(this._DragDropObject, DragDropEffects.Move);
                        if ((this._DragDropObject != null) && (this._DragDropObject.Exception != null))
                        {
                            throw new FrameworkBase.Exceptions.ExceptionFramework("An exception occured while performing DoDragDrop().", this._DragDropObject.Exception);
                        }
                    }
                    else
                    {
                        // Moving without the left button cancels the pending drag, so a later move
                        // cannot start it.
                        this._DragDropObject = null;
                    }
                }
            }
        }

        protected override void OnSizeChanged(EventArgs aEventArgs)
        {
            base.OnSizeChanged(aEventArgs);
            if ((base.Properties.PopupControl != null))
            {
                // Keeps the popup 4 pixels narrower than the control; a width of 120 gives a popup
                // of 116.
                base.Properties.PopupControl.Width = this.Width - 4;
            }
        }

        protected string ToolTipClip(string aToolTip)
        {
            // Null or empty input yields null, not an empty string.
            if (string.IsNullOrEmpty(aToolTip))
            {
                return null;
            }

            if (aToolTip.Length > TOOLTIPS_LENGTH)
            {
                // A 2000-character string keeps its first 1045 characters plus "...", 1048 in
                // total.
                return aToolTip.Substring(0, TOOLTIPS_LENGTH - TOOLTIPS_ELLIPSIS.Length) + TOOLTIPS_ELLIPSIS;
            }
            return aToolTip;
        }

        /// <summary>
        /// Default returns no text; GetObjectInfo then shows only the caption.
        /// </summary>
        protected virtual string ToolTipConstruct()
        {
            return null;
        }

        // Methods (Private Instance)

        private void AssemblySet(Assembly aAssembly)
        {
            this._UserAssembly = aAssembly;
        }

        // Properties (Protected)

        protected BarManagerHolder BarManagerHolder
        {
            get
            {
                // Created lazily from the current BarManager and ResourceAssembly; a BarManager
                // assigned later does not reach an existing holder.
                BarManagerHolder barHolder = this._BarManagerHolder;
                if (barHolder == null)
                {
                    barHolder = this._BarManagerHolder = new BarManagerHolder(BarManager, ResourceAssembly, false);
                }
                return barHolder;
            }
        }

        protected Assembly ResourceAssembly
        {
            get
            {
                return this._UserAssembly;
            }
        }

        // Properties (Public)

        public bool CanClose
        {
            get
            {
                return this._CanClose;
            }
            set
            {
                bool tempV = this._CanClose = value;
                // Stores the flag and shows or hides the close button to match.
                this._CloseButton.Visible = tempV;
            }
        }

        public bool CanDrag
        {
            get
            {
                return this._CanDrag;
            }
            set
            {
                this._CanDrag = value;
            }
        }

        public void BestSizeSet()
        {
            // Any size-changed handler receives both new and old sizes, and only if CalcBestSize
            // actually changed the size.
            Size sizeOld = this.Size;

            this.Size = this.CalcBestSize();

            if ((this.Size != sizeOld) && (base.Events[_EventSizeChange] != null))
            {
                ((EventHandlerSizeChanged)base.Events[_EventSizeChange])(this, new EventArgsSizeChanged(this.Size, sizeOld));
            }
        }

        public string ToolTipGet()
        {
            return this.ToolTipConstruct();
        }

        /// <summary>
        /// Use after the caption or content changes; the cached tooltip otherwise keeps its old
        /// text.
        /// </summary>
        public void ToolTipReset()
        {
            this._ToolTipInfo = null;
        }

        // Properties (Public)

        [Browsable(false)]
        public virtual BarManager BarManager
        {
            get
            {
                return this._BarManager;
            }
            set
            {
                this._BarManager = value;
            }
        }

        [Browsable(false)]
        public OlapMemberCollectionBase CalculatedMembers
        {
            get
            {
                return this._CalculatedMembers;
            }
            set
            {
                this._CalculatedMembers = value;
            }
        }

        /// <summary>
        /// 0 for measures, -1 otherwise; fixed at construction.
        /// </summary>
        public int GroupID
        {
            get
            {
                return this._GroupID;
            }
        }

        [DefaultValue(true)]
        public bool IsActive
        {
            get
            {
                return this._IsActive;
            }
            set
            {
                bool isActiveOld = this._IsActive;
                bool isActiveNew = value;
                // ActiveImageSet runs only when the value actually changes.
                if (isActiveOld != isActiveNew)
                {
                    this._IsActive = value;

                    this.ActiveImageSet();
                }
            }
        }

        [Browsable(false)]
        public OlapMetadataObjectBase Item
        {
            get
            {
                return this._Item;
            }
        }

        public bool LevelsFormattingCanChange
        {
            get
            {
                return this._LevelsFormattingCanChange;
            }
            set
            {
                this._LevelsFormattingCanChange = value;
            }
        }

        public bool MeasuresFormattingCanChange
        {
            get
            {
                return this._MeasuresFormattingCanChange;
            }
            set
            {
                this._MeasuresFormattingCanChange = value;
            }
        }

        [Browsable(false)]
        [DefaultValue(null)]
        public OlapDragableContainer ParentContainer
        {
            get
            {
                return this._ParentContainer;
            }
            set
            {
                this._ParentContainer = value;
            }
        }

        [Browsable(false)]
        [DefaultValue(null)]
        public OlapDragableContainer ParentContainerOld
        {
            get
            {
                return this._ParentContainerOld;
            }
            set
            {
                this._ParentContainerOld = value;
            }
        }

        [Browsable(false)]
        public OlapMetadataObjectBase PrimaryItem
        {
            get
            {
                return this._PrimaryItem;
            }
        }

        /// <summary>
        /// Derived controls override this; the base control returns false.
        /// </summary>
        [Browsable(false)]
        public virtual bool RecreateOnDrop
        {
            get
            {
                return false;
            }
        }

        public RibbonControl RibbonControl
        {
            get
            {
                return this._RibbonControl;
            }
            set
            {
                this._RibbonControl = value;
            }
        }

        public string ToolTipCaption
        {
            get
            {
                // Falls back to the control's text while no caption has been set.
                return this._ToolTipCaption ?? this.Text;
            }
            set
            {
                this._ToolTipCaption = value;
            }
        }

        // Events

        public event EventHandlerCaptionsRequired EventCaptionsRequired
        {
            add
            {
                base.Events.AddHandler(_EventCaptionsRequired, value);
            }
            remove
            {
                base.Events.RemoveHandler(_EventCaptionsRequired, value);
            }
        }

        public event EventHandlerSizeChanged EventSizeChanged
        {
            add
            {
                base.Events.AddHandler(_EventSizeChange, value);
            }
            remove
            {
                base.Events.RemoveHandler(_EventSizeChange, value);
            }
        }

        public event EventHandlerMembersFormattingChange EventMembersFormattingChange
        {
            add
            {
                base.Events.AddHandler(_EventMembersFormattingChange, value);
            }
            remove
            {
                base.Events.RemoveHandler(_EventMembersFormattingChange, value);
            }
        }

        public event EventHandlerMeasurePropertiesChanged EventPropertiesChanged
        {
            add
            {
                base.Events.AddHandler(_EventPropertiesChange, value);
            }
            remove
            {
                base.Events.RemoveHandler(_EventPropertiesChange, value);
            }
        }

        #region IMultiLanguage Members

        void IMultiLanguage.LanguageUpdate()
        {
            // Layout is suspended while the virtual update runs and resumed without forcing a
            // layout pass, even if the update throws.
            this.SuspendLayout();
            try
            {
                this.LanguageUpdate();
            }
            finally
            {
                this.ResumeLayout(false);
            }
        }

        Assembly IMultiLanguage.ResourceAssembly
        {
            get
            {
                return this.ResourceAssembly;
            }
        }

        #endregion

        #region IToolTipControlClient Members

        ToolTipControlInfo IToolTipControlClient.GetObjectInfo(Point aPoint)
        {
            // Probes at the pointer's X but the vertical middle, so a button under any point in
            // that column supplies the tooltip.
            Point buttonPoint = new Point(aPoint.X, this.Height / 2);
            string buttonToolTip = this.ButtonToolTipGet(buttonPoint);
            if (!string.IsNullOrEmpty(buttonToolTip))
            {
                // Button tooltips are built on every request and are not cached.
                return new ToolTipControlInfo(buttonToolTip, buttonToolTip);
            }

            // Built once and cached, keeping the caption in effect at that moment until
            // ToolTipReset clears it.
            if (this._ToolTipInfo == null)
            {
                string toolTipText = this.ToolTipConstruct();
                // Empty constructed text gives a caption-only tooltip; otherwise text, caption and
                // an information icon.
                this._ToolTipInfo = string.IsNullOrEmpty(toolTipText) ? new ToolTipControlInfo(this, this.ToolTipCaption) : new ToolTipControlInfo(this, toolTipText, this.ToolTipCaption, ToolTipIconType.Information);
            }
            return this._ToolTipInfo;
        }

        bool IToolTipControlClient.ShowToolTips
        {
            get
            {
                // Tooltips stay enabled for this client whatever the editor's ShowToolTips
                // setting.
                return true;
            }
        }

        #endregion
    }
}
