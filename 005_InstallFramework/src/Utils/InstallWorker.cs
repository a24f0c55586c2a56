using InstallFramework.Common.InstallInfo;
using Configuration;
using InstallFramework.Windows.Forms;
using System.Data.SqlClient;
using FrameworkBase;
using FrameworkBase.Utils;
using System.Security.Principal;
using System.Windows.Forms;

namespace InstallFramework.Utils
{
	/// <summary>
	/// Background worker for install steps; adds no behavior to BackgroundWorkerEx.
	/// </summary>
	public class InstallWorker : BackgroundWorkerEx
	{
		#region - Methods -

		public InstallWorker() : base() {}

		#endregion
	}
}
