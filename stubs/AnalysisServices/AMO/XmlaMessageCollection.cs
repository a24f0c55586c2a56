// Stand-in for the AMO core (Microsoft.AnalysisServices): XmlaMessageCollection, the messages of the result of a command.
namespace Microsoft.AnalysisServices
{
    using System.Collections;

    /// <summary>The messages of the result of a command.</summary>
    public sealed class XmlaMessageCollection : ReadOnlyCollectionBase
    {
        /// <summary>The message at the index.</summary>
        public XmlaMessage this[int index]
        {
            get { return (XmlaMessage)InnerList[index]; }
        }

        /// <summary>Adds the message.</summary>
        internal void Add(XmlaMessage item)
        {
            InnerList.Add(item);
        }

    }
}
