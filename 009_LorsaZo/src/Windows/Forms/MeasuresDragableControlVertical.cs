/*
 * Shows a measure vertically by drawing a hidden horizontal MeasuresDragableControl built from the
 * same item and turning the drawing 270 degrees. OnPaint gives the helper this control's width and
 * height swapped, draws it to a bitmap and rotates the result. The mouse handlers map vertical
 * points back into the helper's coordinates, so its buttons can be hit-tested and clicked through
 * this control.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.ViewInfo;
using OlapFramework.Olap.Metadata;

namespace LorsaZo.Windows.Forms
{
    public class MeasuresDragableControlVertical : MeasuresDragableControl
    {
        private MeasuresDragableControl horizontalControl;

        public MeasuresDragableControlVertical(OlapMetadataObjectBase aItem, XmlNode aParentNode) : base(aItem, aParentNode)
        {
            // AutoHeight is off so that OnPaint can set the helper's height to this control's
            // width.
            this.horizontalControl = new MeasuresDragableControl(aItem, aParentNode);
            this.horizontalControl.Properties.AutoHeight = false;
            // This sets the inherited CanClose of this control; the CanClose property declared
            // below forwards to the helper instead.
            base.CanClose = false;
        }

        protected override void OnMouseMove(MouseEventArgs aMouseEventArgs)
        {
            ButtonEditViewInfo viewInfo = this.horizontalControl.ViewInfo;
            int height = base.Height;
            // A vertical point (X, Y) maps to helper point (Height - Y - 1, X). With Height 100,
            // the point (5, 90) becomes (9, 5). Base move handling runs only when the pointer is
            // not over a helper button.
            if (viewInfo.ButtonInfoByPoint(new Point((height - aMouseEventArgs.Y) - 1, aMouseEventArgs.X)) == null)
            {
                base.OnMouseMove(aMouseEventArgs);
            }
        }

        protected override void OnMouseUp(MouseEventArgs aMouseEventArgs)
        {
            if (aMouseEventArgs.Button == MouseButtons.Left)
            {
                ButtonEditViewInfo viewInfo = this.horizontalControl.ViewInfo;
                EditorButtonObjectInfoArgs aArgs = viewInfo.ButtonInfoByPoint(new Point((base.Height - aMouseEventArgs.Y) - 1, aMouseEventArgs.X));
                if (aArgs != null)
                {
                    // The helper's button goes through the inherited OnButtonClick, which opens
                    // this control's popup if the button's tag is "Combo".
                    base.OnButtonClick(new ButtonPressedEventArgs(aArgs.Button));
                }
            }
            // This runs for every mouse button, so a right click still reaches the inherited
            // context-menu handling.
            base.OnMouseUp(aMouseEventArgs);
        }

        protected override void OnPaint(PaintEventArgs aEventArgs)
        {
            int width = this.horizontalControl.Width = base.Height;
            int height = this.horizontalControl.Height = base.Width;
            // This is 1 in a 32-bit process and 0 in a 64-bit one. It widens the bitmap and shifts
            // the drawing right by that many pixels.
            int right = (IntPtr.Size < 8) ? 1 : 0;
            using (Bitmap bitmap = new Bitmap(width + right, height, System.Drawing.Imaging.PixelFormat.Format32bppPArgb))
            {
                this.horizontalControl.DrawToBitmap(bitmap, new Rectangle(right, 0, width, height));
                using (Matrix matrix = new Matrix())
                {
                    // The combined transform maps bitmap point (x, y) to (y, width - x). With
                    // width 100, the helper's left edge (0, 0) lands at (0, 100) and its right
                    // edge (100, 0) at (0, 0), so the text reads bottom to top.
                    matrix.Rotate(270f);
                    matrix.Translate(0f, width, MatrixOrder.Append);
                    aEventArgs.Graphics.Transform = matrix;
                    aEventArgs.Graphics.DrawImageUnscaled(bitmap, 0, 0);
                }
            }
        }

        public bool CanClose
        {
            get
            {
                return this.horizontalControl.CanClose;
            }
            set
            {
                this.horizontalControl.CanClose = value;
            }
        }

        public override bool RecreateOnDrop
        {
            get
            {
                return true;
            }
        }
    }
}
