// Stand-in for DevExpress.XtraTreeList.Handler.TreeListHandler (DevExpress WinForms): hit tests and tooltips of a tree list.
using System.Drawing;
using DevExpress.Utils;

namespace DevExpress.XtraTreeList.Handler
{
    public class TreeListHandler
    {
        private readonly TreeList mTreeList;

        internal TreeListHandler(TreeList aTreeList)
        {
            mTreeList = aTreeList;
        }

        public TreeListHitTest GetHitTest(Point aPoint)
        {
            return new TreeListHitTest(mTreeList.CalcHitInfo(aPoint));
        }

        /// <summary>A tooltip with the text of the node cell under the point, when it is clipped; else null.</summary>
        public ToolTipControlInfo GetObjectTipInfo(Point aPoint)
        {
            TreeListHitInfo info = mTreeList.CalcHitInfo(aPoint);
            if (info.Node == null || info.HitInfoType != HitInfoType.Cell || !mTreeList.NodeTextClipped(info.Node)) return null;
            return new ToolTipControlInfo(info.Node, info.Node.TreeNode.Text);
        }
    }
}
