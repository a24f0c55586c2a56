namespace LorsaZo.Olap.Basic
{
	using System;
	using OlapFramework;
	using OlapFramework.Olap;
	using OlapFramework.Olap.Metadata;

	/// <summary>
	/// Základní kolekce dimenzí.
	/// </summary>
	public class BasicDimensionCollection : OlapDimensionCollectionBase
	{
		/// <summary>
		/// Konstruktor kolekce.
		/// </summary>
		/// <param name="aConnectionInfo">Informace o připojení.</param>
		/// <param name="aDatabase">Databáze.</param>
		/// <param name="aCube">Množina dat</param>
		public BasicDimensionCollection(OlapConnectionInfo aConnectionInfo, String aDatabase, String aCube) :
			base(aConnectionInfo, LorsaZoDefs.TYPE_BasicDimensionObject, aDatabase, aCube)
		{
		}
	}
}
