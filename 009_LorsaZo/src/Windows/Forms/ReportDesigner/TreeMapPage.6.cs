using System.Web;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Resources;
using DevExpress.XtraBars;
using FormsFramework.Common.Actions;
using FormsFramework.Common.Events;
using LorsaZo.ClientKernel.ClientInfo;
using LorsaZo.ClientKernel.ClientModules.Interface;
using LorsaZo.ClientServices.ClientTextLibrary;
using LorsaZo.ClientServices.ClientDataModel;
using LorsaZo.ClientServices.ClientUserManagement;
using LorsaZo.Common.CommonReport;
using LorsaZo.Common.CommonReport.Olap;
using LorsaZo.Common.Exceptions;
using LorsaZo.Common.Save;
using LorsaZo.Maintenance;
using LorsaZo.Windows.Forms.Components.GraphicControls;
using LorsaZo.Windows.Forms.CommonDialog;
using LorsaZo.Windows.Forms.CommonDialog.Add;
using LorsaZo.Windows.Forms.CommonDialog.Canvas;
using LorsaZo.Windows.Forms.CommonDialog.Edit;
using LorsaZo.Windows.Forms.CommonDialog.Properties;
using LorsaZo.Windows.Forms.Components.Actions;
using LorsaZo.Windows.Forms.ReportDesigner.Interface;
using OlapFormsFramework;
using OlapFormsFramework.Windows.Forms.CellSetGrid.FilterAndStyleDialog.CompareToFilterAndStyle;
using OlapFormsFramework.Windows.Forms.Grid;
using OlapFormsFramework.Windows.Forms.Grid.TreeMap;
using OlapFormsFramework.Windows.Forms.LevelChooser.Dimension;
using OlapFormsFramework.Windows.Forms.LevelChooser.Guided;
using OlapFormsFramework.Windows.Forms.LevelChooser.LevelStyleDialog;
using OlapFormsFramework.Windows.Forms.LevelChooser.LevelStyleDialog.Common;
using OlapFormsFramework.Windows.Forms.MemberAndStyleDialog.HierarchicLevel.Chart;
using LorsaZo.ProcessModel.Process;

namespace LorsaZo.Windows.Forms.ReportDesigner
{
	public partial class TreeMapPage:ReportPageBase, IDesignerPage, IUpdatable, IActionListener
	{
		/// <summary>
		/// No handler list is kept on this page. Subscribers attach directly to eyv's event, so eyv
		/// must be assigned before anyone subscribes or unsubscribes. If eyv is replaced later,
		/// earlier handlers stay on the old instance.
		/// </summary>
		public event EventHandlerLevelsRequired EventLevelsRequired
		{
			add
			{
				eyv.EventLevelsRequired += value;
			}
			// Unsubscribing must reach the same eyv instance used when subscribing, or the handler
			// stays attached.
			remove
			{
				eyv.EventLevelsRequired -= value;
			}
		}
	}
}
