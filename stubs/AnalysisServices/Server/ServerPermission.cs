// Stand-in for the Analysis Services server: ServerPermission, a database, cube or cube-dimension permission of a role of the in-process server's model.
namespace OlapFramework.AdomdClient.Server
{
    /// <summary>
    /// A permission of a role: Kind "Database", "Cube" (Cube names it) or "Dimension" (Dimension of Cube, with an attribute
    /// permission when Attribute is set); access values as AMO spells them ("Allowed", "None").
    /// </summary>
    internal sealed class ServerPermission
    {
        internal static readonly string[] Fields = { "Cube", "Dimension", "Read", "Write", "ReadSourceData", "Attribute", "AllowedSet", "DeniedSet", "VisualTotals" };
        internal string Kind;
        /// <summary>The values by field name (Fields); a missing value is null.</summary>
        internal readonly System.Collections.Generic.Dictionary<string, string> Values = new System.Collections.Generic.Dictionary<string, string>();

        /// <summary>The value of the field, or null.</summary>
        internal string this[string field]
        {
            get { string value; return Values.TryGetValue(field, out value) && !string.IsNullOrEmpty(value) ? value : null; }
            set { Values[field] = value; }
        }
    }
}
