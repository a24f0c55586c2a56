namespace LorsaZo.Business.MemberShip.Interfaces
{
	/// <summary>
	/// A role an account of a user has.
	/// </summary>
	public interface IApplicationRole
	{
		int ID { get; set; }
		string Name { get; }
	}
}
