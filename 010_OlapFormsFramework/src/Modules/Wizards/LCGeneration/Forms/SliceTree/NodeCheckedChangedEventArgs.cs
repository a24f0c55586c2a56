/*
 * Event data for a check change in the slice tree: the affected node and a CheckState value, which
 * can be Indeterminate as well as Checked or Unchecked.
 */
using System;
using System.Windows.Forms;

namespace OlapFormsFramework.Modules.Wizards.LCGeneration.Forms.SliceTree
{
  public class NodeCheckedChangedEventArgs: EventArgs 
  {
    private CheckState isChecked;
    private SliceTreeNode treeNode;

    public NodeCheckedChangedEventArgs()
    {
    }

    #region properties

    public CheckState Checked
    {
      get { return isChecked; }
      set { isChecked = value; }
    }

    public SliceTreeNode TreeNode
    {
      get { return treeNode; }
      set { treeNode = value; }
    }

    #endregion properties
  }

}
