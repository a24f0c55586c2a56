/*
 * Hierarchy node of the basic OLAP metadata tree. Its children are the levels of this hierarchy.
 */
namespace LorsaZo.Olap.Basic
{
	using OlapFramework;
	using OlapFramework.Olap;
	using OlapFramework.Olap.Metadata;

	/// <summary>
	/// Základní objekt hierarchie.
	/// </summary>
	public class BasicHierarchyObject : OlapHierarchyObjectBase
	{
		public BasicHierarchyObject(string aID, string aCaption) :
			base(aID, aCaption)
		{
		}

		protected override OlapMetadataCollectionBase ChildCollectionCreate()
		{
			// Hands on database, cube and dimension from this node and uses its own ID as the
			// hierarchy name.
			return new BasicLevelCollection(this.ConnectionInfo, this.Database, this.Cube, this.Dimension, this.ID);
		}
	}
}
