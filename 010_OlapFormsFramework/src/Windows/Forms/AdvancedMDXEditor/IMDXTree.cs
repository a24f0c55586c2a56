/*
 * Hit-tests a point against the tree and returns the selection as a string.
 */
using System.Drawing;
using DevExpress.XtraTreeList;

namespace OlapFormsFramework.Windows.Forms.AdvancedMDXEditor
{
    public interface IMDXTree
    {
        TreeListHitInfo CalcHitInfo(Point aPoint);
        string SelectedGet();
    }
}
