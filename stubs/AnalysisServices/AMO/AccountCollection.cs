// Stand-in for the AMO core (Microsoft.AnalysisServices): AccountCollection, the accounts of a database.
namespace Microsoft.AnalysisServices
{
    using System.Collections;

    /// <summary>The accounts of a database.</summary>
    public sealed class AccountCollection : CollectionBase
    {
        /// <summary>Creates the collection of the database.</summary>
        internal AccountCollection(Database parent)
        {
        }
    }
}
