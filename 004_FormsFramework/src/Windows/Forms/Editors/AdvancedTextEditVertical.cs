/*
 * Shows a text edit turned a quarter turn so its text reads upward: a hidden AdvancedTextEdit
 * takes this control's properties and swapped size, is rendered into a bitmap with the text drawn
 * on top, and the bitmap is painted through a rotation.
 */
namespace FormsFramework.Windows.Forms.Editors
{
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;

	/// <summary>
	/// Summary description for AdvancedTextEditVertical.
	/// </summary>
	public class AdvancedTextEditVertical : AdvancedTextEdit
	{
		AdvancedTextEdit objTextEdit;

		public AdvancedTextEditVertical()
		{
			objTextEdit = new AdvancedTextEdit();
		}

		protected override void CreateMaskBox()
		{
			base.CreateMaskBox ();
			// With the mask box child removed, OnPaint alone supplies the control's pixels.
			Controls.Clear();
		}

		protected override void Dispose(bool aDisposing)
		{
			if (aDisposing)
			{
				// The helper edit is never added to Controls, so it has to be disposed here.
				objTextEdit.Dispose();
			}
			base.Dispose(aDisposing);
		}

		protected override void OnPaint(PaintEventArgs aEventArgs)
		{
			objTextEdit.Properties.Assign(Properties);
			// The names follow the rotated helper, so height holds this control's Height.
			int height = objTextEdit.Width = Height;
			int width = objTextEdit.Height = Width;

			using (Bitmap objBitmap = new Bitmap(height + 1, width, System.Drawing.Imaging.PixelFormat.Format32bppPArgb ))
			{
				using (Graphics objGraphics = Graphics.FromImage(objBitmap))
				{
					objGraphics.Clear(objTextEdit.BackColor);
					objTextEdit.DrawToBitmap(objBitmap, new Rectangle(1, 0, height, width));

					StringFormat stringFormat = objTextEdit.Properties.Appearance.TextOptions.GetStringFormat();
					objTextEdit.MaskBox.Bounds.Offset(1, 0);
					objGraphics.DrawString(Text, objTextEdit.Properties.Appearance.Font, new SolidBrush(ForeColor), 
						objTextEdit.MaskBox.Bounds, stringFormat);
					objTextEdit.MaskBox.Bounds.Offset(-1, 0);
					
					using (Matrix matrix = new Matrix())
					{
						matrix.Rotate(270f);
						Matrix matrixOld = aEventArgs.Graphics.Transform;

						// Rotating 270 maps bitmap (x, y) to (y, -x), and adding height gives (y,
						// height - x); with Height 20, column 1 lands on row 19 and column 20 on
						// row 0, so the blank column 0 falls just below the control.
						matrix.Translate(0.0f, height, MatrixOrder.Append);
						aEventArgs.Graphics.Transform = matrix;

						aEventArgs.Graphics.DrawImageUnscaled(objBitmap, 0, 0);

						aEventArgs.Graphics.Transform = matrixOld;
					}
				}
			}
		}

		protected override void OnPaintBackground(PaintEventArgs aEventArgs)
		{
		}

	}
}
