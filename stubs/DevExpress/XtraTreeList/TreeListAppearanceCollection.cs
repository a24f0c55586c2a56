// Stand-in for DevExpress.XtraTreeList.TreeListAppearanceCollection (DevExpress WinForms): the colours of the tree list's parts.
using DevExpress.Utils;

namespace DevExpress.XtraTreeList
{
    public class TreeListAppearanceCollection
    {
        public TreeListAppearanceCollection()
        {
            Empty = new AppearanceObject();
            Row = new AppearanceObject();
            FocusedNode = new AppearanceObject();
            SelectedRow = new AppearanceObject();
        }

        public AppearanceObject Empty { get; private set; }
        public AppearanceObject Row { get; private set; }
        public AppearanceObject FocusedNode { get; private set; }
        public AppearanceObject SelectedRow { get; private set; }
    }
}
