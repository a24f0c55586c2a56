// Stand-in for the AMO core (Microsoft.AnalysisServices): ObjectReference, the IDs that name an object on the server.
namespace Microsoft.AnalysisServices
{
    using System.Collections.Specialized;
    using System.Xml;

    /// <summary>The IDs that name an object on the server, from the database down (element name to ID).</summary>
    public sealed class ObjectReference
    {
        private readonly ListDictionary ids = new ListDictionary();

        /// <summary>Creates an empty reference (the server itself).</summary>
        public ObjectReference()
        {
        }

        /// <summary>The ID under the element name ("DatabaseID", "CubeID" …), or null.</summary>
        internal string this[string element]
        {
            get { return (string)ids[element]; }
            set { ids[element] = value; }
        }

        public string DatabaseID { get { return this["DatabaseID"]; } set { this["DatabaseID"] = value; } }
        public string CubeID { get { return this["CubeID"]; } set { this["CubeID"] = value; } }
        public string DimensionID { get { return this["DimensionID"]; } set { this["DimensionID"] = value; } }
        public string MeasureGroupID { get { return this["MeasureGroupID"]; } set { this["MeasureGroupID"] = value; } }
        public string PartitionID { get { return this["PartitionID"]; } set { this["PartitionID"] = value; } }
        public string DataSourceViewID { get { return this["DataSourceViewID"]; } set { this["DataSourceViewID"] = value; } }
        public string MdxScriptID { get { return this["MdxScriptID"]; } set { this["MdxScriptID"] = value; } }
        public string DatabasePermissionID { get { return this["DatabasePermissionID"]; } set { this["DatabasePermissionID"] = value; } }
        public string DimensionPermissionID { get { return this["DimensionPermissionID"]; } set { this["DimensionPermissionID"] = value; } }
        public string CubePermissionID { get { return this["CubePermissionID"]; } set { this["CubePermissionID"] = value; } }
        public string MiningStructurePermissionID { get { return this["MiningStructurePermissionID"]; } set { this["MiningStructurePermissionID"] = value; } }

        /// <summary>The reference as an Object element holding the ID elements.</summary>
        internal string Serialize()
        {
            System.Text.StringBuilder text = new System.Text.StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.OmitXmlDeclaration = true;
            using (XmlWriter writer = XmlWriter.Create(text, settings))
            {
                writer.WriteStartElement("Object");
                Write(writer);
                writer.WriteEndElement();
            }
            return text.ToString();
        }

        /// <summary>Writes the ID elements in their order.</summary>
        internal void Write(XmlWriter writer)
        {
            foreach (System.Collections.DictionaryEntry entry in ids)
            {
                writer.WriteElementString((string)entry.Key, (string)entry.Value);
            }
        }
    }
}
