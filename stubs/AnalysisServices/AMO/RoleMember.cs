// Stand-in for the AMO core (Microsoft.AnalysisServices): RoleMember, a Windows user or group that is a member of a role.
namespace Microsoft.AnalysisServices
{
    using System;

    /// <summary>A Windows user or group (DOMAIN\name) that is a member of a role.</summary>
    public sealed class RoleMember : ICloneable
    {
        private string name;

        /// <summary>Creates an empty member.</summary>
        public RoleMember()
        {
        }

        /// <summary>Creates the member with the account name.</summary>
        public RoleMember(string name)
        {
            this.name = name;
        }

        /// <summary>The account name.</summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>Makes a copy.</summary>
        public RoleMember Clone()
        {
            return new RoleMember(name);
        }

        object ICloneable.Clone()
        {
            return Clone();
        }
    }
}
