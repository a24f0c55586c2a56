/*
 * Dimension node of the basic OLAP metadata tree. Its children are the hierarchies of this
 * dimension.
 */
namespace LorsaZo.Olap.Basic
{
	using OlapFramework;
	using OlapFramework.Olap;
	using OlapFramework.Olap.Metadata;

	/// <summary>
	/// Základní objekt dimenze.
	/// </summary>
	public class BasicDimensionObject : OlapDimensionObjectBase
	{
		public BasicDimensionObject(string aID, string aCaption) :
			base(aID, aCaption)
		{
		}

		protected override OlapMetadataCollectionBase ChildCollectionCreate()
		{
			// Hands on the database and cube from this node and uses its own ID as the dimension
			// name.
			return new BasicHierarchyCollection(this.ConnectionInfo, this.Database, this.Cube, this.ID);
		}
	}
}
