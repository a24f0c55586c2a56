namespace OlapFramework.Olap.DataPortal
{
	/// <summary>
	/// State of an action run by an executor.
	/// </summary>
	public enum ActionStatus
	{
		asUnknown,
		asRunning,
		asSuccessed,
		asFailed,
		asCanceled,
		asNotFound,
	}
}
