namespace OlapFramework.Olap
{
	/// <summary>
	/// State of an executor in the process pool, reported with executor errors.
	/// </summary>
	public enum OlapExecutorState
	{
		oesUnknown,
		oesAlive,
		oesCancelled,
		oesTimedOutNotPinged,
		oesTimedOutWorking,
	}
}
