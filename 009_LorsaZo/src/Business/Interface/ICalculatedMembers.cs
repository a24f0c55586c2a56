using System.Collections;
using FrameworkBase.Business;

namespace LorsaZo.Business.Interface
{
	/// <summary>
	/// The calculated members of a cube or report version.
	/// </summary>
	public interface ICalculatedMembers : IBusinessCollection
	{
		bool IsDirty { get; }
		ICollection Values { get; }

		void Delete(int aID);
		void Edit(int aID, CalculationType aType, string aDefinition, int aReportVersionID, int aCubeID, bool aIsCustom, int aUserID);
		ICalculatedMember New(CalculationType aType, string aDefinition, int aReportVersionID, int aCubeID, bool aIsCustom, int aUserID);
	}
}
