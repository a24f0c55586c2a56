/*
 * A panel that skips painting its own background and adds an extended window style flag when its
 * window is created.
 */
using System.Windows.Forms;

namespace FormsFramework.Windows.Forms
{
	public class TransparentPanel : Panel 
	{
		protected override void OnPaintBackground(PaintEventArgs aEventArgs) { }

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams lResult = base.CreateParams;
				lResult.ExStyle |= 0x00000020;
				return lResult;
			}
		}
	}
}
