/*
 * Collection of user permission records loaded through a stored procedure, whose items are
 * AdminPermissionClass objects.
 */
using LorsaZo.Business;

namespace LorsaZo.Security
{
	/// <summary>Kolekcia záznamov v tabuľke s právami použivateľov</summary>
	[
		System.Serializable
	]
	public class AdminPermissionsClass : BATBusinessCollectionBase
	{
		#region Constructors
		
		/// <summary>Constructor</summary>
		public AdminPermissionsClass() : base( typeof( AdminPermissionClass ) )
		{
			SelectSP = "sprAdminPermissions_SelectAll";
		}
		
		#endregion
		#region Indexers

		/// <summary>
		/// Casts the item returned by the base indexer to AdminPermissionClass.
		/// </summary>
		public AdminPermissionClass this[int aID] {get {return ( AdminPermissionClass ) base[aID];}}

		#endregion
	}
}
