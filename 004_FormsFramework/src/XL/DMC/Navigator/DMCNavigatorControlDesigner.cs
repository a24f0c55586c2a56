/*
 * At design time, the base adornments are painted first, then the designed control is cast to
 * Designers.IAdornmentsDesign and its AdornmentsPaint is called.
 */
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace FormsFramework.XL.DMC.Navigator
{
    internal sealed class DMCNavigatorControlDesigner: ControlDesigner
	{
        public DMCNavigatorControlDesigner()
		{
		}

        protected override void OnPaintAdornments(PaintEventArgs pe)
        {
            base.OnPaintAdornments (pe);

            ((Designers.IAdornmentsDesign)Control).AdornmentsPaint();
        }
    }
}
