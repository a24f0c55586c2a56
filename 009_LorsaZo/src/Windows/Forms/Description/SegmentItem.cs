/*
 * Holds one name/value row of a description segment. LocalizableType decides which parts are
 * treated as resource keys, and whether the value comes from a nested ComplexValue instead of the
 * plain Value string. ToRtf, XmlLoad and XmlSave all make the same check for ltComplexValue or
 * ltNameComplexValue to pick the ComplexValue path. ToRtf formats the row through the
 * SegmentItem_Format resource and ends it with a paragraph break.
 */
namespace LorsaZo.Windows.Forms.Description {
    using FrameworkBase.Utils;
    using OlapFramework.Olap;
    using System.Text;
    using System.Xml;

    public class SegmentItem {
        private ComplexValue fComplexValue;
        private LocalizableType fLocalizableType;
        private string fName;
        private string fValue;

        public SegmentItem() {}

        public SegmentItem(string aName, string aValue) : this(aName, aValue, LocalizableType.ltNone) {}

        /// <summary>
        /// Value is left empty; ltComplexValue sends rendering and saving to aComplexValue instead.
        /// </summary>
        public SegmentItem(string aName, ComplexValue aComplexValue) : this(aName, string.Empty, LocalizableType.ltComplexValue) {
            this.fComplexValue = aComplexValue;
        }

        public SegmentItem(string aName, string aValue, LocalizableType aLocalizableType) {
            this.fName = aName;
            this.fValue = aValue;
            this.fLocalizableType = aLocalizableType;
        }

        internal string ToRtf() {
            StringBuilder buf = new StringBuilder();

            string prefix = "{\\b\\fs20 ";
            // The name is localized for ltName, ltBoth and ltNameComplexValue, and it is escaped
            // in every case.
            string param = prefix + RtfEscape((this.fLocalizableType == LocalizableType.ltName) || (this.fLocalizableType == LocalizableType.ltBoth) ||
                    (this.fLocalizableType == LocalizableType.ltNameComplexValue) ? ResourceUtils.StringGet(this.fName, typeof(SegmentItem).Assembly) : this.fName) + "}";
            // A complex value is not escaped again here, since ComplexValue.ToRtf escapes its own
            // parameters. A plain value is localized only for ltValue and ltBoth, then escaped.
            string val = "{\\fs20 " + ((this.fLocalizableType == LocalizableType.ltComplexValue) || (this.fLocalizableType == LocalizableType.ltNameComplexValue) ? this.fComplexValue.ToRtf() :
                    RtfEscape((this.fLocalizableType == LocalizableType.ltValue) || (this.fLocalizableType == LocalizableType.ltBoth) ?
                        ResourceUtils.StringGet(this.fValue, typeof(SegmentItem).Assembly) : this.fValue)) + "}";

            // The bold name group and the value group are the two arguments formatted through the
            // SegmentItem_Format resource of this assembly.
            buf.Append(ResourceUtils.StringFormat(typeof(SegmentItem).Assembly, "SegmentItem_Format", param, val));
            buf.Append("\\par ");

            return buf.ToString();
        }

        /// <summary>
        /// Backslashes are doubled first so that those added before braces are not doubled again,
        /// e.g. x}y becomes x\}y; null passes through as null.
        /// </summary>
        private static string RtfEscape(string aText) {
            if (aText == null) {
                return null;
            }
            return aText.Replace("\\", "\\\\").Replace("{", "\\{").Replace("}", "\\}");
        }

        internal void XmlLoad(XmlNode aNode) {
            this.fName = XmlUtils.AttributeStringGet(aNode, "Name", string.Empty);
            // Value is read for every type, so complex items get the attribute's content or an
            // empty string.
            this.fValue = XmlUtils.AttributeStringGet(aNode, "Value", string.Empty);
            this.fLocalizableType = (LocalizableType)XmlUtils.AttributeEnumGet(aNode, "LocalizableType", typeof(LocalizableType), LocalizableType.ltNone);

            if ((this.fLocalizableType == LocalizableType.ltComplexValue) || (this.fLocalizableType == LocalizableType.ltNameComplexValue)) {
                XmlNode nd = XmlUtils.ChildNodeFind(aNode, ComplexValue.XML_COMPLEX_VALUE);

                // Without a ComplexValue child the field stays null even though the type says
                // complex.
                if (nd != null) {
                    this.fComplexValue = new ComplexValue();
                    this.fComplexValue.XmlLoad(nd);
                }
            }
        }

        internal XmlNode XmlSave(XmlNode aNode) {
                XmlNode nd = XmlUtils.ChildNodeAdd(aNode, "Item");

                XmlUtils.AttributeValueSet(nd, "Name", this.fName);
                // Complex items store a nested ComplexValue element instead of the Value
                // attribute.
                if ((this.fLocalizableType == LocalizableType.ltComplexValue) || (this.fLocalizableType == LocalizableType.ltNameComplexValue)) {
                    this.fComplexValue.XmlSave(nd);
                }
                else {
                    XmlUtils.AttributeValueSet(nd, "Value", this.fValue);
                }
                // ltNone is left out because XmlLoad uses it as the default.
                if (this.fLocalizableType != LocalizableType.ltNone) {
                    XmlUtils.AttributeValueSet(nd, "LocalizableType", this.fLocalizableType);
                }

            return aNode;
        }

        public ComplexValue ComplexValue  {
            get { return this.fComplexValue; }
            set { this.fComplexValue = value; }
        }

        public LocalizableType LocalizableType  {
            get { return this.fLocalizableType; }
            set { this.fLocalizableType = value; }
        }

        public string Name  {
            get { return this.fName; }
            set { this.fName = value; }
        }

        public string Value  {
            get { return this.fValue; }
            set { this.fValue = value; }
        }
    }
}
