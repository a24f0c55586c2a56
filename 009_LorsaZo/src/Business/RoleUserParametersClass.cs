/*
 * Loads role and user-parameter pairs through a single select procedure, optionally narrowed by
 * role and then by whether the parameter applies.
 */
namespace LorsaZo.Business
{
	using System;
	using FrameworkBase.Business;

	/// <summary>
	/// Kolekcja parametrów użytkownika przypisanych do roli
	/// </summary>
	[Serializable]
	public class RoleUserParametersClass : BATBusinessCollectionBase
	{

		#region Constructors

		public RoleUserParametersClass()
			: base(typeof(RoleUserParameterClass))
		{
			SelectSP = "sprRoleUserParameters_SelectAll";
		}

		public RoleUserParametersClass(Int32 aRoleID)
			: this()
		{
			// Each constructor chains to the one before it, so the role filter is always present
			// whenever the applicable filter is.
			Params.Add(new DBParameter("@rpa_roleID", aRoleID));
		}

		public RoleUserParametersClass(Int32 aRoleID, Boolean aApplicable)
			: this(aRoleID)
		{
			Params.Add("@rpa_applicable", aApplicable);
		}

		#endregion

	}
}
