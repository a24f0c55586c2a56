/*
 * Edits the level list of a tree map: a drag-and-drop strip of level and set controls, plus a
 * track bar that sets how many leading levels are grouped. The drag-drop handler turns each drop
 * on the strip into a level or set control, and the drag-over check decides which drops are
 * accepted. When the strip's layout changes, the right edges of its controls become the track
 * bar's snap points. The group count is then recomputed from the old and new control order, and
 * the bar moves to the matching point. Levels already used on each hierarchy are collected and
 * passed to every control as its denied levels.
 */
using LorsaZo.Olap.Designer;
using FormsFramework;
using FormsFramework.Windows.Forms;
using OlapFramework;
using OlapFramework.Olap.Metadata;
using OlapFramework.Olap.Metadata.OlapInterfaces;
using OlapFormsFramework;
using OlapFormsFramework.Common;
using OlapFormsFramework.Windows.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using LorsaZo.Windows.Forms.ReportDesigner;

namespace LorsaZo.Windows.Forms.TreeMap
{
    public class TreeMapDataUC : FormsFramework.Windows.Forms.AdvancedUserControl
    {
        /// <summary>
        /// Keys into the inherited Events list for the two events this control raises itself; every
        /// other public event is forwarded to the strip.
        /// </summary>
        private static readonly object EventDragDropOverKey = new object();
        private static readonly object EventGroupCountChangedKey = new object();

        private OlapMemberCollectionBase calculatedMembers;
        private OlapDimensionCollectionBase dimensions;
        /// <summary>
        /// Number of leading strip controls that are grouped, and also the index into groupOffsets
        /// of the track bar's current position.
        /// </summary>
        private int groupCount;
        /// <summary>
        /// Strip order as of the last snapshot. GroupCountCalculate compares it with the new order
        /// to keep the group boundary on the same controls.
        /// </summary>
        private List<OlapDragableControl> levelControls = new List<OlapDragableControl>();
        /// <summary>
        /// Existing control moved by the latest drop, or null when the drop created a new control;
        /// GroupCountCalculate uses it to settle crossed boundaries.
        /// </summary>
        private OlapDragableControl droppedControl;
        /// <summary>
        /// Pixel positions of the group boundaries: entry 0 is the left edge of the first control,
        /// and entry i marks the boundary after i controls. It always holds at least one entry, so
        /// groupOffsets[0] is valid.
        /// </summary>
        private List<int> groupOffsets = new List<int>();
        /// <summary>
        /// Per hierarchy, the levels already placed on the strip, compared by ID.
        /// </summary>
        private Dictionary<string, List<OlapMetadataObjectBase>> deniedLevels = new Dictionary<string, List<OlapMetadataObjectBase>>();
        private OlapMeasureCollectionBase measures;
        private DesignerPropertyCollection properties;
        /// <summary>
        /// True while layout recomputes the group count, so that recomputation does not raise
        /// EventGroupCountChanged.
        /// </summary>
        private bool suppressGroupCountChanged = false;
        /// <summary>
        /// Track value set by code that EditValueChanging must accept without snapping;
        /// int.MinValue means none is pending.
        /// </summary>
        private int ignoredTrackValue;
        private XmlDocument xmlDocument;
        private IContainer components;
        private AdvancedLabel lblLevels;
        private OlapDragableContainer odcLevels;
        private AdvancedLabel lblGrouping;
        private DevExpress.XtraEditors.TrackBarControl tbcGrouping;

