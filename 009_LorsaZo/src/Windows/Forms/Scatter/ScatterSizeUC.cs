/*
 * Draws a horizontal size slider with up to three draggable handles. Above the axis it draws half
 * a circle for each visible handle, whose diameter equals that handle's size. Slider slots 0, 1
 * and 2 hold the max, min and single handles; single state shows only slot 2, and otherwise slots
 * 0 and 1 are shown. Mouse events move a handle through a pending drag offset that is committed on
 * button release, which then raises EventValueChanged. All painting goes into an off-screen buffer
 * in Redraw, and OnPaint only copies it; skin images, colors and hit regions come from an embedded
 * XML resource.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using DevExpress.LookAndFeel;
using FormsFramework.Utils;
using OlapFormsFramework.Common;

namespace LorsaZo.Windows.Forms.Scatter
{
	/// <summary>
	/// Slider control for selecting a size range (or a single size) of scatter points.
	/// </summary>
	public class ScatterSizeUC : UserControlBase, ISupportInitialize
	{
		/// <summary>
		/// Off-screen image that Redraw paints into and OnPaint copies; it is rebuilt when the
		/// control grows wider or changes height.
		/// </summary>
		private CachedBmp mBuffer;
		private string mSkinName;
		private bool mInitializing;
		/// <summary>
		/// Y of the axis line; handle images are drawn just below it and circles just above it.
		/// </summary>
		private int mAxisY;
		private bool mSingleState;
		private SkinResources mSkin;
		/// <summary>
		/// Index 0 is the max handle, 1 the min handle and 2 the single handle, matching the order
		/// of the skin's image nodes.
		/// </summary>
		private Slider[] mSliders = new Slider[3];
		/// <summary>
		/// Committed x positions in control pixels (size plus 10), reported through MaxPoint and
		/// MinPoint; they stay -1 until a value is set or a change is raised.
		/// </summary>
		private int mMaxX = -1;
		private int mMinX = -1;

		/// <summary>
		/// Key into the component's Events list under which EventValueChanged handlers are stored.
		/// </summary>
		private static readonly object EventValueChangedKey = new object();

		public ScatterSizeUC()
		{
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);
			mSliders[0] = new Slider();
			mSliders[1] = new Slider();
			mSliders[2] = new Slider();
			// Loads the initial skin without redrawing and subscribes so that later style changes
			// reload and redraw.
			InitLookAndFeel();
		}

		private void LoadSkin()
		{
			mSkin = new SkinResources(mSkinName);
			UpdateAxisPosition();
			for (int i = 0; i < 3; i++)
			{
				mSliders[i].NormalImage = mSkin.NormalImages()[i];
				mSliders[i].HoverImage = mSkin.HoverImages()[i];
				mSliders[i].PressedImage = mSkin.PressedImages()[i];
				mSliders[i].HitRegion = mSkin.Regions()[i];
				// PointOffset is the tip column counted from the left, since PointPixel counts
				// from the right; e.g. width 15 and PointPixel 4 give 10, so a handle at position
				// 50 is drawn from x 40 and its tip sits at 50.
				mSliders[i].PointOffset = mSliders[i].NormalImage.Width - mSkin.PointPixels()[i] - 1;
			}
		}

		private void SetupGraphics(Graphics aGraphics)
		{
			aGraphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
			aGraphics.CompositingQuality = CompositingQuality.HighQuality;
			aGraphics.SmoothingMode = SmoothingMode.AntiAlias;
		}

		/// <summary>
		/// Copies the committed handle positions into mMinX and mMaxX before notifying, so MinPoint
		/// and MaxPoint are current inside handlers; in single state both come from slot 2.
		/// </summary>
		private void RaiseValueChanged()
		{
			if (mSingleState)
			{
				mMinX = mMaxX = mSliders[2].Position;
			}
			else
			{
				mMinX = mSliders[1].Position;
				mMaxX = mSliders[0].Position;
			}
			EventHandler lHandler = (EventHandler)Events[EventValueChangedKey];
			if (lHandler != null)
			{
				lHandler(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Returns the first slot in Pressed state, or -1 when no handle is being dragged.
		/// </summary>
		private int GetPressedSliderIndex()
		{
			for (int i = 0; i < 3; i++)
			{
				if (mSliders[i].State == SliderState.Pressed)
				{
					return i;
				}
			}
			return -1;
		}

		private void UpdateAxisPosition()
		{
			// Leaves room under the axis for the tallest handle image; e.g. height 60 and a
			// tallest image of 16 give an axis at y 43.
			mAxisY = Height - Math.Max(mSkin.NormalImages()[0].Height, Math.Max(mSkin.NormalImages()[1].Height, mSkin.NormalImages()[2].Height)) - 1;
		}

		private void Redraw()
		{
			// Drawing is skipped between BeginInit and EndInit; the Invalidate at the end makes
			// OnPaint copy the new buffer.
			if (mInitializing)
			{
				return;
			}
			// A wider buffer is kept and reused, but any change in height forces a new one.
			if (mBuffer == null || mBuffer.Width < Width || mBuffer.Height != Height)
			{
				if (mBuffer != null)
				{
					mBuffer.Dispose();
				}
				mBuffer = new CachedBmp(Width, Height, CreateGraphics());
				SetupGraphics(mBuffer.BufferedGraphics);
			}
			Graphics lGraphics = mBuffer.BufferedGraphics;
			lGraphics.FillRectangle(new SolidBrush(BackColor), 0, 0, Width, Height);
			for (int i = 0; i < 3; i++)
			{
				if (mSliders[i].Visible)
				{
					Bitmap lImage = mSliders[i].State == SliderState.Normal
						? mSliders[i].NormalImage
						: mSliders[i].State == SliderState.Hover ? mSliders[i].HoverImage : mSliders[i].PressedImage;
					// The image is chosen by state and placed so that its tip sits at
					// CurrentPosition, which includes any drag still in progress.
					lGraphics.DrawImageUnscaled(lImage, new Point(mSliders[i].CurrentPosition() - mSliders[i].PointOffset, mAxisY + 1));
				}
			}
			lGraphics.DrawLine(mSkin.AxisPen(), 10, mAxisY, Width - 10, mAxisY);
			Region lOldClip = lGraphics.Clip;
			// Clipping to the area above the axis leaves only the upper half of each circle
			// visible.
			lGraphics.Clip = new Region(new Rectangle(0, 0, Width, mAxisY));
			for (int i = 0; i < 3; i++)
			{
				if (mSliders[i].Visible)
				{
					// The diameter equals the handle's size because positions carry a 10 pixel
					// offset; e.g. position 50 gives a circle 40 across, starting at x 10 and
					// centered on the axis.
					int lDiameter = mSliders[i].CurrentPosition() - 10;
					lGraphics.FillEllipse(mSkin.CircleFill(), 10, mAxisY - lDiameter / 2, lDiameter, lDiameter);
					lGraphics.DrawEllipse(mSkin.CircleBorderPen(), 10, mAxisY - lDiameter / 2, lDiameter, lDiameter);
				}
			}
			lGraphics.Clip = lOldClip;
			Invalidate();
		}

		/// <summary>
		/// Converts the mouse point into each visible handle's image coordinates and tests it
		/// against the region of opaque pixels; returns the first match in slot order, or null.
		/// </summary>
		private Slider HitTest(int aX, int aY)
		{
			for (int i = 0; i < 3; i++)
			{
				if (mSliders[i].Visible && mSliders[i].HitRegion.IsVisible((float)(aX - mSliders[i].CurrentPosition() + mSliders[i].PointOffset), (float)(aY - mAxisY)))
				{
					return mSliders[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Maps the style to a skin name and reloads the skin only when that name changes; styles
		/// not listed give a null name.
		/// </summary>
		private void ApplyLookAndFeel(ActiveLookAndFeelStyle aStyle, bool aRedraw)
		{
			string lSkinName = null;
			switch (aStyle)
			{
				case ActiveLookAndFeelStyle.Skin:
					lSkinName = LookAndFeel.ActiveSkinName;
					break;
				case ActiveLookAndFeelStyle.Flat:
					lSkinName = "Office 2000";
					break;
				case ActiveLookAndFeelStyle.Office2003:
					lSkinName = "Office 2003";
					break;
				case ActiveLookAndFeelStyle.Style3D:
					lSkinName = "Windows";
					break;
				case ActiveLookAndFeelStyle.UltraFlat:
					lSkinName = "OfficeXP";
					break;
				case ActiveLookAndFeelStyle.WindowsXP:
					lSkinName = "WindowsXP";
					break;
			}
			if (mSkinName != lSkinName)
			{
				mSkinName = lSkinName;
				LoadSkin();
				if (aRedraw)
				{
					Redraw();
				}
			}
		}

		private void InitLookAndFeel()
		{
			ApplyLookAndFeel(LookAndFeel.ActiveStyle, false);
			LookAndFeel.StyleChanged += (aSender, aEventArgs) => ApplyLookAndFeel(LookAndFeel.ActiveStyle, true);
		}

		protected override void OnMouseDown(MouseEventArgs aEventArgs)
		{
			// Pressing on a handle marks it Pressed; OnMouseMove and OnMouseUp then find it
			// through GetPressedSliderIndex.
			Slider lSlider = HitTest(aEventArgs.X, aEventArgs.Y);
			if (lSlider != null)
			{
				lSlider.State = SliderState.Pressed;
				Redraw();
			}
			base.OnMouseDown(aEventArgs);
		}

		protected override void OnMouseLeave(EventArgs aEventArgs)
		{
			for (int i = 0; i < 3; i++)
			{
				if (mSliders[i].State == SliderState.Hover)
				{
					mSliders[i].State = SliderState.Normal;
					Redraw();
				}
			}
			base.OnMouseLeave(aEventArgs);
		}

		protected override void OnMouseMove(MouseEventArgs aEventArgs)
		{
			int lPressed = GetPressedSliderIndex();
			// While dragging with the left button, x is clamped to the range 12 to Width - 10, and
			// the max and min handles cannot pass each other; the single handle has only the outer
			// bounds. E.g. width 200 and pointer at 250 give 190.
			if (aEventArgs.Button == MouseButtons.Left && lPressed != -1)
			{
				int lX = aEventArgs.X > Width - 10 ? Width - 10 : aEventArgs.X;
				lX = lX > 12 ? lX : 12;
				if (lPressed == 0 && lX < mSliders[1].Position)
				{
					lX = mSliders[1].Position;
				}
				if (lPressed == 1 && lX > mSliders[0].Position)
				{
					lX = mSliders[0].Position;
				}
				// Only DragOffset changes during a drag, so Position keeps the committed value
				// until release; a redraw happens only when the offset moves.
				if (lX - mSliders[lPressed].Position != mSliders[lPressed].DragOffset)
				{
					mSliders[lPressed].DragOffset = lX - mSliders[lPressed].Position;
					Redraw();
				}
			}
			else if (aEventArgs.Button == MouseButtons.None)
			{
				// With no button down, hover moves to the handle under the pointer, and a redraw
				// happens only when the hover state actually changes.
				Slider lSlider = HitTest(aEventArgs.X, aEventArgs.Y);
				bool lChanged = false;
				if (lSlider != null)
				{
					if (lSlider.State != SliderState.Hover)
					{
						lChanged = true;
					}
					for (int i = 0; i < 3; i++)
					{
						if (mSliders[i].State == SliderState.Hover)
						{
							mSliders[i].State = SliderState.Normal;
						}
					}
					lSlider.State = SliderState.Hover;
				}
				else
				{
					for (int i = 0; i < 3; i++)
					{
						if (mSliders[i].State == SliderState.Hover)
						{
							lChanged = true;
						}
						mSliders[i].State = SliderState.Normal;
					}
				}
				if (lChanged)
				{
					Redraw();
				}
			}
			base.OnMouseMove(aEventArgs);
		}

		protected override void OnMouseUp(MouseEventArgs aEventArgs)
		{
			int lPressed = GetPressedSliderIndex();
			if (lPressed != -1)
			{
				// Commits the drag into Position and clears the offset; the change event fires
				// only if the handle actually moved.
				mSliders[lPressed].Position += mSliders[lPressed].DragOffset;
				mSliders[lPressed].State = SliderState.Hover;
				int lOffset = mSliders[lPressed].DragOffset;
				mSliders[lPressed].DragOffset = 0;
				Redraw();
				if (lOffset != 0)
				{
					RaiseValueChanged();
				}
			}
			base.OnMouseUp(aEventArgs);
		}

		protected override void OnPaint(PaintEventArgs aEventArgs)
		{
			// During initialization Redraw does nothing, so no buffer exists and nothing is
			// painted.
			if (mBuffer == null)
			{
				Redraw();
				if (mBuffer == null)
				{
					return;
				}
			}
			mBuffer.Draw(aEventArgs.Graphics, aEventArgs.ClipRectangle);
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			UpdateAxisPosition();
			Redraw();
			base.OnSizeChanged(e);
		}

		public void BeginInit()
		{
			mInitializing = true;
		}

		public void EndInit()
		{
			mInitializing = false;
			Redraw();
		}

		/// <summary>
		/// Takes sizes and stores them as positions offset 10 pixels, the same offset the size
		/// properties subtract; e.g. aMinValue 5 gives position 15. EventValueChanged is raised
		/// through SingleState only when the mode changes.
		/// </summary>
		public void ValueSet(int aMinValue, int aMaxValue, int aSingleValue, bool aSingleState)
		{
			mMinX = mSliders[1].Position = aMinValue + 10;
			mMaxX = mSliders[0].Position = aMaxValue + 10;
			mSliders[2].Position = aSingleValue + 10;
			if (aSingleState)
			{
				mMinX = mMaxX = mSliders[2].Position;
			}
			SingleState = aSingleState;
		}

		/// <summary>
		/// Reflects the last committed value rather than a drag in progress, and its x includes the
		/// 10 pixel offset.
		/// </summary>
		public Point MinPoint
		{
			get { return new Point(mMinX, mAxisY); }
		}

		public int MinSize
		{
			// Reads the min handle's committed position even in single state, where that handle is
			// hidden.
			get { return mSliders[1].Position - 10; }
		}

		public Point MaxPoint
		{
			get { return new Point(mMaxX, mAxisY); }
		}

		public int MaxSize
		{
			get { return mSliders[0].Position - 10; }
		}

		public int SingleSize
		{
			get { return mSliders[2].Position - 10; }
		}

		public bool SingleState
		{
			get { return mSingleState; }
			// Switches which handles are visible and always redraws, but raises EventValueChanged
			// only when the mode actually changes.
			set
			{
				if (value)
				{
					mSliders[1].Visible = mSliders[0].Visible = false;
					mSliders[2].Visible = true;
				}
				else
				{
					mSliders[1].Visible = mSliders[0].Visible = true;
					mSliders[2].Visible = false;
				}
				Redraw();
				if (mSingleState != value)
				{
					mSingleState = value;
					RaiseValueChanged();
				}
			}
		}

		public event EventHandler EventValueChanged
		{
			add { Events.AddHandler(EventValueChangedKey, value); }
			remove { Events.RemoveHandler(EventValueChangedKey, value); }
		}

		private enum SliderState
		{
			Normal = 0,
			Hover = 1,
			Pressed = 2
		}

		/// <summary>
		/// One handle: its committed Position, the pending DragOffset during a drag, its three
		/// state images and its hit region in image coordinates.
		/// </summary>
		private sealed class Slider
		{
			public Bitmap NormalImage;
			public Bitmap HoverImage;
			public Bitmap PressedImage;
			public int PointOffset;
			public int DragOffset;
			public int Position;
			public Region HitRegion;
			public SliderState State;
			public bool Visible;

			public Slider()
			{
				// New handles start visible; the SingleState setter hides the ones not used in the
				// current mode.
				Visible = true;
			}

			public int CurrentPosition()
			{
				return Position + DragOffset;
			}
		}

		private sealed class SkinResources
		{
			private Brush mCircleFill;
			private Pen mAxisPen;
			private Pen mCircleBorderPen;
			private Bitmap[] mNormalImages;
			private Bitmap[] mHoverImages;
			private int[] mPointPixels;
			private Bitmap[] mPressedImages;
			private Region[] mRegions;

			/// <summary>
			/// Loads the skin description from an XML resource embedded in this assembly and parses
			/// it through Load.
			/// </summary>
			public SkinResources(string aSkinName)
			{
				string lResourceName;
				switch (aSkinName)
				{
					case "s":
						lResourceName = "LorsaZo.Windows.Forms.Scatter.ScatterSizeSkins.Black.xml";
						break;
					default:
						lResourceName = "LorsaZo.Windows.Forms.Scatter.ScatterSizeSkins.Black.xml";
						break;
				}
				XmlDocument lDocument = new XmlDocument();
				lDocument.Load(typeof(ScatterSizeUC).Assembly.GetManifestResourceStream(lResourceName));
				Load(lDocument);
			}

			/// <summary>
			/// Returns null when the named resource is not in the assembly.
			/// </summary>
			private Bitmap LoadBitmap(string aResourceName)
			{
				Assembly lAssembly = typeof(ScatterSizeUC).Assembly;
				Stream lStream = lAssembly.GetManifestResourceStream(aResourceName);
				if (lStream == null)
				{
					return null;
				}
				return new Bitmap(lStream);
			}

			/// <summary>
			/// Expects a root AxisLineColor attribute, a Circle element with BorderColor and
			/// FillColor, and one element per handle, whose order max, min, single fixes slots 0, 1
			/// and 2.
			/// </summary>
			private void Load(XmlDocument aDocument)
			{
				mAxisPen = new Pen(ColorTranslator.FromHtml(aDocument.DocumentElement.Attributes["AxisLineColor"].Value));
				string lColor = aDocument.DocumentElement["Circle"].Attributes["BorderColor"].Value;
				mCircleBorderPen = new Pen(ColorTranslator.FromHtml(lColor));
				lColor = aDocument.DocumentElement["Circle"].Attributes["FillColor"].Value;
				mCircleFill = new SolidBrush(ColorTranslator.FromHtml(lColor));
				mNormalImages = new Bitmap[3];
				mHoverImages = new Bitmap[3];
				mPressedImages = new Bitmap[3];
				mPointPixels = new int[3];
				mRegions = new Region[3];
				string[] lNodeNames = new string[] { "MaxSliderImage", "MinSliderImage", "SingleSliderImage" };
				for (int i = 0; i < 3; i++)
				{
					XmlNode lNode = aDocument.DocumentElement[lNodeNames[i]];
					mNormalImages[i] = LoadBitmap(lNode.Attributes["Normal"].Value);
					mHoverImages[i] = LoadBitmap(lNode.Attributes["Hover"].Value);
					mPressedImages[i] = LoadBitmap(lNode.Attributes["Pressed"].Value);
					// The invariant culture keeps the parse independent of the user's locale.
					mPointPixels[i] = int.Parse(lNode.Attributes["PointPixel"].Value, CultureInfo.InvariantCulture);
					mRegions[i] = CreateRegion(mNormalImages[i]);
				}
			}

			/// <summary>
			/// Starts from the full image rectangle and removes each fully transparent pixel, so
			/// hit tests follow the visible shape; the cost grows with the pixel count.
			/// </summary>
			private Region CreateRegion(Bitmap aBitmap)
			{
				Region lRegion = new Region(new RectangleF(0f, 0f, aBitmap.Width, (float)aBitmap.Height));
				for (int x = 0; x < aBitmap.Width; x++)
				{
					for (int y = 0; y < aBitmap.Height; y++)
					{
						if (aBitmap.GetPixel(x, y).A == 0)
						{
							lRegion.Exclude(new Rectangle(x, y, 1, 1));
						}
					}
				}
				return lRegion;
			}

			/// <summary>
			/// These accessors return the stored drawing objects and arrays themselves, with arrays
			/// indexed by handle slot.
			/// </summary>
			public Brush CircleFill()
			{
				return mCircleFill;
			}

			public Pen AxisPen()
			{
				return mAxisPen;
			}

			public Pen CircleBorderPen()
			{
				return mCircleBorderPen;
			}

			public Bitmap[] NormalImages()
			{
				return mNormalImages;
			}

			public Bitmap[] HoverImages()
			{
				return mHoverImages;
			}

			public int[] PointPixels()
			{
				return mPointPixels;
			}

			public Bitmap[] PressedImages()
			{
				return mPressedImages;
			}

			public Region[] Regions()
			{
				return mRegions;
			}
		}
	}
}
