using System.Web;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Resources;
using FormsFramework.Common.Actions;
using LorsaZo.Windows.Forms.ReportDesigner.Interface;
using OlapFormsFramework;
using OlapFormsFramework.Windows.Forms.Grid;
using OlapFormsFramework.Windows.Forms.Grid.TreeMap;

namespace LorsaZo.Windows.Forms.ReportDesigner
{
	public partial class TreeMapPage:ReportPageBase, IDesignerPage, IUpdatable, IActionListener
	{
		/// <summary>
		/// No handler list is kept on this page. Subscribers attach directly to olapTreeMap's event, so olapTreeMap
		/// must be assigned before anyone subscribes or unsubscribes. If olapTreeMap is replaced later,
		/// earlier handlers stay on the old instance.
		/// </summary>
		public event EventHandlerLevelsRequired EventLevelsRequired
		{
			add
			{
				olapTreeMap.EventLevelsRequired += value;
			}
			// Unsubscribing must reach the same olapTreeMap instance used when subscribing, or the handler
			// stays attached.
			remove
			{
				olapTreeMap.EventLevelsRequired -= value;
			}
		}
	}
}
