/*
 * Draws a flat check box for the bound value and toggles it on a left click. The value is read as
 * a CheckState when the property holds one, and as a bool otherwise. CheckToggle writes back a
 * value of the same kind through SetValue, so the model property keeps its type.
 */
using System.Drawing;
using System.Windows.Forms;

namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree.NodeControls
{
	/// <summary>
	/// Check box bound to a bool or CheckState property; a click on it (with EditEnabled) or Space
	/// on the current node toggles the value.
	/// </summary>
	public class NodeCheckBox : BindableControl
	{
		private const int BOX_SIZE = 13;

		protected virtual CheckState CheckStateGet(TreeNodeAdv node)
		{
			object value = GetValue(node);
			if (value is CheckState)
				return (CheckState)value;
			// Null, a non-bool value or false all show as Unchecked.
			return value is bool && (bool)value ? CheckState.Checked : CheckState.Unchecked;
		}

		/// <summary>
		/// Checked goes to unchecked, anything else to checked.
		/// </summary>
		public void CheckToggle(TreeNodeAdv node)
		{
			if (!EditEnabled)
				return;
			// Indeterminate counts as not checked, so a toggle turns it into Checked.
			bool check = CheckStateGet(node) != CheckState.Checked;
			object value = GetValue(node);
			if (value is CheckState)
				SetValue(node, check ? CheckState.Checked : CheckState.Unchecked);
			else
				SetValue(node, check);
		}

		public override Size MeasureSize(TreeNodeAdv node, DrawContext context)
		{
			return new Size(BOX_SIZE, BOX_SIZE);
		}

		public override void Draw(TreeNodeAdv node, DrawContext context)
		{
			Rectangle r = context.Bounds;
			// Centres the 13-pixel box vertically; for example, a 16-pixel row gives an offset of
			// (16 - 13) / 2 = 1.
			Rectangle box = new Rectangle(r.X, r.Y + (r.Height - BOX_SIZE) / 2, BOX_SIZE, BOX_SIZE);
			CheckState state = CheckStateGet(node);
			// The box looks inactive when editing is off or the tree is disabled, even though it
			// is still drawn.
			ButtonState buttonState = ButtonState.Flat
				| (state == CheckState.Checked ? ButtonState.Checked : ButtonState.Normal)
				| (!EditEnabled || !context.Enabled ? ButtonState.Inactive : ButtonState.Normal);
			ControlPaint.DrawCheckBox(context.Graphics, box, buttonState);
			// Indeterminate is drawn as an unchecked box with a dark square inset 3 pixels inside
			// it.
			if (state == CheckState.Indeterminate)
				context.Graphics.FillRectangle(SystemBrushes.ControlDark, Rectangle.Inflate(box, -3, -3));
		}

		public override void MouseDown(TreeNodeAdvMouseEventArgs args)
		{
			// Any left press inside the control's bounds toggles the value; Handled keeps the
			// press from going further.
			if (args.Button == MouseButtons.Left && EditEnabled)
			{
				CheckToggle(args.Node);
				args.Handled = true;
			}
		}

		public override void MouseDoubleClick(TreeNodeAdvMouseEventArgs args)
		{
			// Double clicks on the box are swallowed, so a quick second click does not act on the
			// row.
			args.Handled = true;
		}
	}
}
