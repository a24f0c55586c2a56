/*
 * A tree control for OLAP measures that adds a right-click menu for calculated measures and
 * tooltips for measures that are disabled or have a description. On right mouse-up the menu is
 * built once and the node under the cursor is hit-tested. Its tag is stored in _MenuCalculation
 * and _MenuMeasure, which ActionPerform later passes on through EventActionRaise. Item visibility,
 * the enabled state of delete and the edit caption are set again on every click from the node's
 * measure type, the user's admin status and whether the calculation is on the cube.
 * CalculationsRefresh rebuilds the "Calculations" folder from a measure collection, or falls back
 * to a full DataBind when that folder is missing.
 */
using System.Windows.Forms;
using FrameworkBase.Utils;
using DevExpress.XtraBars;
using DevExpress.Utils;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using FormsFramework.Windows.Forms;
using OlapFormsFramework.Windows.Forms.Editors;
using OlapFramework.Olap.Metadata;
using System.ComponentModel;
using LorsaZo.Olap.Designer;
using LorsaZo.Windows.Forms;

namespace LorsaZo.Windows.Forms
{
    public class MeasuresTree : OlapTree, IToolTipControlClient
    {
		/// <summary>
		/// These keys are used both to create menu items in MenuCreate and to show, hide or enable
		/// them through Actions, so each key must stay the same in both places.
		/// </summary>
		public const string ACTION_MEASURE_COPY = "MeasureCopy";
		public const string ACTION_MEASURE_DELETE = "MeasureDelete";
		public const string ACTION_MEASURE_EDIT = "MeasureEdit";
		public const string ACTION_MEASURE_MOVE_TO_CUBE = "MeasureMoveToCube";
		public const string ACTION_MEASURE_MOVE_TO_REPORT = "MeasureMoveToReport";
		public const string ACTION_MEASURE_NEW_ON_CUBE = "MeasureNewOnCube";
		public const string ACTION_MEASURE_NEW_ON_REPORT = "MeasureNewOnReport";

		/// <summary>
		/// Kept as a field so its caption and Tag can be switched between the edit and view texts
		/// on each right-click.
		/// </summary>
		private AdvancedBarButtonItem _MI_Edit;
		private bool _CanCalculations;
		private PopupMenu _Menu;
		/// <summary>
		/// Reset on every right-click, then set only when the hit node holds a calculation;
		/// ActionPerform reads it.
		/// </summary>
		private DesignerCalculationObject _MenuCalculation;
		/// <summary>
		/// Assigned only when the click hits a node, so a click on empty space keeps the value from
		/// the previous click.
		/// </summary>
		private OlapMeasureObjectBase _MenuMeasure;
		private bool _ShowPopupMenu;

		public MeasuresTree()
			: base()
		{
			// Sets the field directly, matching DefaultValue(true), so the constructor does not
			// call Actions as the CanCalculations setter would.
			_CanCalculations = true;
			TreeType = OlapTreeType.ottMeasures;
		}

        private PopupMenu MenuCreate()
        {
            // The menu is built only once, so isAssortment is read only at first right-click;
            // later changes to MideLia.ModuleType or IsAdminUser do not add or remove items.
            if (_Menu == null)
            {
                _Menu = new PopupMenu(BarManager);

                // True only in the admin module for an admin user; then "New" reads "new on
                // report" and the cube-related items are added.
                bool isAssortment = (MideLia.ModuleType == ModuleType.mtAdmin) && MideLia.IsAdminUser;

                //Nuovo...
                _Menu.AddItem(MenuItemGet(ACTION_MEASURE_NEW_ON_REPORT, isAssortment ? "MeasuresTree_PopUpMenu_NewOnReport" : "MeasuresTree_PopUpMenu_New"));
                if (isAssortment) _Menu.AddItem(MenuItemGet(ACTION_MEASURE_NEW_ON_CUBE, "MeasuresTree_PopUpMenu_NewOnCube"));

                //Duplica...
                _Menu.AddItem(MenuItemGet(ACTION_MEASURE_COPY, "MeasuresTree_PopUpMenu_Copy")).BeginGroup = true;

                //Modifica...
                _MI_Edit = MenuItemGet(ACTION_MEASURE_EDIT, "MeasuresTree_PopUpMenu_Edit");
                _Menu.AddItem(_MI_Edit);

                //Elimina...
                _Menu.AddItem(MenuItemGet(ACTION_MEASURE_DELETE, "MeasuresTree_PopUpMenu_Delete"));

                //Sposta su cubo
                if (isAssortment)
                {
                    _Menu.AddItem(MenuItemGet(ACTION_MEASURE_MOVE_TO_CUBE, "MeasuresTree_PopUpMenu_MoveToCube")).BeginGroup = true;
                    _Menu.AddItem(MenuItemGet(ACTION_MEASURE_MOVE_TO_REPORT, "MeasuresTree_PopUpMenu_MoveToReport"));
                }
            }

            return _Menu;
        }

