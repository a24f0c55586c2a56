namespace LorsaZo.Olap.Basic
{
	using OlapFramework;
	using OlapFramework.Olap;
	using OlapFramework.Olap.Metadata;
	using LorsaZo.Olap.Basic;

	/// <summary>
	/// Objekt množiny dat základní implementace.
	/// </summary>
	public class BasicCubeObject : OlapCubeObjectBase
	{
		/// <summary>
		/// Konstruktor objektu.
		/// </summary>
		/// <param name="aID">ID Objektu.</param>
		/// <param name="aCaption">Popisek objektu.</param>
		public BasicCubeObject(string aID, string aCaption) :
			base(aID, aCaption)
		{
		}

		protected override OlapMetadataCollectionBase ChildCollectionCreate()
		{
			// Children are dimensions scoped by the inherited database and this cube's ID, which
			// serves as the cube name.
			return new BasicDimensionCollection(this.ConnectionInfo, this.Database, this.ID);
		}
	}
}
