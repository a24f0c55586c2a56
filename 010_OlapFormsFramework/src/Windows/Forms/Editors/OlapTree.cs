/*
 * Shows OLAP metadata (measures, sets or general objects) as a checkable, draggable tree, built on
 * the TreeList control. DataBind picks a loading path from TreeType: measures and sets are placed
 * under folder nodes made from their backslash-separated display folders, and other objects are
 * added one level at a time, with children fetched when a node first expands. Every node carries
 * its metadata object in Tag, and its row holds a caption, an ID and a check flag. Check state is
 * read and written by recursive walks over the nodes. Mouse and key handlers toggle checks, start
 * drag-and-drop and open a find dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Data;
using DevExpress.XtraTreeList.Handler;
using DevExpress.XtraTreeList.Nodes;
using FormsFramework.Common;
using FormsFramework.Common.Actions;
using FormsFramework.Common.EventArguments;
using FormsFramework.Utils;
using FormsFramework.Windows.Forms;
using FrameworkBase.Collections;
using FrameworkBase.Exceptions;
using FrameworkBase.Log;
using FrameworkBase.Utils;
using OlapFramework;
using OlapFormsFramework.Common;
using OlapFramework.Olap.Metadata;

namespace OlapFormsFramework.Windows.Forms.Editors
{
	/// <summary>
	/// The rest of the class relies on every node's Tag holding an OlapMetadataObjectBase, because
	/// the recursive walks cast it without checking.
	/// </summary>
	public class OlapTree : TreeList, IActionListener, IMultiLanguage
	{
		// Constants ---------------------------------------------------------------

		private const string OlapTree_CalculatedSetsFolder_Caption			= "OlapTree_CalculatedSetsFolder_Caption";
		/// <summary>
		/// This key and its sibling are resource names passed to ResourceUtils; they are not
		/// captions.
		/// </summary>
		private const string OlapTree_CalculationsFolder_Caption			= "OlapTree_CalculationsFolder_Caption";
		private const string OlapTree_MSG_CannotFind						= "OlapTree_MSG_CannotFind";


		/// <summary>
		/// Row values are always given in the order caption, ID, check, so these names must stay in
		/// step with ColumnsInitialize and COLUMN_CHECK_INDEX.
		/// </summary>
		public const string COLUMN_CAPTION									= "Caption";
		protected const string COLUMN_CHECK									= "Check";
		/// <summary>
		/// Position of the check flag in a row's item array; NodeCheck(node, bool) writes at this
		/// index directly, so it must match the third column added in ColumnsInitialize.
		/// </summary>
		protected const int COLUMN_CHECK_INDEX								= 2;
		protected const string COLUMN_ID									= "ID";
		/// <summary>
		/// Parent ID passed when appending top-level measures and sets; the constructor also sets
		/// it as RootValue, and FindNodeByID finds no node for it, so no parent bookkeeping
		/// happens.
		/// </summary>
		protected const int ROOT_ID											= -1;



		// Defaults Constants ------------------------------------------------------

		private static readonly Color BACK_COLOR_DEFAULT					= Color.FromArgb(230, 236, 242);
		/// <summary>
		/// The disabled colors replace the per-type colors whenever Enabled is false; see
		/// ColorsUpdate.
		/// </summary>
		private static readonly Color BACK_COLOR_DISABLED					= Color.FromArgb(224, 224, 224);
		private static readonly Color BACK_COLOR_MEASURE					= Color.FromArgb(230, 242, 236);
		private static readonly Color BACK_COLOR_SET						= Color.FromArgb(236, 230, 242);

		/// <summary>
		/// Applied to both rows and the empty area so the whole control changes color together.
		/// </summary>
		private static readonly Color FORE_COLOR_DEFAULT					= Color.FromArgb(0, 0, 0);
		private static readonly Color FORE_COLOR_DISABLED					= Color.FromArgb(128, 128, 128);



		// Events ------------------------------------------------------------------

		private static readonly object _EventAction							= new object();
		/// <summary>
		/// Key objects for the control's Events list; each custom event stores and looks up its
		/// handlers under one of these.
		/// </summary>
		private static readonly object _EventNodeChecked					= new object();



		// Fields ------------------------------------------------------------------

		private readonly ActionCollection _Actions;
		/// <summary>
		/// Created lazily by the BarManagerHolder property, using whatever BarManager is set at
		/// that moment.
		/// </summary>
		private BarManagerHolder _BarManagerHolder;
		private Assembly _ResourceAssembly;
		private BarManager _BarManager;
		private bool _CanCheck								= false;			// Defines whenever nodes can be checked.
		private bool _CanDrag								= true;				// Defines whenever node can be draged.
		private OlapMetadataCollectionBase _DataSource		= null;
		/// <summary>
		/// Set on mouse down over a draggable node and consumed by OnMouseMove, which starts the
		/// drag only while the left button is held.
		/// </summary>
		private OlapDragDropObject _dragObject;
		private bool _FindAllowed							= false;
		private Point _FindFormLocation						= new Point(0, 0);
		/// <summary>
		/// Non-null only while the find dialog is open; FindFormDispose detaches its handlers and
		/// resets this together with _isFindFormOpened.
		/// </summary>
		private FindForm _findForm;
		/// <summary>
		/// Shared by all instances: _states holds the check-box state images and _images the node
		/// icons, both loaded once in the static constructor.
		/// </summary>
		private static readonly ImageCollection _states;
		private static readonly ImageCollection _images;
		private bool _isFindFormOpened;
		/// <summary>
		/// Raised only around the expansion loop in the RootAlwaysExpanded setter; subclasses read
		/// it through the protected property.
		/// </summary>
		private bool _IsHandlingNodesSelection;
		private bool _IsRoleRestrictionsKPIs				= false;			// Defines whenever object caption is used for identification rather than object ID (this feature required for handling role restriction KPIs in calculation).
		/// <summary>
		/// These delegates are kept so that NodesAppend can marshal work to the UI thread through
		/// Invoke without allocating a delegate per item.
		/// </summary>
		private readonly NodeAppendHandler 					_handlerNodeAppend;
		private readonly MethodInvoker 						_handlerEndUpdate;
		private bool _ReadOnly								= false;			// Defines whenever tree is read only.
		private bool _RootAlwaysExpanded					= false;
		private OlapTreeType _TreeType						= OlapTreeType.ottDefault;
		private delegate void NodeAppendHandler( OlapMetadataObjectBase aItem, TreeListNode aParentNode );



		// Construction/Destruction ------------------------------------------------
		public OlapTree()
		{
			// Created before InitializeComponent so the action list exists before any later step
			// can reach the Actions property.
			this._Actions				= new ActionCollection( this );
			this.InitializeComponent();
			// Setting RootValue here matches the ROOT_ID that MeasuresAppend and SetsAppend pass
			// as the parent of top-level nodes.
			this.RootValue				= ROOT_ID;
			this.SelectImageList		= _images;

			this._handlerEndUpdate		= new MethodInvoker( delegate()
			{
				this.EndUpdate();
			} );

			this._handlerNodeAppend		= new NodeAppendHandler( delegate( OlapMetadataObjectBase aItem, TreeListNode aParentNode )
			{
				this.NodeAppend( aItem, aParentNode );
			} );

			// Drag cursor feedback is given by DragCursorHelper, using the cursor that OnMouseDown
			// prepares with the dragged object's caption and icon.
			this.GiveFeedback += new GiveFeedbackEventHandler( DragCursorHelper.SetCursorFeedback );
			this.ResourceAssembly		= this.GetType().Assembly;
		}



		// Overrides ---------------------------------------------------------------

		/// <summary>
		/// The method to perform registered action within action.
		/// </summary>
		/// <param name="aKey">The action.</param>
		/// <param name="aState">The action data.</param>
		protected virtual void ActionPerform( object aKey, object aState )
		{
		}



		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="aDisposing">A bool value indicating whether the method has been called directly or indirectly by a user's code. When disposing is true, both managed and unmanaged resources can be disposed. When disposing is false, only unmanaged resources can be disposed</param>
		protected override void Dispose( bool aDisposing )
		{
			// The try/finally makes sure base.Dispose still runs if disposing the actions, the bar
			// holder or the find form throws.
			try
			{
				if ( aDisposing )
				{

					if ( this._Actions != null )
					{
						((IDisposable) this._Actions).Dispose();
					}

					if ( this._BarManagerHolder != null )
					{
						((IDisposable) this._BarManagerHolder).Dispose();
					}

					this.FindFormDispose();
					// Only BeforeExpand is detached here; it was attached in InitializeComponent.
					this.BeforeExpand			-= new DevExpress.XtraTreeList.BeforeExpandEventHandler( this.OlapTreeBeforeExpand );
				}
			}
			finally
			{
				base.Dispose( aDisposing );
			}
		}



		/// <summary>
		/// Raise event action.
		/// </summary>
		/// <param name="aAction">Preformed action.</param>
		protected void EventActionRaise( OlapMetadataObjectBase aData, object aAction, ref object aState )
		{
			// Handlers are stored in the Events list under _EventAction, so a missing entry means
			// no subscriber and nothing is raised.
			if ( this.Events[ _EventAction ] != null )
			{
				EventHandlerOlapTreeAction handler	= (EventHandlerOlapTreeAction)this.Events[ _EventAction ];
				// aState is passed by reference so a handler can replace the state that the caller
				// sees afterwards.
				handler( aData, aAction, ref aState );
			}
		}



		/// <summary>
		/// Raise event node checked.
		/// </summary>
		protected void EventNodeCheckedRaise()
		{
			// Nothing is raised while check boxes are off. The count passed on is
			// SelectedCountGet, which is only 0 or 1, not the number of checked nodes.
			if ( this.CanCheck )
			{
				if ( this.Events[ _EventNodeChecked ] != null )
				{
					( (EventHandlerNodeChecked)this.Events[ _EventNodeChecked ] )( this, SelectedCountGet() );
				}
			}
		}



		protected bool IsHandlingNodesSelection
		{
			get { return this._IsHandlingNodesSelection; }
			set { this._IsHandlingNodesSelection = value; }
		}



		/// <summary>
		/// Event LanguageUpdate.
		/// </summary>
		protected virtual void LanguageUpdate()
		{
			// BeginUpdate/EndUpdate batch the caption changes so the tree repaints once; the
			// finally makes sure EndUpdate runs even if a resource lookup throws.
			this.BeginUpdate();

			try
			{
				// Only the measures tree has the Calculations folder and only the sets tree has
				// the CalculatedSets folder, so only the matching one is relocalized.
				if ( this.TreeType == OlapTreeType.ottMeasures )
				{
					CalculationsFolderLanguageUpdate();
				}
				else if ( this.TreeType == OlapTreeType.ottSets )
				{
					this.CalculatedSetsFolderLanguageUpdate();
				}

				if ( this._BarManagerHolder != null )
				{
					((IMultiLanguage) this._BarManagerHolder).LanguageUpdate();
				}
			}
			finally
			{
				this.EndUpdate();
			}
		}



		/// <summary>
		/// Appends measures/folders for the given <i>aID</i>.
		/// </summary>
		/// <param name="aItem">item for which children should be appended.</param>
		/// <param name="aParentID">parent id.</param>
		protected int MeasureOrFolderAppend( OlapMetadataObjectBase aItem, int aParentID )
		{
			// measure is null for folders, which decides the caption source and the HasChildren
			// value below.
			OlapMeasureObjectBase measure		= aItem as OlapMeasureObjectBase;
			// For ROOT_ID no node is found, so top-level items skip the parent Children
			// bookkeeping.
			TreeListNode node					= FindNodeByID( aParentID );

			if ( node != null )
			{
				OlapMetadataObjectBase parent	= node.Tag as OlapMetadataObjectBase;
				if ( parent != null )
				{
					// Parent Children is keyed by UniqueID, so appending an item whose UniqueID is
					// already registered leaves the collection unchanged but still adds a tree
					// node.
					if ( !parent.Children.Contains( aItem.UniqueID ) )
					{
						parent.Children.Add( aItem.UniqueID, aItem );
						// The parent node's icon is refreshed from the parent object's ImageIndex;
						// a folder object may report a different image once it has children.
						node.SelectImageIndex = node.ImageIndex = parent.ImageIndex;

						// Step: Check wheter folder or any parents of child folder contains KPIs - required only for Role Restrictions KPIs.
						bool IsKPI = false;
						// Stops at the first KPI child; only a folder parent is marked, and the
						// flag is only ever set to true here, never cleared.
						foreach ( OlapMetadataObjectBase child in parent.Children.Values )
						{
							OlapMeasureObjectBase childMeasure = child as OlapMeasureObjectBase;
							if ( childMeasure != null )
							{
								if ( childMeasure.IsKPI )
								{
									IsKPI = true;
									break;
								}
							}
						}

						// Step: Should set KPI folder parents?
						if ( IsKPI )
						{
							OlapTreeFolderObjectBase folder = parent as OlapTreeFolderObjectBase;
							if ( folder != null )
							{
								folder.IsKPI = true;
							}
						}
					}
				}
			}

			// The row array follows the column order caption, ID, check: measures show
			// CaptionShort, folders show Caption, the ID column holds UniqueID, and the check flag
			// starts false.
			TreeListNode newNode				=
				AppendNode
				(
					new object[]
					{
						(measure != null) ? measure.CaptionShort : aItem.Caption,
						aItem.UniqueID,
						false
					},
					aParentID,
					aItem.ImageIndex,
					aItem.ImageIndex,
					0
				);

			// Folders report children so they show an expand button; measures are leaves.
			newNode.HasChildren					= (measure == null);
			newNode.Tag							= aItem;

			// If KPI params contains measures not stored in role restrictions, then these measures are hidden in tree visibility.
			if ( this._IsRoleRestrictionsKPIs && measure != null && newNode.ParentNode != null )
			{
				TreeListNode parentNode				= newNode.ParentNode;
				parentNode.Nodes.Remove( newNode );

				OlapTreeFolderObjectBase folder		= parentNode.Tag as OlapTreeFolderObjectBase;
				if ( folder != null )
				{
					folder.Children.Remove( aItem.UniqueID );
				}
            }

			return newNode.Id;
		}



		/// <summary>
		/// Returns the button by the given <i>aAction</i>.
		/// </summary>
		/// <param name="aAction">The action.</param>
		/// <param name="aResourceID">The resource ID.</param>
		/// <returns>The AdvancedBarButtonItem instance.</returns>
		protected AdvancedBarButtonItem MenuItemGet( object aAction, string aResourceID )
		{
			// Same as the three-argument overload with no glyph.
			return MenuItemGet( aAction, aResourceID, null );
		}



		/// <summary>
		/// Returns the button by the given <i>aAction</i>.
		/// </summary>
		/// <param name="aAction">The action.</param>
		/// <param name="aResourceID">The resource ID.</param>
		/// <param name="aImage">The button image.</param>
		/// <returns>The AdvancedBarButtonItem instance.</returns>
		protected AdvancedBarButtonItem MenuItemGet( object aAction, string aResourceID, Image aImage )
		{
			// Creation goes through BarManagerHolder, which creates the holder on first use with
			// the BarManager current at that time.
			AdvancedBarButtonItem result		= this.BarManagerHolder.AdvancedBarButtonItemCreate();

			if ( aImage != null )
			{
				result.Glyph					= aImage;
			}

			result.ResourceID					= aResourceID;
			// Registering the Action ties aAction to this button, so IActionListener.ActionPerform
			// can receive aAction as its key.
			this.Actions.Add( new FormsFramework.Common.Actions.Action( aAction, new ActionItemBarItem( result ) ) );
			return result;
		}



		/// <summary>
		/// Sets the check value of the node.
		/// </summary>
		/// <param name="aNode">Node to work with.</param>
		/// <param name="aCheck">Node check status.</param>
		protected void NodeCheck( TreeListNode aNode, bool aCheck )
		{
			// Writes the check value straight into the unbound row's item array instead of through
			// the node indexer, so no EventNodeChecked is raised. Indexing DataList by aNode.Id
			// assumes the node's Id is its row position.
			IList rows							= this.Data.DataList;
			ArrayList rowData					= ( (UnboundDataRow)rows[ aNode.Id ] ).ItemArray;
			rowData[ COLUMN_CHECK_INDEX ]		= aCheck;
		}



		private void CalculatedSetsFolderLanguageUpdate()
		{
			// "CalculatedSets" is the same string SetsAppend uses as that folder's unique ID when
			// it builds the folder from a display path.
			TreeListNode node					= this.FindNodeByKeyID( "CalculatedSets" );

			if ( node != null )
			{
				node.SetValue( COLUMN_CAPTION, ResourceUtils.StringGet( OlapTree_CalculatedSetsFolder_Caption, typeof( OlapFormsFrameworkDefs ).Assembly ) );
			}
		}



		private void CalculationsFolderLanguageUpdate()
		{
			// "Calculations" is the unique ID MeasuresAppend gives the top-level folder of that
			// name, so this finds the folder it created.
			TreeListNode node					= this.FindNodeByKeyID( "Calculations" );

			if ( node != null )
			{
				node.SetValue( COLUMN_CAPTION, ResourceUtils.StringGet( OlapTree_CalculationsFolder_Caption, typeof( OlapFormsFrameworkDefs ).Assembly ) );
			}
		}



		private void ColorsUpdate()
		{
			// Called from both the Enabled and TreeType setters, so either change repaints the row
			// and empty-area colors.
			if ( this.Enabled )
			{
				switch ( this._TreeType )
				{
					case OlapTreeType.ottDefault:
						this.Appearance.Empty.BackColor	= this.Appearance.Row.BackColor = BACK_COLOR_DEFAULT;
						break;

					case OlapTreeType.ottMeasures:
						this.Appearance.Empty.BackColor	= this.Appearance.Row.BackColor = BACK_COLOR_MEASURE;
						break;

					case OlapTreeType.ottSets:
						this.Appearance.Empty.BackColor	= this.Appearance.Row.BackColor = BACK_COLOR_SET;
						break;
				}

				this.Appearance.Empty.ForeColor			= this.Appearance.Row.ForeColor = FORE_COLOR_DEFAULT;
			}
			else
			{
				this.Appearance.Empty.BackColor			= this.Appearance.Row.BackColor = BACK_COLOR_DISABLED;
				this.Appearance.Empty.ForeColor			= this.Appearance.Row.ForeColor = FORE_COLOR_DISABLED;
			}
		}



		/// <summary>
		/// Initialize colimns..
		/// </summary>
		private void ColumnsInitialize()
		{
			// Clearing first lets DataBind call this on every rebind without duplicating columns.
			// Only Caption is visible (VisibleIndex 0); ID and Check hold data only.
			this.Columns.Clear();
			TreeListColumn colCaption			= new TreeListColumn();
			colCaption.Name						= COLUMN_CAPTION;
			colCaption.Caption					= COLUMN_CAPTION;
			colCaption.FieldName				= COLUMN_CAPTION;
			colCaption.VisibleIndex				= 0;
			colCaption.ColumnEdit				= new RepositoryItemTextEdit();

			TreeListColumn colID				= new TreeListColumn();
			colID.Name							= COLUMN_ID;
			colID.Caption						= COLUMN_ID;
			colID.FieldName						= COLUMN_ID;

			TreeListColumn colCheck				= new TreeListColumn();
			colCheck.Name						= COLUMN_CHECK;
			colCheck.Caption					= COLUMN_CHECK;
			colCheck.FieldName					= COLUMN_CHECK;

			this.Columns.AddRange( new TreeListColumn[] { colCaption, colID, colCheck } );
		}



		/// <summary>
		/// Children are handled before their parent's flag is set. A node at depth d is expanded
		/// when d is below aLevelLast; for example, ExpandTo(1) expands top-level nodes (0 &lt; 1)
		/// and collapses their children (1 &lt; 1 is false) and everything deeper.
		/// </summary>
		private static void ExpandTo( TreeListNodes aNodes, int aLevelCurrent, int aLevelLast )
		{
			foreach ( TreeListNode node in aNodes )
			{
				ExpandTo( node.Nodes, aLevelCurrent + 1, aLevelLast );
				node.Expanded			= ( aLevelCurrent < aLevelLast );
			}
		}



		private static TreeListNode Find( TreeListNode aNode, string aFindText, bool aNext, bool aMatchCase )
		{
			// Walks visible nodes only, starting after (or before) aNode and excluding it;
			// collapsed branches are not searched.
			for ( TreeListNode node = aNext ? aNode.NextVisibleNode : aNode.PrevVisibleNode; node != null; node = aNext ? node.NextVisibleNode : node.PrevVisibleNode )
			{
				string nodeText = ( (OlapMetadataObjectBase)node.Tag ).Caption;

				if ( aMatchCase )
				{
					// The case-sensitive path uses string.Contains, which compares ordinally.
					if ( nodeText.Contains( aFindText ) )
						return node;
				}
				else
				{
					int i;
					int j;
					// Slides a window the length of the search text over the caption. For "sales"
					// in "Net sales", i = 5 and j runs 0..4, matching at j = 4. When the text is
					// longer than the caption, the bound is negative and nothing is compared; an
					// empty search text matches the first node visited.
					for ( i = aFindText.Length, j = 0; j <= nodeText.Length - i; ++j )
					{
						if ( nodeText.Substring( j, i ).Equals( aFindText, StringComparison.CurrentCultureIgnoreCase ) )
							return node;
					}
				}
			}

			return null;
		}



		private void FindForm_Closed( object aSender, EventArgs aEventArgs )
		{
			this.FindFormDispose();
		}



		private void FindForm_EventFindNext( object aSender, EventArgsFindNext aEventArgs )
		{
			// With no focused node there is no starting point, so nothing happens and no message
			// is shown.
			if ( this.FocusedNode != null )
			{
				TreeListNode node		= this.FocusedNode;
				node					= Find( node, aEventArgs.FindText, aEventArgs.IsUp, aEventArgs.MatchCase );

				if ( node != null )
				{
					this.FocusedNode	= node;
				}
				else
				{
					// The not-found message is formatted from the resource with the searched text
					// as its argument.
					AdvancedMessageBox.Show(
						this,
						ResourceUtils.StringFormat
						(
							typeof( OlapTree ).Assembly,
							OlapTree_MSG_CannotFind,
							aEventArgs.FindText
						),
						null,
						MessageBoxButtons.OK,
						MessageBoxIcon.Information
					);
				}
			}
		}



		/// <summary>
		/// Required method for Designer support - do not modify the contents of this method with the code editor. Initialize component.
		/// </summary>
		private void InitializeComponent()
		{
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();

			this.Appearance.Empty.BackColor		= System.Drawing.Color.FromArgb( ((System.Byte)(230)), ((System.Byte)(236)), ((System.Byte)(242)) );
			this.Appearance.Empty.ForeColor		= System.Drawing.Color.FromArgb( ((System.Byte)(0)),   ((System.Byte)(  0)), ((System.Byte)(  0)) );
			this.Appearance.Empty.Options.UseBackColor			= true;
			this.Appearance.Empty.Options.UseForeColor			= true;
			this.Appearance.Row.BackColor						= System.Drawing.Color.FromArgb( ((System.Byte)(230)), ((System.Byte)(236)), ((System.Byte)(242)) );
			this.Appearance.Row.ForeColor						= System.Drawing.Color.FromArgb( ((System.Byte)(  0)), ((System.Byte)(  0)), ((System.Byte)(  0)) );
			this.Appearance.Row.Options.UseBackColor			= true;
			this.Appearance.Row.Options.UseForeColor			= true;
			this.OptionsBehavior.AllowIncrementalSearch			= true;
			this.OptionsBehavior.Editable						= false;
			this.OptionsView.ShowColumns		= false;
			this.OptionsView.ShowFocusedFrame	= false;
			this.OptionsView.ShowHorzLines		= false;
			this.OptionsView.ShowIndicator		= false;
			this.OptionsView.ShowVertLines		= false;
			this.OptionsSelection.EnableAppearanceFocusedCell	= false;
			this.TreeLineStyle								= LineStyle.Percent50;
			this.BeforeExpand			+= new BeforeExpandEventHandler( this.OlapTreeBeforeExpand );
			this.BeforeCollapse			+= new BeforeCollapseEventHandler( this.OlapTreeBeforeCollapse );

			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
		}



		/// <summary>
		/// Checks whether tree has any item checked.
		/// </summary>
		/// <param name="aNodes">Tree to check.</param>
		/// <returns>True or False.</returns>
		private static bool IsSelected( TreeListNodes aNodes )
		{
			// Depth-first and returns at the first checked node, so it answers "any checked"
			// without counting.
			foreach ( TreeListNode node in aNodes )
			{
				// Non-checkable nodes are not read, but their subtrees are still searched below.
				if ( ( (OlapMetadataObjectBase)node.Tag ).CanCheck )
				{
					if ( (bool)node.GetValue( COLUMN_CHECK ) )
					{
						return true;
					}
				}

				if ( IsSelected( node.Nodes ) )
				{
					return true;
				}
			}

			return false;
		}



		/// <summary>
		/// Check all items.
		/// </summary>
		/// <param name="aNodes"></param>
		private void ItemsSelectAll( TreeListNodes aNodes )
		{
			foreach ( TreeListNode node in aNodes )
			{
				// Already-checked nodes are left alone, so the event fires once for each node that
				// actually changes.
				if ( ( (OlapMetadataObjectBase)node.Tag ).CanCheck && !(bool)node.GetValue( COLUMN_CHECK ) )
				{
					node[ COLUMN_CHECK ]	= true;
					this.EventNodeCheckedRaise();
				}

				// Expanding each node fires BeforeExpand, which can fetch children that are not
				// loaded yet, so the walk also reaches levels that were never opened.
				node.Expanded				= true;
				ItemsSelectAll( node.Nodes );
			}
		}



		/// <summary>
		/// Calculates leaf checks.
		/// </summary>
		/// <param name="aRoot">Tree node from which to work.</param>
		/// <returns>True or False.</returns>
		private bool LeafNodesCheck( TreeListNode aRoot )
		{
			// Children are processed before their parent, and check collects whether any checkable
			// leaf exists in the subtree.
			bool check							= false;
			foreach ( TreeListNode node in ( aRoot != null ? aRoot.Nodes : this.Nodes ) )
			{
				check							|= this.LeafNodesCheck( node );
			}

			if ( aRoot != null && ( (OlapMetadataObjectBase)aRoot.Tag ).CanCheck )
			{
				// A checkable node ends up checked exactly when it has no child nodes, and inner
				// checkable nodes are unchecked. The write goes through NodeCheck(node, bool), so
				// no events fire.
				bool isLeaf						= ( ( aRoot.Nodes.Count == 0 ) ? true : false );
				NodeCheck( aRoot, isLeaf );

				if ( isLeaf )
				{
					check						= true;
				}
			}

			return check;
		}



		/// <summary>
		/// Appends measures for the given <i>aID</i>.
		/// </summary>
		/// <param name="aMeasures">measures for which children should be appended.</param>
		/// <param name="aParentID">parent id.</param>
		private void MeasuresAppend( OlapMeasureCollectionBase aMeasures, int aParentID )
		{
			this.BeginUpdate();

			try
			{
				bool hasFolders				= false;

				// Each measure is placed under the folder chain made from its DisplayFolder; an
				// empty folder leaves it under aParentID.
				foreach ( OlapMeasureObjectBase measure in aMeasures.Values )
				{
					int parentID			= aParentID;

					if ( !string.IsNullOrEmpty( measure.DisplayFolder ) )
					{
						hasFolders			= true;
						string uniqueID		= string.Empty;

						// The path is rebuilt one segment at a time: "A\B" looks up "A", then
						// "A\B", so each level is a separate folder node whose ID column holds its
						// full path.
						foreach ( string displayFolder in measure.DisplayFolder.Split( '\\' ) )
						{
							if ( uniqueID.Length > 0 )
							{
								uniqueID	+= "\\";
							}

							uniqueID		+= displayFolder;
							// The lookup is by the ID column, which for folders holds the
							// accumulated path, so folders are shared between measures with a
							// common prefix.
							TreeListNode node	= this.FindNodeByFieldValue( COLUMN_ID, uniqueID );

							// A missing level is created under the level found or created just
							// before it, and its Id becomes the parent for the next segment.
							parentID		=
								( node != null ) ?
								node.Id :
								this.MeasureOrFolderAppend
								(
									new OlapTreeFolderObjectBase
									(
										uniqueID,
										( uniqueID == "Calculations" ) ? ResourceUtils.StringGet( OlapTree_CalculationsFolder_Caption, typeof( OlapFormsFrameworkDefs ).Assembly ) : displayFolder,
										this._IsRoleRestrictionsKPIs
									),
									parentID
								);
						}
					}

					this.MeasureOrFolderAppend( measure, parentID );
				}

				// Whether root lines show also decides whether nodes can expand at all, because
				// OlapTreeBeforeExpand refuses expansion when ShowRoot is false.
				this.OptionsView.ShowRoot	= hasFolders;
			}
			finally
			{
				this.EndUpdate();
			}
		}



		/// <summary>
		/// Walks the tree and collects every member that is checked or has a checked descendant, in
		/// child-before-parent order. Nodes whose Tag is not a member are skipped together with
		/// their whole subtree.
		/// </summary>
		private static bool MembersGet( TreeListNodes aNodes, List<OlapMemberObjectBase> aMembers, IList aSelectedIDs )
		{
			bool result							= false;
			foreach ( TreeListNode node in aNodes )
			{
				OlapMemberObjectBase member		= node.Tag as OlapMemberObjectBase;
				if ( member != null )
				{
					// Descendants are visited first, so check is true when any of them was
					// checked.
					bool check					= MembersGet( node.Nodes, aMembers, aSelectedIDs );

					if ( member.CanCheck && (bool)node.GetValue( COLUMN_CHECK ) )
					{
						// Only directly checked members go into aSelectedIDs; ancestors added just
						// for context do not.
						aSelectedIDs.Add( member.ID );
						check					= true;
					}

					if ( check )
					{
						// A member whose ID is already in the list is not added again, and its
						// ParentMember is not overwritten.
						if ( !aMembers.Exists( delegate( OlapMemberObjectBase x )
						{
							return x.ID == member.ID;
						} ) )
						{
							aMembers.Add( member );
							if ( node.ParentNode != null )
							{
								OlapMemberObjectBase memberParent	= node.ParentNode.Tag as OlapMemberObjectBase;
								if ( memberParent != null )
								{
									// ParentMember is set only when the parent node's Tag is also
									// a member.
									member.ParentMember			= memberParent.ID;
								}
							}
						}
					}

					result						|= check;
				}
			}

			return result;
		}



		/// <summary>
		/// Appends olap node.
		/// </summary>
		/// <param name="aItem">Item to append.</param>
		/// <param name="aParentNode">Parent node under which to append.</param>
		/// <returns>ID of node appended.</returns>
		private int NodeAppend( OlapMetadataObjectBase aItem, TreeListNode aParentNode )
		{
			TreeListNode node					= this.AppendNode
				(
					new object[] { aItem.Caption, aItem.ID, false },
					aParentNode,
					aItem.ImageIndex,
					aItem.ImageIndex,
					0
				);

			// Nodes added this way get an expand button when the item expects children, and
			// OlapTreeBeforeExpand loads those children when the node first opens.
			node.HasChildren					= ( aItem.EstimatedChildrenCount != 0 );
			node.Tag							= aItem;
			return node.Id;
		}



		/// <summary>
		/// Evaluate node check.
		/// </summary>
		/// <param name="aNode">Node to work with.</param>
		private void NodeCheck( TreeListNode aNode )
		{
			if ( aNode != null && ( (OlapMetadataObjectBase)aNode.Tag ).CanCheck )
			{
				// Toggles the node's check through the indexer and then raises EventNodeChecked; a
				// null or non-checkable node is ignored.
				aNode[ COLUMN_CHECK ] = !(bool)aNode.GetValue( COLUMN_CHECK );
				this.EventNodeCheckedRaise();
			}
		}



		/// <summary>
		/// Appends nodes.
		/// </summary>
		/// <param name="aItems">Items from which to work.</param>
		/// <param name="aParentNode">Parent node to which appends.</param>
		private void NodesAppend( OlapMetadataCollectionBase aItems, TreeListNode aParentNode )
		{
			// When called off the UI thread, each append and the final EndUpdate are marshalled
			// with Invoke. BeginUpdate itself is called directly on the calling thread.
			bool isInvokeRequired				= this.InvokeRequired;

			this.BeginUpdate();

			foreach ( OlapMetadataObjectBase item in aItems.Values )
			{
				if ( isInvokeRequired )
				{
					this.Invoke( this._handlerNodeAppend, item, aParentNode );
				}
				else
				{
					NodeAppend( item, aParentNode );
				}
			}

			if ( isInvokeRequired )
			{
				this.Invoke( _handlerEndUpdate );
			}
			else
			{
				this.EndUpdate();
			}
		}



		/// <summary>
		/// Recalculates nodes check to match IDs.
		/// </summary>
		/// <param name="aRoot">Root node from whit to work.</param>
		/// <param name="aIDs">IDs to find.</param>
		/// <param name="aFilter">Filter to find.</param>
		/// <param name="aSearchMode">Search mode.</param>
		/// <param name="aAproximateMode">Aproximate mode.</param>
		/// <returns>True if check.</returns>
		private bool NodesCheck( TreeListNode aRoot, IList aIDs, IEnumerable<string> aFilters, MembersSearchMode aSearchMode, bool aAproximateMode )
		{
			bool result							= false;
			foreach ( TreeListNode node in ( aRoot != null ? aRoot.Nodes : this.Nodes ) )
			{
				result							|= this.NodesCheck( node, aIDs, aFilters, aSearchMode, aAproximateMode );
			}

			// Children are evaluated before the node itself. A node already checked is neither
			// re-evaluated nor counted in the result, so this only adds checks and never clears
			// them.
			if ( aRoot != null && !(bool)aRoot.GetValue( COLUMN_CHECK ) )
			{
				OlapMemberObjectBase member		= aRoot.Tag as OlapMemberObjectBase;
				if ( member != null && member.CanCheck )
				{
					bool check					= false;

					// Try ID.
					if ( aIDs != null && aIDs.Contains( member.ID ) )
					{
						check					= true;
					}

					// Try filters if available.
					if ( !check && aFilters != null )
					{
						// Search modes other than caption and unique name leave the source null,
						// so the filters never match.
						string memberFilterSource			= null;
						switch ( aSearchMode )
						{
							case MembersSearchMode.msmCaption:
								memberFilterSource			= member.Caption;
								break;

							case MembersSearchMode.msmUniqueName:
								memberFilterSource			= member.Key;
								break;
						}

						if ( !string.IsNullOrEmpty( memberFilterSource ) )
						{
							if ( aAproximateMode )
							{
								foreach ( string filter in aFilters )
								{
									// Only the member text is lowered, so a filter matches here
									// only if it is itself in lower case; for example "sales"
									// matches "Net Sales" but "Sales" does not.
									if ( memberFilterSource.ToLower().Contains( filter ) )
									{
										check				= true;
										break;
									}
								}
							}
							else
							{
								foreach ( string filter in aFilters )
								{
									// Each filter is used as a regular expression.
									// IgnorePatternWhitespace drops unescaped spaces from the
									// pattern, so "net sales" is matched as "netsales".
									if ( System.Text.RegularExpressions.Regex.IsMatch( memberFilterSource.ToLower(), filter, System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.Singleline | System.Text.RegularExpressions.RegexOptions.IgnorePatternWhitespace | System.Text.RegularExpressions.RegexOptions.CultureInvariant ) )
									{
										check			= true;
										break;
									}
								}
							}
						}
					}

					// Writes through the row data, so no EventNodeChecked is raised for checks
					// made here.
					this.NodeCheck( aRoot, check );
					if ( check )
					{
						result						= true;
					}
				}
			}

			return result;
		}



		/// <summary>
		/// Clears selected items.
		/// </summary>
		/// <param name="aNodes">Nodes which selection to clear.</param>
		private static void SelectedItemsClear( TreeListNodes aNodes )
		{
			foreach ( TreeListNode node in aNodes )
			{
				if ( ( (OlapMetadataObjectBase)node.Tag ).CanCheck && (bool)node.GetValue( COLUMN_CHECK ) )
				{
					// Clears the flag through the indexer without raising EventNodeChecked.
					node[ COLUMN_CHECK ]	= false;
				}

				SelectedItemsClear( node.Nodes );
			}
		}



		/// <summary>
		/// Gets selected items.
		/// </summary>
		/// <param name="aNodes">Nodes from which to get.</param>
		/// <returns>Selected items.</returns>
		private static IList SelectedItemsGet( TreeListNodes aNodes )
		{
			ArrayList result					= new ArrayList();

			foreach ( TreeListNode node in aNodes )
			{
				if ( ( (OlapMetadataObjectBase)node.Tag ).CanCheck && (bool)node.GetValue( COLUMN_CHECK ) )
				{
					// Collects the Tag objects of checked, checkable nodes in pre-order: a parent
					// comes before its descendants.
					result.Add( node.Tag );
				}

				result.AddRange( SelectedItemsGet( node.Nodes ) );
			}

			return result;
		}



		/// <summary>
		/// Gets selected items ID.
		/// </summary>
		/// <param name="aNodes">Nodes from which to get.</param>
		/// <returns>Selected items IDs.</returns>
		private ArrayList SelectedItemsIDGet( TreeListNodes aNodes )
		{
			ArrayList result					= new ArrayList();

			foreach ( TreeListNode node in aNodes )
			{
				if ( ( (OlapMetadataObjectBase)node.Tag ).CanCheck && (bool)node.GetValue( COLUMN_CHECK ) )
				{
					// In role-restriction mode captions identify items instead of IDs;
					// SelectedItemsIDSet(IList) matches by Caption in the same mode, so the two
					// stay symmetric.
					result.Add( this._IsRoleRestrictionsKPIs ? ( (OlapMetadataObjectBase)node.Tag ).Caption : ( (OlapMetadataObjectBase)node.Tag ).ID );
                }

				result.AddRange( SelectedItemsIDGet( node.Nodes ) );
			}

			return result;
		}



		/// <summary>
		/// Set selected items.
		/// </summary>
		/// <param name="aNodes">Nodes to work with.</param>
		/// <param name="aIDs">IDs to check.</param>
		private void SelectedItemsSet( TreeListNodes aNodes, IList aIDs )
		{
			foreach ( TreeListNode node in aNodes )
			{
				// Only the given level is searched, with no recursion. NodeCheck toggles, so a
				// listed node that is already checked is cleared.
				if ( aIDs.Contains( ( (OlapMetadataObjectBase)node.Tag ).ID ) )
				{
					this.NodeCheck( node );
				}
			}
		}



		/// <summary>
		/// Set selected items IDs.
		/// </summary>
		/// <param name="aNodes">Nodes to work with.</param>
		/// <param name="aIDs">IDs with which to work.</param>
		/// <param name="aCount">Count of items.</param>
		private void SelectedItemsIDSet( TreeListNodes aNodes, IList aIDs, ref int aCount )
		{
			foreach ( TreeListNode node in aNodes )
			{
				OlapMetadataObjectBase item		= (OlapMetadataObjectBase)node.Tag;
				// Matches by Caption in role-restriction mode and by ID otherwise, like
				// SelectedItemsIDGet.
				if ( item.CanCheck && ( !this._IsRoleRestrictionsKPIs ? aIDs.Contains( item.ID ) : aIDs.Contains( item.Caption ) ) )
				{
					if ( !(bool)node.GetValue( COLUMN_CHECK ) )
					{
						node[ COLUMN_CHECK ]	= true;
						this.EventNodeCheckedRaise();
					}

					// Counts down for each match, including nodes already checked. With IDs {a,
					// b}, count goes 2 to 1 to 0 and the walk stops. An ID that is not found, or a
					// repeated ID, keeps the count above zero, so the whole tree is walked.
					--aCount;
				}

				if ( aCount == 0 )
				{
					break;
				}

				int countLast					= aCount;
				// Expanding a node fires BeforeExpand, which loads children if needed; the node is
				// collapsed again when its subtree holds no match.
				node.Expanded					= true;
				this.SelectedItemsIDSet( node.Nodes, aIDs, ref aCount );

				// This case is not last found node and not found children in this node.
				if ( countLast == aCount )
				{
					node.Expanded				= false;
				}
			}
		}



		/// <summary>
		/// Set selected items IDs.
		/// </summary>
		/// <param name="aNodes">Nodes to work with.</param>
		/// <param name="aIDs">IDs with which to work.</param>
		/// <param name="aIndex">Current level index.</param>
		private void SelectedItemsIDSet( TreeListNodes aNodes, string[] aIDs, int aIndex )
		{
			// aIDs is a path of IDs from the top level down, for example {"A", "B", "C"}: "A" is
			// expanded at level 0, "B" at level 1, and "C" is checked. The path needs at least one
			// element.
			string id							= aIDs[ aIndex ];

			foreach ( TreeListNode node in aNodes )
			{
				OlapMetadataObjectBase item	= (OlapMetadataObjectBase)node.Tag;

				if ( item.ID == id )
				{
					if ( aIndex == aIDs.Length - 1 )
					{
						if ( item.CanCheck && !(bool)node.GetValue( COLUMN_CHECK ) )
						{
							node[ COLUMN_CHECK ]	= true;
							this.EventNodeCheckedRaise();
						}
					}
					else
					{
						node.Expanded			= true;
						this.SelectedItemsIDSet( node.Nodes, aIDs, aIndex + 1 );
					}

					// Stops at the first node with the matching ID at each level; an ID missing
					// from the path ends the search without checking anything.
					break;
				}
			}
		}



		/// <summary>
		/// Looks for a direct match among these siblings first, then descends only into folder
		/// nodes, expanding each while it is searched and collapsing it again when the object is
		/// not found inside.
		/// </summary>
		private bool SelectNodeInternal( OlapMetadataObjectBase aObject, TreeListNodes aNodes )
		{
			foreach ( TreeListNode node in aNodes )
			{
				if ( node.Tag == aObject )
				{
					this.FocusedNode			= node;
					return true;
				}
			}

			foreach ( TreeListNode node in aNodes )
			{
				node.Expanded					= true;
				if
				(
					node.Tag is OlapTreeFolderObjectBase
					&&
					this.SelectNodeInternal( aObject, node.Nodes )
				)
				{
					return true;
				}

				node.Expanded					= false;
			}

			return false;
		}



		/// <summary>
		/// Same search as the folder version, but it descends only into nodes whose ID is one of
		/// aParentsIDs, the ancestor chain of the object being looked for.
		/// </summary>
		private bool SelectNodeInternal( OlapMetadataObjectBase aObject, TreeListNodes aNodes, ICollection<string> aParentsIDs )
		{
			foreach ( TreeListNode node in aNodes )
			{
				if ( node.Tag == aObject )
				{
					this.FocusedNode			= node;
					return true;
				}
			}

			foreach ( TreeListNode node in aNodes )
			{
				node.Expanded					= true;
				if
				(
					aParentsIDs.Contains( ( (OlapMetadataObjectBase)node.Tag ).ID )
					&&
					this.SelectNodeInternal( aObject, node.Nodes, aParentsIDs )
				)
				{
					return true;
				}

				node.Expanded					= false;
			}

			return false;
		}



		/// <summary>
		/// Appends nodes for the given item.
		/// </summary>
		/// <param name="aSets">sets for which children should be appended.</param>
		/// <param name="aParentID">parent id.</param>
		private void SetsAppend( OlapSetCollectionBase aSets, int aParentID )
		{
			this.BeginUpdate();

			try
			{
				bool hasFolders				= false;

				foreach ( OlapSetObjectBase set in aSets.Values )
				{
					int parentID			= aParentID;

					if ( !string.IsNullOrEmpty( set.DisplayFolder ) )
					{
						hasFolders			= true;
						string uniqueID		= string.Empty;

						foreach ( string displayFolder in set.DisplayFolder.Split( '\\' ) )
						{
							if ( uniqueID.Length > 0 )
							{
								uniqueID	+= "\\";
							}

							uniqueID		+= displayFolder;
							TreeListNode node	= this.FindNodeByFieldValue( COLUMN_ID, uniqueID );

							// Mirrors MeasuresAppend: folders are looked up by accumulated path
							// and created when missing, with "CalculatedSets" getting a localized
							// caption. Unlike measures, folders are created with false for their
							// third argument.
							parentID		=
								( node != null ) ?
								node.Id :
								this.SetOrFolderAppend
								(
									new OlapTreeFolderObjectBase
									(
										uniqueID,
										( uniqueID == "CalculatedSets" ) ? ResourceUtils.StringGet( OlapTree_CalculatedSetsFolder_Caption, typeof( OlapFormsFrameworkDefs ).Assembly ) : displayFolder,
										false
									),
									parentID
								);
						}
					}

					this.SetOrFolderAppend( set, parentID );
				}

				// As in MeasuresAppend, this also decides whether nodes can expand at all.
				this.OptionsView.ShowRoot	= hasFolders;
			}
			finally
			{
				this.EndUpdate();
			}
		}



		// Properties --------------------------------------------------------------

		protected BarManagerHolder BarManagerHolder
		{
			// Created on first access with the BarManager and ResourceAssembly current then; later
			// changes to BarManager do not reach an existing holder.
			get { return ( this._BarManagerHolder != null ) ? this._BarManagerHolder : ( this._BarManagerHolder = new BarManagerHolder( this.BarManager, this.ResourceAssembly ) ); }
		}



		protected Assembly ResourceAssembly
		{
			get { return this._ResourceAssembly; }
			private set { this._ResourceAssembly = value; }
		}



		// Methods -----------------------------------------------------------------

		/// <summary>
		/// Data bind.
		/// </summary>
		public virtual void DataBind()
		{
			// Rebuilding clears the nodes and recreates the columns, so check states and expansion
			// are lost on every bind.
			this.Nodes.Clear();
			this.ColumnsInitialize();

			switch ( this._TreeType )
			{
				case OlapTreeType.ottDefault:
					// General objects are appended at the top level (null parent node); their
					// children load when a node expands.
					this.NodesAppend( this.DataSource, null );
					break;

				case OlapTreeType.ottMeasures:
					// The cast requires DataSource to be a measure collection when TreeType is
					// ottMeasures, and a set collection for ottSets.
					MeasuresAppend( (OlapMeasureCollectionBase)this.DataSource, ROOT_ID );
					break;

				case OlapTreeType.ottSets:
					SetsAppend( (OlapSetCollectionBase)this.DataSource, ROOT_ID );
					break;
			}

			// Only top-level nodes are expanded; expanding them can trigger child loading through
			// BeforeExpand.
			if ( this.RootAlwaysExpanded )
			{
				foreach ( TreeListNode node in this.Nodes )
				{
					node.Expanded			= true;
				}
			}
		}



		/// <summary>
		/// Expands all nodes to the specified level.
		/// </summary>
		/// <param name="aLevel"></param>
		public void ExpandTo( int aLevel )
		{
			this.BeginUpdate();
			try
			{
				ExpandTo( this.Nodes, 0, aLevel );
			}
			finally
			{
				this.EndUpdate();
			}
		}



		public void FindFormDispose()
		{
			if ( this._findForm != null )
			{
				// Handlers are detached before Dispose so the closing form cannot call back into
				// this tree.
				this._findForm.Closed		-= this.FindForm_Closed;
				this._findForm.EventFindNext	-= this.FindForm_EventFindNext;
				this._findForm.Dispose();
				this._isFindFormOpened		= false;
				this._findForm				= null;
			}
		}



		public void FindFormShow()
		{
			if ( this._FindAllowed )
			{
				// The flag stops a second dialog from opening while one is shown; it is reset only
				// by FindFormDispose.
				if ( !this._isFindFormOpened )
				{
					FindForm findForm		= new FindForm();
					findForm.Location		= this._FindFormLocation;
					this._findForm			= findForm;
					this._findForm.Closed	+= this.FindForm_Closed;
					this._findForm.EventFindNext	+= this.FindForm_EventFindNext;
					this._isFindFormOpened	= true;
					// Shown modeless and owned by the tree, so the user can keep working in the
					// tree while searching.
					this._findForm.Show( this );
				}
			}
		}



		public static Image ImageByIndexGet( int aIndex )
		{
			// Index into the shared node-icon collection, the same one used for node images and
			// the drag cursor.
			return _images.Images[ aIndex ];
		}



		/// <summary>
		/// Check all items.
		/// </summary>
		public void ItemsSelectAll()
		{
			if ( this.CanCheck )
			{
				this.ItemsSelectAll( this.Nodes );
			}
		}



		/// <summary>
		/// Calculates leaf checks.
		/// </summary>
		/// <returns>True or False.</returns>
		public bool LeafNodesCheck()
		{
			return LeafNodesCheck( null );
		}



		/// <summary>
		/// Gets members.
		/// </summary>
		/// <returns>Found members.</returns>
		public IList MembersGet( out IList aSelectedIDs )
		{
			if ( this.CanCheck )
			{
				List<OlapMemberObjectBase> members	= new List<OlapMemberObjectBase>();
				aSelectedIDs						= new List<string>();
				// The returned list holds members in child-before-parent order; aSelectedIDs holds
				// only the directly checked IDs. Both are null when check boxes are off.
				MembersGet( this.Nodes, members, aSelectedIDs );
				return members;
			}
			else
			{
				aSelectedIDs						= null;
				return null;
			}
		}



		public TreeListNode NodeGet( Point aPoint )
		{
			return this.NodeGet( aPoint, false );
		}



		public TreeListNode NodeGet( Point aPoint, bool aIncludeButton )
		{
			TreeListHandler h					= this.Handler;
			TreeListHitTest hitInfo				= h.GetHitTest( aPoint );
			// Only hits on the row area return a node. The expand button counts only when
			// aIncludeButton is true, so callers can tell an expand click from a row click.
			if
			(
				hitInfo.HitInfoType == HitInfoType.Cell
				||
				hitInfo.HitInfoType == HitInfoType.Row
				||
				hitInfo.HitInfoType == HitInfoType.RowIndicator
				||
				hitInfo.HitInfoType == HitInfoType.RowIndent
				||
				hitInfo.HitInfoType == HitInfoType.RowPreview
				||
				hitInfo.HitInfoType == HitInfoType.SelectImage
				||
				hitInfo.HitInfoType == HitInfoType.StateImage
				||
				(
					hitInfo.HitInfoType == HitInfoType.Button
					&&
					aIncludeButton
				)
			)
			{
				return hitInfo.Node;
			}

			return null;
		}



		public void NodeRemove( string aKeyID )
		{
			this.BeginUpdate();

			try
			{
				TreeListNode vchNode				= this.FindNodeByKeyID( aKeyID );
				if ( vchNode != null )
				{
					// Only a parent that is a folder gets its Children updated; a node at the top
					// level has no parent and is just removed.
					OlapTreeFolderObjectBase folder	= ( vchNode.ParentNode != null ) ? vchNode.ParentNode.Tag as OlapTreeFolderObjectBase : null;
					if ( folder != null )
					{
						folder.Children.Remove( aKeyID );

						// When the folder becomes empty, it is unregistered from its own parent
						// object and its node is removed as well.
						if ( folder.Children.Count == 0 )
						{
							if ( vchNode.ParentNode.ParentNode != null )
							{
								( (OlapMetadataObjectBase)vchNode.ParentNode.ParentNode.Tag ).Children.Remove( folder.ID );
							}

							this.Nodes.Remove( vchNode.ParentNode );
						}
					}

					this.Nodes.Remove( vchNode );
				}
			}
			finally
			{
				this.EndUpdate();
			}
		}



		/// <summary>
		/// Recalculates nodes check to match members.
		/// </summary>
		/// <param name="aIDs">Members to find.</param>
		/// <param name="aFilter">Filter to find.</param>
		/// <param name="aSearchMode">Search mode.</param>
		/// <param name="aAproximateMode">Aproximate mode.</param>
		/// <returns>True if check.</returns>
		public bool NodesCheck( IList aIDs, IEnumerable<string> aFilters, MembersSearchMode aSearchMode, bool aAproximateMode )
		{
			// Searches the whole tree; see NodesCheck(TreeListNode, ...) for how IDs and filters
			// are applied.
			return NodesCheck( null, aIDs, aFilters, aSearchMode, aAproximateMode );
		}



		/// <summary>
		/// Returns 1 if any item is checked, otherwise 0.
		/// </summary>
		/// <returns>Count of selected items.</returns>
		public int SelectedCountGet()
		{
			// Any check anywhere in the tree gives 1, no matter how many nodes are checked.
			if ( this.CanCheck )
			{
				if ( IsSelected( this.Nodes ) )
				{
					return 1;
				}
			}

			return 0;
		}



		/// <summary>
		/// Gets selected items.
		/// </summary>
		/// <returns>Selected items.</returns>
		public IList SelectedItemsGet()
		{
			if ( this.CanCheck )
			{
				return SelectedItemsGet( this.Nodes );
			}

			return null;
		}



		/// <summary>
		/// Clears selected items.
		/// </summary>
		public void SelectedItemsClear()
		{
			if ( this.CanCheck )
			{
				SelectedItemsClear( this.Nodes );
			}
		}



		/// <summary>
		/// Gets selected item.
		/// </summary>
		/// <returns>Selected item.</returns>
		public string SelectedItemIDGet()
		{
			if ( this.FocusedNode != null )
			{
				// Uses the focused node, not the check boxes, and returns ID even in
				// role-restriction mode.
				return ( (OlapMetadataObjectBase)this.FocusedNode.Tag ).ID;
			}

			return string.Empty;
		}



		/// <summary>
		/// Gets selected items.
		/// </summary>
		/// <returns>Selected items.</returns>
		public ArrayList SelectedItemsIDGet()
		{
			if ( this.CanCheck )
			{
				return SelectedItemsIDGet( this.Nodes );
			}

			return null;
		}



		/// <summary>
		/// Set selected items IDs.
		/// </summary>
		/// <param name="aIDs">IDs with which to work.</param>
		public void SelectedItemsIDSet( IList aIDs )
		{
			if ( this.CanCheck )
			{
				if ( aIDs != null )
				{
					// count is the number of IDs still to find; the walk stops early once it
					// reaches zero.
					int count = aIDs.Count;
					SelectedItemsIDSet( this.Nodes, aIDs, ref count );
				}
			}
		}



		/// <summary>
		/// Set selected items IDs.
		/// </summary>
		/// <param name="aIDs">IDs with which to work.</param>
		public void SelectedItemsIDSet( string[][] aIDs )
		{
			if ( this.CanCheck )
			{
				if ( aIDs != null )
				{
					// Each entry is a separate top-down ID path, handled one after another.
					foreach ( string[] id in aIDs )
					{
						SelectedItemsIDSet( this.Nodes, id, 0 );
					}
				}
			}
		}



		/// <summary>
		/// Set selected items.
		/// </summary>
		/// <param name="aIDs">IDs to check.</param>
		public void SelectedItemsSet( IList aIDs )
		{
			if ( this.CanCheck )
			{
				if ( aIDs != null )
				{
					this.SelectedItemsSet( this.Nodes, aIDs );
				}
			}
		}



		public void SelectNode( OlapMetadataObjectBase aObject )
		{
			// Only top-level nodes are compared, by object reference; no match clears the focus.
			foreach ( TreeListNode node in this.Nodes )
			{
				if ( node.Tag == aObject )
				{
					this.FocusedNode		= node;
					return;
				}
			}

			this.FocusedNode				= null;
		}



		public void SelectNode( OlapMetadataObjectBase aObject, bool aIncludeChildren )
		{
			foreach ( TreeListNode node in this.Nodes )
			{
				if ( node.Tag == aObject )
				{
					this.FocusedNode		= node;
					return;
				}
			}

			// When there is no top-level match, a null object or aIncludeChildren false leaves the
			// focus cleared.
			if ( aObject != null )
			{
				if ( aIncludeChildren )
				{
					// Measures and sets sit under display folders, so only folder nodes are
					// searched; other objects are found through their ParentObject chain.
					if
					(
						aObject is OlapMeasureObjectBase
						||
						aObject is OlapSetObjectBase
					)
					{
						foreach ( TreeListNode node in this.Nodes )
						{
							node.Expanded	= true;
							if
							(
								node.Tag is OlapTreeFolderObjectBase
								&&
								this.SelectNodeInternal( aObject, node.Nodes )
							)
							{
								return;
							}

							node.Expanded	= false;
						}
					}
					else
					{
						IList<string> parentsIDs	= new List<string>();
						// Collects the IDs of all ancestors, nearest first; an object with no
						// parent gets no deeper search.
						for ( OlapMetadataObjectBase parent = aObject.ParentObject; parent != null; parent = parent.ParentObject )
						{
							parentsIDs.Add( parent.ID );
						}

						if ( parentsIDs.Count > 0 )
						{
							foreach ( TreeListNode node in this.Nodes )
							{
								// Each top-level node is expanded while it is tested and collapsed
								// again if the object is not found beneath it.
								node.Expanded	= true;
								if
								(
									parentsIDs.Contains( ( (OlapMetadataObjectBase)node.Tag ).ID )
									&&
									this.SelectNodeInternal( aObject, node.Nodes, parentsIDs )
								)
								{
									return;
								}

								node.Expanded	= false;
							}
						}
					}
				}
			}

			this.FocusedNode				= null;
		}



		/// <summary>
		/// Raises the KeyDown event.
		/// </summary>
		/// <param name="aEventArgs">The EventArgs.</param>
		protected override void OnKeyDown( KeyEventArgs aEventArgs )
		{
			// The base handler runs first so normal TreeList key handling, such as focus movement,
			// happens before these extra bindings.
			base.OnKeyDown( aEventArgs );

			switch ( aEventArgs.KeyData )
			{
				case Keys.Space:
					// In read-only mode Space does nothing, while navigation keys still work.
					if ( this.ReadOnly )
						break;
					this.NodeCheck( this.FocusedNode );
					break;

				case Keys.Return:
					if ( this.FocusedNode == null )
						break;
					this.FocusedNode.Expanded	= !this.FocusedNode.Expanded;
					break;

				case Keys.Left:
					if ( this.FocusedNode == null )
						break;
					// Left collapses an expanded node; on a collapsed node it moves focus to the
					// parent, and does nothing at the top level.
					if ( this.FocusedNode.Expanded )
					{
						this.FocusedNode.Expanded	= false;
					}
					else if ( this.FocusedNode.ParentNode != null )
					{
						this.FocusedNode		= this.FocusedNode.ParentNode;
					}
					break;

				case Keys.Right:
					if ( this.FocusedNode == null )
						break;
					// Right moves to the first child only when already expanded; otherwise it
					// expands, which may load children.
					if ( this.FocusedNode.Expanded )
					{
						this.FocusedNode		= this.FocusedNode.FirstNode;
					}
					else
					{
						this.FocusedNode.Expanded	= true;
					}
					break;

				case ( Keys.F | Keys.Control ):
					this.FindFormShow();
					break;
			}
		}



		/// <summary>
		/// Raises the MouseDown event.
		/// </summary>
		/// <param name="aEventArgs">The EventArgs.</param>
		protected override void OnMouseDown( MouseEventArgs aEventArgs )
		{
			if ( aEventArgs.Button == MouseButtons.Right )
			{
				// A right press is first replayed as a left press so the node under the pointer is
				// focused before the real right-button handling.
				base.OnMouseDown( new MouseEventArgs( MouseButtons.Left, aEventArgs.Clicks, aEventArgs.X, aEventArgs.Y, aEventArgs.Delta ) );
			}
			base.OnMouseDown( aEventArgs );

			if ( aEventArgs.Button == MouseButtons.Left && !this.ReadOnly )
			{
				TreeListHitInfo hi			= this.CalcHitInfo( new Point( aEventArgs.X, aEventArgs.Y ) );
				// Clicking the state image toggles the check, but not in read-only mode.
				if ( hi.HitInfoType == HitInfoType.StateImage )
				{
					this.NodeCheck( hi.Node );
				}
			}

			if ( this.CanDrag )
			{
				TreeListNode node			= this.Handler.GetHitTest( new Point( aEventArgs.X, aEventArgs.Y ) ).Node;

				// Only enabled non-folder nodes can be dragged; any other press clears a pending
				// drag object.
				this._dragObject			=
					(node != null)
					&&
					node.Tag != null
					&&
					( (OlapMetadataObjectBase)node.Tag ).Enabled
					&&
					!( node.Tag is OlapTreeFolderObjectBase ) ?

					new OlapDragDropObject( (OlapMetadataObjectBase)node.Tag ) :
					null;

				if ( this._dragObject != null )
				{
					DragCursorHelper.SetDragCursor( this._dragObject.MetadataObject.Caption, _images.Images[ this._dragObject.MetadataObject.ImageIndex ] );
				}
			}
		}



		/// <summary>
		/// Raises the MouseMove event.
		/// </summary>
		/// <param name="aEventArgs">The EventArgs.</param>
		protected override void OnMouseMove( MouseEventArgs aEventArgs )
		{
			const string SourceFunc						= "OlapTree.OnMouseMove()";

			Tracer.Write( TraceLevel.Verbose, SourceFunc, TraceComment.Enter );

			Tracer.Write( TraceLevel.Verbose, SourceFunc, "Calling TreeList.OnMouseMove()" );
			base.OnMouseMove( aEventArgs );

			Tracer.Write( TraceLevel.Verbose, SourceFunc, "Checking _dragObject" );
			// No pending drag object means mouse down was not on a draggable node.
			if ( this._dragObject == null )
			{
				Tracer.Write( TraceLevel.Verbose, SourceFunc, TraceComment.Exit );
				return;
			}

			Tracer.Write( TraceLevel.Verbose, SourceFunc, "Checking aEventArgs.Button" );
			// Moving without the left button cancels the drag prepared on mouse down.
			if ( aEventArgs.Button != MouseButtons.Left )
			{
				Tracer.Write( TraceLevel.Verbose, SourceFunc, "Nulling _dragObject" );
				this._dragObject						= null;
			}
			else
			{
				Tracer.Write( TraceLevel.Verbose, SourceFunc, "Calling Control.DoDragDrop()" );
				// DoDragDrop blocks until the drop ends, so an exception recorded on the drag
				// object during the drag can be checked straight afterwards.
				this.DoDragDrop( this._dragObject, DragDropEffects.Move );

				Tracer.Write( TraceLevel.Verbose, SourceFunc, "Checking _dragObject.Exception" );
				if ( this._dragObject != null && this._dragObject.Exception != null )
				{
					Tracer.Write( TraceLevel.Verbose, SourceFunc, "Wrapping and Rethrowing _dragObject.Exception" );
					// The recorded exception is wrapped so it surfaces on this thread instead of
					// being lost inside the drag operation.
					throw new ExceptionFramework( "An exception occured while performing DoDragDrop().", this._dragObject.Exception );
				}
			}

			Tracer.Write( TraceLevel.Verbose, SourceFunc, TraceComment.Exit );
		}



		protected virtual void OlapTreeBeforeCollapse( object aSender, BeforeCollapseEventArgs aEventArgs )
		{
			if ( aEventArgs.CanCollapse )
			{
				OlapTreeFolderObjectBase folder	= aEventArgs.Node.Tag as OlapTreeFolderObjectBase;

				if ( folder != null )
				{
					// The folder's Collapse result becomes its icon, so collapsed and expanded
					// folders can show different images.
					aEventArgs.Node.SelectImageIndex	= aEventArgs.Node.ImageIndex = folder.Collapse();
				}
			}
		}



		protected virtual void OlapTreeBeforeExpand( object aSender, BeforeExpandEventArgs aEventArgs )
		{
			// Expansion is blocked whenever root lines are hidden; MeasuresAppend and SetsAppend
			// hide them when no display folders exist.
			if ( !this.OptionsView.ShowRoot )
			{
				aEventArgs.CanExpand		= false;
				return;
			}

			OlapMetadataObjectBase parent	= (OlapMetadataObjectBase)aEventArgs.Node.Tag;
			// Children are reloaded when they were never fetched, or when the node count differs
			// from the object's Children count, for example after MeasureOrFolderAppend registered
			// an item in a folder.
			if (
				( parent.Children.IsFetched == false )
				||
				( aEventArgs.Node.Nodes.Count != parent.Children.Count )
			)
			{
				if ( parent.Children.IsFetched == false )
				{
					parent.Children.Fetch();
				}

				// Existing child nodes are dropped and rebuilt from Children, so their check
				// states are lost.
				aEventArgs.Node.Nodes.Clear();
				this.NodesAppend( parent.Children, aEventArgs.Node );
			}

			if ( aEventArgs.CanExpand )
			{
				// A folder gets its expanded icon only when it actually has child nodes.
				if ( aEventArgs.Node.Nodes.Count > 0 )
				{
					OlapTreeFolderObjectBase folder	= aEventArgs.Node.Tag as OlapTreeFolderObjectBase;

					if ( folder != null )
					{
						aEventArgs.Node.SelectImageIndex	= aEventArgs.Node.ImageIndex = folder.Expand();
					}
				}
			}
		}



		protected override void RaiseGetStateImage( TreeListNode aNode, ref int aNodeImageIndex )
		{
			base.RaiseGetStateImage( aNode, ref aNodeImageIndex );

			// State image 1 shows a checked node, 2 an unchecked one, and -1 shows none, which
			// hides the box when checks are off or the object cannot be checked.
			aNodeImageIndex						= ( this.CanCheck && aNode.Tag != null && ( (OlapMetadataObjectBase)aNode.Tag ).CanCheck ) ?
				( (bool)aNode.GetValue( COLUMN_CHECK ) ? 1 : 2 ) :
				-1;
		}



		/// <summary>
		/// Appends set or folder node.
		/// </summary>
		/// <param name="aItem">Item to append.</param>
		/// <param name="aParentID">parent id.</param>
		protected int SetOrFolderAppend( OlapMetadataObjectBase aItem, int aParentID )
		{
			OlapSetObjectBase set				= aItem as OlapSetObjectBase;
			TreeListNode node					= FindNodeByID( aParentID );

			if ( node != null )
			{
				OlapMetadataObjectBase parent	= node.Tag as OlapMetadataObjectBase;
				if ( parent != null )
				{
					// As in MeasureOrFolderAppend, the item is registered in the parent object's
					// Children only once, keyed by UniqueID; there is no KPI bookkeeping for sets.
					if ( !parent.Children.Contains( aItem.UniqueID ) )
					{
						parent.Children.Add( aItem.UniqueID, aItem );
						node.SelectImageIndex	= node.ImageIndex = parent.ImageIndex;
					}
				}
			}

			TreeListNode newNode				=
				AppendNode
				(
					new object[]
					{
						(set != null) ? set.Caption : aItem.Caption,
						aItem.UniqueID,
						false
					},
					aParentID,
					aItem.ImageIndex,
					aItem.ImageIndex,
					0
				);

			// Folders report children so they can expand; sets are leaves.
			newNode.HasChildren					= (set == null);
			newNode.Tag							= aItem;
			return newNode.Id;
		}



		// Properties --------------------------------------------------------------

		[Browsable( false )]
		public virtual BarManager BarManager
		{
			get { return this._BarManager; }
			set { this._BarManager = value; }
		}


		/// <summary>
		/// Specifies whether check boxes are displayed.
		/// </summary>
		[DefaultValue( false )]
		public bool CanCheck
		{
			get { return this._CanCheck; }

			set
			{
				if ( this._CanCheck != value )
				{
					this._CanCheck				= value;
					// Switching check boxes on attaches the shared state images; switching them
					// off removes them, so RaiseGetStateImage's indexes stop being drawn.
					StateImageList				= this.CanCheck ? OlapTree._states : null;
				}
			}
		}



		/// <summary>
		/// Gets or sets whether tree allows dragging.
		/// </summary>
		[DefaultValue( true )]
		public bool CanDrag
		{
			get { return this._CanDrag; }
			set { this._CanDrag = value; }
		}



		/// <summary>
		/// Gets or sets data source.
		/// </summary>
		[Browsable( false )]
		[DefaultValue( null )]
		public OlapMetadataCollectionBase DataSource
		{
			get { return this._DataSource; }
			set { this._DataSource = value; }
		}



		/// <summary>
		/// Enables or disables this component.
		/// </summary>
		[DefaultValue( true )]
		public new bool Enabled
		{
			get { return base.Enabled; }

			set
			{
				// Hides the base property so the colors switch between enabled and disabled when
				// it changes.
				base.Enabled				= value;
				this.ColorsUpdate();
			}
		}



		[DefaultValue( false )]
		public bool FindAllowed
		{
			get { return this._FindAllowed; }
			set { this._FindAllowed = value; }
		}



		public Point FindFormLocation
		{
			get { return this._FindFormLocation; }
			set { this._FindFormLocation = value; }
		}



		[DefaultValue( false )]
		public bool IsRoleRestrictionsKPIs
		{
			get { return this._IsRoleRestrictionsKPIs; }
			set { this._IsRoleRestrictionsKPIs = value; }
		}



		/// <summary>
		/// Gets or sets whether tree is in read only mode. This doesn't refer to checked items only.
		/// </summary>
		[DefaultValue( false )]
		public bool ReadOnly
		{
			get { return this._ReadOnly; }
			set { this._ReadOnly = value; }
		}



		/// <summary>
		/// All nodes are (always) expanded.
		/// </summary>
		[DefaultValue( false )]
		public bool RootAlwaysExpanded
		{
			get { return this._RootAlwaysExpanded; }

			set
			{
				if ( this._RootAlwaysExpanded != value )
				{
					this._RootAlwaysExpanded = value;
					// Only a change from false to true expands the top-level nodes; setting it
					// back to false does not collapse them.
					if ( this._RootAlwaysExpanded )
					{
						// The flag is raised only while these expansions run, so code that reads
						// IsHandlingNodesSelection can tell them apart from user actions.
						this.IsHandlingNodesSelection	= true;
						foreach ( TreeListNode node in this.Nodes )
						{
							node.Expanded	= true;
						}
						this.IsHandlingNodesSelection	= false;
					}
				}
			}
		}



		/// <summary>
		/// Gets or sets tree type.
		/// </summary>
		public OlapTreeType TreeType
		{
			get { return this._TreeType; }

			set
			{
				// Assigning TreeType does not rebind; DataBind must be called to load nodes for
				// the new type.
				this._TreeType				= value;
				this.ColorsUpdate();
			}
		}



		// Events ------------------------------------------------------------------

		/// <summary>
		/// Occurs when the action in tree is performed.
		/// </summary>
		public event EventHandlerOlapTreeAction EventAction
		{
			add { this.Events.AddHandler( _EventAction, value ); }
			remove { this.Events.RemoveHandler( _EventAction, value ); }
		}



		/// <summary>
		/// Occurs when the node check state changes.
		/// </summary>
		public event EventHandlerNodeChecked EventNodeChecked
		{
			add { this.Events.AddHandler( _EventNodeChecked, value ); }
			remove { this.Events.RemoveHandler( _EventNodeChecked, value ); }
		}



		// Static ------------------------------------------------------------------

		static OlapTree()
		{
			// Both image collections are loaded once per process and shared by every tree.
			_states = AdvancedImageCollection.ImageCollectionGet(
				typeof(OlapTree),
				"OlapTreeStates.png",
				new Size(13, 13));

			// Load images.
			_images = AdvancedImageCollection.ImageCollectionGet( typeof( OlapTree ), new Size( 16, 16 ) );
		}



		// IActionListener implementations -----------------------------------------

		object IActionListener.ActionPerform( object aKey, object aState )
		{
			// Keys not allowed by the action collection are ignored. The result is always null,
			// even after the action runs.
			if ( !this.Actions.IsAllowed( aKey ) )
			{
				return null;
			}

			Cursor oldCursor					= this.Cursor;
			// The wait cursor is restored in the finally even when the virtual ActionPerform
			// throws.
			this.Cursor							= Cursors.WaitCursor;
			try
			{
				this.ActionPerform( aKey, aState );
			}
			finally
			{
				this.Cursor						= oldCursor;
			}

			return null;
		}



		[Browsable( false )]
		public ActionCollection Actions
		{
			get { return this._Actions; }
		}



		bool IActionListener.ReadOnly
		{
			// The listener counts as read-only when the tree is disabled, regardless of the
			// ReadOnly property.
			get { return ( !this.Enabled ); }
		}



		// IMultiLanguage implementations ------------------------------------------

		void IMultiLanguage.LanguageUpdate()
		{
			// Layout is suspended around relocalization and resumed without forcing a layout pass.
			this.SuspendLayout();
			try
			{
				this.LanguageUpdate();
			}
			finally
			{
				this.ResumeLayout( false );
			}
		}



		Assembly IMultiLanguage.ResourceAssembly
		{
			get { return this.ResourceAssembly; }
		}
	}
}
