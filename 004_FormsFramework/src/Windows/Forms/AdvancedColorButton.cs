/*
 * A DevExpress SimpleButton that paints a solid colour swatch with a black border instead of text.
 * The Color property keeps a fill brush in step and repaints when the value changes. Text is
 * overridden to always read empty and to ignore writes, so the button can never show a caption
 * over the swatch.
 */
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using FormsFramework.Common;
using DevExpress.XtraEditors;

namespace FormsFramework.Windows.Forms
{
    [ToolboxItem(true)]
    public class AdvancedColorButton : SimpleButton
    {
        private static readonly Color sBorderColor = Color.Black;
        private static readonly Color sInitialColor = Color.Black;

        #region Public Constructors

        public AdvancedColorButton()
        {
			// Writes the base property directly, because the overridden Text setter discards every
			// value.
			base.Text = string.Empty;
        }
        public AdvancedColorButton(Color aColor)
        {
			base.Text = string.Empty;
			// The brush, not just the field, has to change, since OnPaint fills with the brush.
			mBackBrush.Color = mColor = aColor;
        }

        #endregion Public Constructors

        #region Public Methods

        protected override void OnPaint(PaintEventArgs aEventArgs)
        {
            // The skinned button face is drawn first and the swatch is painted over it.
            base.OnPaint(aEventArgs);
            // DrawRectangle covers width + 1 pixels, so subtracting 13 leaves an equal 6-pixel
            // margin on each side. An 80 × 30 client area gives a 67 × 17 swatch at (6, 6).
            Rectangle vRectangle = new Rectangle(ClientRectangle.X + 6, ClientRectangle.Y + 6, ClientRectangle.Width - 13, ClientRectangle.Height - 13);
            aEventArgs.Graphics.FillRectangle(mBackBrush, vRectangle);
            aEventArgs.Graphics.DrawRectangle(mBorderPen, vRectangle);
        }

        #endregion Public Methods

        #region Public Properties

        public Color Color
        {
            get { return mColor; }
            set
            {
                // A repaint happens only on a real change. Refresh invalidates the control and
                // redraws it at once.
                if (mColor != value)
                {
                    mBackBrush.Color = mColor = value;
                    Refresh();
                }
            }
        }

        /// <summary>
        /// Hidden from the property grid, because its value is always empty and assignments are
        /// ignored.
        /// </summary>
        [Browsable(false)]
        public override string Text
        {
            get
            { return string.Empty; }
            set
            { }
        }

        #endregion Public Properties

        #region Fields

        /// <summary>
        /// Each instance owns its own brush and pen, so changing one button's colour leaves the
        /// others alone.
        /// </summary>
        private SolidBrush mBackBrush = new SolidBrush(sInitialColor);
        private readonly Pen mBorderPen = new Pen(sBorderColor);
        private Color mColor = sInitialColor;

        #endregion Fields
    }
}