        public TreeMapDataUC()
        {
            this.InitializeComponent();
            // Seeds one offset so groupOffsets[groupCount] is valid before the first layout pass.
            this.groupOffsets.Add(0);
            // Returns the control the strip should add for a drop.
            this.odcLevels.EventDragDrop += delegate (OlapDragDropObject e)
            {
                OlapDragableControl control;
                this.droppedControl = null;
                // Existing level or set controls are moved as they are and remembered as the
                // dropped control.
                if (e.Control is RowsColumnsDragableControl || e.Control is SetDragableControl)
                {
                    this.droppedControl = e.Control;
                    control = this.droppedControl;
                }
                else if (e.Control is DimensionsDragableControl)
                {
                    // A dimension control from another container becomes a level control on the
                    // same item with its XML configuration, and is removed from its source
                    // container.
                    DimensionsDragableControl dimensionsDragableControl = (DimensionsDragableControl)e.Control;
                    RowsColumnsDragableControl rowsColumnsDragableControl = new RowsColumnsDragableControl(dimensionsDragableControl.PrimaryItem, this.XmlDocument.DocumentElement, this.calculatedMembers, true, this.measures, this.dimensions, this.properties, true);
                    rowsColumnsDragableControl.XmlConfiguration = dimensionsDragableControl.XmlConfiguration;
                    dimensionsDragableControl.ParentContainer.DragableControlRemove(e.Control, false);
                    control = rowsColumnsDragableControl;
                }
                else
                {
                    // A set dropped from metadata returns early, so droppedControl stays null;
                    // CanLevels presumably lets the user pick its levels.
                    if (e.MetadataObject is OlapSetObjectBase)
                    {
                        SetDragableControl setDragableControl = new SetDragableControl(e.MetadataObject, this.XmlDocument.DocumentElement);
                        setDragableControl.CanLevels = true;
                        return setDragableControl;
                    }
                    // Any other metadata object becomes the first free level that DropLevelFind
                    // finds, the same search the drag-over check ran.
                    control = new RowsColumnsDragableControl(this.DropLevelFind(e.MetadataObject), this.XmlDocument.DocumentElement, this.calculatedMembers, true, this.measures, this.dimensions, this.properties, true);
                }
                return control;
            };
            this.odcLevels.EventDragDropOver += new EventHandlerDragDropOver(this.LevelsDragDropOver);
            this.odcLevels.EventObjectAdded += delegate (OlapDragableContainer container, OlapDragableControl control)
            {
                if (control is SetDragableControl)
                {
                    ReportPageBase.SetDragableControlAdded(this, (SetDragableControl)control, this.AvailableSetLevelsGet((OlapSetObjectBase)control.Item));
                }
            };
            this.odcLevels.EventScrollChanged += new EventHandler(this.LevelsConfigurationChanged);
            this.odcLevels.EventChangedConfiguration += new EventHandler(this.LevelsConfigurationChanged);
            // The bar's range is the strip width in pixels, so a track value is a horizontal
            // position that can match an entry of groupOffsets.
            this.odcLevels.Resize += delegate (object sender, EventArgs args)
            {
                this.tbcGrouping.Properties.Minimum = 0;
                this.tbcGrouping.Properties.Maximum = this.odcLevels.Width;
                this.tbcGrouping.Properties.TickFrequency = int.MaxValue;
                this.TrackBarValueUpdate();
            };
            this.tbcGrouping.EditValueChanging += delegate (object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs args)
            {
                // A null old value is the first assignment, which passes unchanged.
                if (args.OldValue != null)
                {
                    int old = (int)args.OldValue;
                    int @new = (int)args.NewValue;
                    // A value set by TrackBarValueUpdate is accepted once, and the sentinel is
                    // cleared.
                    if (@new == this.ignoredTrackValue)
                    {
                        this.ignoredTrackValue = int.MinValue;
                    }
                    else
                    {
                        // Index of the current group boundary; FindIndex matches by value, so
                        // equal offsets resolve to the first one.
                        int num = this.groupOffsets.FindIndex((int off) => off == this.groupOffsets[this.groupCount]);
                        if (num == -1)
                        {
                            args.Cancel = true;
                        }
                        else
                        {
                            // The thumb snaps to the next boundary only past the midpoint. With
                            // offsets [0,100,200] and boundary 1, a drag to 160 gives 60 > 40, so
                            // it snaps to 200 with group count 2; a drag to 140 gives 40 > 60,
                            // false, and is cancelled.
                            if (@new > old)
                            {
                                if (num + 1 < this.groupOffsets.Count && @new - this.groupOffsets[num] > this.groupOffsets[num + 1] - @new)
                                {
                                    args.NewValue = this.groupOffsets[num + 1];
                                    this.GroupCountSet(num + 1);
                                    return;
                                }
                                args.Cancel = true;
                                return;
                            }
                            else
                            {
                                // The same midpoint rule applies to the left: a drag from 100 to
                                // 30 with offsets [0,100,200] gives 70 > 30 and snaps to 0.
                                if (num > 0 && this.groupOffsets[num] - @new > @new - this.groupOffsets[num - 1])
                                {
                                    args.NewValue = this.groupOffsets[num - 1];
                                    this.GroupCountSet(num - 1);
                                    return;
                                }
                                args.Cancel = true;
                            }
                        }
                    }
                }
            };
            this.tbcGrouping.EditValueChanged += new EventHandler(this.TrackBarEditValueChanged);
            this.tbcGrouping.VisibleChanged += new EventHandler(this.TrackBarLayoutChanged);
            this.tbcGrouping.PropertiesChanged += new EventHandler(this.TrackBarLayoutChanged);
            this.EventChangedConfiguration += new EventHandler(this.ConfigurationChanged);
        }

