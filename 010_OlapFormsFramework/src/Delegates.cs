/*
 * Declares shared enums and the delegate signatures for the framework's control events: drag and
 * drop, label actions, navigation keys, selection and size changes, tree, grid, chart and scatter
 * actions, and requests for levels, drill-by, measures and actions. Most delegates return void.
 * The few that return a value or take a ref argument behave differently when more than one handler
 * is attached, as noted below.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using FrameworkBase.Utils;
using OlapFramework.Data;
using OlapFramework.Olap.Metadata;
using OlapFormsFramework.Common;
using OlapFormsFramework.Common.EventArguments;
using OlapFormsFramework.Windows.Forms;
using OlapFormsFramework.Windows.Forms.Grid.Charting;
using OlapFormsFramework.Windows.Forms.Grid.Scatter;

namespace OlapFormsFramework
{
    public enum ControlType
    {
        ctNone = 0,
        ctHierarchy = 1,
        ctMeasure = 2,
        ctSet = 3
    }

    public enum LabelAction
    {
        laOver = 0,
        laLeave = 1,
        laDrop = 2
    }

    public enum LabelControl
    {
        lcTop = 0,
        lcLeft = 1,
        lcGrid = 2,
        lcTreeMap = 3
    }

    /// <summary>
    /// Each Ctrl variant is its plain key plus 4: nkLeft 0 maps to nkCtrlLeft 4, and so on through
    /// nkDown 3 to nkCtrlDown 7. Likewise nkHome 8 maps to nkCtrlHome 12 and nkEnd 9 to nkCtrlEnd
    /// 13. nkPageUp and nkPageDown have no Ctrl form.
    /// </summary>
    public enum NavigationKey
    {
        nkLeft = 0,
        nkRight = 1,
        nkUp = 2,
        nkDown = 3,
        nkCtrlLeft = 4,
        nkCtrlRight = 5,
        nkCtrlUp = 6,
        nkCtrlDown = 7,
        nkHome = 8,
        nkEnd = 9,
        nkPageUp = 10,
        nkPageDown = 11,
        nkCtrlHome = 12,
        nkCtrlEnd = 13
    }

    public delegate void EventHandlerActionsRequired(Control aSender, EventArgsActionsRequired aEventArgs);
    public delegate void EventHandlerBeforeDragDrop(OlapDragableContainer aSender, OlapDragDropObject aDragDropObject);
    public delegate void EventHandlerChartSettingsChanged(OlapChartSettings aSettings, OlapChartSettingsChanged aSettingsChanged);
    /// <summary>
    /// When several handlers are attached, invoking this returns only the last handler's control;
    /// the same holds for the bool from EventHandlerDragDropOver.
    /// </summary>
    public delegate OlapDragableControl EventHandlerDragDrop(OlapDragDropObject aDragDropObject);
    public delegate bool EventHandlerDragDropOver(Control aSender, OlapDragDropObject aDragDropObject);
    public delegate void EventHandlerDragInGrid(int aDeltaX, int aDeltaY);
    public delegate void EventHandlerDrillByRequired(Control aSender, EventArgsDrillByRequired aEventArgs);
    public delegate void EventHandlerGridSelectionChanged(EventArgsGridSelectionChanged aEventArgs);
    public delegate void EventHandlerLabelAction(LabelControl aLabelControl, LabelAction aLabelAction, DragEventArgs aEventArgs);
    public delegate void EventHandlerLevelsRequired(Control aSender, EventArgsLevelsRequired aEventArgs);
    public delegate void EventHandlerLockControls(Control aSender, bool aLock);
    public delegate void EventHandlerMeasurePropertiesChanged(object aSender, EventArgsMeasureProperties aEventArgs);
    /// <summary>
    /// Returns a Triplet of a metadata list and two flags; as with the other value-returning
    /// delegates, only the last attached handler's result reaches the caller.
    /// </summary>
    public delegate Triplet<List<OlapMetadataObjectBase>, bool, bool> EventHandlerMeasuresListRequired();
    public delegate void EventHandlerNavigationKey(object aSender, NavigationKey aKey);
    public delegate void EventHandlerNodeChecked(Control aSender, int aCheckCount);
    public delegate void EventHandlerObjectAdded(OlapDragableContainer aSender, OlapDragableControl aDragableControl);
    public delegate void EventHandlerObjectIndexChanged(OlapDragableContainer aSender, OlapDragableControl aDragableControl);
    public delegate void EventHandlerObjectRemoved(OlapDragableContainer aSender, OlapDragableControl aDragableControl);
    public delegate void EventHandlerOlapChartAction(object aAction, object aState);
    public delegate void EventHandlerOlapGridAction(ToolTipItem aData, object aAction, object aState);
    public delegate void EventHandlerOlapGridTreeAction(OlapDataTree aData, object aAction, object aState, bool aIsColumns);
    public delegate void EventHandlerOlapScatterAction(MemberItem[] aData, object aAction, object aState);
    /// <summary>
    /// aState is passed by reference, so a handler can replace the caller's state object, and with
    /// several handlers each one sees the value the previous one left.
    /// </summary>
    public delegate void EventHandlerOlapTreeAction(OlapMetadataObjectBase aData, object aAction, ref object aState);
    public delegate void EventHandlerOlapTreeMapAction(OlapTreeMapTree aData, object aAction, object aState);
    public delegate void EventHandlerSelectionChanged(OlapScatterFormsData aSender, EventArgsSelectionChanged aEventArgs);
    public delegate void EventHandlerSizeChanged(Control aSender, EventArgsSizeChanged aEventArgs);
    public delegate void EventHandlerSizingLineDraw(object aSender, bool aHorizontal, int aDistance);
    public delegate void EventHandlerTreeCheckedChanges(Control aSender, bool aIsOneChecked);
}
