// Stand-in for the Analysis Services server: ServerHierarchy, a dimension with its one hierarchy in the in-process server's model.
namespace OlapFramework.AdomdClient.Server
{
    using System;
    using System.Collections.Generic;

    /// <summary>A dimension and its hierarchy ([Measures] is one too): levels, members in hierarchical order, lookup by unique name.</summary>
    internal sealed class ServerHierarchy
    {
        #region Fields
        internal string DimensionName;
        internal string Name;
        internal string UniqueName;
        /// <summary>MDSCHEMA DIMENSION_TYPE: 1 time, 2 measure, 3 other.</summary>
        internal short DimensionType;
        /// <summary>Position of the dimension's column in the fact rows; -1 for [Measures].</summary>
        internal int FactIndex = -1;
        /// <summary>Position in the cube's hierarchies, the index of the hierarchy's member in a cell coordinate.</summary>
        internal int Index;
        internal ServerMember AllMember;
        internal readonly List<ServerLevel> Levels = new List<ServerLevel>();
        internal readonly List<ServerMember> Members = new List<ServerMember>();
        internal readonly Dictionary<string, ServerMember> ByUniqueName = new Dictionary<string, ServerMember>(StringComparer.OrdinalIgnoreCase);
        internal readonly Dictionary<string, ServerMember> ByKey = new Dictionary<string, ServerMember>(StringComparer.OrdinalIgnoreCase);
        #endregion

        /// <summary>The unique name of the dimension.</summary>
        internal string DimensionUniqueName
        {
            get { return "[" + DimensionName + "]"; }
        }

        /// <summary>Tells whether this is the [Measures] hierarchy.</summary>
        internal bool IsMeasures
        {
            get { return FactIndex < 0; }
        }

        /// <summary>The default member: All, or the first measure; null for [Measures] of a cube without measures.</summary>
        internal ServerMember DefaultMember
        {
            get { return AllMember ?? (Members.Count > 0 ? Members[0] : null); }
        }

        /// <summary>Adds a member under the parent (null for a top member), giving it its unique name and ordinal.</summary>
        internal ServerMember MemberAdd(ServerMember parent, string name, string key, int levelIndex)
        {
            ServerMember member = new ServerMember();
            member.Name = name;
            member.Key = key;
            member.Hierarchy = this;
            member.Parent = parent;
            member.Level = Levels[levelIndex];
            member.UniqueName = IsMeasures || key == null ? UniqueName + ".[" + name + "]" : member.Level.UniqueName + ".&[" + key + "]";
            if (parent != null)
            {
                parent.Children.Add(member);
            }
            member.Level.Members.Add(member);
            member.Ordinal = Members.Count;
            Members.Add(member);
            ByUniqueName[member.UniqueName] = member;
            if (key != null)
            {
                ByKey[key] = member;
            }
            return member;
        }

        /// <summary>The unique name.</summary>
        public override string ToString()
        {
            return UniqueName;
        }
    }
}
