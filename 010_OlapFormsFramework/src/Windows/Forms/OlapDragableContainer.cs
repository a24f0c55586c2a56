/*
 * Keeps a row or column of OlapDragableControl items inside an inner panel and lets the user
 * reorder them, or bring them in from other containers, by drag and drop. In horizontal mode items
 * sit side by side at absolute Left positions and a separate scroll bar shifts them. In vertical
 * mode items are docked to the top and the panel's own auto-scroll is used. A real drop goes from
 * PnlContent_DragDrop through RaiseDragDropOver to DragDropPerform. DragDropPerform finds the
 * insertion edge, reparents the control into pnlContent, shifts its neighbours, and then calls
 * ItemAssign or ItemIndexChanged. Programmatic insert and replace fake a drop at the target item's
 * screen position. Handlers live in Events under static keys, and the "no raise" overloads detach
 * the list-change handlers for the duration of the call.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.ScrollHelpers;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using FrameworkBase.Collections;
using FrameworkBase.Utils;
using FormsFramework.Windows.Forms;
using OlapFormsFramework.Common;
using OlapFormsFramework.Common.EventArguments;
using OlapFramework;
using OlapFramework.Olap.Metadata;

namespace OlapFormsFramework.Windows.Forms
{
   /// <summary>
   /// The class is a container for dragged items of style TOlapDragableControl
   /// </summary>
   public class OlapDragableContainer: AdvancedPanel
   {
      #region Forms Designer Generated Fields

      /// <summary>
      /// Docked to the right and never scrolls the panel itself: its Scroll handler subtracts the
      /// value delta from every child's Left, and HorizontalScrollBarSet recomputes its range and
      /// visibility.
      /// </summary>
      private DevExpress.XtraEditors.HScrollBar hsb;
      private System.Windows.Forms.Panel pnlContent;
      /// <summary>
      /// Thin red bar shown during drag-over at the computed insertion point; it is a child of
      /// pnlContent, so loops over pnlContent.Controls see it but skip it through the
      /// OlapDragableControl type checks.
      /// </summary>
      private System.Windows.Forms.Label marker;

      #endregion


      #region Fields
      /// <summary>
      /// Selects the layout: horizontal orders items by Left and uses hsb, vertical orders them by
      /// Top with top docking and pnlContent auto-scroll.
      /// </summary>
      private bool horizontal = true;
      /// <summary>
      /// When false, a dropped control is docked Fill, and once items are registered
      /// DragDropPerform returns without assigning further drops.
      /// </summary>
      private bool multiItem = true;
      private BarManager barManager = null;
      /// <summary>
      /// Items in registration order; ItemAssign adds to it and ItemRemove removes from it, while
      /// ItemControls supplies the positional order.
      /// </summary>
      private ArrayList itemControls = new ArrayList();
      /// <summary>
      /// AutoScroll value saved by the outermost BeginUpdate and restored by the matching
      /// EndUpdate; the Horizontal setter writes here instead while an update is open.
      /// </summary>
      private bool pnlContentAutoScroll = false;
      /// <summary>
      /// Last hsb value already applied to child positions, so the scroll handler moves children
      /// only by the difference; reset by DragableControlsClear and reduced when removal pulls
      /// content back into view.
      /// </summary>
      private int pnlContentHorizontalScrollPosition = 0;
      private bool levelsFormattingCanChange = true;
      private bool measuresFormattingCanChange = true;
      /// <summary>
      /// Size each control had when it entered pnlContent; horizontal layout overwrites width and
      /// height, and PnlContentControlRemoved restores this size before forgetting the entry.
      /// </summary>
      private Hashtable controlSize = new Hashtable();
      /// <summary>
      /// Raised and lowered by Lock; while above zero, PnlContent_DragDrop ignores drops and
      /// RaiseDragDropOver rejects them.
      /// </summary>
      private int dragDropOverLockingCounter = 0;
      private RibbonControl ribbonControl = null;
      private ScrollBarEditorsAPIHelper scrollBarHelper;
      /// <summary>
      /// Nesting depth of BeginUpdate; the checked arithmetic makes an EndUpdate without a matching
      /// BeginUpdate throw OverflowException instead of wrapping.
      /// </summary>
      private uint endUpdateCounter = 0;

      #endregion

      #region Constructors
      public OlapDragableContainer()
      {
         //
         // Required for Windows.Forms Class Composition Designer support
         //
         InitializeComponent();
         // The helper draws skinned scroll bars over pnlContent and needs this control's window
         // messages, which WndProc forwards.
         scrollBarHelper = new ScrollBarEditorsAPIHelper();
         scrollBarHelper.Init(pnlContent, LookAndFeel);
         scrollBarHelper.LookAndFeel = LookAndFeel;
         // When the vertical bar appears or disappears, the display rectangle width changes, so
         // the marker is refit.
         scrollBarHelper.VScroll.VisibleChanged += delegate(object sender, EventArgs e) {
                                                      MarkerSizeSet();
                                                   };
         // Positions set in the designer are reset; the scroll step starts at 4 pixels and grows
         // while scrolling.
         hsb.Location = new Point(0, 0);
         hsb.LargeChange = hsb.SmallChange = 4;
         pnlContent.Location = new Point(0, 0);
         marker.Location = new Point(0, 0);
      }
      #endregion Constructors

      #region Event Handlers
      /// <summary>
      /// One key per event for the inherited Events list; a lookup returns null when no handler is
      /// attached, which every raise helper checks first.
      /// </summary>
      private static readonly object EventBeforeDragDropKey = new object();
      private static readonly object EventCaptionsRequiredKey = new object();
      private static readonly object EventChangedConfigurationKey = new object();
      private static readonly object EventChangedNonMDXConfigurationKey = new object();
      private static readonly object EventDragableControlActionKey = new object();
      private static readonly object EventDragDropKey = new object();
      private static readonly object EventDragDropOverKey = new object();
      private static readonly object EventMembersFormattingChangeKey = new object();
      private static readonly object EventObjectAddedKey = new object();
      private static readonly object EventObjectIndexChangedKey = new object();
      private static readonly object EventObjectRemovedKey = new object();
      private static readonly object EventPropertiesChangedKey = new object();
      private static readonly object EventScrollChangedKey = new object();
      private static readonly object EventLockControlsKey = new object();
      #endregion Event Handlers


      #region Helpers

      /// <summary>
      /// Registers a control that DragDropPerform has just moved in from outside pnlContent. It
      /// raises ObjectAdded, routes the item's own events to this container's forwarders, and
      /// pushes the shared bar manager, ribbon and formatting flags onto it. ItemRemove undoes the
      /// subscriptions with new delegates of the same methods, which compare equal by target and
      /// method, so the two lists must stay in step.
      /// </summary>
      private void ItemAssign(OlapDragableControl aControl)
      {
         itemControls.Add(aControl);
         if (Events[EventObjectAddedKey] != null)
            ((EventHandlerObjectAdded)Events[EventObjectAddedKey])(this, aControl);
         // Item-level configuration changes reach container subscribers through ActiveChanged with
         // the item as sender.
         aControl.EventChangedConfigurationAdd(new EventHandler(ActiveChanged));
         aControl.EventChangedNonMDXConfigurationAdd(new EventHandler(nonMDXActiveChanged));
         aControl.EventCaptionsRequired += new EventHandlerCaptionsRequired(EventCaptionsRequiredRaise);
         aControl.EventDragableControlActionAdd(new EventHandler<EventArgsDragableControlAction>(EventDragableControlActionRaise));
         aControl.EventMembersFormattingChange += new EventHandlerMembersFormattingChange(DragableControlMembersFormattingChange);
         aControl.EventPropertiesChanged += new EventHandlerMeasurePropertiesChanged(DragableControlPropertiesChanged);
         aControl.BarManager = BarManager;
         aControl.RibbonControl = ribbonControl;
         aControl.MeasuresFormattingCanChange = measuresFormattingCanChange;
         aControl.LevelsFormattingCanChange = levelsFormattingCanChange;
         // Only an active item changes the configuration, so only then is a configuration refresh
         // raised.
         if (aControl.IsActive)
            RefreshView();
      }

      /// <summary> Finds a group bounds.
      /// </summary>
      /// <param name="aGroupID">An identifier for the aggregate group.</param>
      /// <param name="aGroupBounds"> [in,out] On entry, global group bounds. On exit.</param>
      private void GetGroupBounds(int aGroupID, ref Rectangle aGroupBounds)
      {
         // Unions the bounds of every item with the given GroupID, for example items at
         // (0,0,50,20) and (50,0,30,20) give (0,0,80,20). When no item has that group, the
         // caller's rectangle is left unchanged.
         Rectangle result = Rectangle.Empty;
         foreach (Control control in pnlContent.Controls)
         {
            OlapDragableControl ic = control as OlapDragableControl;
            if (ic != null && ic.GroupID == aGroupID)
            {
               if (result.IsEmpty)
               {
                  result = control.Bounds;
               }
               else
               {
                  result = Rectangle.Union(result, control.Bounds);
               }
            }
         }

         if (!result.IsEmpty)
            aGroupBounds = result;
      }

      /// <summary> Get a point container bounds.
      /// </summary>
      /// <param name="aGroupId">       The aggregate group indentifier.</param>
      /// <param name="aPoint">         The point container bound is calculated.</param>
      /// <param name="aContainerBounds">   True if container contain the aPoint</param>
      private void GetContainerBounds(int aGroupId, Point aPoint, out Rectangle aContainerBounds)
      {
         // Finds the rectangle whose edges the insertion point snaps to. A hit on an item of the
         // dragged group, or any hit while dragging a measure (group 0), returns that item's
         // bounds at once. Otherwise the result is widened to the dragged group's union, or else
         // to the group of the item under the point. When neither exists, the union of all items
         // seen is used, so a drop outside every item lands at an outer edge. Dragging a group 2
         // item over a group 5 item therefore snaps to the edges of group 2.
         aContainerBounds = Rectangle.Empty;
         Rectangle allBounds = Rectangle.Empty;
         int groupId = -1;
         bool haveGroupId = false;

         foreach (Control control in pnlContent.Controls)
         {
            if (control is OlapDragableControl)
            {
               if (CheckPointInRectangle(control.Bounds, aPoint))
               {
                  haveGroupId = true;
                  groupId = ((OlapDragableControl)control).GroupID;
                  aContainerBounds = control.Bounds;
                  // place the same aggregation groups same
                  if (groupId == aGroupId || aGroupId == 0/*measure*/)
                     return;
               }

               // This running union covers only the items visited before an early return, which is
               // enough because it is used only when the loop finishes.
               if (allBounds.IsEmpty)
               {
                  allBounds = control.Bounds;
               }
               else
               {
                  allBounds = Rectangle.Union(allBounds, control.Bounds);
               }
            }
         }

         // -1 means the dragged object has no group, so only then is the group of the item under
         // the point used.
         if (aGroupId != -1)
         {
            GetGroupBounds(aGroupId, ref aContainerBounds);
         }
         else if (haveGroupId)
         {
            GetGroupBounds(groupId, ref aContainerBounds);
         }

         if (aContainerBounds.IsEmpty)
            aContainerBounds = allBounds;
      }

      /// <summary>
      /// Raised when a drop moves an item that was already in pnlContent, instead of ItemAssign.
      /// </summary>
      private void ItemIndexChanged(OlapDragableControl aControl)
      {
         if (Events[EventObjectIndexChangedKey] != null)
            ((EventHandlerObjectIndexChanged)Events[EventObjectIndexChangedKey])(this, aControl);
         if (aControl.IsActive)
            RefreshView();
      }

      /// <summary>
      /// Called from PnlContentControlRemoved whenever an item leaves pnlContent, whatever caused
      /// the removal. It reverses every subscription made in ItemAssign.
      /// </summary>
      private void ItemRemove(OlapDragableControl aControl)
      {
         itemControls.Remove(aControl);
         if (Events[EventObjectRemovedKey] != null)
            ((EventHandlerObjectRemoved)Events[EventObjectRemovedKey])(this, aControl);
         aControl.EventChangedConfigurationRemove(new EventHandler(this.ActiveChanged));
         aControl.EventChangedNonMDXConfigurationRemove(new EventHandler(this.nonMDXActiveChanged));
         aControl.EventCaptionsRequired -= new EventHandlerCaptionsRequired(EventCaptionsRequiredRaise);
         aControl.EventDragableControlActionRemove(new EventHandler<EventArgsDragableControlAction>(EventDragableControlActionRaise));
         aControl.EventMembersFormattingChange -= new EventHandlerMembersFormattingChange(DragableControlMembersFormattingChange);
         aControl.EventPropertiesChanged -= new EventHandlerMeasurePropertiesChanged(DragableControlPropertiesChanged);
         if (aControl.IsActive)
            this.RefreshView();
      }

      /// <summary>
      /// Keeps horizontal items touching when one changes width: every control to its right moves
      /// by the difference. For example, width 100 growing to 120 gives diff -20, so those controls
      /// move 20 pixels right. This handler is attached only in horizontal mode.
      /// </summary>
      private void ControlSizeChanged(Control control, EventArgsSizeChanged y)
      {
         int diff = y.SizeOld.Width - y.SizeNew.Width;
         foreach (Control c in pnlContent.Controls)
         {
            if (c.Left > control.Left)
            {
               c.Left -= diff;
            }
         }
         VisibleScrollBarSet();
      }

      /// <summary>
      /// Turns a programmatic insert into a drop. The loop walks items in positional order until
      /// aIndex is used up, so with three items and aIndex 1 it stops on the second item. Inserting
      /// at the count targets the last item's bottom-right corner, which
      /// GetContainerBoundsForInsert resolves to its right or bottom edge. Any other index targets
      /// the chosen item's top-left, which resolves to its leading edge. An empty container uses
      /// the origin.
      /// </summary>
      private void ControlInsert(OlapDragableControl aControl, int aIndex)
      {
         OlapDragableControl containerItem = null;
         int ci = aIndex;
         foreach (OlapDragableControl item in ItemControls)
         {
            containerItem = item;
            if (--ci < 0)
               break;
         }

         Point p = new Point(0, 0);
         if (aIndex == this.itemControls.Count)
         {
            if (containerItem != null)
            {
               p = new Point(containerItem.Right, containerItem.Bottom);
            }
         }
         else
         {
            p = new Point(containerItem.Left, containerItem.Top);
         }
         // DragDropPerform treats X and Y as screen coordinates, as in a real DragEventArgs, so
         // the panel point is converted first.
         p = pnlContent.PointToScreen(p);
         // Calls DragDropPerform directly, so the lock counter and the DragDropOver veto are not
         // consulted for programmatic inserts.
         DragDropPerform(new DragEventArgs(
            new DataObject(new OlapDragDropObject(aControl)),
            0, p.X, p.Y, DragDropEffects.Move, DragDropEffects.Move));
      }

      /// <summary>
      /// Accepts or rejects a drag. With allowLocking, one outstanding Lock is tolerated, such as
      /// one taken by an EventLockControls handler that PnlContent_DragDrop raises just before.
      /// Drag-over tolerates none. Data that is not an OlapDragDropObject arrives as null and is
      /// rejected. With no subscriber the drag is accepted.
      /// </summary>
      private bool RaiseDragDropOver(OlapDragDropObject aDragDropObject, bool allowLocking)
      {
         if (dragDropOverLockingCounter > (allowLocking ? 1 : 0))
            return false;
         if (aDragDropObject == null) return false;
         if (Events[EventDragDropOverKey] != null)
            return ((EventHandlerDragDropOver)Events[EventDragDropOverKey])(this, aDragDropObject);
         return true;
      }

      /// <summary>
      /// Raises the configuration-changed event with the container itself as sender.
      /// </summary>
      private void RefreshView()
      {
         ActiveChanged(this, new EventArgs());
      }

      private void ActiveChanged(object aSender, EventArgs aEventArgs)
      {
         if (Events[EventChangedConfigurationKey] != null)
            ((EventHandler)Events[EventChangedConfigurationKey])(aSender, aEventArgs);
      }

      private void nonMDXActiveChanged(object aSender, EventArgs aEventArgs)
      {
         if (Events[EventChangedNonMDXConfigurationKey] != null)
            ((EventHandler)Events[EventChangedNonMDXConfigurationKey])(aSender, aEventArgs);
      }

      private void EventDragableControlActionRaise(object aSender, EventArgsDragableControlAction aEventArgs)
      {
         if (Events[EventDragableControlActionKey] != null)
            ((EventHandler<EventArgsDragableControlAction>)Events[EventDragableControlActionKey])(aSender, aEventArgs);
      }

      private void LockControlsRaise(bool aLock)
      {
         if (Events[EventLockControlsKey] != null)
            ((EventHandlerLockControls)Events[EventLockControlsKey])(this, aLock);
      }

      private void DragableControlMembersFormattingChange(object aSender, string aEventArgs)
      {
         if (Events[EventMembersFormattingChangeKey] != null)
            ((EventHandlerMembersFormattingChange)Events[EventMembersFormattingChangeKey])(aSender, aEventArgs);
      }

      /// <summary>
      /// Unlike the other forwarders, this one replaces the item sender with the container.
      /// </summary>
      private void DragableControlPropertiesChanged(object aSender, EventArgsMeasureProperties aEventArgs)
      {
         if (Events[EventPropertiesChangedKey] != null)
            ((EventHandlerMeasurePropertiesChanged)Events[EventPropertiesChangedKey])(this, aEventArgs);
      }

      #endregion Helpers

      #region System Handlers
      /// <summary>
      /// Returns the first subscriber's answer, or null when no handler is attached, back to the
      /// item that asked for captions.
      /// </summary>
      protected object EventCaptionsRequiredRaise(object aSender, CaptionsRequest aRequest, string aParameter)
      {
         if (Events[EventCaptionsRequiredKey] == null) return null;
         return ((EventHandlerCaptionsRequired)Events[EventCaptionsRequiredKey])(aSender, aRequest, aParameter);
      }
      #endregion System Handlers

      #region Component Designer generated code
      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         this.hsb = new DevExpress.XtraEditors.HScrollBar();
         this.pnlContent = new System.Windows.Forms.Panel();
         this.marker = new System.Windows.Forms.Label();
         this.pnlContent.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
         this.SuspendLayout();
         // 
         // _hsb
         // 
         this.hsb.Dock = System.Windows.Forms.DockStyle.Right;
         this.hsb.Location = new System.Drawing.Point(7, 3);
         this.hsb.Maximum = 0;
         this.hsb.Name = "_hsb";
         this.hsb.Size = new System.Drawing.Size(32, 24);
         this.hsb.TabIndex = 0;
         this.hsb.Visible = false;
         this.hsb.Click += new System.EventHandler(this.HsbClick);
         this.hsb.Scroll += new System.Windows.Forms.ScrollEventHandler(delegate(object sender, System.Windows.Forms.ScrollEventArgs e)
         {
            if (pnlContent.Controls.Count > 0)
            {
               if (e.Type != System.Windows.Forms.ScrollEventType.EndScroll)
               {
                  if (e.NewValue < 0)
                  {
                     e.NewValue = 0;
                  }
                  int d = e.NewValue - pnlContentHorizontalScrollPosition;
                  pnlContentHorizontalScrollPosition = e.NewValue;
                  foreach (Control control in pnlContent.Controls)
                  {
                     control.Left -= d;
                  }
                  hsb.SmallChange = Math.Min(hsb.SmallChange + 2, 40);
                  VisibleScrollBarSet();
               }
            }
         });
         // 
         // _pnlContent
         // 
         this.pnlContent.AllowDrop = true;
         this.pnlContent.BackColor = System.Drawing.SystemColors.Window;
         this.pnlContent.BorderStyle = System.Windows.Forms.BorderStyle.None;
         this.pnlContent.Controls.Add(this.marker);
         this.pnlContent.Dock = System.Windows.Forms.DockStyle.Fill;
         this.pnlContent.Location = new System.Drawing.Point(3, 3);
         this.pnlContent.Name = "_pnlContent";
         this.pnlContent.Size = new System.Drawing.Size(24, 24);
         this.pnlContent.TabIndex = 0;
         this.pnlContent.ControlRemoved += new System.Windows.Forms.ControlEventHandler(this.PnlContentControlRemoved);
         this.pnlContent.DragLeave += new System.EventHandler(this.PnlContent_DragLeave);
         this.pnlContent.DragDrop += new System.Windows.Forms.DragEventHandler(this.PnlContent_DragDrop);
         this.pnlContent.DragOver += new System.Windows.Forms.DragEventHandler(this.PnlContent_DragOver);
         this.pnlContent.ControlAdded += new System.Windows.Forms.ControlEventHandler(this.PnlContentControlAdded);
         // 
         // _lblMarker
         // 
         this.marker.BackColor = System.Drawing.Color.Red;
         this.marker.Location = new System.Drawing.Point(82, 3);
         this.marker.Name = "_lblMarker";
         this.marker.Size = new System.Drawing.Size(3, 30);
         this.marker.TabIndex = 0;
         this.marker.Visible = false;
         // 
         // OlapDragableContainer
         // 
         this.BorderStyle = FormsFramework.AdvancedBorderStyle.Simple;
         this.Controls.Add(this.hsb);
         this.Controls.Add(this.pnlContent);
         this.Size = new System.Drawing.Size(30, 30);
         this.pnlContent.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
         this.ResumeLayout(false);

      }
      #endregion

      #region Component dispose

      /// <summary>
      /// Detaches the pnlContent handlers wired in InitializeComponent and releases the scroll bar
      /// helper before the base disposal.
      /// </summary>
      protected override void Dispose(bool aDisposing)
      {
         if (aDisposing)
         {
            scrollBarHelper.Dispose();
            this.pnlContent.ControlRemoved -= new ControlEventHandler(PnlContentControlRemoved);
            pnlContent.DragLeave -= new EventHandler(PnlContent_DragLeave);
            pnlContent.DragDrop -= new DragEventHandler(PnlContent_DragDrop);
            pnlContent.DragOver -= new DragEventHandler(PnlContent_DragOver);
            pnlContent.ControlAdded -= new ControlEventHandler(PnlContentControlAdded);
            ribbonControl = null;
         }
         base.Dispose(aDisposing);
      }

      #endregion

      #region System Functions
      /// <summary>
      /// In horizontal mode every child of pnlContent is stretched to the panel height.
      /// VisibleScrollBarSet runs first and, through ContainerHeightSet, may change Height and
      /// re-enter this method. The nested call settles once Height no longer changes.
      /// </summary>
      protected override void OnSizeChanged(EventArgs aEventArgs)
      {
         base.OnSizeChanged(aEventArgs);
         VisibleScrollBarSet();
         MarkerSizeSet();
         if (this.horizontal)
         {
            foreach (Control control in this.pnlContent.Controls)
            {
               control.SuspendLayout();
               try
               {
                  control.Height = this.pnlContent.Height;
               }
               finally
               {
                  control.ResumeLayout(true);
               }
            }
         }
      }

      /// <summary>
      /// Invalidate(true) also repaints child controls, so backgrounds are redrawn after a resize.
      /// </summary>
      protected override void OnResize(EventArgs aEventArgs)
      {
         base.OnResize(aEventArgs);
         // if this is not a 95/98/Me - tell the system
         // that we need to invalidate all controls
         // so that on XP the background is updated correctly
         if (!EnvironmentEx.IsWin32)
         {
            Invalidate(true);
         }
      }

      /// <summary>
      /// A new skin can change item metrics, so each item recomputes its best size and the
      /// container height is then refit to the first item.
      /// </summary>
      protected override void OnLookAndFeelChanged(object aSender, EventArgs aEventArgs)
      {
         base.OnLookAndFeelChanged(aSender, aEventArgs);

         foreach (Control control in pnlContent.Controls)
         {
            if (control is OlapDragableControl)
               ((OlapDragableControl)control).BestSizeSet();
         }
         ContainerHeightSet();
      }
      #endregion

      /// <summary>
      /// The scroll bar helper needs this control's window messages to keep its bars in sync.
      /// </summary>
      protected override void WndProc(ref System.Windows.Forms.Message aMessage)
      {
         base.WndProc(ref aMessage);
         this.scrollBarHelper.WndProc(ref aMessage);
      }

      #region Helper Functions
      /// <summary>
      /// Stops redrawing of a container
      /// </summary>      
      public void BeginUpdate()
      {
         // Only the outermost call saves and disables auto-scroll, so nested BeginUpdate and
         // EndUpdate pairs leave the saved value alone.
         if (checked(++endUpdateCounter == 1))
         {
            pnlContentAutoScroll = pnlContent.AutoScroll;
            pnlContent.AutoScroll = false;
         }
      }

      /// <summary>
      /// Adds a Control of type TOlapDragableControl to the list of items of the container
      /// </summary>
      /// <param name="aControl"></param>
      public void DragableControlAdd(OlapDragableControl aControl)
      {
         // Appends at the end with events raised.
         DragableControlAdd(aControl, true);
      }

      /// <summary>
      /// Adds a Control of type TOlapDragableControl to the list of items of the container
      /// </summary>
      /// <param name="aControl"></param>
      /// <param name="aRaiseEvent"></param>
      public void DragableControlAdd(OlapDragableControl aControl, bool aRaiseEvent)
      {
         // Appending means inserting at the item count, which ControlInsert resolves to the right
         // or bottom edge of the last item.
         DragableControlInsert(aControl, itemControls.Count, aRaiseEvent);
      }

      /// <summary>
      /// Inserts a Control of type TOlapDragableControl into the list of items of the container
      /// </summary>
      /// <param name="aControl"></param>
      /// <param name="aIndex"></param>
      public void DragableControlInsert(OlapDragableControl aControl, int aIndex)
      {
         // Inserts with all events raised.
         DragableControlInsert(aControl, aIndex, true);
      }

      /// <summary>
      /// Inserts a Control of type TOlapDragableControl into the list of items of the container
      /// </summary>
      /// <param name="aControl"></param>
      /// <param name="aIndex"></param>
      /// <param name="aRaiseEvent"></param>
      public void DragableControlInsert(OlapDragableControl aControl, int aIndex, bool aRaiseEvent)
      {
         // With aRaiseEvent false, the six list-change handlers are taken out of Events for the
         // duration of the call and put back in finally, even if the insert throws. Handlers
         // outside that set, such as BeforeDragDrop and DragDrop, still fire.
         Hashtable eventList = null;

         if (!aRaiseEvent)
            eventList = PageItemEventListCopy();

         try
         {
            ControlInsert(aControl, aIndex);
         }
         finally
         {
            // ReSharper disable ConditionIsAlwaysTrueOrFalse
            if (!aRaiseEvent)
               PageItemEventListReturn(eventList);
            // ReSharper restore ConditionIsAlwaysTrueOrFalse
         }
      }

      /// <summary>
      /// Remove a TOlapDragableControl control from the list of items of the container
      /// </summary>
      /// <param name="aControl"></param>
      /// <param name="aRaiseEvent"></param>
      public void DragableControlRemove(OlapDragableControl aControl, bool aRaiseEvent)
      {
         // Same handler suppression as DragableControlInsert.
         Hashtable eventList = null;
         if (!aRaiseEvent)
            eventList = PageItemEventListCopy();

         try
         {
            // Clearing Parent removes the control from pnlContent, which runs
            // PnlContentControlRemoved; that handler unregisters the item, closes the gap and
            // restores its size.
            aControl.Parent = null;
         }
         finally
         {
            // ReSharper disable ConditionIsAlwaysTrueOrFalse
            if (!aRaiseEvent)
               PageItemEventListReturn(eventList);
            // ReSharper restore ConditionIsAlwaysTrueOrFalse
         }
      }

      /// <summary>
      /// Replaces a TOlapDragableControl control by another TOlapDragableControl at the same position
      /// </summary>
      /// <param name="aOldControl"></param>
      /// <param name="aNewControl"></param>
      /// <param name="aRaiseEvent"></param>
      public void DragableControlReplace(OlapDragableControl aOldControl,
                                  OlapDragableControl aNewControl,
                                  bool aRaiseEvent)
      {
         // Replaces an item at the same positional slot, with the same optional handler
         // suppression.
         Hashtable eventList = null;
         if (!aRaiseEvent)
            eventList = PageItemEventListCopy();

         try
         {
            // The index is counted in positional order, the same order ControlInsert walks; an old
            // control that is not registered leaves both controls untouched.
            int index = -1, currentIndex = -1;
            foreach (OlapDragableControl item in ItemControls)
            {
               currentIndex++;
               if (item == aOldControl)
               {
                  index = currentIndex;
                  break;
               }
            }

            if (index >= 0)
            {
               // The old item is removed first, so the index now points at its right or lower
               // neighbour. For items A, B, C, replacing B uses index 1, which targets C's leading
               // edge and places the new item between A and C.
               aOldControl.Parent = null;
               this.ControlInsert(aNewControl, index);
            }
         }
         finally
         {
            // ReSharper disable ConditionIsAlwaysTrueOrFalse
            if (!aRaiseEvent)
               PageItemEventListReturn(eventList);
            // ReSharper restore ConditionIsAlwaysTrueOrFalse
         }
      }

      /// <summary>
      /// Delete all TOlapDragableControl controls from the list if items.
      /// </summary>
      public void DragableControlsClear()
      {
         // Clears with events raised.
         DragableControlsClear(true);
      }

      /// <summary>
      /// Delete all TOlapDragableControl controls from the list if items.
      /// </summary>
      /// <param name="aRaiseEvent"></param>
      public void DragableControlsClear(bool aRaiseEvent)
      {
         // The scroll offset is zeroed before and after the removals because
         // PnlContentControlRemoved can change it while pulling content back into view.
         pnlContentHorizontalScrollPosition = 0;

         Hashtable eventList = null;
         if (!aRaiseEvent)
            eventList = this.PageItemEventListCopy();

         try
         {
            // Walks backwards because each Parent = null goes through ItemRemove, which removes
            // that entry from itemControls during the loop.
            for (int i = itemControls.Count - 1; i >= 0; i--)
            {
               ((OlapDragableControl)itemControls[i]).Parent = null;
            }
            pnlContentHorizontalScrollPosition = 0;
         }
         finally
         {
            // ReSharper disable ConditionIsAlwaysTrueOrFalse
            if (!aRaiseEvent)
               PageItemEventListReturn(eventList);
            // ReSharper restore ConditionIsAlwaysTrueOrFalse
         }
      }

      /// <summary> Handler, called when the drag drops.
      ///               Completes the drag operation.</summary>
      /// <param name="aEventArgs"> Event information about drag.</param>
      public void DragDropPerform(DragEventArgs aEventArgs)
      {
         // Completes a move. BeforeDragDrop fires first. The dragged control is reused unless it
         // asks to be recreated, in which case the DragDrop subscriber supplies the control. With
         // no subscriber or a null result, the method stops with only the marker hidden.
         marker.Visible = false;
         OlapDragDropObject olapDragDropObject = (OlapDragDropObject)aEventArgs.Data.GetData(typeof(OlapDragDropObject));
         if (Events[EventBeforeDragDropKey] != null)
            ((EventHandlerBeforeDragDrop)Events[EventBeforeDragDropKey])(this, olapDragDropObject);
         OlapDragableControl container;
         if (olapDragDropObject.Control != null && !olapDragDropObject.Control.RecreateOnDrop)
         {
            container = olapDragDropObject.Control;
         }
         else
         {
            if (Events[EventDragDropKey] != null)
               container = ((EventHandlerDragDrop)Events[EventDragDropKey])(olapDragDropObject);
            else
               return;
            if (container == null)
               return;
         }

         // Remembers the previous owner so a move out of another container can be detected below.
         container.ParentContainerOld = container.ParentContainer;
         container.ParentContainer = this;

         // The parent before the move; it equals pnlContent when the drop only reorders this
         // container.
         ScrollableControl currentContainer = container.Parent as ScrollableControl;
         // In horizontal mode, auto-scroll of the source and of this panel is switched off while
         // positions change and restored after reparenting.
         bool ruAutoScroll = false;
         if (horizontal)
         {
            if (currentContainer != null)
            {
               ruAutoScroll = currentContainer.AutoScroll;
               currentContainer.AutoScroll = false;
            }
            BeginUpdate();
         }

         // Computed before reparenting, while a control being reordered still sits at its old
         // place among the others.
         Point dropPoint = GetContainerBoundsForInsert(aEventArgs.X, aEventArgs.Y, container, container.Item);

         // The other container's list-change handlers are suppressed while the control leaves it.
         // Its ItemRemove still runs and unsubscribes, but its listeners are not told of the
         // removal.
         if (container.ParentContainerOld != null && container.ParentContainerOld != container.ParentContainer)
         {
            Hashtable eventList = container.ParentContainerOld.PageItemEventListCopy();
            container.Parent = null;
            container.ParentContainerOld.PageItemEventListReturn(eventList);
         }

         // Adding the control to pnlContent runs PnlContentControlAdded, which sizes it and, in
         // horizontal mode, subscribes its size changes.
         container.Parent = pnlContent;

         // Single-item mode fills the panel with the control. Once an item is registered, the
         // method returns here, so neither ItemAssign nor ItemIndexChanged runs for the new
         // control.
         if (!multiItem)
         {
            if (horizontal)
            {
               EndUpdate();
               if (currentContainer != null)
                  currentContainer.AutoScroll = ruAutoScroll;
            }
            container.Properties.AutoHeight = false;
            container.Dock = DockStyle.Fill;
            if (itemControls.Count > 0)
            {
               return;
            }
         }
         else if (horizontal)
         {
            // Balances the BeginUpdate taken above before the manual positioning starts.
            if (multiItem) EndUpdate();
            if (currentContainer != null)
               currentContainer.AutoScroll = ruAutoScroll;
            // The items are shifted by the dragged width. From outside, every item at or right of
            // the insertion edge moves right. When reordering leftward, only the items between the
            // edge and the old slot move right. When reordering rightward, the items between the
            // old slot and the edge move left. With widths of 50 at 0, 50 and 100, dragging the
            // first to the edge at 150 moves the others to 0 and 50 and puts it at 100.
            int insertItemPosition = dropPoint.X;
            int thisItemPosition = container.Left;

            foreach (Control control in pnlContent.Controls)
            {
               if (control is OlapDragableControl)
               {
                  if (currentContainer != pnlContent)
                  {
                     if (control.Left >= insertItemPosition)
                     {
                        control.Left = control.Left + container.Width;
                     }
                  }
                  else
                  {
                     if (insertItemPosition < thisItemPosition)
                     {
                        if (control.Left < thisItemPosition && control.Left >= insertItemPosition)
                        {
                           control.Left += container.Width;
                        }
                     }
                     else
                     {
                        if (control.Left > thisItemPosition && control.Left < insertItemPosition)
                        {
                           control.Left -= container.Width;
                        }
                     }
                  }
               }
            }
            // Moving right, the insertion edge was measured before the gap closed, so the control
            // is placed one width earlier.
            container.Left = insertItemPosition;
            if (thisItemPosition < insertItemPosition && currentContainer == pnlContent)
               container.Left -= container.Width;
         }
         else
         {
            // Top-docked controls stack in reverse z-order, so BringToFront places a control
            // lowest. The dragged control is brought to the front first. Then every item from the
            // one containing the drop point onward is brought to the front in positional order,
            // which leaves the dragged control just above them. When no item contains the point,
            // the control stays last.
            pnlContent.SuspendLayout();
            container.Dock = DockStyle.Top;
            // just for fast redrawing container in panel
            container.BringToFront();
            bool containsPoint = false;
            foreach (OlapDragableControl item in ItemControls)
            {
               if (item.Bounds.Contains(dropPoint))
                  containsPoint = true;
               if (containsPoint && !ReferenceEquals(container, item))
                  item.BringToFront();
            }
            pnlContent.ResumeLayout(true);
         }

         // Scrolling to the control is skipped while an update is still open.
         if (!ScrollViewIsTopScroll())
         {
            ScrollItemIntoView(container);
         }

         // A drop within this panel only changes the item's position; a drop from elsewhere
         // registers the control.
         if (currentContainer == pnlContent)
            ItemIndexChanged(container);
         else
            ItemAssign(container);
      }

      /// <summary>
      /// perform dragLeave.
      /// </summary>
      public void DragLeavePerform()
      {
         // Ends drag feedback when the cursor leaves the panel.
         marker.Visible = false;
      }

      /// <summary>
      /// Handler, called when the drag moves over a client area.
      /// </summary>
      /// <param name="aEventArgs">Event information about drag.</param>
      public void DragOverPerform(DragEventArgs aEventArgs)
      {
         // Updates the drop effect and the marker for the current cursor position. A veto from
         // RaiseDragDropOver, or data that is not an OlapDragDropObject, hides the marker and
         // refuses the drop.
         OlapDragDropObject olapDragDropObject = (OlapDragDropObject)aEventArgs.Data.GetData(typeof(OlapDragDropObject));
         if (!RaiseDragDropOver(olapDragDropObject, false))
         {
            marker.Visible = false;
            aEventArgs.Effect = DragDropEffects.None;
            return;
         }

         aEventArgs.Effect = DragDropEffects.Move;

         // For new metadata there is no control yet, so the metadata object decides the group used
         // for snapping.
         Point p = GetContainerBoundsForInsert(aEventArgs.X, aEventArgs.Y,
                                               olapDragDropObject.Control, olapDragDropObject.MetadataObject);
         // An insertion edge on the dragged control's own bounds, with edges counted as inside,
         // would leave the order unchanged. Dropping an item on its own left half yields its Left,
         // for example, so such positions are refused.
         if (olapDragDropObject.Control != null &&
             olapDragDropObject.Control.Parent == pnlContent &&
             CheckPointInRectangle(olapDragDropObject.Control.Bounds, p))
         {
            marker.Visible = false;
            aEventArgs.Effect = DragDropEffects.None;
            return;
         }

         // Single-item mode shows the marker only while the panel is empty.
         if (multiItem || itemControls.Count == 0)
         {
            pnlContent.SuspendLayout();
            try
            {
               marker.Visible = true;
               // Index 0 is the top of the z-order, so the marker paints over the items.
               pnlContent.Controls.SetChildIndex(marker, 0);
               if (this.horizontal)
               {
                  // Horizontal positions are clamped to at least 1. While hsb is visible they also
                  // stay 4 pixels clear of its left edge and inside the panel width. Vertical
                  // positions are clamped to the range 0 to height minus 3.
                  if (p.X < 1)
                     p.X = 1;
                  else if (hsb.Visible)
                  {
                     if (p.X > hsb.Left - 4)
                     {
                        p.X = hsb.Left - 4;
                     }
                     else if (p.X >= pnlContent.Width)
                     {
                        p.X = pnlContent.Width - 2;
                     }
                  }
               }
               else
               {
                  if (p.Y < 0)
                     p.Y = 0;
                  else if (p.Y >= pnlContent.Height)
                  {
                     p.Y = pnlContent.Height - 3;
                  }
               }
               marker.Location = p;
            }
            finally
            {
               pnlContent.ResumeLayout(true);
            }
         }
      }

      /// <summary>
      /// Resumes the redrawing of a container
      /// </summary>
      public void EndUpdate()
      {
         // The outermost EndUpdate restores the auto-scroll value saved by BeginUpdate, or the
         // value the Horizontal setter wrote meanwhile.
         if (checked(--endUpdateCounter == 0))
         {
            pnlContent.AutoScroll = pnlContentAutoScroll;
         }
      }

      /// <summary>
      /// Lock event DragDropOver. For use at estimate of algorithms of "constructor".
      /// </summary>
      /// <param name="aLock"></param>
      public void Lock(bool aLock)
      {
         // A counter rather than a flag, so Lock(true) and Lock(false) calls must pair up; nested
         // locks need the same number of releases.
         dragDropOverLockingCounter = dragDropOverLockingCounter + (aLock ? 1 : -1);
      }

      /// <summary>
      /// Sets size of the distance between the current container panel and items
      /// </summary>
      /// <param name="aSize"></param>
      public void PaddingSet(int aSize)
      {
         // Sets the same padding on all four sides of the content panel.
         pnlContent.Padding = new Padding(aSize, aSize, aSize, aSize);
      }

      /// <summary>
      /// Adds a vertical delimiter to the container panel
      /// </summary>
      /// <param name="aHeight">Высота в пикселах</param>
      public void SeparatorAdd(int aHeight)
      {
         // Only vertical layout takes separators; they are top-docked panels.
         if (horizontal)
         {
            return;
         }
         Panel separator = new Panel();
         separator.Dock = DockStyle.Top;
         separator.Height = aHeight;
         // The ControlAdded handler casts every child to OlapDragableControl, so it is detached
         // while the plain panel is added. Index 0 docks the separator below the existing
         // top-docked controls.
         pnlContent.ControlAdded -= new ControlEventHandler(PnlContentControlAdded);
         pnlContent.Controls.Add(separator);
         pnlContent.Controls.SetChildIndex(separator, 0);
         pnlContent.ControlAdded += new ControlEventHandler(PnlContentControlAdded);
      }

      /// <summary>
      /// Scrolls to the top of the panel content
      /// </summary>
      public void ScrollViewToTop()
      {
         if (horizontal)
         {
            return;
         }
         // Horizontal mode scrolls with hsb, so only the vertical position is reset.
         this.pnlContent.VerticalScroll.Value = this.pnlContent.VerticalScroll.Minimum;
      }

      /// <summary>
      /// Scrolls to a top item of a content panel
      /// </summary>
      /// <param name="aItem"></param>
      public void ScrollItemIntoView(OlapDragableControl aItem)
      {
         // Scroll bar state is refreshed because scrolling can change which items extend past the
         // panel.
         pnlContent.ScrollControlIntoView(aItem);
         VisibleScrollBarSet();
      }
      #endregion

      #region Properties

      public BarManager BarManager
      {
         get { return this.barManager; }
         set { this.barManager = value; }
      }

      /// <summary>
      /// Height of the area available to items, excluding the skinned scroll bar region.
      /// </summary>
      public int ContentPanelClientHeight
      {
         get
         {
            return pnlContent.ClientSize.Height;
         }
      }

      [DefaultValue(true)]
      public bool Horizontal
      {
         get
         {
            return this.horizontal;
         }
         set
         {
            // Vertical mode relies on pnlContent auto-scroll and horizontal mode on hsb. While an
            // update is open the value goes to the saved field, so the outermost EndUpdate applies
            // it and does not overwrite it.
            this.horizontal = value;
            MarkerSizeSet();
            if (!ScrollViewIsTopScroll())
               this.pnlContent.AutoScroll = !value;
            else
               pnlContentAutoScroll = !value;
         }
      }

      [DefaultValue(true)]
      public bool IsMultiItem
      {
         // Read by DragDropPerform and DragOverPerform at each drag and drop.
         get { return this.multiItem; }
         set { this.multiItem = value; }
      }

      /// <summary>
      /// Gets a list of items of IList type sorted by position in the container 
      /// </summary>
      public IList Items
      {
         get
         {
            // Returns the metadata object of each item in the order given by ItemControls.
            ArrayList result = new ArrayList();
            foreach (OlapDragableControl item in ItemControls)
            {
               result.Add(item.Item);
            }
            return result;
         }
      }

      /// <summary>
      /// Returns item of controls collection
      /// </summary>
      public System.Collections.ICollection ItemControls
      {
         get
         {
            // Rebuilt on every call, keyed by Left in horizontal mode and by Top in vertical mode.
            // ControlInsert, DragableControlReplace and the vertical drop logic depend on this
            // positional order.
            KeyValueCollectionEx result = new KeyValueCollectionEx(this.itemControls.Count);
            foreach (OlapDragableControl item in this.itemControls)
            {
               result.Add(Horizontal ? item.Left : item.Top, item);
            }
            return result.Values;
         }
      }

      /// <summary>
      /// Gets/sets a the property that allows to change levels formatting
      /// </summary>
      public bool LevelsFormattingCanChange
      {
         get
         {
            return this.levelsFormattingCanChange;
         }
         set
         {
            // Applies to the items already present; ItemAssign copies the value onto items added
            // later.
            this.levelsFormattingCanChange = value;
            foreach (OlapDragableControl item in ItemControls)
            {
               item.LevelsFormattingCanChange = levelsFormattingCanChange;
            }
         }
      }

      /// <summary>
      /// Gets/sets a the property that allows to change measures formatting
      /// </summary>
      public bool MeasuresFormattingCanChange
      {
         get
         {
            return this.measuresFormattingCanChange;
         }
         set
         {
            // Applies to the items already present; ItemAssign copies the value onto items added
            // later.
            this.measuresFormattingCanChange = value;
            foreach (OlapDragableControl item in ItemControls)
            {
               item.MeasuresFormattingCanChange = measuresFormattingCanChange;
            }
         }
      }

      /// <summary>
      /// Handed to each item in ItemAssign; assigning it later does not update items already
      /// present.
      /// </summary>
      public RibbonControl RibbonControl
      {
         get { return this.ribbonControl; }
         set { this.ribbonControl = value; }
      }
      #endregion

      #region Event
      /// <summary>
      /// Occurs when a drag and drop is completed or performs within a container and a handler is call
      /// </summary>
      public event EventHandlerBeforeDragDrop EventBeforeDragDrop
      {
         // Raised at the start of DragDropPerform with the dragged object, before any control
         // moves.
         add { Events.AddHandler(EventBeforeDragDropKey, value); }
         remove { Events.RemoveHandler(EventBeforeDragDropKey, value); }
      }

      /// <summary>
      /// Occurs when text of caption is needed
      /// </summary>
      public event EventHandlerCaptionsRequired EventCaptionsRequired
      {
         // Answers caption requests forwarded from items; the first subscriber's return value goes
         // back to the item.
         add { Events.AddHandler(EventCaptionsRequiredKey, value); }
         remove { Events.RemoveHandler(EventCaptionsRequiredKey, value); }
      }

      /// <summary>
      /// Occurs when a content of the container changes
      /// </summary>
      public event EventHandler EventChangedConfiguration
      {
         // Also raised by RefreshView and for each item's configuration change; suppressed by the
         // no-raise overloads.
         add { Events.AddHandler(EventChangedConfigurationKey, value); }
         remove { Events.RemoveHandler(EventChangedConfigurationKey, value); }
      }

      /// <summary>
      /// Occurs when a content of the  non MDX container changes
      /// </summary>
      public event EventHandler EventChangedNonMDXConfiguration
      {
         // Forwarded from items' non-MDX configuration changes; suppressed by the no-raise
         // overloads.
         add { Events.AddHandler(EventChangedNonMDXConfigurationKey, value); }
         remove { Events.RemoveHandler(EventChangedNonMDXConfigurationKey, value); }
      }

      /// <summary>
      /// Occurs when a custom action of control occurs (for example, click on a button)
      /// </summary>
      public event EventHandler<EventArgsDragableControlAction> EventDragableControlAction
      {
         // Forwarded unchanged from item actions, with the item as sender.
         add { Events.AddHandler(EventDragableControlActionKey, value); }
         remove { Events.RemoveHandler(EventDragableControlActionKey, value); }
      }

      /// <summary>
      /// Occurs when a drag and drop is completed or performs between containers (removed from this container)
      /// and a handler is call
      /// </summary>
      public event EventHandlerDragDrop EventDragDrop
      {
         // Its subscriber must return the control to insert when the drag object has no reusable
         // control; a null result cancels the drop.
         add { Events.AddHandler(EventDragDropKey, value); }
         remove { Events.RemoveHandler(EventDragDropKey, value); }
      }

      /// <summary>
      /// Occurs when a drag performs above a container and a handler is call
      /// </summary>
      public event EventHandlerDragDropOver EventDragDropOver
      {
         // Its boolean result decides whether a drag may drop here, both during drag-over and at
         // drop time.
         add { Events.AddHandler(EventDragDropOverKey, value); }
         remove { Events.RemoveHandler(EventDragDropOverKey, value); }
      }

      /// <summary>
      /// Occurs when aggregate group is changed
      /// </summary>
      public event EventHandlerMembersFormattingChange EventMembersFormattingChange
      {
         // Forwarded from items with the item as sender and the string argument unchanged.
         add { Events.AddHandler(EventMembersFormattingChangeKey, value); }
         remove { Events.RemoveHandler(EventMembersFormattingChangeKey, value); }
      }

      /// <summary>
      /// Occurs when an item of the container is added
      /// </summary>
      public event EventHandlerObjectAdded EventObjectAdded
      {
         // Raised by ItemAssign; suppressed by the no-raise overloads.
         add { Events.AddHandler(EventObjectAddedKey, value); }
         remove { Events.RemoveHandler(EventObjectAddedKey, value); }
      }

      /// <summary>
      /// Occurs when an item postion of the container is changed
      /// </summary>
      public event EventHandlerObjectIndexChanged EventObjectIndexChanged
      {
         // Raised by ItemIndexChanged after a reorder; suppressed by the no-raise overloads.
         add { Events.AddHandler(EventObjectIndexChangedKey, value); }
         remove { Events.RemoveHandler(EventObjectIndexChangedKey, value); }
      }

      /// <summary>
      /// Occurs when an item of the container is removed
      /// </summary>
      public event EventHandlerObjectRemoved EventObjectRemoved
      {
         // Raised by ItemRemove for every removal from pnlContent; suppressed by the no-raise
         // overloads.
         add { Events.AddHandler(EventObjectRemovedKey, value); }
         remove { Events.RemoveHandler(EventObjectRemovedKey, value); }
      }

      /// <summary>
      /// Occurs when properties changed
      /// </summary>
      public event EventHandlerMeasurePropertiesChanged EventMeasurePropertiesChanged
      {
         // Raised with the container as sender rather than the item.
         add { Events.AddHandler(EventPropertiesChangedKey, value); }
         remove { Events.RemoveHandler(EventPropertiesChangedKey, value); }
      }

      /// <summary>
      /// Occurs when change the flag of visibility of scroll bar
      /// </summary>
      public event EventHandler EventScrollChanged
      {
         // Raised by every VisibleScrollBarSet call, whether or not visibility actually changed.
         add { Events.AddHandler(EventScrollChangedKey, value); }
         remove { Events.RemoveHandler(EventScrollChangedKey, value); }
      }

      /// <summary>
      /// Occurs when need lock all controls
      /// </summary>
      public event EventHandlerLockControls EventLockControls
      {
         // Raised with true and then false around each drop handled by PnlContent_DragDrop.
         add { Events.AddHandler(EventLockControlsKey, value); }
         remove { Events.RemoveHandler(EventLockControlsKey, value); }
      }
      #endregion

      #region Event Handlers

      /// <summary>
      /// Snapshots and removes the six handlers that report list changes; the rest stay active.
      /// Each copy must be passed back to PageItemEventListReturn on this same container.
      /// </summary>
      private Hashtable PageItemEventListCopy()
      {
         Hashtable result = new Hashtable();

         // disable handler on elements listchange
         result.Add(EventChangedConfigurationKey, Events[EventChangedConfigurationKey]);
         // Setting the slot to null detaches the whole combined delegate, not a single handler.
         Events[EventChangedConfigurationKey] = null;
         result.Add(EventChangedNonMDXConfigurationKey, Events[EventChangedNonMDXConfigurationKey]);
         Events[EventChangedNonMDXConfigurationKey] = null;
         result.Add(EventObjectAddedKey, Events[EventObjectAddedKey]);
         Events[EventObjectAddedKey] = null;
         result.Add(EventObjectIndexChangedKey, Events[EventObjectIndexChangedKey]);
         Events[EventObjectIndexChangedKey] = null;
         result.Add(EventObjectRemovedKey, Events[EventObjectRemovedKey]);
         Events[EventObjectRemovedKey] = null;
         result.Add(EventScrollChangedKey, Events[EventScrollChangedKey]);
         Events[EventScrollChangedKey] = null;
         return result;
      }

      private void PageItemEventListReturn(Hashtable aResult)
      {
         // Overwrites each slot with the snapshot, so any handler subscribed to these events
         // between copy and return is discarded.
         Events[EventChangedConfigurationKey] = (Delegate)aResult[EventChangedConfigurationKey];
         Events[EventChangedNonMDXConfigurationKey] = (Delegate)aResult[EventChangedNonMDXConfigurationKey];
         Events[EventObjectAddedKey] = (Delegate)aResult[EventObjectAddedKey];
         Events[EventObjectIndexChangedKey] = (Delegate)aResult[EventObjectIndexChangedKey];
         Events[EventObjectRemovedKey] = (Delegate)aResult[EventObjectRemovedKey];
         Events[EventScrollChangedKey] = (Delegate)aResult[EventScrollChangedKey];
      }

      /// <summary>
      /// Notifies subscribers after scroll bar visibility or layout has been recomputed.
      /// </summary>
      private void RaiseEventScrollChanged()
      {
         if (Events[EventScrollChangedKey] != null)
            ((EventHandler)Events[EventScrollChangedKey])(this, EventArgs.Empty);
      }

      #endregion lstListChanged
      /// <summary>
      /// Every child added while this handler is attached is cast to OlapDragableControl. The
      /// marker is added before it is wired, and SeparatorAdd detaches it. The control's original
      /// size is recorded for restoration. Horizontal mode sets width to the best size, height to
      /// the panel height and Top to 0, and leaves Left to DragDropPerform.
      /// </summary>
      private void PnlContentControlAdded(Object sender, ControlEventArgs e)
      {
         OlapDragableControl dragableControl = (OlapDragableControl)(e.Control);

         e.Control.Dock = DockStyle.None;
         controlSize[e.Control] = e.Control.Size;
         // Index 0 puts the new control on top of the z-order.
         pnlContent.Controls.SetChildIndex(e.Control, 0);
         if (horizontal)
         {
            e.Control.SuspendLayout();
            try
            {
               e.Control.Width = dragableControl.CalcBestSize().Width;
               e.Control.Height = pnlContent.Height;
               e.Control.Top = 0;
            }
            finally
            {
               e.Control.ResumeLayout(true);
            }
            dragableControl.EventSizeChanged += new EventHandlerSizeChanged(ControlSizeChanged);
         }
         VisibleScrollBarSet();
      }


      /// <summary>
      /// Unregisters the removed item, and in horizontal mode closes the gap by moving everything
      /// right of it left by its width. If content is still scrolled left while free space opens on
      /// the right, everything is moved back by the smallest of the removed width, the hidden
      /// amount and the free space. For example, itemLeft -40, width 60 and free space 100 shift by
      /// 40.
      /// </summary>
      private void PnlContentControlRemoved(Object sender, ControlEventArgs e)
      {
         OlapDragableControl dragableControl = (OlapDragableControl)(e.Control);
         dragableControl.EventSizeChanged -= new EventHandlerSizeChanged(ControlSizeChanged);
         this.ItemRemove(dragableControl);

         if (horizontal)
         {
            int itemLeft = int.MaxValue;
            int itemRight = int.MinValue;
            foreach (Control control in pnlContent.Controls)
            {
               if (control.Left > e.Control.Left)
               {
                  control.Left -= e.Control.Width;
               }
               if (control is OlapDragableControl)
               {
                  if (control.Right > itemRight)
                  {
                     itemRight = control.Right;
                  }
                  if (control.Left < itemLeft)
                  {
                     itemLeft = control.Left;
                  }
               }
            }
            // Free space right of the last item, with the scroll bar width and one pixel reserved.
            int distance = pnlContent.Width - itemRight - hsb.Width - 1;
            if (itemLeft < 0 && distance > 0)
            {
               int diff = Math.Min(Math.Min(e.Control.Width, Math.Abs(itemLeft)), distance);
               foreach (Control control in pnlContent.Controls)
               {
                  control.Left += diff;
               }
               // The content moved right by diff, so the recorded scroll position drops by the
               // same amount.
               pnlContentHorizontalScrollPosition -= diff;
            }
         }

         // Restores the size recorded on entry, undoing the horizontal stretching before the
         // control is reused elsewhere.
         e.Control.Size = (Size)controlSize[e.Control];
         controlSize.Remove(e.Control);
         VisibleScrollBarSet();
      }

      private void PnlContent_DragDrop(Object sender, DragEventArgs e)
      {
         // Drops are ignored while locked. The drop is vetted again here because the DragDropOver
         // answer may have changed since the last drag-over. Any exception from the drop is stored
         // on the drag object rather than rethrown. Unlocking runs in finally.
         if (dragDropOverLockingCounter > 0)
            return;
         OlapDragDropObject olapDragDropObject = (OlapDragDropObject)e.Data.GetData(typeof(OlapDragDropObject));
         olapDragDropObject.Exception = null;
         try
         {
            try
            {
               LockControlsRaise(true);
               if (RaiseDragDropOver(olapDragDropObject, true))
                  this.DragDropPerform(e);
            }
            catch (Exception exception)
            {
               olapDragDropObject.Exception = exception;
            }
         }
         finally
         {
            LockControlsRaise(false);
         }
      }

      private void PnlContent_DragLeave(Object sender, EventArgs e)
      {
         // Delegates so the same behaviour can be triggered from outside.
         this.DragLeavePerform();
      }

      private void PnlContent_DragOver(Object sender, DragEventArgs e)
      {
         // Delegates so drag-over handling can also be called by other controls.
         this.DragOverPerform(e);
      }

      #region Action Handlers
      /// <summary>
      /// A click restarts the scroll step at 4; during scrolling it grows by 2 per event, up to 40.
      /// </summary>
      private void HsbClick(Object sender, EventArgs e)
      {
         hsb.SmallChange = 4;
      }
      #endregion

      /// <summary>
      /// календулирует координаты вставки
      /// (по иксу для горизонтального этикетов, по игреку - для вертикального)
      /// </summary>
      /// <param name="aX"></param>
      /// <param name="aY"></param>
      /// <param name="aDragableControl"> </param>
      /// <param name="aItem"></param>
      /// <returns>координаты внутри контэйнэра</returns>
      private Point GetContainerBoundsForInsert(int aX, int aY, OlapDragableControl aDragableControl, OlapMetadataObjectBase aItem)
      {
         // Converts the screen position to panel coordinates. An existing control brings its own
         // GroupID, measure metadata counts as group 0, and other metadata as -1, meaning no
         // group. The point then snaps to the nearer edge of the bounds from GetContainerBounds.
         // For bounds X=100, Width=60, a point at 120 gives 100 and a point at 140 gives 160.
         Point screenPoint = new Point(aX, aY);
         Point point = pnlContent.PointToClient(screenPoint);

         int groupId = aDragableControl != null
                          ? aDragableControl.GroupID
                          : aItem is OlapMeasureObjectBase
                               ? 0
                               : -1;

         Rectangle containerBounds;
         GetContainerBounds(groupId, point, out containerBounds);

         if (horizontal)
         {
            // An empty panel yields empty bounds, so any non-negative point maps to the origin.
            return new Point(containerBounds.X + containerBounds.Width / 2 > point.X
                                ? containerBounds.X
                                : containerBounds.Right, 0);
         }
         else
         {
            return new Point(0, containerBounds.Y + containerBounds.Height / 2 > point.Y
                                   ? containerBounds.Y
                                   : containerBounds.Bottom);
         }
      }

      /// <summary>
      /// Check if a point is in a rectangle
      /// </summary>
      /// <param name="aRectangle">The rectangle for check belongs</param>
      /// <param name="aPoint">The point for check belongs</param>
      /// <returns></returns>
      private bool CheckPointInRectangle(Rectangle aRectangle, Point aPoint)
      {
         // Edges count as inside, unlike Rectangle.Contains, which excludes Right and Bottom;
         // adjacent items therefore both match a point on their shared edge.
         return ((aRectangle.Left <= aPoint.X) && (aRectangle.Right >= aPoint.X) &&
                 (aRectangle.Top <= aPoint.Y) && (aRectangle.Bottom >= aPoint.Y));
      }

      /// <summary>
      /// Visible/Unvisible h/v scrollbar and resize pnlContent 
      /// </summary>
      private void VisibleScrollBarSet()
      {
         // Horizontal mode refits the height to the first item and recomputes hsb, while vertical
         // mode only refreshes the skinned vertical bar.
         if (horizontal)
         {
            ContainerHeightSet();
            HorizontalScrollBarSet();
         }
         else
         {
            this.scrollBarHelper.VScroll.Update();
         }
         RaiseEventScrollChanged();
      }

      private void HorizontalScrollBarSet()
      {
         // The scroll range covers the content extent beyond the panel plus the bar width and a
         // 4-pixel margin. Items spanning -30 to 250 in a 200-pixel panel with a 32-pixel bar give
         // 280 - 200 + 32 + 4 = 116. The bar shows only when content extends past either side.
         this.hsb.Visible = false;
         int left = int.MaxValue;
         int right = int.MinValue;
         foreach (Control control in this.pnlContent.Controls)
         {
            if (control is OlapDragableControl)
            {
               if (control.Right > right)
               {
                  right = control.Right;
               }
               if (control.Left < left)
               {
                  left = control.Left;
               }
            }
         }
         hsb.Maximum = right - left - pnlContent.Width + hsb.Width + 4;
         if (hsb.Maximum < 0)
            hsb.Maximum = 0;

         hsb.Minimum = 0;

         hsb.Visible = left < 0 || right > pnlContent.Width;
      }

      /// <summary>
      /// Fits the container height to the height of its first item
      /// </summary>
      private void ContainerHeightSet()
      {
         // Only the first OlapDragableControl in z-order counts. Height changes by the difference,
         // so a 30-pixel item in a 24-pixel panel grows the container by 6 and the panel then
         // matches the item.
         foreach (Control control in pnlContent.Controls)
         {
            if (control is OlapDragableControl)
            {
               Height += control.Height - pnlContent.Height;
               break;
            }
         }
      }

      /// <summary>
      /// Fits the drop marker to the content panel
      /// </summary>
      private void MarkerSizeSet()
      {
         // The marker is 3 pixels thick, vertical in horizontal mode and horizontal in vertical
         // mode, spanning the panel's display rectangle.
         marker.SuspendLayout();
         try
         {
            marker.Size = horizontal
                             ? new Size(3, pnlContent.DisplayRectangle.Height)
                             : new Size(pnlContent.DisplayRectangle.Width, 3);
         }
         finally
         {
            marker.ResumeLayout(true);
         }
      }

      /// <summary>
      /// Is panel have BeginUpdate
      /// </summary>
      /// <returns></returns>
      private bool ScrollViewIsTopScroll()
      {
         // True while any BeginUpdate is still open.
         return endUpdateCounter != 0;
      }
   }
}
