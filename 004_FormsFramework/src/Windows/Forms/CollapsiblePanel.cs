/*
 * A panel that shows a clickable picture label, where each click toggles IsExpanded. Toggling
 * swaps the label's image and raises EventExpand or EventCollapse. IsVertical chooses the vertical
 * or horizontal image strip and sizes the label to one image. UpdatePictureLocation then fits the
 * panel to the label on one axis and centres the label on the other, and it runs again after every
 * size change. The constructor must set IsVertical before IsExpanded, because the IsExpanded
 * setter reads _images, which stays null until IsVertical has assigned it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
namespace FormsFramework.Windows.Forms
{
	[ToolboxItem(true)]
	public class CollapsiblePanel : AdvancedPanel
	{
		/// <summary>
		/// These two objects are keys into the control's Events list, so handlers are stored per
		/// key instead of in delegate fields.
		/// </summary>
		private readonly object _eventCollapseKey = new object();
		private readonly object _eventExpandKey = new object();
		private bool _isExpanded;
		private bool _isVertical;
		private Label _lblPicture;
		private Images _images;
		private ImageCollection _verticalImages;
		private ImageCollection _horizontalImages;

		public CollapsiblePanel()
		{
			InitializeComponent();
			_horizontalImages = AdvancedImageCollection.ImageCollectionGet(GetType(), "CollapsiblePanelH.png", new Size(115, 8));
			_verticalImages = AdvancedImageCollection.ImageCollectionGet(GetType(), "CollapsiblePanelV.png", new Size(8, 115));
			IsVertical = true;
			IsExpanded = true;
		}

		private void InitializeComponent()
		{
			_lblPicture = new Label();
			((ISupportInitialize)this).BeginInit();
			SuspendLayout();
			_lblPicture.Cursor = Cursors.Hand;
			_lblPicture.Location = new Point(17, 17);
			_lblPicture.Name = "_lblPicture";
			_lblPicture.TabIndex = 0;
			_lblPicture.Click += delegate(object sender, EventArgs args)
			{
				IsExpanded = !IsExpanded;
			};
			Controls.Add(_lblPicture);
			this.SizeChanged += new EventHandler(OnPanelSizeChanged);
			((ISupportInitialize)this).EndInit();
			ResumeLayout(false);
		}

		/// <summary>
		/// In vertical mode the panel's width is set to the label's width and the label is centred
		/// vertically. For example, a height of 200 with a 115-pixel label gives y = 85 / 2 = 42 by
		/// integer division. Horizontal mode does the same with the axes swapped.
		/// </summary>
		private void UpdatePictureLocation()
		{
			if (IsVertical)
			{
				Width = _lblPicture.Width;
				_lblPicture.Location = new Point(0, (Height - _lblPicture.Height) / 2);
			}
			else
			{
				Height = _lblPicture.Height;
				_lblPicture.Location = new Point((Width - _lblPicture.Width) / 2, 0);
			}
		}

		public event EventHandler EventCollapse
		{
			add
			{
				Events.AddHandler(_eventCollapseKey, value);
			}
			remove
			{
				Events.RemoveHandler(_eventCollapseKey, value);
			}
		}

		public event EventHandler EventExpand
		{
			add
			{
				Events.AddHandler(_eventExpandKey, value);
			}
			remove
			{
				Events.RemoveHandler(_eventExpandKey, value);
			}
		}

		[DefaultValue(true)]
		public bool IsExpanded
		{
			get
			{
				return _isExpanded;
			}
			set
			{
				// The early return means the image swap and the event fire only on a real change.
				// Because _isExpanded starts false, the constructor's assignment of true does run
				// this setter.
				if (_isExpanded == value)
				{
					return;
				}
				_isExpanded = value;
				if (_isExpanded)
				{
					// Image index 1 is the expanded picture and index 0 the collapsed one, taken
					// from whichever strip IsVertical selected.
					_lblPicture.Image = _images[1];
					if (Events[_eventExpandKey] != null)
					{
						((EventHandler)Events[_eventExpandKey]).Invoke(this, EventArgs.Empty);
					}
				}
				else
				{
					_lblPicture.Image = _images[0];
					if (Events[_eventCollapseKey] != null)
					{
						((EventHandler)Events[_eventCollapseKey]).Invoke(this, EventArgs.Empty);
					}
				}
			}
		}

		[DefaultValue(true)]
		public bool IsVertical
		{
			get
			{
				return _isVertical;
			}
			set
			{
				// _isVertical starts false, so the constructor's assignment of true still loads
				// the vertical strip.
				if (_isVertical == value)
				{
					return;
				}
				_isVertical = value;
				if (IsVertical)
				{
					_images = _verticalImages.Images;
					// The label takes the collection's image size, so it shows exactly one image
					// from the strip.
					_lblPicture.Size = _verticalImages.ImageSize;
				}
				else
				{
					_images = _horizontalImages.Images;
					_lblPicture.Size = _horizontalImages.ImageSize;
				}
				UpdatePictureLocation();
			}
		}

		private void OnPanelSizeChanged(object sender, EventArgs args)
		{
			UpdatePictureLocation();
		}
	}
}
