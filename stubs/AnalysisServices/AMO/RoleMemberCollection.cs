// Stand-in for the AMO core (Microsoft.AnalysisServices): RoleMemberCollection, the members of a role.
namespace Microsoft.AnalysisServices
{
    using System.Collections;

    /// <summary>The members of a role.</summary>
    public sealed class RoleMemberCollection : CollectionBase
    {
        /// <summary>The member at the index.</summary>
        public RoleMember this[int index]
        {
            get { return (RoleMember)List[index]; }
        }

        /// <summary>Adds the member.</summary>
        public int Add(RoleMember item)
        {
            return List.Add(item);
        }

        /// <summary>Removes the member.</summary>
        public void Remove(RoleMember item)
        {
            List.Remove(item);
        }

        /// <summary>Tells whether the member is in the collection.</summary>
        public bool Contains(RoleMember item)
        {
            return List.Contains(item);
        }
    }
}
