/*
 * Database node of the basic OLAP metadata tree. When its children are needed, it builds a cube
 * collection for its own database.
 */
namespace LorsaZo.Olap.Basic
{
	using OlapFramework;
	using OlapFramework.Olap;
	using OlapFramework.Olap.Metadata;
	using LorsaZo.Olap.Basic;

	/// <summary>
	/// Základní databáze.
	/// </summary>
	public class BasicDatabaseObject : OlapDatabaseObjectBase
	{
		public BasicDatabaseObject(string aID, string aCaption) :
			base(aID, aCaption)
		{
		}

		protected override OlapMetadataCollectionBase ChildCollectionCreate()
		{
			// Passes this database's ID as the database name for the cubes.
			return new BasicCubeCollection(this.ConnectionInfo, this.ID);
		}
	}
}
