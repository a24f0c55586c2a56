using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;

namespace FormsFramework.Windows.Forms
{
	/// <summary>
	/// This class allows to select any desired orientation using the mouse.
	/// </summary>
	public class OrientationLabel: Control
	{
		/// <summary>
		/// Static keys into the control's Events list. Each instance stores its own handlers under
		/// these shared keys.
		/// </summary>
		private static readonly object _eventAngleChanged = new object();
		private static readonly object _eventEditValueChanged = new object();


		/// <summary>
		/// The event raised when the Angle property is modified.
		/// </summary>
		public event EventHandler EventAngleChanged
		{
			add { Events.AddHandler(_eventAngleChanged, value); }
			remove { Events.RemoveHandler(_eventAngleChanged, value); }
		}

		public event EventHandler EventEditValueChanged
		{
			add { Events.AddHandler(_eventEditValueChanged, value); }
			remove { Events.RemoveHandler(_eventEditValueChanged, value); }
		}


		/// <summary>
		/// The corresponding bitmap.
		/// </summary>
		private static Image _imageBottom;
		private static Image _imageLeft;
		private static Image _imageRight;

		/// <summary>
		/// The current angle in degrees.
		/// </summary>
		private int _angleDegree;

		/// <summary>
		/// The angle in degrees maintained when the mouse pointer is moved until the user releases the mouse button.
		/// </summary>
		private int _leaveAngleDegree;

		/// <summary>
		/// The bitmap in use.
		/// </summary>
		private Image _image = null;

		/// <summary>
		/// The current angle in radians.
		/// </summary>
		private double _angle = 0;

		/// <summary>
		/// The lower-bound angle in radians.
		/// </summary>
		private double _angleMin = 0;

		/// <summary>
		/// The upper-bound angle in radians.
		/// </summary>
		private double _angleMax = 0;

		/// <summary>
		/// Indicates whether we catch the mouse pointer moves.
		/// </summary>
		private bool _bMouseDown = false;

		/// <summary>
		/// The orientation of this OrientationLabel.
		/// </summary>
		private OrientationControlType _OrientationType;

		/// <summary>
		/// The horizontal ordinate of the center of the bitmap.
		/// </summary>
		private float _xCenter;

		/// <summary>
		/// The vertical ordinate of the center of the bitmap.
		/// </summary>
		private float _yCenter;

		/// <summary>
		/// The radius to the needle arrow.
		/// </summary>
		private float _radiusNeedle;

		/// <summary>
		/// Class constructor
		/// </summary>
		static OrientationLabel()
		{
			// Loaded once for the type and shared by every instance. OrientationType chooses which
			// one is painted.
			_imageBottom = AdvancedImageCollection.ImageGet(typeof(OrientationLabel), "OrientationBottom.png");
			_imageLeft =  AdvancedImageCollection.ImageGet(typeof(OrientationLabel), "OrientationLeft.png");
			_imageRight = AdvancedImageCollection.ImageGet(typeof(OrientationLabel), "OrientationRight.png");
		}


		/// <summary>
		/// Class constructor.
		/// </summary>
		public OrientationLabel(): base()
		{
			// Sets the image, size, center, radius and starting angle. Without it there is no
			// image to paint.
			OrientationType = OrientationControlType.octBottom;
		}

		/// <summary>
		/// Raise the EventAngleChanged event.
		/// </summary>
		private void OnEventAngleChanged()
		{
			if (Events[_eventAngleChanged] != null)
				(Events[_eventAngleChanged] as EventHandler)(this, EventArgs.Empty);
		}

		private void OnEventEditValueChanged()
		{
			if (Events[_eventEditValueChanged] != null)
				(Events[_eventEditValueChanged] as EventHandler)(this, EventArgs.Empty);
		}


		/// <summary>
		/// Calculate the angle from a point in radians.
		/// </summary>
		/// <param name="xCenter">The horizontal ordinate of the center of the bitmap.</param>
		/// <param name="yCenter">The vertical ordinate of the center of the bitmap.</param>
		/// <param name="xPoint">The horizontal ordinate of the point to calculate.</param>
		/// <param name="yPoint">The vertical ordinate of the point to calculate.</param>
		/// <returns>The angle in radians.</returns>
		private static double GetAngle(float xCenter, float yCenter, float xPoint, float yPoint)
		{
			// Screen y grows downward, so positive angles turn clockwise. Math.Atan covers only
			// (-PI/2, PI/2), and a point straight above or below the center gives ±PI/2. Callers
			// shift the result into their own half plane.
			double Dy = yPoint - yCenter;
			return Math.Atan(Dy/(xPoint - xCenter));
		}

