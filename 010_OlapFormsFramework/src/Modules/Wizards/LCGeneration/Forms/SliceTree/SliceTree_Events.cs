using System.Windows.Forms;
using OlapFormsFramework.Modules.Wizards.LCGeneration.Controls;
using FormsFramework.Windows.Forms.TreeViewAdv.Tree;
using FrameworkBase.Progress;
using FrameworkBase.Utils;
using OlapFormsFramework;
using OlapFramework.Olap.LocalCubes.Generation.Configuration;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination.Interfaces;
using OlapFramework.Olap.OlapVisitor;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace OlapFormsFramework.Modules.Wizards.LCGeneration.Forms.SliceTree
{
  #region CalbackDelegates

  /// <summary>
  /// Raised when a slice-tree node's check box changes. The args carry the node and its new state.
  /// </summary>
  public delegate void NodeCheckedChangedEventHandler(object sender, NodeCheckedChangedEventArgs e);

  #endregion CalbackDelegates

}
