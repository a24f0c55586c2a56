namespace OlapFramework
{
	/// <summary>
	/// What a caption request asks for.
	/// </summary>
	public enum CaptionsRequest
	{
		Dimension,
		Diminutive,
		FacilityHierarchy,
		FacilityLevel,
		FacilityLevelValues,
		FullPath,
		GetMemberNamesByMemberID,
		Hierarchy,
		HierarchyCaption,
		Level,
		Measure,
		MeasureCaption,
		MemberByLevel,
		MemberNodes,
		Path,
		PathByLevel,
		PathByLevelMembers,
	}
}
