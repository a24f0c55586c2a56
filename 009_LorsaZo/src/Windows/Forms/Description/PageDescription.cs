/*
 * The top level of the description model is a list of segments. It can be loaded from or saved to
 * a PageDescription element and rendered as one complete RTF document, with each segment followed
 * by an extra paragraph break after its own items.
 */
namespace LorsaZo.Windows.Forms.Description {
    using System.Collections.Generic;
    using System.Text;
    using System.Xml;
    using OlapFramework.Olap;

    public class PageDescription {
        public const string XML_PAGE_DESCRIPTION = "PageDescription";

        private readonly List<DescriptionSegment> fSegments = new List<DescriptionSegment>();

        public PageDescription() {
        }

        public string ToRtf() {
            StringBuilder buf = new StringBuilder();

            buf.Append("{");
            // The header's font table declares two Verdana fonts, with charsets 204 and 0.
            buf.Append("\\rtf1{\\fonttbl{\\f0\\fswiss\\fprq2\\fcharset204 Verdana;}{\\f1\\fswiss\\fprq2\\fcharset0 Verdana;}}");
                    foreach(DescriptionSegment seg in this.fSegments) {
                        buf.Append(seg.ToRtf());
                        buf.Append("\\par ");
                    }

            buf.Append("}");

            return buf.ToString();
        }

        public void XmlLoad(XmlNode aNode) {
            // A null node, or one with another element name, is ignored without error and the
            // existing segments stay as they are. Otherwise segments are appended, not replaced.
            if (aNode == null) {
                return;
            }
            if (aNode.Name != PageDescription.XML_PAGE_DESCRIPTION) {
                return;
            }

                foreach(XmlNode nd in aNode.ChildNodes) {
                        DescriptionSegment seg = new DescriptionSegment();
                        seg.XmlLoad(nd);
                        this.fSegments.Add(seg);
                }
        }

        public XmlNode XmlSave() {
            XmlDocument xmlDocument = new XmlDocument();
            // The element is created by a new XmlDocument but not appended to it, so a caller
            // placing it in another document must import it first.
            XmlNode aNode = xmlDocument.CreateElement(PageDescription.XML_PAGE_DESCRIPTION);

                foreach(DescriptionSegment seg in this.fSegments) {
                    seg.XmlSave(aNode);
                }

            return aNode;
        }

        public List<DescriptionSegment> Segments  {
            get { return this.fSegments; }
        }
    }
}
