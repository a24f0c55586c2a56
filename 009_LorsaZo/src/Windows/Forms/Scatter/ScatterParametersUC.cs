/*
 * A WinForms user control for the two visual channels of a scatter chart: point color and point
 * size. Each channel has a drop container that holds one item. The size container accepts only
 * measures. The color container accepts measures itself and hands other objects to subscribers of
 * EventColorDragDropOver and EventColorDragDrop. Changes leave the control through events kept in
 * the component's Events list: configuration changes for item changes, non-MDX changes for
 * gradient or size-range edits, and full repaints for non-measure color changes. The
 * _eventsEnabled flag mutes most of these during programmatic updates.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml;

using DevExpress.XtraEditors;
using DevExpress.Utils;

using OlapFramework;
using OlapFramework.Olap.Metadata;
using OlapFramework.Common;
using OlapFramework.Data;
using OlapFramework.Utils;

using OlapFormsFramework;
using OlapFormsFramework.Common;
using OlapFormsFramework.Windows.Forms;
using OlapFormsFramework.Windows.Forms.Grid;
using OlapFormsFramework.Windows.Forms.Grid.Formatting;
using OlapFormsFramework.Windows.Forms.Grid.HighlightRules;
using OlapFormsFramework.Windows.Forms.Grid.Scatter;
using OlapFormsFramework.Utils;

using LorsaZo.Windows.Forms.Highlight;

using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.Editors;

using FrameworkBase.Utils;

using LorsaZo.Olap.Designer;

namespace LorsaZo.Windows.Forms.Scatter
{
	/// <summary>
	/// Lays out a color group docked to fill (container, gradient button, member color list,
	/// caption box) above a thin spacer panel and a size group docked at the bottom (caption box,
	/// container, size range editor, reversed check box).
	/// </summary>
	public class ScatterParametersUC : AdvancedUserControl
	{
		private OlapMemberCollectionBase _calculatedMembers;
		private AdvancedHint _colorHint;
		/// <summary>
		/// Source of the color min/max shown in the gradient dialog and of the level color members.
		/// The control is subscribed to its current-item event only while it is assigned here.
		/// </summary>
		private OlapScatterFormsData _data;
		private FormatRulesClass _formatRules;
		private GradientKindClass _gradient;
		/// <summary>
		/// Passed to HighlightShow when the gradient button is clicked, where it is ORed with
		/// caption mode into the dialog's last argument.
		/// </summary>
		private bool _isHighlightViewMode;
		/// <summary>
		/// Set only by the caption constructor. It also makes MinMaxValuesSet keep the caller's
		/// single state instead of deriving it from the size container.
		/// </summary>
		private bool _captionMode;
		/// <summary>
		/// True when the size range runs from large to small. It swaps MinValue/MaxValue and the
		/// hint endpoints. The check box handler rewrites it whenever the box changes.
		/// </summary>
		private bool _reversed;
		private AdvancedHint _sizeHint;
		private XmlDocument _xmlDocument;
		private IContainer components;
		private AdvancedGroupControl _gcSize;
		private OlapDragableContainer _odcSize;
		private AdvancedGroupControl _gcColor;
		private OlapDragableContainer _odcColor;
		private AdvancedGradientButton _btnColor;
		private ScatterSizeUC _scatterSizeUC;
		private AdvancedCheckEdit _ceReversed;
		private AdvancedPanel _pnlSpace;
		private AdvancedImageListBox _ilbColorList;
		private AdvancedTextEdit _teSize;
		private AdvancedTextEdit _teColor;
		/// <summary>
		/// Resource ID handed to the gradient dialog for its title text.
		/// </summary>
		private readonly string _gradientKindFormTextID = "ScatterParametersUC_GradientKindForm_Text";

		#region Conctructors

		/// <include file='ScatterParametersUC.doc' path='members[@name="ScatterParametersUC()"]/*'/>
		public ScatterParametersUC()
		{
			// Must come first, because every handler below attaches to controls that
			// InitializeComponent creates.
			InitializeComponent();

			// Both containers clear their current item before accepting a drop, so a drop replaces
			// rather than adds.
			_odcColor.EventBeforeDragDrop += new EventHandlerBeforeDragDrop(ContainerBeforeDragDrop);
			_odcSize.EventBeforeDragDrop += new EventHandlerBeforeDragDrop(ContainerBeforeDragDrop);

			// Color accepts a measure that is not already present. For anything else it defers to
			// an external EventColorDragDropOver handler and rejects the drop when none is
			// subscribed.
			_odcColor.EventDragDropOver += new EventHandlerDragDropOver(delegate (Control anControl, OlapDragDropObject anDragDropObject)
			{
				if (MeasureDragDropOver(anControl, anDragDropObject))
					return true;
				else
					if (Events[EventColorDragDropOverKey] != null)
					return ((EventHandlerDragDropOver)Events[EventColorDragDropOverKey]).Invoke(anControl, anDragDropObject);
				else
					return false;
			});

			_odcSize.EventDragDropOver += new EventHandlerDragDropOver(MeasureDragDropOver);

			// A color drop builds a measure control only for designer measures and leaves other
			// objects to EventColorDragDrop. A size drop always goes through measure control
			// creation.
			_odcColor.EventDragDrop += new EventHandlerDragDrop(ColorDragDrop);
			_odcSize.EventDragDrop += new EventHandlerDragDrop(MeasureDragableControlCreate);

			_odcColor.EventObjectAdded += new EventHandlerObjectAdded(ColorObjectAdded);
			_odcColor.EventObjectRemoved += new EventHandlerObjectRemoved(ColorObjectRemoved);
			// Only configuration changes coming from a rows/columns control cause a full scatter
			// repaint; others are ignored here.
			_odcColor.EventChangedConfiguration += new EventHandler(delegate (object anSender, EventArgs anEventArgs) { if (anSender is RowsColumnsDragableControl) OnEventScatterFullRepaint(); });

			_odcSize.EventChangedConfiguration += new EventHandler(SizeChangedConfiguration);

			_gradient = new GradientKindClass();

			// Hints are anchored to the gradient button and the size editor. Their bounds-update
			// events reposition them below.
			_colorHint = new AdvancedHint(_btnColor);
			_sizeHint = new AdvancedHint(_scatterSizeUC);

			_colorHint.EventBoundsUpdate += new EventHandler(ColorHint_BoundsUpdate);
			_sizeHint.EventBoundsUpdate += new EventHandler(SizeHint_BoundsUpdate);

			// Formatting changes from either container are forwarded as a "Format" action.
			_odcColor.EventMembersFormattingChange += new EventHandlerMembersFormattingChange(Containers_MembersFormattingChange);
			_odcSize.EventMembersFormattingChange += new EventHandlerMembersFormattingChange(Containers_MembersFormattingChange);
		}

		/// <include file='ScatterParametersUC.doc' path='members[@name="ScatterParametersUC(string)"]/*'/>
		public ScatterParametersUC(string aColorCaption, string aSizeCaption): this()
		{
			// Caption mode hides both drop containers and shows read-only text boxes with the
			// given captions, so nothing can be dropped.
			_captionMode = true;
			SuspendLayout();

			try
			{
				_odcColor.Visible = false;
				_odcSize.Visible = false;
				_teColor.Text = aColorCaption;
				_teSize.Text = aSizeCaption;
				_teColor.Visible = true;
				_teSize.Visible = true;
			}
			finally
			{
				// Runs in finally so layout resumes even if setting a caption throws.
				ResumeLayout(true);
			}
		}

		#endregion

		/// <summary>
		/// One key per event stored in the component's Events list. The add/remove accessors and
		/// the raise methods must use the same key.
		/// </summary>
		private static readonly object EventActionKey = new object();
		private static readonly object EventChangedConfigurationKey = new object();
		private static readonly object EventColorDragDropKey = new object();
		private static readonly object EventColorDragDropOverKey = new object();
		private static readonly object EventNonMDXConfigurationChangedKey = new object();
		private static readonly object EventScatterFullRepaintKey = new object();

		#region NonMDXConfigurationChangeEvents

		private void OnEventNonMDXConfigurationChanged()
		{
			// Muted while MinMaxValuesSet or StateUpdate change child controls, so only user edits
			// are reported.
			if (!this._eventsEnabled) return;

			if (Events[EventNonMDXConfigurationChangedKey] != null)
				((EventHandler)Events[EventNonMDXConfigurationChangedKey])(this, EventArgs.Empty);
		}

		#endregion

		#region ScatterFullRepaintEvents

		private void OnEventScatterFullRepaint()
		{
			if (!this._eventsEnabled) return;

			if (Events[EventScatterFullRepaintKey] != null)
				((EventHandler)Events[EventScatterFullRepaintKey])(this, EventArgs.Empty);
		}

		#endregion

		/// <summary>
		/// When colors come from a level, highlights the list entry of the current item's color
		/// parent, or clears the selection for item -1.
		/// </summary>
		private void Data_CurrentItemChanged(object anSender, EventArgs anEventArgs)
		{
			if (_data == null || !_data.ColorsFromLevel)
				return;

			// Blocks the list's hot-track handler from pushing this selection back into
			// _data.CurrentGroup while it is being set.
			_hotTrackEnabled = false;
			
			try
			{
				_ilbColorList.SelectedIndex = _data.CurrentItem == -1 ? -1 : _data.ItemColorParent[_data.CurrentItem];
			}
			finally
			{
				_hotTrackEnabled = true;
			}
		}
		/// <summary>
		/// Read by the list's hot-track handler. When true and a color level is set, that handler
		/// sets _data.CurrentGroup to the level name paired with the hovered member's unique name,
		/// or GROUP_NONE when nothing is selected.
		/// </summary>
		bool _hotTrackEnabled = true;

		private void ColorHint_BoundsUpdate( object anSender, EventArgs anEventArgs )
		{
			Rectangle lrRectangle = _btnColor.GradientRectangle;

			// Stretches the color hint along the bottom edge of the gradient strip, from its left
			// corner to its right corner.
			_colorHint.SettingsSet( new Point( lrRectangle.X, lrRectangle.Bottom ), new Point( lrRectangle.Right, lrRectangle.Bottom ), HintPosition.hpBottom, HintTextOrientation.htoHorizontal );
		}


		private void Containers_MembersFormattingChange(object sender, string anAction)
		{
			// Raised with a null sender. Unlike the other raise paths, this one is not muted by
			// _eventsEnabled.
			if (Events[EventActionKey] != null)
				((EventHandlerOlapScatterAction)Events[EventActionKey])(null, "Format", anAction);
		}

		private void OnEventChangedConfiguration()
		{
			if (!_eventsEnabled) return;
			
			if (Events[EventChangedConfigurationKey] != null)
				((EventHandler)Events[EventChangedConfigurationKey])(this, EventArgs.Empty);
		}

		private void ColorList_MouseLeave(object sender, EventArgs e)
		{
			// Leaving the list clears the selection. Through the hot-track handler this can also
			// reset the current group.
			_ilbColorList.SelectedIndex = - 1;
		}

		/// <summary>
		/// Three cases. A vertical measure control is removed from its old container and replaced
		/// by a new control. Any other measure control is reused as is. Anything else gets a new
		/// control built from the metadata object. The last case reads _xmlDocument, so XmlDocument
		/// must be set before such a drop.
		/// </summary>
		private OlapDragableControl MeasureDragableControlCreate(OlapDragDropObject anDragDropObject)
		{
			if (anDragDropObject.Control is MeasuresDragableControlVertical)
				anDragDropObject.Control.ParentContainer.DragableControlRemove(anDragDropObject.Control, false);
			else
				if (anDragDropObject.Control is MeasuresDragableControl)
				return anDragDropObject.Control;

			return new MeasuresDragableControl(anDragDropObject.MetadataObject, _xmlDocument.DocumentElement);
		}

		/// <summary>
		/// Accepts only drops onto a container, carrying a designer measure or a measure control. A
		/// drop is rejected when an item with the same ID is already there; for example, dragging a
		/// measure that is already the color item onto color returns false. A null metadata object
		/// is also rejected.
		/// </summary>
		private static bool MeasureDragDropOver(Control anControl, OlapDragDropObject anDragDropObject)
		{
			OlapDragableContainer lrContainer = anControl as OlapDragableContainer;

			if (lrContainer != null && anDragDropObject.MetadataObject != null && (anDragDropObject.MetadataObject is DesignerMeasureObject || anDragDropObject.Control is MeasuresDragableControl))
			{
				foreach (OlapDragableControl lrDragableControl in lrContainer.ItemControls)
				{
					if (lrDragableControl.Item.ID == anDragDropObject.MetadataObject.ID)
						return false;
				}	
				return true;
			}

			return false;	
		}

		private static void ContainerBeforeDragDrop(OlapDragableContainer anContainer, OlapDragDropObject anDragDropObject)
		{
			// Passing false is the same flag used when removing a vertical measure control above.
			if (anContainer.ItemControls.Count > 0)
				anContainer.DragableControlsClear(false);
		}

		private OlapDragableControl ColorDragDrop(OlapDragDropObject anDragDropObject)
		{
			// Measures take the built-in path even when an external color drop handler is
			// subscribed. With no handler, non-measures produce null.
			if (anDragDropObject.MetadataObject is DesignerMeasureObject)
				return MeasureDragableControlCreate(anDragDropObject);

			else if (Events[EventColorDragDropKey] != null)
				return ((EventHandlerDragDrop)Events[EventColorDragDropKey])(anDragDropObject);

			else 
				return null;
		}


		private void ColorObjectAdded(OlapDragableContainer anDragableContainer, OlapDragableControl anDragableControl)
		{
			// Syncs the size editor's single state before listeners hear of the change.
			StateUpdate();
			OnEventChangedConfiguration();
		}

		private void ColorObjectRemoved(OlapDragableContainer anDragableContainer, OlapDragableControl anDragableControl)
		{
			StateUpdate();

			// Removing a measure changes the query configuration, while removing any other kind of
			// item only needs a repaint.
			if (anDragableControl is MeasuresDragableControl)
				OnEventChangedConfiguration();
			else
				OnEventScatterFullRepaint();
		}

		private void SizeChangedConfiguration(object sender, EventArgs e)
		{
			StateUpdate();
			OnEventChangedConfiguration();
		}

		private void SizeHintUpdate()
		{
			AdvancedHint lrHint = _sizeHint;
			// When reversed, the hint is drawn from the max point to the min point, so its labels
			// run large-to-small.
			if (_reversed)
				lrHint.SettingsSet(_scatterSizeUC.MaxPoint, _scatterSizeUC.MinPoint, HintPosition.hpBottom, HintTextOrientation.htoHorizontal);
			else
				lrHint.SettingsSet(_scatterSizeUC.MinPoint, _scatterSizeUC.MaxPoint, HintPosition.hpBottom, HintTextOrientation.htoHorizontal);
		}

		private void SizeHint_BoundsUpdate(object sender, EventArgs e)
		{
			SizeHintUpdate();
		}

		/// <include file='ScatterParametersUC.doc' path='members[@name="HighlightShow(bool)"]/*'/>
		public void HighlightShow(bool aIsHighlightViewMode)
		{
			// The gradient dialog gets bounds only when the color item is a measure. _formatRules
			// must then be set, because the measure's format rule is looked up there.
			OlapMeasureObjectBase lrMeasure = (this._odcColor.Items.Count > 0) ? (this._odcColor.Items[0] as OlapMeasureObjectBase) : null;
			GradientData lrGradientData;

			if (lrMeasure != null)
			{
				FormatRuleClass lrFormatRule = _formatRules.FindByMeasureID(lrMeasure.ID);
				
				// The data type comes from the matching format rule's format if one exists, and
				// the bounds are the data's color min/max as decimals.
				lrGradientData = new GradientData(GradientData.MeasureDataTypeGet(lrFormatRule == null ? null : lrFormatRule.Format, lrMeasure.MeasureFormat, lrMeasure.MeasureValueType), this.ColorMinDecimalGet(), this.ColorMaxDecimalGet());
			}
			else
			{
				// With no color measure, the dialog gets the default data type and an unbounded
				// decimal range.
				lrGradientData = new GradientData(default(MeasureDataType), decimal.MinValue, decimal.MaxValue);
			}

			using (GradientKindForm lrForm = new GradientKindForm(this._gradient, lrGradientData, _gradientKindFormTextID, aIsHighlightViewMode || _captionMode))
			{
				GradientKindClass lrOldGradient = this._gradient;

				// Only OK adopts the dialog's gradient, updating the button and the field
				// together.
				if (lrForm.ShowDialog(this) == DialogResult.OK)
					this._btnColor.GradientKind = this._gradient = lrForm.GradientKind;

				// Listeners are told only when the gradient actually differs from the one the
				// dialog started with.
				if (!((IEquatable<GradientKindClass>)lrOldGradient).Equals(this._gradient))
					OnEventNonMDXConfigurationChanged();
			}
		}

		/// <include file='ScatterParametersUC.doc' path='members[@name="MinMaxValuesSet(int,int,int,bool)"]/*'/>
		public void MinMaxValuesSet(int aMinSize, int aMaxSize, int aSingleSize, bool aSingleState)
		{
			// Normalizes the order for the editor. For example, aMinSize 20 and aMaxSize 5 give
			// lrMin 5, lrMax 20 and _reversed true. MinValue then returns MaxSize (20) and
			// MaxValue returns MinSize (5), restoring the caller's order.
			int lrMinSize = aMinSize;
			int lrMaxSize = aMaxSize;
			int lrMin = Math.Min(lrMinSize, lrMaxSize);
			int lrMax = Math.Max(lrMinSize, aMaxSize);

			// Outside caption mode the argument is ignored: a single size is used exactly when the
			// size container is empty.
			if (!_captionMode)
				aSingleState = _odcSize.ItemControls.Count == 0;

			try
			{
				// Prevents the check box and size editor handlers from reporting these
				// programmatic changes as non-MDX configuration changes.
				_eventsEnabled = false;
				_reversed = aMaxSize < aMinSize;
				_ceReversed.Checked = _reversed;
				_scatterSizeUC.ValueSet(lrMin, lrMax, aSingleSize, aSingleState);
				SizeHintUpdate();
			}
			finally
			{
				_eventsEnabled = true;
			}
		}
		private bool _eventsEnabled = true;

		/// <include file='ScatterParametersUC.doc' path='members[@name="StateUpdate()"]/*'/>
		public void StateUpdate()
		{
			// Keeps the invariant that the single state is true exactly when the size container is
			// empty, writing it only when it differs and with events muted.
			bool lrSingleState = _scatterSizeUC.SingleState;

			if (lrSingleState != (_odcSize.ItemControls.Count == 0))
			{
				try
				{
					_eventsEnabled = false;
					_scatterSizeUC.SingleState = _odcSize.ItemControls.Count == 0;
				}
				finally
				{
					_eventsEnabled = true;
				}
			}			
		}

		#region General Proeprties

		/// <include file='ScatterParametersUC.doc' path='members[@name="BarManager"]/*'/>
		public override DevExpress.XtraBars.BarManager BarManager
		{
			get
			{
				return base.BarManager;
			}
			set
			{
				// One bar manager is shared by the control and both containers.
				base.BarManager = _odcSize.BarManager = _odcColor.BarManager = value;
			}
		}

		/// <include file='ScatterParametersUC.doc' path='members[@name="Property_CalculatedMembers"]/*'/>
		public OlapMemberCollectionBase CalculatedMembers
		{
			get
			{
				return _calculatedMembers;
			}
			set
			{
				_calculatedMembers = value;
			}
		}

		/// <include file='ScatterParametersUC.doc' path='members[@name="Property_CanFormatting"]/*'/>
		public bool CanFormatting
		{
			get
			{
				// Reads only the color container, while the setter writes both containers.
				return _odcColor.MeasuresFormattingCanChange;
			}
			set
			{
				bool lrValue = value;
				_odcColor.MeasuresFormattingCanChange = lrValue;
                _odcSize.MeasuresFormattingCanChange = lrValue;
			}
		}

		/// <include file='ScatterParametersUC.doc' path='members[@name="Property_ColorHint"]/*'/>
		public AdvancedHint ColorHint
		{
			get
			{
				return _colorHint;
			}
		}

		/// <summary>
		/// double.MaxValue stands for "no maximum" when data or its color value is missing.
		/// </summary>
		private double ColorMaxGet()
		{
			return _data != null && _data.Max != null && _data.Max.MColor != null ? _data.Max.MColor.NumericValue : double.MaxValue;
		}

		private double ColorMinGet()
		{
			// double.MinValue stands for "no minimum", mirroring ColorMaxGet.
			if (_data != null && _data.Min != null && _data.Min.MColor != null)
				return _data.Min.MColor.NumericValue;
			else
				return double.MinValue;
		}

		/// <include file='ScatterParametersUC.doc' path='members[@name="Data"]/*'/>
		public OlapScatterFormsData Data
		{
			set
			{
				if (_data != null)
					_data.EventCurrentItemChanged -= Data_CurrentItemChanged;

				_data = value;
				
				if (_data != null)
					_data.EventCurrentItemChanged += Data_CurrentItemChanged;

				// Rebuilds the color list for the new data even when the value is null, which
				// hides the list.
				ColorListUpdate();
			}
		}

		private void ColorListUpdate()
		{
			bool lrFromLevel = _data != null ? _data.ColorsFromLevel : false;
            // The gradient button shows only when colors do not come from a level and the color
            // slot is empty or holds a measure.
            _btnColor.Visible = !lrFromLevel && (_odcColor.ItemControls.Count == 0 || _odcColor.Items[0] is OlapMeasureObjectBase);
            
			if (lrFromLevel)
			{
				_ilbColorList.BeginUpdate();
				_ilbColorList.Items.Clear();

				// The image size matches the 22×16 swatches drawn below.
				ImageCollection lrImageList = new ImageCollection(); lrImageList.ImageSize = new Size(22, 16);

				for (int i = 0; i < _data.ColorsMemberItems.Count; i ++)
				{
					Bitmap lrBitmap = new Bitmap( 22, 16 ); lrImageList.AddImage( lrBitmap );
					Graphics lrGraphics = Graphics.FromImage( lrBitmap );

					// Swatch i uses the i-th distinct color, and list item i refers to image i, so
					// list order equals member order.
					lrGraphics.Clear( OlapFormsFramework.Utils.GradientUtils.DifferentColorGet( i ) );
					// DrawRectangle covers width+1 pixels, so 21×15 outlines exactly the edge of
					// the 22×16 bitmap.
					lrGraphics.DrawRectangle( Pens.Black, 0, 0, 21, 15 );
					
					_ilbColorList.Items.Add(_data.ColorsMemberItems[i].Caption, i);
				}

				_ilbColorList.ImageList = lrImageList;
				// Starts with no selection so no group is highlighted after a rebuild.
				_ilbColorList.SelectedIndex = -1;
				_ilbColorList.EndUpdate();
			}

			_ilbColorList.Visible = lrFromLevel;
		}

		private decimal ColorMaxDecimalGet()
		{
			// The sentinels map to decimal.MaxValue. Any other value is cast, and a value beyond
			// decimal's range (for example 1e30) makes the cast throw OverflowException.
			return ColorMaxGet() != double.MaxValue && ColorMaxGet() != double.MinValue ? (decimal)ColorMaxGet() : decimal.MaxValue;
		}

		private decimal ColorMinDecimalGet()
		{
			// Same mapping as ColorMaxDecimalGet, with decimal.MinValue as the open end.
			return ColorMinGet() != double.MaxValue && ColorMinGet() != double.MinValue ? (decimal)ColorMinGet() : decimal.MinValue;
		}


		/// <include file='ScatterParametersUC.doc' path='members[@name="Property_FormatRules"]/*'/>
		public FormatRulesClass FormatRules
		{
			get
			{
				return _formatRules;
			}
			set
			{
				_formatRules = value;
			}
		}

		/// <include file='ScatterParametersUC.doc' path='members[@name="Property_Gradient"]/*'/>
		public GradientKindClass Gradient
		{
			get
			{
				return _gradient;
			}
			set
			{
				// Sets the button and the field together and raises no event, unlike a change made
				// in the dialog.
				_btnColor.GradientKind = _gradient = value;
			}
		}

		/// <include file='ScatterParametersUC.doc' path='members[@name="Property_IsHighlightViewMode"]/*'/>
		public bool IsHighlightViewMode
		{
			get
			{
				return _isHighlightViewMode;
			}
			set
			{
				_isHighlightViewMode = value;				
			}
		}

		/// <include file='ScatterParametersUC.doc' path='members[@name="Property_MaxSize"]/*'/>
		public int MaxSize
		{
			get
			{
				return _scatterSizeUC.MaxSize;
			}
		}

		/// <include file='ScatterParametersUC.doc' path='members[@name="Property_MaxValue"]/*'/>
		public int MaxValue
		{
			get
			{
				// With a single size both bounds are the single size; otherwise the bounds are
				// swapped when reversed.
				if(_scatterSizeUC.SingleState)
					return SingleSize;
				else
					return _reversed? MinSize: MaxSize;
			}
		}

		/// <include file='ScatterParametersUC.doc' path='members[@name="Property_MinSize"]/*'/>
		public int MinSize
		{
			get
			{
				return _scatterSizeUC.MinSize;
			}
		}

		/// <include file='ScatterParametersUC.doc' path='members[@name="Property_MinValue"]/*'/>
		public int MinValue
		{
			get
			{
				// Mirror of MaxValue: reversed ranges report the editor's MaxSize as the minimum.
				if(_scatterSizeUC.SingleState)
					return SingleSize;
				else
					return _reversed? MaxSize: MinSize;
			}
		}

		/// <include file='ScatterParametersUC.doc' path='members[@name="Property_OdcColor"]/*'/>
		public OlapDragableContainer OdcColor
		{
			get
			{
				return _odcColor;
			}
		}

		/// <include file='ScatterParametersUC.doc' path='members[@name="Property_OdcSize"]/*'/>
		public OlapDragableContainer OdcSize
		{
			get
			{
				return _odcSize;
			}
		}

		/// <include file='ScatterParametersUC.doc' path='members[@name="Property_SingleSize"]/*'/>
		public int SingleSize
		{
			get
			{
				return _scatterSizeUC.SingleSize;
			}
		}

		/// <include file='ScatterParametersUC.doc' path='members[@name="Property_SizeHint"]/*'/>
		public AdvancedHint SizeHint
		{
			get
			{
				return _sizeHint;
			}
		}

		/// <include file='ScatterParametersUC.doc' path='members[@name="Property_XmlDocument"]/*'/>
		public XmlDocument XmlDocument
		{
			// Root element passed to each new measure control created by a drop.
			set
			{
				_xmlDocument = value;
			}
		}

		#endregion

		#region Control Events

		/// <include file='ScatterParametersUC.doc' path='members[@name="Event_OnEventAction_Add(EventHandlerOlapScatterAction)"]/*'/>
		public event EventHandlerOlapScatterAction EventAction
		{
			add
			{
				Events.AddHandler(EventActionKey, value);
			}
			remove
			{
				Events.RemoveHandler(EventActionKey, value);
			}
		}

		/// <include file='ScatterParametersUC.doc' path='members[@name="Event_OnEventChangedConfiguration_Add(EventHandler)"]/*'/>
		public event EventHandler EventChangedConfiguration
		{
			add
			{
				Events.AddHandler(EventChangedConfigurationKey, value);
			}
			remove
			{
				Events.RemoveHandler(EventChangedConfigurationKey, value);
			}
		}


		/// <include file='ScatterParametersUC.doc' path='members[@name="Event_OnEventColorAdded_Add(EventHandlerObjectAdded)"]/*'/>
		public event EventHandlerObjectAdded EventColorAdded
		{
			add
			{
				// Subscribes directly to the color container, so these handlers run alongside
				// ColorObjectAdded.
				_odcColor.EventObjectAdded += value;
			}
			remove
			{
				_odcColor.EventObjectAdded -= value;
			}
		}

		/// <include file='ScatterParametersUC.doc' path='members[@name="Event_OnEventColorDragDrop_Add(EventHandlerDragDrop)"]/*'/>
		public event EventHandlerDragDrop EventColorDragDrop
		{
			add
			{
				Events.AddHandler(EventColorDragDropKey, value);
			}
			remove
			{
				Events.RemoveHandler(EventColorDragDropKey, value);
			}
		}

		/// <include file='ScatterParametersUC.doc' path='members[@name="Event_OnEventColorDragDropOver_Add(EventHandlerDragDropOver)"]/*'/>
		public event EventHandlerDragDropOver EventColorDragDropOver
		{
			add
			{
				Events.AddHandler(EventColorDragDropOverKey, value);
			}
			remove
			{
				Events.RemoveHandler(EventColorDragDropOverKey, value);
			}
		}

		/// <include file='ScatterParametersUC.doc' path='members[@name="Event_OnEventColorRemoved_Add(EventHandlerObjectRemoved)"]/*'/>
		public event EventHandlerObjectRemoved EventColorRemoved
		{
			add
			{
				// Subscribes directly to the color container, like EventColorAdded.
				_odcColor.EventObjectRemoved += value;
			}
			remove
			{
				_odcColor.EventObjectRemoved -= value;
			}
		}

		/// <include file='ScatterParametersUC.doc' path='members[@name="Event_OnEventLockControls_Add(EventHandlerLockControls)"]/*'/>
		public event EventHandlerLockControls EventLockControls
		{
			add
			{
				// One subscription covers both containers.
				_odcColor.EventLockControls += value;
				_odcSize.EventLockControls += value;
			}
			remove
			{
				_odcColor.EventLockControls -= value;
				_odcSize.EventLockControls -= value;
			}
		}

		/// <include file='ScatterParametersUC.doc' path='members[@name="Event_OnEventNonMDXConfigurationChanged_Add(EventHandler)"]/*'/>
		public event EventHandler EventNonMDXConfigurationChanged
		{
			add
			{
				Events.AddHandler(EventNonMDXConfigurationChangedKey, value);
			}
			remove
			{
				Events.RemoveHandler(EventNonMDXConfigurationChangedKey, value);
			}
		}
		/// <include file='ScatterParametersUC.doc' path='members[@name="Event_OnEventScatterFullRepaint_Add(EventHandler)"]/*'/>
		public event EventHandler EventScatterFullRepaint
		{
			add
			{
				Events.AddHandler(EventScatterFullRepaintKey, value);
			}
			remove
			{
				Events.RemoveHandler(EventScatterFullRepaintKey, value);
			}
		}

		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer's components container is disposed here; child controls are
			// disposed by the base class through the Controls collection.
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this._gcSize = new AdvancedGroupControl();
            this._scatterSizeUC = new ScatterSizeUC();
            this._ceReversed = new AdvancedCheckEdit();
            this._odcSize = new OlapDragableContainer();
            this._teSize = new AdvancedTextEdit();
            this._gcColor = new AdvancedGroupControl();
            this._btnColor = new AdvancedGradientButton();
            this._ilbColorList = new AdvancedImageListBox();
            this._odcColor = new OlapDragableContainer();
            this._teColor = new AdvancedTextEdit();
            this._pnlSpace = new AdvancedPanel();
            ((System.ComponentModel.ISupportInitialize)(this._gcSize)).BeginInit();
            this._gcSize.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._scatterSizeUC)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._ceReversed.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._odcSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._teSize.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._gcColor)).BeginInit();
            this._gcColor.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._ilbColorList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._odcColor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._teColor.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._pnlSpace)).BeginInit();
            this.SuspendLayout();
            // 
            // _gcSize
            // 
            this._gcSize.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            this._gcSize.Controls.Add(this._scatterSizeUC);
            this._gcSize.Controls.Add(this._ceReversed);
            this._gcSize.Controls.Add(this._odcSize);
            this._gcSize.Controls.Add(this._teSize);
            this._gcSize.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._gcSize.IsResourceIDCustom = false;
            this._gcSize.Location = new System.Drawing.Point(0, 120);
            this._gcSize.Name = "_gcSize";
            this._gcSize.ResourceID = "ScatterParametersUC_gcSize_Text";
            this._gcSize.Size = new System.Drawing.Size(104, 100);
            this._gcSize.TabIndex = 4;
            // 
            // _scatterSizeUC
            // 
            this._scatterSizeUC.Dock = System.Windows.Forms.DockStyle.Fill;
            this._scatterSizeUC.Location = new System.Drawing.Point(2, 70);
            this._scatterSizeUC.Name = "_scatterSizeUC";
            this._scatterSizeUC.SingleState = false;
            this._scatterSizeUC.Size = new System.Drawing.Size(100, 9);
            this._scatterSizeUC.TabIndex = 10;
            this._scatterSizeUC.EventValueChanged += new System.EventHandler((object anSender, EventArgs anEventArgs) => { SizeHintUpdate(); OnEventNonMDXConfigurationChanged(); });
            // 
            // _ceReversed
            // 
            this._ceReversed.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._ceReversed.Location = new System.Drawing.Point(2, 79);
            this._ceReversed.Name = "_ceReversed";
            this._ceReversed.ResourceID = "ScatterParametersUC_ceReversed_Text";
            this._ceReversed.Size = new System.Drawing.Size(100, 19);
            this._ceReversed.TabIndex = 11;
            this._ceReversed.CheckedChanged += new System.EventHandler((object anSender, EventArgs anEventArgs) => { this._reversed = this._ceReversed.Checked; SizeHintUpdate(); if (!_scatterSizeUC.SingleState && _scatterSizeUC.MinSize != _scatterSizeUC.MaxSize) OnEventNonMDXConfigurationChanged(); });
            // 
            // _odcSize
            // 
            this._odcSize.AllowDrop = true;
            this._odcSize.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            this._odcSize.BorderStyle = FormsFramework.AdvancedBorderStyle.Simple;
            this._odcSize.Dock = System.Windows.Forms.DockStyle.Top;
            this._odcSize.Horizontal = false;
            this._odcSize.IsMultiItem = false;
            this._odcSize.Location = new System.Drawing.Point(2, 45);
            this._odcSize.Name = "_odcSize";
            this._odcSize.Size = new System.Drawing.Size(100, 25);
            this._odcSize.TabIndex = 9;
            // 
            // _teSize
            // 
            this._teSize.Dock = System.Windows.Forms.DockStyle.Top;
            this._teSize.Location = new System.Drawing.Point(2, 20);
            this._teSize.Name = "_teSize";
            this._teSize.Properties.Appearance.BackColor = System.Drawing.Color.White;
            this._teSize.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._teSize.Properties.Appearance.Options.UseBackColor = true;
            this._teSize.Properties.Appearance.Options.UseFont = true;
            this._teSize.Properties.AutoHeight = false;
            this._teSize.Properties.ReadOnly = true;
            this._teSize.Size = new System.Drawing.Size(100, 25);
            this._teSize.TabIndex = 12;
            this._teSize.Visible = false;
            // 
            // _gcColor
            // 
            this._gcColor.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            this._gcColor.Controls.Add(this._btnColor);
            this._gcColor.Controls.Add(this._ilbColorList);
            this._gcColor.Controls.Add(this._odcColor);
            this._gcColor.Controls.Add(this._teColor);
            this._gcColor.Dock = System.Windows.Forms.DockStyle.Fill;
            this._gcColor.IsResourceIDCustom = false;
            this._gcColor.Location = new System.Drawing.Point(0, 0);
            this._gcColor.Name = "_gcColor";
            this._gcColor.ResourceID = "ScatterParametersUC_gcColor_Text";
            this._gcColor.Size = new System.Drawing.Size(104, 117);
            this._gcColor.TabIndex = 8;
            // 
            // _btnColor
            // 
            this._btnColor.Dock = System.Windows.Forms.DockStyle.Top;
            this._btnColor.GradientKind = null;
            this._btnColor.Location = new System.Drawing.Point(2, 70);
            this._btnColor.Name = "_btnColor";
            this._btnColor.Size = new System.Drawing.Size(100, 30);
            this._btnColor.TabIndex = 6;
            this._btnColor.Click += new System.EventHandler((object anSender, EventArgs anEventArgs) => HighlightShow(this._isHighlightViewMode));
            // 
            // _ilbColorList
            // 
            this._ilbColorList.Dock = System.Windows.Forms.DockStyle.Fill;
            this._ilbColorList.HotTrackItems = true;
            this._ilbColorList.LeftCoord = 0;
            this._ilbColorList.Location = new System.Drawing.Point(2, 70);
            this._ilbColorList.Name = "_ilbColorList";
            this._ilbColorList.Size = new System.Drawing.Size(100, 45);
            this._ilbColorList.TabIndex = 7;
            this._ilbColorList.Visible = false;
            this._ilbColorList.MouseLeave += new System.EventHandler(this.ColorList_MouseLeave);
            this._ilbColorList.EventHotTrackIndexChanged += new System.EventHandler((object anSender, EventArgs anEventArgs) => { if (_hotTrackEnabled && _data != null && _data.ColorLevel != OlapScatterFormsData.LEVEL_NONE) _data.CurrentGroup = _ilbColorList.SelectedIndex == -1 ? OlapScatterFormsData.GROUP_NONE : new Pair<string, string>(_data.ColorLevel.First, _data.ColorsMemberItems[_ilbColorList.SelectedIndex].UniqueName); });
            // 
            // _odcColor
            // 
            this._odcColor.AllowDrop = true;
            this._odcColor.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            this._odcColor.BorderStyle = FormsFramework.AdvancedBorderStyle.Simple;
            this._odcColor.Dock = System.Windows.Forms.DockStyle.Top;
            this._odcColor.Horizontal = false;
            this._odcColor.IsMultiItem = false;
            this._odcColor.Location = new System.Drawing.Point(2, 45);
            this._odcColor.Name = "_odcColor";
            this._odcColor.Size = new System.Drawing.Size(100, 25);
            this._odcColor.TabIndex = 5;
            // 
            // _teColor
            // 
            this._teColor.Dock = System.Windows.Forms.DockStyle.Top;
            this._teColor.Location = new System.Drawing.Point(2, 20);
            this._teColor.Name = "_teColor";
            this._teColor.Properties.Appearance.BackColor = System.Drawing.Color.White;
            this._teColor.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._teColor.Properties.Appearance.Options.UseBackColor = true;
            this._teColor.Properties.Appearance.Options.UseFont = true;
            this._teColor.Properties.AutoHeight = false;
            this._teColor.Properties.ReadOnly = true;
            this._teColor.Size = new System.Drawing.Size(100, 25);
            this._teColor.TabIndex = 8;
            this._teColor.Visible = false;
            // 
            // _pnlSpace
            // 
            this._pnlSpace.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            this._pnlSpace.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._pnlSpace.Location = new System.Drawing.Point(0, 117);
            this._pnlSpace.Name = "_pnlSpace";
            this._pnlSpace.Size = new System.Drawing.Size(104, 3);
            this._pnlSpace.TabIndex = 9;
            // 
            // ScatterParametersUC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._gcColor);
            this.Controls.Add(this._pnlSpace);
            this.Controls.Add(this._gcSize);
            this.Name = "ScatterParametersUC";
            this.Size = new System.Drawing.Size(104, 220);
            ((System.ComponentModel.ISupportInitialize)(this._gcSize)).EndInit();
            this._gcSize.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._scatterSizeUC)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._ceReversed.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._odcSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._teSize.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._gcColor)).EndInit();
            this._gcColor.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._ilbColorList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._odcColor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._teColor.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._pnlSpace)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
