namespace OlapFramework.Olap.Metadata
{
	/// <summary>
	/// Kind of a member; the first values are the MEMBER_TYPE codes of the MDSCHEMA_MEMBERS rowset, the rest mark calculated members by where they are kept.
	/// </summary>
	public enum OlapMemberTypeEnum
	{
		Unknown = 0,
		Regular = 1,
		All = 2,
		Measure = 3,
		Formula = 4,
		CalculatedMemberAdminCube,
		CalculatedMemberAdminReport,
		CalculatedMemberUserReport,
		Name,
		Property,
		Unary,
	}
}
