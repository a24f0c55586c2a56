// Stand-in for DevExpress.XtraTreeList.Data.UnboundDataRow (DevExpress WinForms): the values of a node added by AppendNode, one per column.
using System.Collections;

namespace DevExpress.XtraTreeList.Data
{
    public class UnboundDataRow
    {
        public UnboundDataRow(object[] aValues)
        {
            ItemArray = new ArrayList(aValues ?? new object[0]);
        }

        public ArrayList ItemArray { get; private set; }
    }
}
