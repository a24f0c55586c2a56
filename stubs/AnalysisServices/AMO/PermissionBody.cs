// Stand-in for the AMO core (Microsoft.AnalysisServices): PermissionBody, the body of a permission of a role.
namespace Microsoft.AnalysisServices
{
    /// <summary>The body of a permission: the role and what it may do.</summary>
    internal class PermissionBody : MajorObjectBody
    {
        public string roleID;
        public bool process;
        public ReadDefinitionAccess readDefinition;
        public ReadAccess read;
        public WriteAccess write;

        /// <summary>Creates the body of the permission.</summary>
        public PermissionBody(Permission parent) : base(parent)
        {
        }
    }
}
