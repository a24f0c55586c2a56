namespace LorsaZo.Olap.Basic
{
	using OlapFramework;
	using OlapFramework.Olap;
	using OlapFramework.Olap.Metadata;
	using LorsaZo.Olap.Basic;

	/// <summary>
	/// Kolekce základní databáze.
	/// </summary>
	public class BasicDatabaseCollection : OlapDatabaseCollectionBase
	{
		/// <summary>
		/// Vytvoří novou kolekci.
		/// </summary>
		/// <param name="aConnectionInfo">Informace o připojení.</param>
		public BasicDatabaseCollection(OlapConnectionInfo aConnectionInfo) :
			base(aConnectionInfo, LorsaZoDefs.TYPE_BasicDatabaseObject)
		{
		}
	}
}
