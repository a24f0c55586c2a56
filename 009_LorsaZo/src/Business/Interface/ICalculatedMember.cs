using FrameworkBase.Business;

namespace LorsaZo.Business.Interface
{
	/// <summary>
	/// A stored calculated member, measure or set: its definition XML and where it belongs.
	/// </summary>
	public interface ICalculatedMember : IBusinessObject
	{
		int CubeID { get; set; }
		string Definition { get; set; }
		bool IsCustom { get; set; }
		int ReportVersionID { get; set; }
		CalculationType Type { get; set; }
		int UserID { get; set; }
	}
}
