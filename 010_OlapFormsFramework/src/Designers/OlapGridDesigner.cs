/*
 * Two design-time designers for grid controls. OlapGridDesigner paints the standard adornments and
 * casts the hosted control to OlapGrid. OlapGridTreeDesigner builds a fixed sample tree and has
 * the hosted OlapGridTree draw it on the designer surface, so the control shows a preview in the
 * designer.
 */
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using OlapFormsFramework.Windows.Forms.Grid;

namespace OlapFormsFramework.Designers
{
    public class OlapGridDesigner : System.Windows.Forms.Design.ControlDesigner
    {
        public OlapGridDesigner()
        {
        }

        protected override void OnPaintAdornments(System.Windows.Forms.PaintEventArgs aEventArgs)
        {
            base.OnPaintAdornments(aEventArgs);
            OlapGrid vControl = (OlapGrid) this.Control;
        }
    }

    public class OlapGridTreeDesigner : System.Windows.Forms.Design.ControlDesigner
    {
        public OlapGridTreeDesigner()
        {
        }

        protected override void OnPaintAdornments(System.Windows.Forms.PaintEventArgs aEventArgs)
        {
            base.OnPaintAdornments(aEventArgs);
            OlapGridTree vControl = (OlapGridTree) this.Control;
            // The sample is Root with Child 1 (Leaf 1–3), Child 2 (Leaf 4–5) and Child 3 (Leaf 6).
            // vODT1 is reused for each branch and is added to the root before it is reassigned.
            OlapFramework.Data.OlapDataTree vODT0 = new OlapFramework.Data.OlapDataTree("Root");
            OlapFramework.Data.OlapDataTree vODT1 = new OlapFramework.Data.OlapDataTree("Child 1");
            vODT1.ChildAdd(new OlapFramework.Data.OlapDataTree("Leaf 1"));
            vODT1.ChildAdd(new OlapFramework.Data.OlapDataTree("Leaf 2"));
            vODT1.ChildAdd(new OlapFramework.Data.OlapDataTree("Leaf 3"));
            vODT0.ChildAdd(vODT1);
            vODT1 = new OlapFramework.Data.OlapDataTree("Child 2");
            vODT1.ChildAdd(new OlapFramework.Data.OlapDataTree("Leaf 4"));
            vODT1.ChildAdd(new OlapFramework.Data.OlapDataTree("Leaf 5"));
            vODT0.ChildAdd(vODT1);
            vODT1 = new OlapFramework.Data.OlapDataTree("Child 3");
            vODT1.ChildAdd(new OlapFramework.Data.OlapDataTree("Leaf 6"));
            vODT0.ChildAdd(vODT1);
            // The tree is drawn at the origin inside a rectangle of int.MaxValue width and height,
            // with an empty format-rule list and the arguments 1 and false.
            vControl.OlapGridTreeDraw(aEventArgs.Graphics, vODT0, new System.Drawing.Rectangle(0, 0, int.MaxValue, int.MaxValue), new System.Collections.Generic.List<OlapFormsFramework.Windows.Forms.Grid.Formatting.FormatRuleClass>(0), 1, false);
        }
    }
}
