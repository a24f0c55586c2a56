/*
 * Holds the AllowDrillThrough value of a MiningStructurePermission alongside the common permission
 * body data.
 */
namespace Microsoft.AnalysisServices
{
    using System.ComponentModel.Design.Serialization;
    using System.Xml.Serialization;

    internal class MiningStructurePermissionBody : PermissionBody
    {
        public bool allowDrillThrough;

        public MiningStructurePermissionBody(MiningStructurePermission parent) : base(parent) { }
    }
}
