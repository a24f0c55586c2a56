// Stand-in for the Analysis Services server: ServerMember, a member of a hierarchy (a measure in [Measures]) of the in-process server's model.
namespace OlapFramework.AdomdClient.Server
{
    using System.Collections.Generic;

    /// <summary>A member: its names, its place in the hierarchy, and for a measure its column and format; calculated members carry their expression.</summary>
    internal sealed class ServerMember
    {
        #region Fields
        internal string Name;
        internal string Key;
        internal string UniqueName;
        internal ServerHierarchy Hierarchy;
        internal ServerLevel Level;
        internal ServerMember Parent;
        internal readonly List<ServerMember> Children = new List<ServerMember>();
        internal readonly Dictionary<string, string> Properties = new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);
        /// <summary>Position in hierarchical order within the hierarchy.</summary>
        internal int Ordinal;
        /// <summary>For a stored measure: the column of the fact values; -1 otherwise.</summary>
        internal int MeasureIndex = -1;
        internal string MeasureGroup;
        internal string FormatString;
        /// <summary>For a calculated member (WITH MEMBER or a cube calculation): its expression.</summary>
        internal MdxNode Expression;
        internal int SolveOrder;
        internal bool Visible = true;
        #endregion

        /// <summary>The member's level number (0 for the All level).</summary>
        internal int LevelNumber
        {
            get { return Level == null ? (Parent == null ? 0 : Parent.LevelNumber + 1) : Level.Number; }
        }

        /// <summary>Tells whether the member is the one given or lies under it.</summary>
        internal bool IsDescendantOrSelf(ServerMember ancestor)
        {
            for (ServerMember m = this; m != null; m = m.Parent)
            {
                if (m == ancestor)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>The MEMBER_TYPE: 1 regular, 2 all, 3 measure, 4 formula.</summary>
        internal int MemberType
        {
            get { return Expression != null ? 4 : MeasureIndex >= 0 ? 3 : Parent == null && Hierarchy.AllMember == this ? 2 : 1; }
        }

        /// <summary>The unique name.</summary>
        public override string ToString()
        {
            return UniqueName;
        }
    }
}
