namespace LorsaZo.Olap.Basic
{
	using System;
	using OlapFramework;
	using OlapFramework.Olap;
	using OlapFramework.Olap.Metadata;

	/// <summary>
	/// Kolekce množin dat základní implementace.
	/// </summary>
	public class BasicCubeCollection : OlapCubeCollectionBase
	{
		/// <summary>
		/// Konstruktor kolekce.
		/// </summary>
		/// <param name="aConnectionInfo">Informace o připojení.</param>
		/// <param name="aDatabase">Databáze.</param>
		public BasicCubeCollection(OlapConnectionInfo aConnectionInfo, String aDatabase) :
			base(aConnectionInfo, LorsaZoDefs.TYPE_BasicCubeObject, aDatabase)
		{
		}
	}
}
