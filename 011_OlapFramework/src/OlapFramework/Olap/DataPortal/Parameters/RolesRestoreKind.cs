namespace OlapFramework.Olap.DataPortal.Parameters
{
	/// <summary>
	/// How a roles backup is restored.
	/// </summary>
	public enum RolesRestoreKind
	{
		rrkAppend,
		rrkOverwrite,
		rrkCleanAllBeforeRestore,
	}
}
