/*
 * Models one titled section of a page description: a DescriptionSegmentName and an ordered list of
 * SegmentItem rows. It renders as an RTF heading followed by each item's RTF, and saves as a
 * Segment element holding each item's Item child.
 */
namespace LorsaZo.Windows.Forms.Description {
    using System.Collections.Generic;
    using System.Text;
    using System.Xml;
    using FrameworkBase.Utils;
    using OlapFramework.Olap;

    public class DescriptionSegment {
        private DescriptionSegmentName fName;
        private readonly List<SegmentItem> fItems = new List<SegmentItem>();


        public DescriptionSegment() {}

        public DescriptionSegment(DescriptionSegmentName aName) {
            this.fName = aName;
        }

        internal string ToRtf() {
            StringBuilder buf = new StringBuilder();
                // The heading is the localized segment name, underlined and bold at 12 points,
                // because RTF fs counts half-points. It ends with its own paragraph break.
                buf.Append("{\\ul\\b\\fs24 " + ResourceUtils.StringGet(this.fName) + "}");
                buf.Append("\\par ");

                foreach(SegmentItem item in this.fItems) {
                        buf.Append(item.ToRtf());
                }

                return buf.ToString();
        }

        internal void XmlLoad(XmlNode aNode) {
            // dsnOtherParameters is the default passed for the Name attribute.
            this.fName = (DescriptionSegmentName)XmlUtils.AttributeEnumGet(aNode, "Name", typeof(DescriptionSegmentName),
                DescriptionSegmentName.dsnOtherParameters);

                    // Each child node is loaded as an item whatever its element name, and items
                    // are appended to the existing list.
                    foreach(XmlNode n in aNode.ChildNodes) {
                        SegmentItem item = new SegmentItem();
                        item.XmlLoad(n);
                        this.fItems.Add(item);
                    }
        }

        internal XmlNode XmlSave(XmlNode aNode) {
                XmlNode nd = XmlUtils.ChildNodeAdd(aNode, "Segment");
                XmlUtils.AttributeValueSet(nd, "Name", this.fName);

                foreach(SegmentItem item in this.fItems) {
                        item.XmlSave(nd);
                }

            // Returns the parent node; the new Segment element is reached through its children.
            return aNode;
        }

        public List<SegmentItem> Items  {
            get { return this.fItems; }
        }

        public DescriptionSegmentName Name  {
            get { return this.fName; }
        }
    }

}
