using System.Collections.Generic;

namespace LorsaZo.Business.MemberShip.Interfaces
{
	/// <summary>
	/// An account of a user with its roles.
	/// </summary>
	public interface IApplicationUserAccount
	{
		int ID { get; set; }
		string Login { get; set; }
		List<IApplicationRole> Roles { get; }
	}
}