		/// <summary>
		/// Maps a pointer position to _angle, held within this orientation's half plane. It returns
		/// whether the angle changed, so callers repaint only then. With bPrecise the angle snaps
		/// to a multiple of 5 degrees.
		/// </summary>
		private bool SetAngle(int x, int y, bool bPrecise)
		{
			double OAngle = _angle;

			switch (_OrientationType)
			{
				case OrientationControlType.octBottom:
					// Points on or above the center line pin to the nearest end: 0 on the right,
					// PI on the left.
					if (y <= _yCenter)
						_angle = x >= _xCenter ? _angleMin : _angleMax;
					else
					{
						_angle = GetAngle(_xCenter, _yCenter, x, y);
						// Left of center Atan is negative, and adding PI gives the obtuse angle.
						// Example: 10 left and 10 below gives -PI/4, then 3PI/4 (135 degrees).
						if (_angle < 0.0f)
							_angle += Math.PI;
					}
					break;
				case OrientationControlType.octLeft:
					// Only points left of center are measured. Other points pin to PI/2 below the
					// center or 3PI/2 above it.
					if (x >= _xCenter)
						_angle = y >= _yCenter ? _angleMin : _angleMax;
					else
					{
						_angle = GetAngle(_xCenter, _yCenter, x, y);
						// Shifts Atan into (PI/2, 3PI/2). Example: 10 left and 10 below gives
						// -PI/4 + PI, which is 135 degrees.
						_angle += Math.PI;
					}
					break;
				case OrientationControlType.octRight:
					// Atan already covers (-PI/2, PI/2) here. Points left of center pin to -PI/2
					// above the center or PI/2 below it.
					if (x <= _xCenter)
						_angle = y >= _yCenter ? _angleMax : _angleMin;
					else
						_angle = GetAngle(_xCenter, _yCenter, x, y);
					break;
			}

			if (bPrecise)
			{
				// Rounds to the nearest 5 degrees: 47 becomes 45 and 48 becomes 50.
				int AngleDegree = Convert.ToInt32((180.0f * _angle) / Math.PI);
				int AngleDegree5 = (AngleDegree / 5) * 5;
				if (AngleDegree % 5 > 2)
					AngleDegree5 += 5;
				_angle = AngleDegree5 * Math.PI / 180;
			}
			return (_angle != OAngle);
		}

		protected override void OnMouseDown(MouseEventArgs aEventArgs)
		{
			base.OnMouseDown(aEventArgs);

			// A press snaps to 5 degrees, while later moves follow the pointer exactly.
			_bMouseDown = true;
			// The degree value at press, compared on release to decide whether EventAngleChanged
			// fires.
			_leaveAngleDegree = _angleDegree;
			if (SetAngle(aEventArgs.X, aEventArgs.Y, true))
				Invalidate();
		}

		protected override void OnMouseMove(MouseEventArgs aEventArgs)
		{
			base.OnMouseMove(aEventArgs);

			if (_bMouseDown && SetAngle(aEventArgs.X, aEventArgs.Y, false))
				Invalidate();
		}

		protected override void OnMouseUp(MouseEventArgs aEventArgs)
		{
			base.OnMouseUp(aEventArgs);

			_bMouseDown = false;
			// _angleDegree is refreshed only in OnPaint, so this compares the last painted angle.
			if (_angleDegree != _leaveAngleDegree)
				OnEventAngleChanged();
		}

