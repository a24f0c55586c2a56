// Stand-in for the AMO core (Microsoft.AnalysisServices): Annotation, a named annotation of an object.
namespace Microsoft.AnalysisServices
{
    using System;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>A named annotation of an object.</summary>
    public sealed class Annotation : ICloneable
    {
        #region Fields
        private string name;
        private XmlNode value;
        #endregion

        /// <summary>Creates an empty annotation.</summary>
        public Annotation()
        {
        }

        /// <summary>Creates the annotation with the name and the text.</summary>
        public Annotation(string name, string text)
        {
            this.name = name;
            Text = text;
        }

        /// <summary>The name.</summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>The value, as XML.</summary>
        public XmlNode Value
        {
            get { return value; }
            set { this.value = value; }
        }

        /// <summary>The value, as text.</summary>
        [XmlIgnore]
        public string Text
        {
            get { return value == null ? null : value.InnerText; }
            set { this.value = value == null ? null : new XmlDocument().CreateTextNode(value); }
        }

        /// <summary>Makes a copy.</summary>
        public Annotation Clone()
        {
            Annotation copy = new Annotation();
            copy.name = name;
            copy.value = value == null ? null : value.CloneNode(true);
            return copy;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }
    }
}
