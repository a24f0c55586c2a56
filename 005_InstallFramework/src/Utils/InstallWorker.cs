/*
 * Background worker for install jobs; it adds nothing to BackgroundWorkerEx beyond a parameterless
 * constructor.
 */
using InstallFramework.Common.InstallInfo;
using InstallFramework.Windows.Forms;
using System.Data.SqlClient;
using FrameworkBase.Utils;
using System.Security.Principal;
using System.Windows.Forms;

namespace InstallFramework.Utils
{
	public class InstallWorker : BackgroundWorkerEx
	{
		#region - Methods -

		public InstallWorker() : base() {}

		#endregion
	}
}
