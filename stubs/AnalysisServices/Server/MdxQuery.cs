// Stand-in for the Analysis Services server: MdxQuery, a parsed MDX statement of the in-process server.
namespace OlapFramework.AdomdClient.Server
{
    using System.Collections.Generic;

    /// <summary>
    /// A parsed statement. Kind "SELECT": WITH members and sets, axes, cube or subselect, slicer. Kind "UPDATE": cube and
    /// (tuple, value) assignments. Kind "DRILLTHROUGH": the select, MaxRows and Return columns.
    /// </summary>
    internal sealed class MdxQuery
    {
        internal string Kind = "SELECT";
        internal string Cube;
        internal MdxQuery SubSelect;
        internal MdxNode Where;
        /// <summary>WITH MEMBER: name, expression and properties (FORMAT_STRING, SOLVE_ORDER, VISIBLE …).</summary>
        internal readonly List<KeyValuePair<MdxNode, MdxNode>> Members = new List<KeyValuePair<MdxNode, MdxNode>>();
        internal readonly List<Dictionary<string, MdxNode>> MemberProperties = new List<Dictionary<string, MdxNode>>();
        internal readonly List<KeyValuePair<MdxNode, MdxNode>> Sets = new List<KeyValuePair<MdxNode, MdxNode>>();
        internal readonly List<MdxNode> Axes = new List<MdxNode>();
        internal readonly List<bool> AxesNonEmpty = new List<bool>();
        internal readonly List<List<string>> AxesProperties = new List<List<string>>();
        internal readonly List<KeyValuePair<MdxNode, MdxNode>> Updates = new List<KeyValuePair<MdxNode, MdxNode>>();
        internal int MaxRows = -1;
        internal readonly List<MdxNode> Returns = new List<MdxNode>();
    }
}
