// Stand-in for DevExpress.XtraTreeList.Data.TreeListData (DevExpress WinForms): the data rows of a tree list, indexed by node Id.
using System.Collections;

namespace DevExpress.XtraTreeList.Data
{
    public class TreeListData
    {
        public TreeListData()
        {
            DataList = new ArrayList();
        }

        /// <summary>One entry per node, at the node's Id: an UnboundDataRow or the bound row object.</summary>
        public IList DataList { get; private set; }
    }
}
