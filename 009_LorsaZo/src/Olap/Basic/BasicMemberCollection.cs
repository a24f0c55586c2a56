/*
 * The member collection for the basic tree. It passes the basic member type constant to the base
 * class and builds each member as a BasicMemberObject from an ID and a caption.
 */
using OlapFramework.Olap;
using OlapFramework.Olap.Metadata;


namespace LorsaZo.Olap.Basic
{
	public class BasicMemberCollection : OlapMemberCollectionBase
	{
		public BasicMemberCollection(OlapConnectionInfo aConnectionInfo, string aDatabase,
									string aCube, string aDimension, string aHierarchy,
									string aParentLevel, string aParentMember)
			: base(aConnectionInfo, LorsaZoDefs.TYPE_BasicMemberObject, aDatabase, aCube, aDimension, aHierarchy, aParentLevel, aParentMember)
		{
		}

		protected override OlapMemberObjectBase MemberGet(string aID, string aCaption)
		{
			return new BasicMemberObject(aID, aCaption);
		}

	}
}
