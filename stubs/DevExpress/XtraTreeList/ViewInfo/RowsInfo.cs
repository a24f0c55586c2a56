// Stand-in for DevExpress.XtraTreeList.ViewInfo.RowsInfo (DevExpress WinForms): the rows a tree list shows.
using System.Collections;

namespace DevExpress.XtraTreeList.ViewInfo
{
    public class RowsInfo
    {
        public RowsInfo()
        {
            Rows = new ArrayList();
        }

        public ArrayList Rows { get; private set; }
    }
}
