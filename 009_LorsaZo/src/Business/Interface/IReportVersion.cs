namespace LorsaZo.Business.Interface
{
	/// <summary>
	/// A version of a report: its pages and calculated members.
	/// </summary>
	public interface IReportVersion
	{
		int ID { get; }
		int Number { get; set; }
		bool SubSelect { get; }

		ICalculatedMembers CalculatedMembersGet(bool aIsCustom, int aUserID);
		bool DeletedCheck();
		IReportPages ReportPagesGet(int aReportVersion);
		IReportPages ReportPagesGet(int aReportVersion, int aActiveUser);
	}
}
