/*
 * Read-only holder of a hierarchy kind, a member string and a member count, set once in the
 * constructor and returned unchanged by getters with no validation.
 */
namespace OlapFramework.Olap.MDX
{
	using OlapFramework.Olap.MDX.Configuration;

	public class WhereComponent
	{
		private HierarchyKindEnum fHierarchyKind;
		private string fMember;
		private int fMemberCount;

		public WhereComponent(HierarchyKindEnum aHierarchyKind, string aMember, int aMemberCount)
		{
			this.fHierarchyKind = aHierarchyKind;
			this.fMember = aMember;
			this.fMemberCount = aMemberCount;
		}

		public HierarchyKindEnum HierarchyKind => fHierarchyKind;

		public string Member => fMember;

		public int MemberCount => fMemberCount;
	}
}
