namespace LorsaZo.Olap.Basic
{
	using System;
	using OlapFramework;
	using OlapFramework.Olap;
	using OlapFramework.Olap.Metadata;

	/// <summary>
	/// Základní kolekce hierarchií.
	/// </summary>
	public class BasicHierarchyCollection : OlapHierarchyCollectionBase
	{
		/// <summary>
		/// Konstruktor kolekce.
		/// </summary>
		/// <param name="aConnectionInfo">Informace o připojení.</param>
		/// <param name="aDatabase">Databáze.</param>
		/// <param name="aCube">Množina dat.</param>
		/// <param name="aDimension">Dimenze.</param>
		public BasicHierarchyCollection(OlapConnectionInfo aConnectionInfo, String aDatabase, String aCube, String aDimension) :
			base(aConnectionInfo, LorsaZoDefs.TYPE_BasicHierarchyObject, aDatabase, aCube, aDimension)
		{
		}
	}
}
