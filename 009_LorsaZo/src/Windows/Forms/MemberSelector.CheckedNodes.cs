namespace LorsaZo.Windows.Forms
{
    using System.Windows.Forms;
    using DevExpress.XtraTreeList.Nodes;
    using OlapFramework.Olap.Metadata;

    /// <summary>
    /// Raised when the ticked nodes of a member selector change; aCount is the number of ticked nodes.
    /// </summary>
    public delegate void EventHandlerNodesChanged(Control aSender, int aCount);

    public partial class MemberSelector
    {
        /// <summary>
        /// True when every node of aNodes whose object allows ticking is ticked.
        /// </summary>
        private bool NodesAllChecked(TreeListNodes aNodes)
        {
            foreach (TreeListNode node in aNodes)
            {
                if (!((bool) node.GetValue("Check")) && (node.Tag as OlapMetadataObjectBase).CanCheck)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
