namespace OlapFramework.Olap
{
	/// <summary>
	/// Outcome of an action run.
	/// </summary>
	public enum ActionExecutionStatus
	{
		aesSuccess,
		aesFailed,
		aesStop,
	}
}
