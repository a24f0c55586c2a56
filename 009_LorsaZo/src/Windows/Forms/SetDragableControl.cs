/*
 * A toolbar-style drag token for an OLAP set, configured through an XML "Set" node with optional
 * hierarchy level. A constructor builds a popup tree of the hierarchy's levels, and the Level
 * property and XmlConfiguration setter keep the chosen level, the "LevelID" attribute and the tree
 * selection in step. Left and right buttons appear only when the set spans more than one level, or
 * can move up or down, and denied levels disable them. Button clicks and the context menu are
 * turned into named actions raised through the base class rather than being handled here.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using FormsFramework.Windows.Forms;
using FrameworkBase.Exceptions;
using FrameworkBase.Utils;
using OlapFormsFramework.Windows.Forms.Editors;
using OlapFramework.Olap.Metadata;
using LorsaZo.Olap.Basic;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace LorsaZo.Windows.Forms
{
	public class SetDragableControl : OlapDragableXmlControl
	{
		public const string ACTION_CONVERT_TO_SELECTION = "ConvertToSelection";
		public const string ACTION_DRILL_DOWN = "DrillDown";
		public const string ACTION_DRILL_UP = "DrillUp";
		public const string ACTION_SET_EDIT = "SetEdit";

		private bool										_CanLevels = false;
		private bool									    _CanUseSlice = true;
		private EditorButton								_LevelCombo = null;
		/// <summary>
		/// Levels the user may not move to; they disable the matching drill button and are hidden
		/// from the selector unless they are the current level. Replaced by reference in
		/// DennyLevelsSet.
		/// </summary>
		private List<OlapMetadataObjectBase>                _DennyLevels = new List<OlapMetadataObjectBase>(0);
		private OlapLevelObjectBase							_Level = null;
		private EditorButton								_LevelUp = null;
		private readonly OlapTree							_OlapLevelsTree = null;
		private EditorButton								_PlusSlice = null;
		private PopupMenu									_PopUpMenu = null;
		private bool										_RecreateOnDrop = true;
		private EditorButton								_SetEditor = null;
		private static readonly System.Drawing.Image 		_SetImage = null;

		#region .. Class or Struct Constructor ..
		static SetDragableControl()
		{
			// Loaded once per type and shared by every instance as the glyph of the Slice button.
			_SetImage = AdvancedImageCollection.ImageCollectionGet( typeof( LorsaZo.LorsaZoDefs ), "DragableControl.png", new System.Drawing.Size(13,13) ).Images[0];
		}
		#endregion

		#region .. Constructor ..
		public SetDragableControl( OlapMetadataObjectBase aItem, XmlNode aParentNode ) : base( aItem.Caption, aItem, aParentNode )
		{
            OlapSetObjectBase _aSet = (OlapSetObjectBase)aItem;
            // Collects every level of the set's hierarchy keyed by ID; the tree shows them all,
            // and _OnLevelSelector_Click later hides the ones that do not apply.
            BasicLevelCollection _allLevels = new BasicLevelCollection(_aSet.ConnectionInfo, _aSet.Database, _aSet.Cube, _aSet.Dimension, _aSet.Hierarchy);
            foreach ( OlapLevelObjectBase _aLevel in _aSet.HierarchyObject.LevelsGet())
            {
                _allLevels.Add(_aLevel.ID, _aLevel);
            }
            
            base.Properties.PopupControl = new DevExpress.XtraEditors.PopupContainerControl();
			base.Properties.PopupControl.Visible = true;

			_OlapLevelsTree = new OlapTree();
			_OlapLevelsTree.Dock = System.Windows.Forms.DockStyle.Fill;
			_OlapLevelsTree.OptionsView.ShowRoot = false;
			_OlapLevelsTree.CanDrag = false;

            _OlapLevelsTree.DataSource = _allLevels;
			_OlapLevelsTree.DataBind();

            _OlapLevelsTree.FocusedNodeChanged += new FocusedNodeChangedEventHandler(_OlapLevel_FocusedNodeChanged);

			_OlapLevelsTree.ViewInfo.CalcViewInfo();
			// Height is TotalRowHeight times min(rows + 1, 20): four levels give five, thirty
			// levels are capped at twenty.
			base.Properties.PopupControl.ClientSize = new System.Drawing.Size( this.Width - 4,
				_OlapLevelsTree.ViewInfo.TotalRowHeight * Math.Min( _OlapLevelsTree.ViewInfo.RowsInfo.Rows.Count + 1, 20 ) );
			base.Properties.PopupControl.Controls.Add( _OlapLevelsTree );

			// Creating the XML here runs the XmlConfiguration setter, which resolves any LevelID,
			// then the button state is computed.
			LevelSet( aItem );
		}
		#endregion

		#region .. Methods ..
        
        /// <summary>
        /// Shows or hides the drill buttons and enables them against the denied list. Example with
        /// hierarchy levels 0 to 3 and the set holding only level 1: both flags start true, and
        /// with Level at 1, Minus is enabled unless level 0 is denied and Plus unless level 2 is
        /// denied. With Level null, visibility comes from the set's levels alone and Enabled is
        /// left as it was.
        /// </summary>
        private void CanLevelsEnableSet()
		{
			// Before the configuration exists there is nothing to compute, so buttons keep their
			// current state.
			if ( XmlConfiguration == null )
			{
				return;
			}

            OlapSetObjectBase top = (OlapSetObjectBase)Item;
            OlapHierarchyObjectBase hierarchyBase = top.HierarchyObject;
            List<OlapLevelObjectBase> _aLevels = hierarchyBase.LevelsGet();
            List<OlapLevelObjectBase> _setLevels = top.Levels;
			// Drill up is possible when the set spans several levels or its first level is below
			// the top (LevelNumber above 0).
			bool _drill_up = _setLevels.Count > 1 || ( _setLevels.Count > 0 && _setLevels[ 0 ].LevelNumber > 0 );
            // Drill down mirrors this: several levels, or the last level above the hierarchy's
            // deepest index.
            bool _drill_down = _setLevels.Count > 1 || ( _setLevels.Count > 0 && _setLevels[ _setLevels.Count - 1 ].LevelNumber < ( _aLevels.Count - 1 ) );

			if ( Level != null )
			{
				int iIndex = Level.LevelNumber;

                // At the top level (index 0) there is nothing above, so the Minus button is hidden
                // even if the set allowed drilling up.
                if (_drill_up && iIndex > 0) {
                    _LevelUp.Enabled = _DennyLevels.Exists(e => e.ID == _aLevels[iIndex - 1].ID) == false;
                }
				else
				{
					_drill_up = false;
				}

                if (_drill_down && (iIndex + 1) < _aLevels.Count) {
                    _PlusSlice.Enabled = _DennyLevels.Exists(e => e.ID == _aLevels[iIndex + 1].ID) == false;
                }
				else
				{
					_drill_down = false;
				}
			}

            _LevelUp.Visible = _drill_up;
            _PlusSlice.Visible = _drill_down;

			BestSizeSet();
		}

		/// <summary>
		/// The handler is detached while selecting, because a focus change would otherwise close
		/// the popup, set Level and raise a configuration change, and Level's setter calls back
		/// into this method.
		/// </summary>
		private void LevelSelect( OlapMetadataObjectBase aLevel )
		{
            _OlapLevelsTree.FocusedNodeChanged -= new FocusedNodeChangedEventHandler(this._OlapLevel_FocusedNodeChanged);
			_OlapLevelsTree.SelectNode( aLevel );
            _OlapLevelsTree.FocusedNodeChanged += new FocusedNodeChangedEventHandler(_OlapLevel_FocusedNodeChanged);
		}

		private void _OnLevelSelector_Click( object aSender, EventArgs aEventArgs )
		{
            CanLevelsEnableSet();

            _OlapLevelsTree.FocusedNodeChanged -= new FocusedNodeChangedEventHandler(_OlapLevel_FocusedNodeChanged);

			foreach( TreeListNode node in _OlapLevelsTree.Nodes )
			{
				OlapMetadataObjectBase _aLevel = (OlapMetadataObjectBase)node.Tag;
                // A node stays visible only if its level belongs to the set and it is either the
                // current level or not in the denied list.
                node.Visible = ((OlapSetObjectBase)this.Item).Levels.Exists(l => l.ID == _aLevel.ID) && ((this.Level != null && _aLevel.ID == this.Level.ID) || _DennyLevels.Exists
                                                                                (
                                                                                      e => e.ID == _aLevel.ID
                                                                                ) == false );
			}

            // Clearing the selection first ensures no stale node stays focused when the current
            // level is not part of the set.
            _OlapLevelsTree.SelectNode(null);
            if (Level != null && ((OlapSetObjectBase)this.Item).Levels.Exists(e => e.ID == Level.ID)) {
                _OlapLevelsTree.SelectNode(Level);
            }

            _OlapLevelsTree.FocusedNodeChanged += new FocusedNodeChangedEventHandler(_OlapLevel_FocusedNodeChanged);

			int iNodesCount = 0;
			foreach( TreeListNode node in _OlapLevelsTree.Nodes )
			{
				if( node.Visible == true )
				{
					iNodesCount ++;
				}
			}

			// Resized from the visible node count with the same formula as the constructor, capped
			// at twenty rows.
			base.Properties.PopupControl.ClientSize = new System.Drawing.Size( this.Width - 4,
				_OlapLevelsTree.ViewInfo.TotalRowHeight * Math.Min( iNodesCount + 1, 20 ) );

			// The base method is called explicitly because this class's own ShowPopup override
			// does nothing.
			base.ShowPopup();
		}

		/// <summary>
		/// Fires only when the user changes focus in the tree; programmatic selections detach this
		/// handler first.
		/// </summary>
		private void _OlapLevel_FocusedNodeChanged( object aSender, FocusedNodeChangedEventArgs aEventArgs )
		{
			ClosePopup();
            // Goes through the Level property so the LevelID attribute, selection and tooltip are
            // updated before listeners hear of the change.
            Level = (OlapLevelObjectBase)aEventArgs.Node.Tag;
			// notify about change
			EventChangedConfigurationRaise();
		}

		private void LevelSet( OlapMetadataObjectBase aLevel )
		{
			base.XmlConfiguration = XmlConfigurationCreate( aLevel, ParentNode );
			CanLevelsEnableSet();
		}

		private void PopUpMenu_ConvertToSelection_Click( object aSender, ItemClickEventArgs aEventArgs )
		{
            object _aResult = EventDragableControlActionRaise(ACTION_CONVERT_TO_SELECTION);
		}

		/// <summary>
		/// Creates a "Set" child under the parent holding the set's ID and hierarchy; LevelID is
		/// added later by the Level setter.
		/// </summary>
		private static XmlNode XmlConfigurationCreate( OlapMetadataObjectBase aDimension, XmlNode aParentNode )
		{
            OlapSetObjectBase _aSet = (OlapSetObjectBase)aDimension;
            
            XmlNode _aResult = XmlUtils.ChildNodeCreate( aParentNode, "Set" );
			XmlUtils.AttributeValueSet( _aResult, "ID", _aSet.ID );
            XmlUtils.AttributeValueSet(_aResult, "HierarchyID", _aSet.Hierarchy);

			return _aResult;
		}

		/// <summary>
		/// Built lazily on the first right click and reused afterwards; Dispose releases it.
		/// </summary>
		private PopupMenu PopUpMenu_Get()
		{
			if( _PopUpMenu == null )
			{
				_PopUpMenu = new PopupMenu( this.BarManager );

				AdvancedBarButtonItem _aPopup_ConvertToSelection = BarManagerHolder.AdvancedBarButtonItemCreate();
				_aPopup_ConvertToSelection.ResourceID = "SetDragableControl_PopUpMenu_ConvertToSelection";
				_aPopup_ConvertToSelection.ItemClick += new ItemClickEventHandler( PopUpMenu_ConvertToSelection_Click );
				_PopUpMenu.AddItem( _aPopup_ConvertToSelection );
			}

			return _PopUpMenu;
		}

		internal void RecreateOnDropSet( bool aValue )
		{
			_RecreateOnDrop = aValue;
		}
		#endregion

		#region .. Framework events handlers ..
		/// <summary>
		/// Each button is inserted at index 0, pushing earlier ones right, so the final order is
		/// Plus, Minus, Combo, Slice. The string given to each is what OnButtonClick compares
		/// against Button.Tag.
		/// </summary>
		protected override void ButtonsInitialize()
		{
			base.ButtonsInitialize();

			_SetEditor	= new EditorButton( "Slice", ButtonPredefines.Glyph );
            _SetEditor.Image = _SetImage;
            _SetEditor.Visible = this.CanUseSlice;
            ((RepositoryItemButtonEdit)base.Properties).Buttons.Insert( 0, _SetEditor );

			this._LevelCombo = new EditorButton( "Combo", ButtonPredefines.DropDown );
			this._LevelCombo.Visible = this.CanLevels;
			((RepositoryItemButtonEdit)base.Properties).Buttons.Insert( 0, this._LevelCombo );

			this._LevelUp = new EditorButton( "Minus", ButtonPredefines.Left );
			this._LevelUp.IsLeft = true;
			((RepositoryItemButtonEdit)base.Properties).Buttons.Insert( 0, this._LevelUp );

			this._PlusSlice = new EditorButton( "Plus", ButtonPredefines.Right );
			this._PlusSlice.IsLeft = true;
			((RepositoryItemButtonEdit)base.Properties).Buttons.Insert( 0, this._PlusSlice );

			((RepositoryItemPopupBase)base.Properties).ActionButtonIndex = ((RepositoryItemButtonEdit)base.Properties).Buttons.IndexOf(this._LevelCombo);
		}

		/// <summary>
		/// Managed cleanup runs only when disposing explicitly, and the base Dispose runs even if
		/// that cleanup throws.
		/// </summary>
		protected override void Dispose(bool aDisposing)
		{
			try
			{
			    if( aDisposing)
			    {
					if( _PopUpMenu != null )
					{
						_PopUpMenu.Dispose();
					}

                    _OlapLevelsTree.FocusedNodeChanged -= new FocusedNodeChangedEventHandler(this._OlapLevel_FocusedNodeChanged);
			    }
			}
			finally
			{
				base.Dispose( aDisposing );
			}
		}

		protected override void LanguageUpdate()
		{
			// Resets the tooltip, whose text ToolTipConstruct builds from resource strings, before
			// the base language update.
			ToolTipReset();
			base.LanguageUpdate();
		}

		/// <summary>
		/// Minus, Plus and Slice raise their actions and return without calling the base; Combo
		/// opens the level selector and then still falls through to the base handler.
		/// </summary>
		protected override void OnButtonClick( DevExpress.XtraEditors.Controls.ButtonPressedEventArgs aEventArgs )
		{
			if( object.Equals( aEventArgs.Button.Tag, "Minus" ) )
			{
                base.EventDragableControlActionRaise( ACTION_DRILL_UP );
			    return;
			}
			else
			{
				if( object.Equals( aEventArgs.Button.Tag, "Plus" ) )
				{
                    base.EventDragableControlActionRaise( ACTION_DRILL_DOWN );
					return;
				}
                else
                {
                    if (object.Equals(aEventArgs.Button.Tag, "Slice"))
                    {
                        base.EventDragableControlActionRaise(ACTION_SET_EDIT);
                        return;
                    }
                    else
                    {
                        if (object.Equals(aEventArgs.Button.Tag, "Combo"))
                        {
                            this._OnLevelSelector_Click(null, null);
                        }
                    }
                }
			}

			base.OnButtonClick( aEventArgs );
		}

		protected override void OnMouseUp( System.Windows.Forms.MouseEventArgs aMouseEventArgs )
		{
			// Right clicks show the context menu at the cursor's screen position and do not reach
			// the base handler.
			if( aMouseEventArgs.Button == System.Windows.Forms.MouseButtons.Right )
			{
                PopupMenu _PopupMenu = PopUpMenu_Get();
                _PopupMenu.ShowPopup(this.BarManager, this.PointToScreen(aMouseEventArgs.Location));
				return;
			}

			base.OnMouseUp( aMouseEventArgs );
		}

		/// <summary>
		/// Builds up to three lines: hierarchy caption, then the level caption if a level is
		/// chosen, then the description if it is not empty, joined by newlines and clipped by the
		/// base.
		/// </summary>
		protected override string ToolTipConstruct()
		{
            OlapSetObjectBase _aSet = (OlapSetObjectBase)this.Item;

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            string id = "SetDragableControl_Set_Hierarchy";
            sb.Append(ResourceUtils.StringGet(id, this.ResourceAssembly));
            sb.Append(" ");
            sb.Append(_aSet.Hierarchy != null ? _aSet.HierarchyObject.Caption : String.Empty );

            if (this.Level != null)
            {
                sb.Append("\n");
                sb.Append(ResourceUtils.StringGet("SetDragableControl_Set_Level", this.ResourceAssembly));
                sb.Append(" ");
                sb.Append(this.Level.Caption);
            }

            if ( string.IsNullOrEmpty( _aSet.Description ) == false )
			{
                sb.Append("\n");
				sb.Append( ResourceUtils.StringGet( "SetDragableControl_Set_Description", this.ResourceAssembly ) );
				sb.Append( " " );
                sb.Append( _aSet.Description );
			}

			return ToolTipClip( sb.ToString() );
		}

        /// <summary>
        /// Stores the given list itself and immediately recomputes which drill buttons are shown
        /// and enabled.
        /// </summary>
        public void DennyLevelsSet(List<OlapMetadataObjectBase> aDennyLevels)
        {
            this._DennyLevels = aDennyLevels;
            this.CanLevelsEnableSet();
        }

        /// <summary>
        /// Left empty so the base class cannot open the level popup on its own; only
        /// _OnLevelSelector_Click opens it.
        /// </summary>
        public override void ShowPopup()
		{
		}
		#endregion

		#region .. Properties ..
        public bool CanLevels
        {
            get
            {
                return this._CanLevels;
            }
            set
            {
                // Returning on an unchanged value skips the visibility update and the resize.
                if (this._CanLevels == value)
                {
                    return;
                }

                this._LevelCombo.Visible = this._CanLevels = value;
                base.BestSizeSet();
            }
        }

		/// <summary>Whether the set's members may be filtered; false for sets in generated NRP pages.</summary>
		public bool IsFilterable { get; set; } = true;

		/// <summary>
		/// True only when the flag is set and the set is calculated; a non-calculated set never
		/// offers the Slice button.
		/// </summary>
		public bool CanUseSlice
		{
			get
			{
				if( this._CanUseSlice )
				{
                    return ((OlapSetObjectBase)this.Item).IsCalculated;
				}

				return false;
			}
			set
			{
                this._CanUseSlice = value;
                // Mirrors the getter so the Slice button is visible only under the same two
                // conditions.
                this._SetEditor.Visible = this._CanUseSlice && ((OlapSetObjectBase)this.Item).IsCalculated;
                base.BestSizeSet();
			}
		}

        /// <summary>
        /// Writes the chosen level's ID into the XML, or removes the attribute when set to null,
        /// then syncs the tree selection and tooltip.
        /// </summary>
        public OlapLevelObjectBase Level
        {
            get { return _Level; }
            set { _Level = value;
				if( value != null )
				{
					XmlUtils.AttributeValueSet( XmlConfiguration, "LevelID",  value.ID );
				}
				else
				{
					XmlConfiguration.Attributes.RemoveNamedItem( "LevelID" );
				}
				LevelSelect( value );
				ToolTipReset();
            }
        }

		public override bool RecreateOnDrop
		{
			get
			{
				return _RecreateOnDrop;
			}
		}

		public override XmlNode XmlConfiguration
		{
			get
			{
				return base.XmlConfiguration;
			}
			set
			{
				base.XmlConfiguration = value;
                string _aLevelID = XmlUtils.AttributeStringGet(value, "LevelID", null);
		        if (string.IsNullOrEmpty(_aLevelID) == false)
		        {
		            // Looks up LevelID among the hierarchy's child levels by ID and assigns the
		            // backing field directly, so the XML is not written again.
		            foreach (OlapLevelObjectBase _aLevel in ((OlapHierarchyObjectBase)((OlapSetObjectBase)this.Item).HierarchyObject).Children.Values)
		            {
		                if (_aLevel.ID == _aLevelID)
		                {
                            this._Level = _aLevel;
		                    break;
		                }
		            }

		            if (this._Level == null)
		            {
		                // Thrown as fatal when a LevelID is present but _Level is still null after
		                // the search.
		                throw new ExceptionFramework("SetDragableControl.set_XmlConfiguration - _Levels == null", ExceptionKind.Fatal );
		            }
		        }
		        else
		        {
		            this._Level = null;
                }
                // Keeps the popup tree's selection in line with the level just read from the XML.
                LevelSelect(this._Level);
				ToolTipReset();
			}
		}
		#endregion
	}
}
