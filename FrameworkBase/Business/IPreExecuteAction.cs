using FrameworkBase.Business.DataPortal;

namespace FrameworkBase.Business
{
	/// <summary>
	/// Statements run on the same connection just before a data-portal call (e.g. filling a temporary table).
	/// </summary>
	public interface IPreExecuteAction
	{
		DataPortalParameter[] PreExecuteActionGet();

		void ResultsProcess(DataPortalResult[] aResults);
	}
}