        protected override void ActionPerform(object aKey, object aState)
        {
            // The tag goes through a local copy, so anything the event writes back through the ref
            // parameter does not change _MenuMeasure.
            object lTag = _MenuMeasure;
            base.EventActionRaise(_MenuCalculation, aKey, ref lTag);
        }

        protected override void Dispose(bool aDisposing)
        {
            try
            {
                // On the finalizer path the menu is left alone, but the finally block still calls
                // base.Dispose.
                if (!aDisposing) return;
                if (_Menu != null) _Menu.Dispose();
            }
            finally
            {
                base.Dispose(aDisposing);
            }
        }

        protected override void OnMouseUp(MouseEventArgs aEventArgs)
        {
            base.OnMouseUp(aEventArgs);
            if (aEventArgs.Button != MouseButtons.Right) return;

            // The menu opens only when ShowPopupMenu is on, the tree is editable and calculations
            // are allowed.
            if (_ShowPopupMenu && !ReadOnly && _CanCalculations)
            {
                PopupMenu lMenu = MenuCreate();
                // Cleared here so that a click on a plain measure or on empty space does not act
                // on the previously selected calculation.
                _MenuCalculation = null;

				TreeListNode lNode = Handler.GetHitTest(new System.Drawing.Point(aEventArgs.X, aEventArgs.Y)).Node;
				if (lNode != null)
				{
					_MenuMeasure = lNode.Tag as OlapMeasureObjectBase;
				}
				if ((lNode != null) && (lNode.Tag is DesignerCalculationObject))
				{                        
                    _MenuCalculation = (DesignerCalculationObject)lNode.Tag;
                    Actions.Visible(ACTION_MEASURE_COPY, true);
                    Actions.Visible(ACTION_MEASURE_EDIT, true);

                    // For example, a non-admin user clicking a cube calculation gets the "View"
                    // caption, and delete is disabled at the next step; admins and user-report
                    // calculations get "Edit".
                    string lText = (MideLia.IsAdminUser || (_MenuCalculation.MeasureType == OlapMeasureType.CalculatedMeasureUserReport)) ? "MeasuresTree_PopUpMenu_Edit" : "MeasuresTree_PopUpMenu_View";
                    _MI_Edit.Caption = ResourceUtils.StringGet(lText, ResourceAssembly);
                    // Tag records which resource key was chosen for the caption.
                    _MI_Edit.Tag = lText;

                    Actions.Visible(ACTION_MEASURE_DELETE, true);
                    Actions.Enable(ACTION_MEASURE_DELETE, MideLia.IsAdminUser || (_MenuCalculation.MeasureType == OlapMeasureType.CalculatedMeasureUserReport));

                    // On-cube calculations show "move to report", others show "move to cube".
                    Actions.Visible(ACTION_MEASURE_MOVE_TO_CUBE, !_MenuCalculation.IsOnCube);
                    Actions.Visible(ACTION_MEASURE_MOVE_TO_REPORT, _MenuCalculation.IsOnCube);
				} else
				{
                    // The "new" items are not hidden here, so creating a measure stays possible
                    // from empty space or from a non-calculation node.
                    Actions.Visible(ACTION_MEASURE_COPY, false);
					Actions.Visible(ACTION_MEASURE_EDIT, false);
                    Actions.Visible(ACTION_MEASURE_DELETE, false);
                    Actions.Visible(ACTION_MEASURE_MOVE_TO_CUBE, false);
                    Actions.Visible(ACTION_MEASURE_MOVE_TO_REPORT, false);
				}

				// The click point is in client coordinates and is converted to screen coordinates
				// for the popup.
				lMenu.ShowPopup(BarManager, PointToScreen(new System.Drawing.Point(aEventArgs.X, aEventArgs.Y)));
            }
        }