		protected override void OnPaint(PaintEventArgs aEventArgs)
		{
			Graphics g = aEventArgs.Graphics;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			g.TextRenderingHint = TextRenderingHint.AntiAlias;

			// _angleDegree is derived from _angle only here. Angle therefore lags a pointer change
			// until the next paint, and EventEditValueChanged is raised from painting.
			int nOAngle = _angleDegree;
			_angleDegree = Convert.ToInt32((180 * _angle) / Math.PI);

			// Draw bitmap and text
			g.DrawImage(_image, 0, 0);
			float Width = g.MeasureString("Text", Font).Width;

			int AngleDegree = 0;
			double Angle = 0;
			float Dx = 0;
			float Dy = 0;
			switch (_OrientationType)
			{
				case OrientationControlType.octBottom:
					AngleDegree = _angleDegree;
					Angle = _angle;
					Dx = 6; Dy = 3;
					break;
				case OrientationControlType.octLeft:
					// The extra half turn keeps the text from drawing upside down on the left
					// dial, whose angles lie between 90 and 270 degrees.
					AngleDegree = _angleDegree + 180;
					Angle = _angle + Math.PI;
					Dx = 10; Dy = Width - 3;
					break;
				case OrientationControlType.octRight:
					AngleDegree = _angleDegree;
					Angle = _angle;
					Dx = 7; Dy = 3;
					break;
			}
			// Moves the text origin Dx across the needle and Dy back behind the center, then
			// rotates it to the needle angle.
			g.TranslateTransform(_xCenter + (float)(Dx * Math.Sin(Angle)) - (float)(Dy * Math.Cos(Angle)),
				_yCenter - (float)(Dx * Math.Cos(Angle)) - (float)(Dy * Math.Sin(Angle)));
			g.RotateTransform(AngleDegree);
			using (Brush B = new SolidBrush(ForeColor))
				g.DrawString("Text", Font, B, 0, 0);
			g.ResetTransform();

			// Draw needle.
			float xNeedle = (float)(_xCenter + Width * Math.Cos(_angle));
			// The needle runs from the text width out to _radiusNeedle, with the arrowhead at the
			// outer end.
			float yNeedle = (float)(_yCenter + Width * Math.Sin(_angle));
			float xNeedle2 = (float)(_xCenter + _radiusNeedle * Math.Cos(_angle));
			float yNeedle2 = (float)(_yCenter + _radiusNeedle * Math.Sin(_angle));

			using (Pen P = new Pen(ForeColor, 1))
			{
				P.EndCap = LineCap.ArrowAnchor;
				g.DrawLine(P, xNeedle, yNeedle, xNeedle2, yNeedle2);
			}

			// Raise events if necessary.
			if (_angleDegree != nOAngle)
				OnEventEditValueChanged();
		}

		#region Public Properties

		/// <summary>
		/// The angle in degrees.
		/// </summary>
		public int Angle
		{
			get { return _angleDegree; }
			set
			{
				int Angle = _angleDegree;
				if (Angle != value)
				{
					// Both units are set here, so the next paint finds no change and a
					// programmatic set raises no EventEditValueChanged.
					_angleDegree = value;			// Angle in degrees.
					_angle = value * Math.PI / 180;	// Angle in radians.
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Determines the orientation of the control.
		/// </summary>
		public OrientationControlType OrientationType
		{
			get { return _OrientationType; }
			set
			{
				_OrientationType = value;
				switch (value)
				{
					case OrientationControlType.octBottom:
						_image = _imageBottom;
						// Center and radius below read ClientRectangle, so the size must be set
						// first. Example: 127 by 66 gives center (63, 6) and radius 66 - 17 = 49.
						this.MinimumSize = new Size(127, 66);
						this.Size = new Size(127, 66);
						// Bounds used by SetAngle: bottom 0 to PI, left PI/2 to 3PI/2, right -PI/2
						// to PI/2.
						_angleMin = 0;
						_angleMax = Math.PI;
						const int Width1 = 0;
						const int Height1 = 17;
						_xCenter = ClientRectangle.Width / 2 + Width1;
						_yCenter = 6;
						_radiusNeedle = ClientRectangle.Height - Height1;
						// Switching orientation resets the needle to the start of its range.
						_angleDegree = 0;	// Angle in degrees.
						_angle = 0;			// Angle in radians.
					break;

					case OrientationControlType.octLeft:
						_image = _imageLeft;
						this.MinimumSize = new Size(66, 127);
						this.Size = new Size(66, 127);
						_angleMin = Math.PI / 2;
						_angleMax = 3 * Math.PI / 2;
						const int Width2 = 17;
						const int Height2 = 0;
						_xCenter = ClientRectangle.Width - 7;
						_yCenter = ClientRectangle.Height / 2 + Height2;
						_radiusNeedle = ClientRectangle.Width - Width2;
						_angleDegree = 180;	// Angle in degrees.
						_angle = Math.PI;	// Angle in radians.
					break;

					case OrientationControlType.octRight:
						_image = _imageRight;
						this.MinimumSize = new Size(66, 127);
						this.Size = new Size(66, 127);
						_angleMin = -Math.PI / 2;
						_angleMax = Math.PI / 2;
						const int Width3 = 17;
						const int Height3 = 0;
						_xCenter = (float)6;
						_yCenter = ClientRectangle.Height / 2 + Height3;
						_radiusNeedle = ClientRectangle.Width - Width3;
						_angleDegree = 0;	// Angle in degrees.
						_angle = 0;			// Angle in radians.
					break;
				}
				Invalidate();
			}
		}
		#endregion

	}


}
