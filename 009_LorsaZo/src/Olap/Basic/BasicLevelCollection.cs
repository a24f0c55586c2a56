namespace LorsaZo.Olap.Basic
{
	using System;
	using OlapFramework;
	using OlapFramework.Olap;
	using OlapFramework.Olap.Metadata;

	/// <summary>
	/// Základní kolekce úrovní.
	/// </summary>
	public class BasicLevelCollection : OlapLevelCollectionBase
	{
		/// <summary>
		/// Konstruktor kolekce.
		/// </summary>
		/// <param name="aConnectionInfo">Informace o připojení.</param>
		/// <param name="aDatabase">Databáze.</param>
		/// <param name="aCube">Množina dat.</param>
		/// <param name="aDimension">Dimenze.</param>
		/// <param name="aHierarchy">Hierarchie.</param>
		public BasicLevelCollection(OlapConnectionInfo aConnectionInfo, String aDatabase, String aCube, String aDimension, String aHierarchy) :
			base(aConnectionInfo, LorsaZoDefs.TYPE_BasicLevelObject, aDatabase, aCube, aDimension, aHierarchy)
		{
		}
	}
}
