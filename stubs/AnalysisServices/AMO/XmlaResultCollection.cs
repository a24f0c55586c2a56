// Stand-in for the AMO core (Microsoft.AnalysisServices): XmlaResultCollection, the results of an XMLA request, one per command.
namespace Microsoft.AnalysisServices
{
    using System;
    using System.Collections;
    using System.Xml;

    /// <summary>The results of an XMLA request, one per command.</summary>
    public sealed class XmlaResultCollection : ICollection
    {
        #region Fields
        private readonly ArrayList items = new ArrayList();
        #endregion

        /// <summary>Creates an empty collection.</summary>
        public XmlaResultCollection()
        {
        }

        /// <summary>The result at the index.</summary>
        public XmlaResult this[int index]
        {
            get { return (XmlaResult)items[index]; }
        }

        /// <summary>The number of results.</summary>
        public int Count
        {
            get { return items.Count; }
        }


        /// <summary>Adds the result.</summary>
        internal void Add(XmlaResult item)
        {
            items.Add(item);
        }

        /// <summary>
        /// Reads the results out of an XMLA answer: each root element (of a batch: each of its results) is one
        /// result, its Error and Warning elements its messages.
        /// </summary>
        internal static XmlaResultCollection Parse(string answer)
        {
            XmlaResultCollection results = new XmlaResultCollection();
            XmlDocument document = new XmlDocument();
            document.LoadXml(answer);
            XmlNodeList roots = document.SelectNodes("//*[local-name()='root']");
            if (roots.Count == 0)
            {
                roots = document.SelectNodes("/*");
            }
            foreach (XmlElement root in roots)
            {
                XmlaResult result = new XmlaResult();
                result.Value = root.InnerXml;
                foreach (XmlElement element in root.SelectNodes(".//*[local-name()='Error' or local-name()='Warning']"))
                {
                    long code = 0;
                    long.TryParse(element.GetAttribute(element.LocalName + "Code"), out code);
                    string description = element.GetAttribute("Description");
                    string source = element.GetAttribute("Source");
                    result.Messages.Add(element.LocalName == "Error" ? (XmlaMessage)new XmlaError(unchecked((int)code), description, source) : new XmlaWarning(unchecked((int)code), description, source));
                }
                results.Add(result);
            }
            return results;
        }

        /// <summary>Enumerates the results.</summary>
        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }

        /// <summary>Copies the results into the array.</summary>
        public void CopyTo(Array array, int index)
        {
            items.CopyTo(array, index);
        }

        bool ICollection.IsSynchronized { get { return false; } }
        object ICollection.SyncRoot { get { return items.SyncRoot; } }
    }
}
