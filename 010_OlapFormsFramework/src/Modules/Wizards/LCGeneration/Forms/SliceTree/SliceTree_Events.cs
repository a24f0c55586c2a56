/*
 * Declares the handler signature for slice tree check-change events, whose arguments carry the
 * affected node and its check state.
 */
using System.Windows.Forms;
using OlapFormsFramework.Modules.Wizards.LCGeneration.Controls;
using FormsFramework.Windows.Forms.TreeViewAdv.Tree;
using OlapFormsFramework;
using OlapFramework.Olap.LocalCubes.Generation.Configuration;

namespace OlapFormsFramework.Modules.Wizards.LCGeneration.Forms.SliceTree
{
  #region CalbackDelegates

  public delegate void NodeCheckedChangedEventHandler(object sender, NodeCheckedChangedEventArgs e);

  #endregion CalbackDelegates

}