        /// <summary>
        /// Runs only once the thumb has been laid out, which it checks by a thumb top of at least
        /// 1.
        /// </summary>
        private void GroupingLayoutUpdate()
        {
            System.Drawing.Rectangle thumbBounds = this.tbcGrouping.ViewInfo.ThumbBounds;
            if (thumbBounds.Top >= 1)
            {
                int value = this.odcLevels.Bottom + 2;
                // Vertical shift that puts the thumb's top 2 pixels below the strip's bottom edge.
                int num = value - this.tbcGrouping.Top - this.tbcGrouping.ViewInfo.ThumbBounds.Top;
                if (num != this.tbcGrouping.Top)
                {
                    this.tbcGrouping.Top += num;
                }
                // Centres the grouping label vertically on the bottom of the track line.
                this.lblGrouping.Top = this.tbcGrouping.ViewInfo.TrackLineRect.Top + this.tbcGrouping.ViewInfo.TrackLineRect.Height + this.tbcGrouping.Top - this.lblGrouping.Height / 2;
            }
        }

        /// <summary>
        /// Matches on dimension, hierarchy and level ID, not on object identity; a null level is
        /// never contained.
        /// </summary>
        private static bool LevelContains(OlapDragableContainer container, IOlapLevel level)
        {
            if (level != null)
            {
                foreach (OlapDragableControl current in container.ItemControls)
                {
                    OlapLevelObjectBase olapLevelObjectBase = ReportPageBase.ControlLevelGet(current);
                    if (level.Dimension == olapLevelObjectBase.Dimension && level.Hierarchy == olapLevelObjectBase.Hierarchy && level.Level == olapLevelObjectBase.ID)
                    {
                        return true;
                    }
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// A set counts as contained if the strip holds one with the same hierarchy and ID, or if
        /// all its levels are already denied, so a set with no free level is refused.
        /// </summary>
        private bool SetContains(OlapDragableContainer container, OlapSetObjectBase set)
        {
            if (set != null)
            {
                foreach (OlapMetadataObjectBase current in container.Items)
                {
                    if (current is OlapSetObjectBase)
                    {
                        OlapSetObjectBase olapSetObjectBase = (OlapSetObjectBase)current;
                        if (set.Hierarchy == olapSetObjectBase.Hierarchy && set.ID == olapSetObjectBase.ID)
                        {
                            return true;
                        }
                    }
                }
                return this.AvailableSetLevelsGet(set).Count == 0;
            }
            return false;
        }

        /// <summary>
        /// Records the current order as the baseline for the next GroupCountCalculate.
        /// </summary>
        private void LevelControlsSnapshot()
        {
            this.levelControls.Clear();
            foreach (OlapDragableControl current in this.OdcLevels.ItemControls)
            {
                this.levelControls.Add(current);
            }
        }

        /// <summary>
        /// Rebuilds the denied map from scratch on every call. Each control's level goes into the
        /// list of its hierarchy, and each list is then handed to every control on that hierarchy,
        /// including the control's own level.
        /// </summary>
        private void DeniedLevelsUpdate()
        {
            bool flag = false;
            this.deniedLevels = new Dictionary<string, List<OlapMetadataObjectBase>>();
            foreach (OlapDragableXmlControl current in this.OdcLevels.ItemControls)
            {
                OlapLevelObjectBase level = ReportPageBase.ControlLevelGet(current);
                List<OlapMetadataObjectBase> list;
                if (!this.deniedLevels.ContainsKey(level.Hierarchy))
                {
                    list = new List<OlapMetadataObjectBase>();
                    this.deniedLevels.Add(level.Hierarchy, list);
                }
                else
                {
                    list = this.deniedLevels[level.Hierarchy];
                }
                // Within one hierarchy, duplicates are skipped by level ID.
                if (list.FindIndex((OlapMetadataObjectBase e) => e.ID == level.ID) == -1)
                {
                    list.Add(level);
                    flag = true;
                }
            }
            // The dictionary starts empty, so the flag is set whenever the strip holds at least
            // one control.
            if (flag)
            {
                foreach (OlapDragableControl current2 in this.OdcLevels.ItemControls)
                {
                    RowsColumnsDragableControl rowsColumnsDragableControl = current2 as RowsColumnsDragableControl;
                    if (rowsColumnsDragableControl != null)
                    {
                        rowsColumnsDragableControl.DennyLevelsSet(this.deniedLevels[((IOlapHierarchy)current2.Item).Hierarchy]);
                    }
                    else
                    {
                        SetDragableControl setDragableControl = current2 as SetDragableControl;
                        if (setDragableControl != null)
                        {
                            setDragableControl.DennyLevelsSet(this.deniedLevels[((IOlapHierarchy)current2.Item).Hierarchy]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A null drag object is refused and no subscribers means accept. Otherwise, as usual for a
        /// multicast delegate with a return value, the last subscriber's answer decides.
        /// </summary>
        private bool DragDropOverRaise(OlapDragDropObject e)
        {
            if (e != null)
            {
                if (base.Events[TreeMapDataUC.EventDragDropOverKey] != null)
                {
                    return ((EventHandlerDragDropOver)base.Events[TreeMapDataUC.EventDragDropOverKey])(this, e);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Finds the first level that is neither already in the strip nor vetoed by
        /// EventDragDropOver subscribers. Dimension and hierarchy drops advance to the level
        /// TreeMapPage.MetadataSibling returns. Dimension drops also fall back through the
        /// parent object. A null result means no level can be dropped.
        /// </summary>
        private OlapMetadataObjectBase DropLevelFind(OlapMetadataObjectBase e)
        {
            if (e != null)
            {
                // The first flag means a dimension drop, which may fall back to a sibling of the
                // parent object; the second means a dimension or hierarchy drop, which may advance
                // to a sibling level.
                bool flag = false;
                bool flag2 = false;
                if (e is OlapDimensionObjectBase)
                {
                    flag = true;
                    flag2 = true;
                }
                else if (e is OlapHierarchyObjectBase)
                {
                    flag2 = true;
                }
                OlapMetadataObjectBase olapMetadataObjectBase = ReportPageBase.OlapMetadataObjectSink(e);
                if (olapMetadataObjectBase == null)
                {
                    return null;
                }
                // Loops until the candidate is neither on the strip nor vetoed. For a plain level
                // drop both flags are false, so a taken level becomes a null candidate at once.
                while (TreeMapDataUC.LevelContains(this.odcLevels, (IOlapLevel)olapMetadataObjectBase) || !this.DragDropOverRaise(new OlapDragDropObject(olapMetadataObjectBase)))
                {
                    OlapMetadataObjectBase next = flag2 ? TreeMapPage.MetadataSibling(olapMetadataObjectBase) : null;
                    if (next == null)
                    {
                        next = flag ? ReportPageBase.OlapMetadataObjectSink(TreeMapPage.MetadataSibling(olapMetadataObjectBase.ParentObject)) : null;
                    }
                    olapMetadataObjectBase = next;
                }
                return olapMetadataObjectBase;
            }
            return null;
        }

        private void GroupCountChangedRaise()
        {
            // Raises only outside layout recomputation, so only user moves of the thumb, or
            // external calls that go through GroupCountSet, notify subscribers.
            if (!this.suppressGroupCountChanged)
            {
                if (base.Events[TreeMapDataUC.EventGroupCountChangedKey] != null)
                {
                    ((EventHandler)base.Events[TreeMapDataUC.EventGroupCountChangedKey])(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Unlike the GroupCount setter, this also raises EventGroupCountChanged when the count
        /// actually changes.
        /// </summary>
        private void GroupCountSet(int count)
        {
            int num = this.groupCount;
            this.GroupCount = count;
            if (count != num)
            {
                this.GroupCountChangedRaise();
            }
        }

        /// <summary>
        /// After each accepted bar change the current order becomes the baseline, so later reorders
        /// are compared with the grouping the user chose.
        /// </summary>
        private void TrackBarEditValueChanged(object sender, EventArgs args)
        {
            this.LevelControlsSnapshot();
        }

        private void TrackBarValueUpdate()
        {
            // Clamps a count beyond the last boundary. With offsets [5,120] and group count 3, the
            // count becomes 1 and the bar moves to 120.
            if (this.groupOffsets.Count <= this.groupCount)
            {
                this.GroupCountSet(this.groupOffsets.Count - 1);
            }
            int num = this.groupOffsets[this.groupCount];
            // Clamped to the bar's range the same way the stored value will be, so
            // EditValueChanging recognises the assignment and does not snap or cancel it.
            this.ignoredTrackValue = Math.Max(this.tbcGrouping.ViewInfo.Item.Minimum, Math.Min(num, this.tbcGrouping.ViewInfo.Item.Maximum));
            this.tbcGrouping.Value = num;
        }

        private void TrackBarLayoutChanged(object sender, EventArgs args)
        {
            this.GroupingLayoutUpdate();
        }

        /// <summary>
        /// Works out the new group count from where the old boundary controls now sit. The second
        /// local is the new position of the last grouped control, the third that of the first
        /// ungrouped one, and the fourth the 1-based position of the rightmost control that was
        /// grouped. Example: old [A,B | C] with count 2. Inserting X before A gives [X,A,B,C], the
        /// boundary controls stay adjacent, and the result is 3, so X joins the group. Inserting X
        /// between B and C gives positions 1 and 3, and since B's new position plus one equals 2,
        /// the result is 2 and X stays ungrouped.
        /// </summary>
        private int GroupCountCalculate()
        {
            int num = 0;
            int num2 = -1;
            int num3 = -1;
            int num4 = 0;
            foreach (OlapDragableControl current in this.OdcLevels.ItemControls)
            {
                if (this.groupCount > 0 && object.Equals(current, this.levelControls[this.groupCount - 1]))
                {
                    num2 = num;
                }
                if (this.groupCount < this.levelControls.Count && object.Equals(current, this.levelControls[this.groupCount]))
                {
                    num3 = num;
                }
                // The search covers only the first groupCount old entries; with a count of 0 it
                // finds nothing, so the fallback result stays 0.
                int num5 = this.levelControls.FindIndex(0, this.groupCount, (OlapDragableControl control) => object.Equals(control, current));
                num++;
                if (num5 != -1 && num4 < num)
                {
                    num4 = num;
                }
            }
            // Refreshes the baseline before deciding, so the comparisons with levelControls below
            // use the new order.
            this.LevelControlsSnapshot();
            if ((num2 == -1 && num3 == -1) || (this.groupCount == 0 || (num3 == this.groupCount && this.groupCount == this.OdcLevels.ItemControls.Count && this.levelControls.Count == this.groupCount)))
            {
                // When neither boundary control survives, or nothing is grouped, the group is made
                // to cover every control that was grouped before.
                return num4;
            }
            // When only one boundary control remains, the boundary stays next to it.
            if (num2 == -1)
            {
                return num3;
            }
            if (num3 == -1)
            {
                return num2 + 1;
            }
            if (num2 + 1 == num3)
            {
                return num3;
            }
            if (num2 + 2 == num3)
            {
                if (num3 == this.groupCount)
                {
                    return num3;
                }
                if (num2 + 1 == this.groupCount)
                {
                    return num2 + 1;
                }
            }
            // The last grouped control has moved to the right of the first ungrouped one. If the
            // control now at that position is the one just dropped, the group ends before the
            // ungrouped control; otherwise it extends past the grouped one.
            if (num2 == this.groupCount && num3 < num2)
            {
                if (object.Equals(this.droppedControl, this.levelControls[num2]))
                {
                    return num3;
                }
                return num2 + 1;
            }
            else
            {
                if (num2 + 1 > this.groupCount)
                {
                    return num3;
                }
                return num2 + 1;
            }
        }

        /// <summary>
        /// Level and set controls already on a strip are always accepted, since the drop only
        /// reorders them. Dimension controls are left to subscribers. Sets are refused when already
        /// present or out of levels. Other metadata is accepted only when a free level exists.
        /// </summary>
        private bool LevelsDragDropOver(Control e, OlapDragDropObject dragDropObject)
        {
            if (e is OlapDragableContainer && dragDropObject.MetadataObject != null)
            {
                if (dragDropObject.Control is RowsColumnsDragableControl || dragDropObject.Control is SetDragableControl)
                {
                    return true;
                }
                if (dragDropObject.Control is DimensionsDragableControl)
                {
                    return this.DragDropOverRaise(dragDropObject);
                }
                if (dragDropObject.MetadataObject is OlapSetObjectBase)
                {
                    return !this.SetContains(this.odcLevels, (OlapSetObjectBase)dragDropObject.MetadataObject) && this.DragDropOverRaise(dragDropObject);
                }
                return this.DropLevelFind(dragDropObject.MetadataObject) != null;
            }
            return false;
        }

        /// <summary>
        /// Rebuilds the snap points from each control's right edge plus a small counter. The
        /// counter starts at 1 and grows by one each time an edge reaches the next multiple of 300.
        /// Right edges 100, 250 and 400 give 101, 251 and 402 after the left edge.
        /// </summary>
        private void LevelsConfigurationChanged(object sender, object args)
        {
            this.groupOffsets.Clear();
            int num = 0;
            int num2 = 300;
            foreach (Control current in this.odcLevels.ItemControls)
            {
                if (current is OlapDragableControl)
                {
                    if (this.groupOffsets.Count == 0)
                    {
                        this.groupOffsets.Add(current.Left);
                    }
                    if (current.Right >= num2 * num)
                    {
                        num++;
                    }
                    this.groupOffsets.Add(current.Right + num);
                }
            }
            // An empty strip keeps the single boundary 0, so the group count clamps to 0.
            if (this.groupOffsets.Count == 0)
            {
                this.groupOffsets.Add(0);
            }
            // The finally block clears the suppression even if recomputation throws, so later user
            // changes still notify.
            this.suppressGroupCountChanged = true;
            try
            {
                this.GroupCountSet(this.GroupCountCalculate());
                this.TrackBarValueUpdate();
            }
            finally
            {
                this.suppressGroupCountChanged = false;
            }
        }

        /// <summary>
        /// Returns the set's levels minus those denied on its hierarchy; with no entry for that
        /// hierarchy, all levels are returned.
        /// </summary>
        private List<OlapLevelObjectBase> AvailableSetLevelsGet(OlapSetObjectBase e)
        {
            List<OlapMetadataObjectBase> list = null;
            if (this.deniedLevels != null && this.deniedLevels.ContainsKey(e.Hierarchy))
            {
                list = this.deniedLevels[e.Hierarchy];
            }
            List<OlapLevelObjectBase> list2 = new List<OlapLevelObjectBase>();
            using (List<OlapLevelObjectBase>.Enumerator enumerator = e.Levels.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    OlapLevelObjectBase current = enumerator.Current;
                    if (list == null || list.Count == 0 || !list.Exists((OlapMetadataObjectBase denied) => denied.ID == current.ID))
                    {
                        list2.Add(current);
                    }
                }
            }
            return list2;
        }

        /// <summary>
        /// Bound to this control's own EventChangedConfiguration, which forwards to the strip, so
        /// every strip change also refreshes the denied levels.
        /// </summary>
        private void ConfigurationChanged(object sender, EventArgs args)
        {
            this.DeniedLevelsUpdate();
        }

        protected override void OnSizeChanged(EventArgs aEventArgs)
        {
            base.OnSizeChanged(aEventArgs);
            // Stretches the bar to the control's right edge, leaving a 7-pixel margin.
            this.tbcGrouping.Width = this.Width - this.tbcGrouping.Left - 7;
        }

        /// <summary>
        /// Re-syncs offsets, group count, bar position and denied levels after the strip has been
        /// filled from outside, for example from a saved configuration.
        /// </summary>
        public void StateUpdate()
        {
            this.LevelsConfigurationChanged(null, null);
            this.DeniedLevelsUpdate();
        }

        public OlapMemberCollectionBase CalculatedMembers
        {
            get
            {
                return this.calculatedMembers;
            }
            set
            {
                this.calculatedMembers = value;
            }
        }

        /// <summary>
        /// Write-only: it only enables or disables the grouping bar.
        /// </summary>
        public bool CanGroup
        {
            set
            {
                this.tbcGrouping.Enabled = value;
            }
        }

        public OlapDimensionCollectionBase Dimensions
        {
            get
            {
                return this.dimensions;
            }
            set
            {
                this.dimensions = value;
            }
        }

        public int GroupCount
        {
            get
            {
                return this.groupCount;
            }
            // Moves the bar to the matching boundary but raises no event; an out-of-range value is
            // clamped by TrackBarValueUpdate.
            set
            {
                int num = this.groupCount;
                if (num != value)
                {
                    this.groupCount = value;
                    this.TrackBarValueUpdate();
                }
            }
        }

        public OlapMeasureCollectionBase Measures
        {
            get
            {
                return this.measures;
            }
            set
            {
                this.measures = value;
            }
        }

        public OlapDragableContainer OdcLevels
        {
            get
            {
                return this.odcLevels;
            }
        }

        public DesignerPropertyCollection Properties
        {
            get
            {
                return this.properties;
            }
            set
            {
                this.properties = value;
            }
        }

        public XmlDocument XmlDocument
        {
            get
            {
                return this.xmlDocument;
            }
            set
            {
                this.xmlDocument = value;
            }
        }

        /// <summary>
        /// Forwarded to the strip, so handlers attach to the strip itself.
        /// </summary>
        public event EventHandlerCaptionsRequired EventCaptionsRequired
        {
            add
            {
                this.odcLevels.EventCaptionsRequired += value;
            }
            remove
            {
                this.odcLevels.EventCaptionsRequired -= value;
            }
        }

        public event EventHandler EventChangedConfiguration
        {
            add
            {
                this.OdcLevels.EventChangedConfiguration += value;
            }
            remove
            {
                this.OdcLevels.EventChangedConfiguration -= value;
            }
        }

        public event EventHandler EventChangedNonMDXConfiguration
        {
            add
            {
                this.OdcLevels.EventChangedNonMDXConfiguration += value;
            }
            remove
            {
                this.OdcLevels.EventChangedNonMDXConfiguration -= value;
            }
        }

        /// <summary>
        /// Stored in this control's Events list and raised by DragDropOverRaise, so subscribers can
        /// veto levels during drag-over and level search.
        /// </summary>
        public event EventHandlerDragDropOver EventDragDropOver
        {
            add
            {
                base.Events.AddHandler(TreeMapDataUC.EventDragDropOverKey, value);
            }
            remove
            {
                base.Events.RemoveHandler(TreeMapDataUC.EventDragDropOverKey, value);
            }
        }

        /// <summary>
        /// Raised only through GroupCountSet, and never while layout recomputes the count.
        /// </summary>
        public event EventHandler EventGroupCountChanged
        {
            add
            {
                base.Events.AddHandler(TreeMapDataUC.EventGroupCountChangedKey, value);
            }
            remove
            {
                base.Events.RemoveHandler(TreeMapDataUC.EventGroupCountChangedKey, value);
            }
        }

        public event EventHandlerLockControls EventLockControls
        {
            add
            {
                this.OdcLevels.EventLockControls += value;
            }
            remove
            {
                this.OdcLevels.EventLockControls -= value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout; the Resize handler replaces the bar's initial maximum of 4 and tick
        /// frequency with values based on the strip width.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblLevels = new AdvancedLabel();
            this.lblGrouping = new AdvancedLabel();
            this.tbcGrouping = new DevExpress.XtraEditors.TrackBarControl();
            this.odcLevels = new OlapDragableContainer();
            ((System.ComponentModel.ISupportInitialize)this.tbcGrouping.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.odcLevels).BeginInit();
            base.SuspendLayout();
            this.lblLevels.Cursor = Cursors.Default;
            this.lblLevels.IsResourceIDCustom = false;
            this.lblLevels.Location = new System.Drawing.Point(4, 10);
            this.lblLevels.Name = "_lblLevels";
            this.lblLevels.Reference = null;
            this.lblLevels.ResourceID = "TreeMapDataUC_lblLevels_Text";
            this.lblLevels.Size = new System.Drawing.Size(90, 23);
            this.lblLevels.TabIndex = 0;
            this.lblGrouping.Cursor = Cursors.Default;
            this.lblGrouping.IsResourceIDCustom = false;
            this.lblGrouping.Location = new System.Drawing.Point(3, 32);
            this.lblGrouping.Name = "_lblGrouping";
            this.lblGrouping.Reference = null;
            this.lblGrouping.ResourceID = "TreeMapDataUC_lblGrouping_Text";
            this.lblGrouping.Size = new System.Drawing.Size(90, 23);
            this.lblGrouping.TabIndex = 2;
            this.tbcGrouping.Anchor = (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right;
            this.tbcGrouping.EditValue = null;
            this.tbcGrouping.Location = new System.Drawing.Point(84, 16);
            this.tbcGrouping.Name = "_tbcGrouping";
            this.tbcGrouping.Properties.AllowFocused = false;
            this.tbcGrouping.Properties.LargeChange = 1;
            this.tbcGrouping.Properties.Maximum = 4;
            this.tbcGrouping.Properties.TickFrequency = 4;
            this.tbcGrouping.Properties.TickStyle = TickStyle.TopLeft;
            this.tbcGrouping.Size = new System.Drawing.Size(509, 45);
            this.tbcGrouping.TabIndex = 2;
            this.odcLevels.Anchor = (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right;
            this.odcLevels.BorderStyle = AdvancedBorderStyle.Simple;
            this.odcLevels.Location = new System.Drawing.Point(93, 6);
            this.odcLevels.MeasuresFormattingCanChange = false;
            this.odcLevels.Name = "_odcLevels";
            this.odcLevels.Size = new System.Drawing.Size(491, 24);
            this.odcLevels.TabIndex = 1;
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.odcLevels);
            base.Controls.Add(this.tbcGrouping);
            base.Controls.Add(this.lblGrouping);
            base.Controls.Add(this.lblLevels);
            base.Name = "TreeMapDataUC";
            base.Size = new System.Drawing.Size(600, 53);
            ((System.ComponentModel.ISupportInitialize)this.tbcGrouping.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.odcLevels).EndInit();
            base.ResumeLayout(false);
        }
    }
}
