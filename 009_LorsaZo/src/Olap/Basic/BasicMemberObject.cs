/*
 * A member node whose children are another BasicMemberCollection scoped by this member's ID, so
 * members can nest under members.
 */
using OlapFramework.Olap.Metadata;
using OlapFramework.Olap;

namespace LorsaZo.Olap.Basic
{
	public class BasicMemberObject : OlapMemberObjectBase
	{
		public BasicMemberObject(string aID, string aCaption) : base(aID, aCaption)
		{
		}

		protected override OlapMetadataCollectionBase ChildCollectionCreate()
		{
			return new BasicMemberCollection(ConnectionInfo, Database, Cube, Dimension, Hierarchy, null, ID);
		}

		public void ASInfoSet(OlapMetadataCollectionBase aMetadataCollectionBase)
		{
			// Only the connection info is copied from the collection. The other scope values are
			// not touched.
			ConnectionInfo = aMetadataCollectionBase.ConnectionInfo;
		}
	}
}
