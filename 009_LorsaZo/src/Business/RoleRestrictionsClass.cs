/*
 * Builds one restriction object for the given role for each cube that CubesClass returns when
 * filtered with @Status 0, keyed by cube ID.
 */
namespace LorsaZo.Business
{
	using System;

	[Serializable]
	public class RoleRestrictionsClass: BATBusinessCollectionBase
	{
		public RoleRestrictionsClass(RoleClass aRole)
			: base(typeof(RoleRestrictionClass))
		{
			// Turned off because the items are added by hand below rather than fetched by the base
			// collection.
			IsAutoFetched = false;

			CubesClass cubes = new CubesClass();
			cubes.Params.Add("@Status", 0);

			RoleRestrictionClass roleRestriction;
			foreach(CubeClass cube in cubes.Values)
			{
				roleRestriction = new RoleRestrictionClass(aRole, cube);
				// Because each restriction's ID is its cube's ID, two cubes can never produce the
				// same key.
				base.Add(roleRestriction.ID, roleRestriction);
			}
		}
	}
}
