namespace OlapFramework.Olap
{
	/// <summary>
	/// Kind of a request that takes an executor from the pool.
	/// </summary>
	public enum RequestKind
	{
		rkComplex,
		rkSimpleOrSecurity,
	}
}
