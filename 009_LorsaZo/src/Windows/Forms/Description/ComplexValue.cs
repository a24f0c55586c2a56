/*
 * Holds a format and an ordered list of parameters, each flagged as localizable or literal. It
 * renders them into RTF text and round-trips them through a ComplexValue element with Param
 * children. SegmentItem keeps one when its value is complex.
 */
namespace LorsaZo.Windows.Forms.Description {
    using FrameworkBase.Utils;
    using OlapFramework.Olap;
    using System.Collections.Generic;
    using System.Xml;

    public class ComplexValue {

        public const string XML_COMPLEX_VALUE = "ComplexValue";

        private string fFormat;
        private readonly List<Pair<string, bool>> fParams = new List<Pair<string, bool>>();

        public ComplexValue() {}

        public ComplexValue(string aFormat) {
            this.fFormat = aFormat;
        }

        internal string ToRtf() {
            List<string> l = new List<string>();

            // Localizable parameters are looked up as resource keys in this assembly before
            // escaping. Backslashes are escaped first so that those added before braces are not
            // doubled, e.g. a{b} becomes a\{b\}.
            foreach(Pair<string, bool> p in this.fParams) {
                l.Add((p.Second ? ResourceUtils.StringGet(p.First, typeof(ComplexValue).Assembly) : p.First).Replace("\\", "\\\\").Replace("{", "\\{").Replace("}", "\\}"));
            }

            // Only the parameters are escaped; the format goes in as is, together with this
            // assembly.
            return ResourceUtils.StringFormat(typeof(ComplexValue).Assembly, this.fFormat, l.ToArray());
        }

        internal void XmlLoad(XmlNode aNode) {
            this.fFormat = XmlUtils.AttributeStringGet(aNode, "Format", string.Empty);

                    // Every child node becomes a parameter whatever its element name, and each one
                    // is appended to those already present, so loading twice doubles them.
                    foreach(XmlNode n in aNode.ChildNodes) {
                        string name = XmlUtils.AttributeStringGet(n, "Name", string.Empty);
                        bool isl = XmlUtils.AttributeBoolGet(n, "IsLocalizable", false);
                        Pair<string, bool> p  = new Pair<string, bool>(name, isl);
                        this.fParams.Add(p);
                    }
        }

        internal XmlNode XmlSave(XmlNode aNode) {
            XmlNode cvn = XmlUtils.ChildNodeAdd(aNode, XML_COMPLEX_VALUE);

            XmlUtils.AttributeValueSet(cvn, "Format", this.fFormat);

            foreach(Pair<string, bool> p in this.fParams) {
                XmlNode nd = XmlUtils.ChildNodeAdd(cvn, "Param");
                XmlUtils.AttributeValueSet(nd, "Name", p.First);
                XmlUtils.AttributeValueSet(nd, "IsLocalizable", p.Second);
            }

            // Returns the parent node, not the new ComplexValue element.
            return aNode;
        }

        public string Format  {
            get { return this.fFormat; }
            set { this.fFormat = value; }
        }

        public List<Pair<string, bool>> Params  {
            get { return this.fParams; }
        }
    }
}
