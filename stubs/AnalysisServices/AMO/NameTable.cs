// Stand-in for the AMO core (Microsoft.AnalysisServices): NameTable, a table keyed by XML name and namespace.
namespace Microsoft.AnalysisServices
{
    using System.Collections;

    /// <summary>A table keyed by XML local name and namespace.</summary>
    internal sealed class NameTable
    {
        private readonly Hashtable table = new Hashtable();

        /// <summary>The value under the name and namespace, or null.</summary>
        internal object this[string name, string ns]
        {
            get { return table[ns + ":" + name]; }
            set { table[ns + ":" + name] = value; }
        }
    }
}
