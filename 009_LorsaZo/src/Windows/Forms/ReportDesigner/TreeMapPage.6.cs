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
