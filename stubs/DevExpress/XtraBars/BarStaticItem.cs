// Stand-in for DevExpress.XtraBars.BarStaticItem (DevExpress WinForms), shown as a System.Windows.Forms.ToolStripLabel.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public class BarStaticItem : BarItem
    {
        private StringAlignment mTextAlignment;

        public StringAlignment TextAlignment
        {
            get { return mTextAlignment; }
            set { mTextAlignment = value; ItemUpdate(); }
        }

        internal override ToolStripItem ToolItemCreate(bool aMenu)
        {
            return new ToolStripLabel();
        }

        internal override void ToolItemUpdate(ToolStripItem aToolItem, BarItemLink aLink)
        {
            base.ToolItemUpdate(aToolItem, aLink);
            aToolItem.TextAlign = (TextAlignment == StringAlignment.Near) ? ContentAlignment.MiddleLeft : (TextAlignment == StringAlignment.Far) ? ContentAlignment.MiddleRight : ContentAlignment.MiddleCenter;
        }
    }
}
