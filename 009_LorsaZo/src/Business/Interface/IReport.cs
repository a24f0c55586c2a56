namespace LorsaZo.Business.Interface
{
	/// <summary>
	/// A report: its name and the limits its versions share.
	/// </summary>
	public interface IReport
	{
		bool CanAdminUserEdit { get; }
		int DrillThroughMaxRows { get; }
		int ID { get; }
		string Name { get; }
	}
}
