using FrameworkBase.Business.DataPortal;

namespace FrameworkBase.Business
{
	/// <summary>
	/// Post-processing of the rows a data-portal call returned, applied before the caller sees them.
	/// </summary>
	public interface IFilter
	{
		void Apply(DataPortalResult aResult);
	}
}
