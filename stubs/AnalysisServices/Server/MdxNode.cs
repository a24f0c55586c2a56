// Stand-in for the Analysis Services server: MdxNode, a node of an MDX expression parsed by the in-process server.
namespace OlapFramework.AdomdClient.Server
{
    using System.Collections.Generic;

    /// <summary>
    /// An MDX expression node. Kind: "id" (Parts of a compound name, keys start with "&amp;"), "num", "str", "call" (Name, Args),
    /// "dot" (Args[0] the object, Name the function, HasParens, Args[1..] the arguments), "set" ({...}), "tuple" ((...)),
    /// "op" (Name the operator, Args the operands), "alias" (Args[0] AS Name), "null".
    /// </summary>
    internal sealed class MdxNode
    {
        internal string Kind;
        internal string Name;
        internal double Number;
        internal bool HasParens;
        internal readonly List<string> Parts = new List<string>();
        internal readonly List<MdxNode> Args = new List<MdxNode>();

        internal MdxNode(string kind, string name)
        {
            Kind = kind;
            Name = name;
        }

        /// <summary>The compound name as written, e.g. [Time].[Calendar].&amp;[2024].</summary>
        internal string IdText
        {
            get
            {
                List<string> parts = new List<string>();
                foreach (string p in Parts)
                {
                    parts.Add(p.StartsWith("&") ? "&[" + p.Substring(1).Replace("]", "]]") + "]" : "[" + p.Replace("]", "]]") + "]");
                }
                return string.Join(".", parts.ToArray());
            }
        }
    }
}
