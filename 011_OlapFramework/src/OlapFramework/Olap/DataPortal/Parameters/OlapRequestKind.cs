namespace OlapFramework.Olap.DataPortal.Parameters
{
	/// <summary>
	/// Metadata rowset a metadata request asks for.
	/// </summary>
	public enum OlapRequestKind
	{
		orUnknown,
		orDatabases,
		orCubes,
		orDimensions,
		orHierarchies,
		orLevels,
		orMembers,
		orActions,
		orMeasures,
		orProperties,
		orSets,
	}
}
