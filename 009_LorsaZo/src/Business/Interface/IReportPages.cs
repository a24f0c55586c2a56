using FrameworkBase.Business;

namespace LorsaZo.Business.Interface
{
	/// <summary>
	/// The pages of a report version.
	/// </summary>
	public interface IReportPages : IBusinessCollection
	{
		bool IsDirty { get; }
		int NonCustomPagesCount { get; }
	}
}