        public void CalculationsRefresh(OlapMeasureCollectionBase aMeasures, OlapMeasureObjectBase aSelectedMeasure)
        {
            // Uses the same lock as GetObjectInfo, so tooltip hit-tests and this rebuild do not
            // overlap.
            lock (this)
            {
                // EndUpdate in the finally block keeps the tree from staying frozen if the rebuild
                // throws.
                BeginUpdate();
                try
                {
                    // When the folder exists, its model children and its tree nodes are both
                    // cleared so they stay in step, then only IsCalculation measures are appended
                    // again.
                    TreeListNode lCalculationsTreeListNode = FindNodeByKeyID("Calculations");
                    if (lCalculationsTreeListNode != null)
                    {
                        ((OlapTreeFolderObjectBase)lCalculationsTreeListNode.Tag).Children.Clear();
                        lCalculationsTreeListNode.Nodes.Clear();
                        foreach (OlapMeasureObjectBase measure in aMeasures.Values)
                        {
                            if (measure.IsCalculation)
                            {
                                MeasureOrFolderAppend(measure, lCalculationsTreeListNode.Id);
                            }
                        }
                        lCalculationsTreeListNode.Expanded = true;
                    }
                    else
                    {
                        // Without the folder node the whole tree is rebound; the folder is looked
                        // up again and expanded if the rebind created it.
                        DataBind();
                        lCalculationsTreeListNode = FindNodeByKeyID("Calculations");
                        if (lCalculationsTreeListNode != null)
                        {
                            lCalculationsTreeListNode.Expanded = true;
                        }
                    }
                    OptionsView.ShowRoot = true;
                    // Selects the measure passed in once the nodes exist again.
                    SelectNode(aSelectedMeasure, true);
                }
                finally
                {
                    EndUpdate();
                }
            }
        }

        [DefaultValue(true)]
        [Browsable(false)]
        public bool CanCalculations
        {
            get
            {
                return _CanCalculations;
            }
            set
            {
                // Sets all seven actions at once; while calculations stay allowed, OnMouseUp later
                // overrides five of them per click.
                _CanCalculations = value;
                Actions.Visible(ACTION_MEASURE_COPY, _CanCalculations);
                Actions.Visible(ACTION_MEASURE_DELETE, _CanCalculations);
                Actions.Visible(ACTION_MEASURE_EDIT, _CanCalculations);
                Actions.Visible(ACTION_MEASURE_MOVE_TO_CUBE, _CanCalculations);
                Actions.Visible(ACTION_MEASURE_MOVE_TO_REPORT, _CanCalculations);
                Actions.Visible(ACTION_MEASURE_NEW_ON_CUBE, _CanCalculations);
                Actions.Visible(ACTION_MEASURE_NEW_ON_REPORT, _CanCalculations);
            }
        }

        #region IToolTipControlClient Members

		ToolTipControlInfo IToolTipControlClient.GetObjectInfo(System.Drawing.Point e)
		{
			lock (this)
			{
				TreeListNode lNode = Handler.GetHitTest(e).Node;
				if (lNode != null)
				{
					OlapMeasureObjectBase lMeasure = lNode.Tag as OlapMeasureObjectBase;

					if (lMeasure != null)
					{
						// A disabled calculation's tooltip wins over its description; disabled
						// non-calculation measures fall through to the description check.
						if (lMeasure.IsCalculation && !lMeasure.Enabled)
						{
							return new ToolTipControlInfo(lMeasure, ResourceUtils.StringGet("MeasuresTree_Measure_Disabled", ResourceAssembly), lMeasure.Caption, ToolTipIconType.Information);
						} else if (!string.IsNullOrEmpty(lMeasure.Description))
						{
							return new ToolTipControlInfo(lMeasure, string.Format("{0} {1}", ResourceUtils.StringGet("MeasuresTree_Measure_Description", ResourceAssembly), lMeasure.Description), lMeasure.Caption, ToolTipIconType.Information);
						}
					}
				}
				// Returning null means no tooltip is shown for this point.
				return null;
			}
		}

		bool IToolTipControlClient.ShowToolTips
		{
			get { return true; }
		}

		#endregion
    
        [DefaultValue(false)]
        public bool ShowPopupMenu
        {
            get
            {
                return _ShowPopupMenu;
            }
            set
            {
                // Only stored here; the flag is checked on each right-click in OnMouseUp.
                _ShowPopupMenu = value;
            }
        }
    }
}
