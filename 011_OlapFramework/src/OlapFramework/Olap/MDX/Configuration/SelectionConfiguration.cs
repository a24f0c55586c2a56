/*
 * Turns XML configuration nodes into read-only objects describing a selection: a key range on one
 * level that formats itself as localized text, a raw MDX set expression, and a tree of member
 * elements and level sets. Each class derives from XmlElementConfigurationBase, whose constructor
 * calls the overridden Load whenever it gets a non-null node. Parsing therefore finishes inside
 * the base constructor, before any derived constructor body runs. Tree elements and sets recurse
 * into their child Element and Set nodes and pass themselves as parent. LevelIDsGet walks the
 * result depth-first. Two small value classes hold year/month/day and year/month/week triples and
 * can report whether they are empty.
 */
namespace OlapFramework.Olap.MDX.Configuration
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Reflection;
    using System.Text;
    using System.Xml;
    using FrameworkBase.Utils;

    /// <summary>
    /// Range of keys on one level, read from the LevelID, KeyRangeKind, From and To attributes. The
    /// parameterless constructor skips Load, so every field stays at its default: null strings, a
    /// zero enum value and no dictionary.
    /// </summary>
    public class SelectionKeyRangeConfiguration : XmlElementConfigurationBase
    {
        public const string XML_ATTRIBUTE_FROM = "From";
        public const string XML_ATTRIBUTE_KEY_RANGE_KIND = "KeyRangeKind";
        public const string XML_ATTRIBUTE_LEVEL_ID = "LevelID";
        public const string XML_ATTRIBUTE_TO = "To";
        private string _From;
        private SelectionKeyRangeKindEnum _KeyRangeKind;
        private string _LevelID;
        /// <summary>
        /// Maps each ParentChildLevels child's ID to its IsParent flag. It stays null when that
        /// child node is absent, so callers must check for null before using it.
        /// </summary>
        private Dictionary<string, bool> _ParentChildLevels;
        private string _To;

        public SelectionKeyRangeConfiguration() : base(null)
        {
        }

        public SelectionKeyRangeConfiguration(XmlNode aXmlNode) : base(aXmlNode)
        {
        }

        /// <summary>
        /// Looks up a localized string through ResourceUtils in the resources of the assembly that
        /// defines this class.
        /// </summary>
        private static string GetResourceString(string aString)
        {
            return ResourceUtils.StringGet(aString, typeof(SelectionKeyRangeConfiguration).Assembly);
        }

        protected override void Load(XmlNode aXmlNode)
        {
            this._LevelID = XmlUtils.AttributeStringGet(aXmlNode, "LevelID", null);
            // A missing KeyRangeKind attribute falls back to krkDaysPeriod.
            this._KeyRangeKind = (SelectionKeyRangeKindEnum) XmlUtils.AttributeEnumGet(aXmlNode, "KeyRangeKind", typeof(SelectionKeyRangeKindEnum), SelectionKeyRangeKindEnum.krkDaysPeriod);
            this._From = XmlUtils.AttributeStringGet(aXmlNode, "From", null);
            this._To = XmlUtils.AttributeStringGet(aXmlNode, "To", null);
            // Only element children are read; comments and text inside ParentChildLevels are
            // skipped. Dictionary.Add throws ArgumentException on a repeated ID, and that includes
            // two entries that both omit ID and so both map to the empty string.
            XmlNode node = XmlUtils.ChildNodeFind(aXmlNode, "ParentChildLevels");
            if (node != null)
            {
                this._ParentChildLevels = new Dictionary<string, bool>();
                foreach (XmlNode node2 in node)
                {
                    if (!(node2 is XmlElement))
                    {
                        continue;
                    }
                    this._ParentChildLevels.Add(XmlUtils.AttributeStringGet(node2, "ID", string.Empty), XmlUtils.AttributeBoolGet(node2, "IsParent", true));
                }
            }
        }

        /// <summary>
        /// Chooses one of three wordings. A period form ("from … to …") is used when the krkDaysAgo
        /// bit is clear. With the bit set and To filled, an "ago" form is used; with the bit set
        /// and To empty, a "last N" form is used. Each wording takes its unit word from a
        /// semicolon-separated resource list.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            if ((this._KeyRangeKind & SelectionKeyRangeKindEnum.krkDaysAgo) == 0)
            {
                string[] strArray = GetResourceString("SelectionKeyRangeConfiguration_Period_YMD").Split(new char[] { ';' });
                // The low 16 bits of the kind value index the list, so the high bits can carry
                // flags such as krkDaysAgo without changing the unit. An index past the end of the
                // list throws IndexOutOfRangeException.
                builder.Append(strArray[((int) this._KeyRangeKind) & 0xffff]);
                string from = this._From;
                if (!string.IsNullOrEmpty(from))
                {
                    // The dash goes in at position 6 before position 4, so the first insert does
                    // not shift the second. For example, "12345678" becomes "123456-78" and then
                    // "1234-56-78", and "123456" becomes "1234-56". Values of four characters or
                    // fewer are left as they are.
                    if (from.Length > 6)
                    {
                        from = from.Insert(6, "-");
                    }
                    if (from.Length > 4)
                    {
                        from = from.Insert(4, "-");
                    }
                    builder.Append(" ");
                    builder.Append(GetResourceString("SelectionKeyRangeConfiguration_Period_From"));
                    builder.Append(" ");
                    builder.Append(from);
                }
                string to = this._To;
                if (!string.IsNullOrEmpty(to))
                {
                    // Same dash insertion as for From, e.g. "87654321" becomes "8765-43-21".
                    if (to.Length > 6)
                    {
                        to = to.Insert(6, "-");
                    }
                    if (to.Length > 4)
                    {
                        to = to.Insert(4, "-");
                    }
                    builder.Append(" ");
                    builder.Append(GetResourceString("SelectionKeyRangeConfiguration_Period_To"));
                    builder.Append(" ");
                    builder.Append(to);
                }
            }
            else
            {
                // "Ago" form: an optional "from" part, a "to" part unless To is "0", then the unit
                // word and the "ago" word. From and To are shown as they are, without dashes.
                if (!string.IsNullOrEmpty(this._To))
                {
                    if (!string.IsNullOrEmpty(this._From))
                    {
                        builder.Append(GetResourceString("SelectionKeyRangeConfiguration_Ago_From"));
                        builder.Append(" ");
                        builder.Append(this._From);
                        builder.Append(" ");
                    }
                    // A To of exactly "0" leaves out the "to" clause. The text then reads only as
                    // going back from From, e.g. "from 5 days ago".
                    if (this._To != "0")
                    {
                        builder.Append(GetResourceString("SelectionKeyRangeConfiguration_Ago_To"));
                        builder.Append(" ");
                        builder.Append(this._To);
                        builder.Append(" ");
                    }
                    builder.Append(GetResourceString("SelectionKeyRangeConfiguration_Ago_YMD").Split(new char[] { ';' })[((int) this._KeyRangeKind) & 0xffff]);
                    builder.Append(" ");
                    builder.Append(GetResourceString("SelectionKeyRangeConfiguration_Ago_Ago"));
                }
                else
                {
                    // "Last" form: shows From plus one, so From "6" is rendered as 7. A null,
                    // empty, non-numeric or overflowing From makes int.Parse throw, and the catch
                    // prints "?" in place of the number.
                    builder.Append(GetResourceString("SelectionKeyRangeConfiguration_Last_Last"));
                    builder.Append(" ");
                    try
                    {
                        builder.Append((int.Parse(this._From, CultureInfo.InvariantCulture) + 1));
                    }
                    catch
                    {
                        builder.Append("?");
                    }
                    builder.Append(" ");
                    // Same low-16-bit index into the "last" unit list as in the other branches.
                    builder.Append(GetResourceString("SelectionKeyRangeConfiguration_Last_YMD").Split(new char[] { ';' })[((int) this._KeyRangeKind) & 0xffff]);
                }
            }
            return builder.ToString();
        }

        public SelectionKeyRangeKindEnum KeyRangeKind
        {
            get
            {
                return this._KeyRangeKind;
            }
        }

        public string From
        {
            get
            {
                return this._From;
            }
        }

        public string LevelID
        {
            get
            {
                return this._LevelID;
            }
        }

        public Dictionary<string, bool> ParentChildLevels
        {
            get
            {
                return this._ParentChildLevels;
            }
        }

        public string To
        {
            get
            {
                return this._To;
            }
        }
    }

    /// <summary>
    /// Raw MDX set expression, taken from the node's whole inner text with surrounding whitespace
    /// trimmed. ToString returns that text unchanged.
    /// </summary>
    public class SelectionMDXConfiguration : XmlElementConfigurationBase
    {
        private string _MDXSet;

        public SelectionMDXConfiguration(XmlNode aXmlNode) : base(aXmlNode)
        {
        }

        protected override void Load(XmlNode aXmlNode)
        {
            this._MDXSet = aXmlNode.InnerText.Trim();
        }

        public override string ToString()
        {
            return this._MDXSet;
        }

        public string MDXSet
        {
            get
            {
                return this._MDXSet;
            }
        }
    }

    /// <summary>
    /// Root of a selection tree. Child Element nodes are added to the list in document order; the
    /// list is created only on the first one and stays null if there are none. If there are several
    /// Set children, the last one wins. Children with any other name are ignored.
    /// </summary>
    public class SelectionTreeConfiguration : XmlElementConfigurationBase
    {
        private SelectionTreeElementConfigurationList _ElementConfigurationList;
        private SelectionTreeSetConfiguration _SetConfiguration;

        public SelectionTreeConfiguration(XmlNode aXmlNode) : base(aXmlNode)
        {
        }

        protected override void Load(XmlNode aXmlNode)
        {
            foreach (XmlNode node in aXmlNode.ChildNodes)
            {
                if (!((node is XmlComment) || (node is XmlWhitespace)))
                {
                    if (node.Name == "Element")
                    {
                        if (this._ElementConfigurationList == null)
                        {
                            this._ElementConfigurationList = new SelectionTreeElementConfigurationList();
                        }
                        // Top-level elements are built with the one-argument constructor, so their
                        // ParentElement is null.
                        this._ElementConfigurationList.Add(new SelectionTreeElementConfiguration(node));
                    }
                    else if (node.Name == "Set")
                    {
                        this._SetConfiguration = new SelectionTreeSetConfiguration(node);
                    }
                }
            }
        }

        public SelectionTreeElementConfigurationList ElementConfigurationList
        {
            get
            {
                return this._ElementConfigurationList;
            }
        }

        public SelectionTreeSetConfiguration SetConfiguration
        {
            get
            {
                return this._SetConfiguration;
            }
        }
    }

    /// <summary>
    /// One member of a level in the selection tree. It can own nested Element nodes and one Set
    /// node, and keeps a link back to the element that contains it.
    /// </summary>
    public class SelectionTreeElementConfiguration : XmlElementConfigurationBase
    {
        private SelectionTreeElementConfigurationList _ChildrenElements;
        private SelectionTreeSetConfiguration _ChildSet;
        private string _LevelID;
        private string _MemberID;
        private SelectionTreeElementConfiguration _ParentElement;
        private bool _Selected;

        public SelectionTreeElementConfiguration(XmlNode aXmlNode) : this(aXmlNode, null)
        {
        }

        public SelectionTreeElementConfiguration(XmlNode aXmlNode, SelectionTreeElementConfiguration aParentElement) : base(aXmlNode)
        {
            // The base constructor has already run Load by this point, so this field is still null
            // while Load runs. The children created there get this object as their parent through
            // the constructor argument instead.
            this._ParentElement = aParentElement;
        }

        protected override void Load(XmlNode aXmlNode)
        {
            this._LevelID = XmlUtils.AttributeStringGet(aXmlNode, "LevelID", null);
            this._MemberID = XmlUtils.AttributeStringGet(aXmlNode, "MemberID", null);
            // Selected defaults to true when the attribute is missing, just as it does for sets.
            this._Selected = XmlUtils.AttributeBoolGet(aXmlNode, "Selected", true);
            foreach (XmlNode element in aXmlNode.ChildNodes)
            {
                if (!((element is XmlComment) || (element is XmlWhitespace)))
                {
                    if (element.Name == "Set")
                    {
                        // If several Set children exist, each replaces the one before, so only the
                        // last remains.
                        this._ChildSet = new SelectionTreeSetConfiguration((XmlElement) element, this);
                    }
                    else if (element.Name == "Element")
                    {
                        if (this._ChildrenElements == null)
                        {
                            this._ChildrenElements = new SelectionTreeElementConfigurationList();
                        }
                        this._ChildrenElements.Add(new SelectionTreeElementConfiguration((XmlElement) element, this));
                    }
                }
            }
        }

        /// <summary>
        /// Pre-order list: this element's own LevelID (null included), then each child element's
        /// list in order, then the chain of the child set. Duplicates are kept. For example, an
        /// element at level A with children at B and C and a set at D gives [A, B, C, D].
        /// </summary>
        public List<string> LevelIDsGet()
        {
            List<string> iDs = new List<string>();
            iDs.Add(this._LevelID);
            if (this._ChildrenElements != null)
            {
                iDs.AddRange(this._ChildrenElements.LevelIDsGet());
            }
            if (this._ChildSet != null)
            {
                iDs.AddRange(this._ChildSet.LevelIDsGet());
            }
            return iDs;
        }

        public SelectionTreeElementConfigurationList ChildrenElements
        {
            get
            {
                return this._ChildrenElements;
            }
        }

        public SelectionTreeSetConfiguration ChildSet
        {
            get
            {
                return this._ChildSet;
            }
        }

        public string LevelID
        {
            get
            {
                return this._LevelID;
            }
        }

        public string MemberID
        {
            get
            {
                return this._MemberID;
            }
        }

        public SelectionTreeElementConfiguration ParentElement
        {
            get
            {
                return this._ParentElement;
            }
        }

        public bool Selected
        {
            get
            {
                return this._Selected;
            }
        }
    }

    /// <summary>
    /// Typed wrapper over an ArrayList that is created lazily on first access. Enumeration and
    /// indexing return elements in the order they were added.
    /// </summary>
    [Serializable]
    public class SelectionTreeElementConfigurationList : IEnumerable
    {
        private ArrayList _list;

        public SelectionTreeElementConfigurationList()
        {
        }

        /// <summary>
        /// Returns the zero-based position the element was stored at, as ArrayList.Add does.
        /// </summary>
        public int Add(SelectionTreeElementConfiguration aValue)
        {
            return this.InnerList.Add(aValue);
        }

        public List<string> LevelIDsGet()
        {
            List<string> iDs = new List<string>();
            foreach (SelectionTreeElementConfiguration configuration in this.InnerList)
            {
                iDs.AddRange(configuration.LevelIDsGet());
            }
            return iDs;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.InnerList.GetEnumerator();
        }

        /// <summary>
        /// Casts on read. An index outside 0..Count-1 throws ArgumentOutOfRangeException from
        /// ArrayList.
        /// </summary>
        public SelectionTreeElementConfiguration this[int aIndex]
        {
            get
            {
                return (SelectionTreeElementConfiguration) this.InnerList[aIndex];
            }
            set
            {
                this.InnerList[aIndex] = value;
            }
        }

        protected ArrayList InnerList
        {
            get
            {
                if (this._list == null)
                {
                    this._list = new ArrayList();
                }
                return this._list;
            }
        }

        public int Count
        {
            get
            {
                return this.InnerList.Count;
            }
        }
    }

    /// <summary>
    /// Selects a whole level and can nest a single further Set. It knows its parent as either an
    /// element or a set, depending on which constructor was used. A set directly under the tree
    /// root has neither parent.
    /// </summary>
    public class SelectionTreeSetConfiguration : XmlElementConfigurationBase
    {
        private SelectionTreeSetConfiguration _ChildSet;
        private string _LevelId;
        private SelectionTreeElementConfiguration _ParentElement;
        private SelectionTreeSetConfiguration _ParentSet;
        private bool _Selected;

        public SelectionTreeSetConfiguration(XmlNode aXmlNode) : base(aXmlNode)
        {
        }

        public SelectionTreeSetConfiguration(XmlNode aXmlNode, SelectionTreeElementConfiguration aParentElement) : base(aXmlNode)
        {
            this._ParentElement = aParentElement;
        }

        public SelectionTreeSetConfiguration(XmlNode aXmlNode, SelectionTreeSetConfiguration aParentSet) : base(aXmlNode)
        {
            // The parent set is stored only after Load has run, which matches the ordering in the
            // element class.
            this._ParentSet = aParentSet;
        }

        protected override void Load(XmlNode aXmlNode)
        {
            this._LevelId = XmlUtils.AttributeStringGet(aXmlNode, "LevelID", null);
            this._Selected = XmlUtils.AttributeBoolGet(aXmlNode, "Selected", true);
            foreach (XmlNode element in aXmlNode.ChildNodes)
            {
                // Only children named Set are read, and a later one replaces an earlier one. So a
                // set holds a chain, not a list.
                if (!((element is XmlComment) || (element is XmlWhitespace)) && (element.Name == "Set"))
                {
                    this._ChildSet = new SelectionTreeSetConfiguration(element, this);
                }
            }
        }

        /// <summary>
        /// Returns its own LevelId first, then the nested chain. For example, set A containing set
        /// B, which in turn contains set C, gives [A, B, C].
        /// </summary>
        public List<string> LevelIDsGet()
        {
            List<string> iDs = new List<string>();
            iDs.Add(this._LevelId);
            if (this._ChildSet != null)
            {
                iDs.AddRange(this._ChildSet.LevelIDsGet());
            }
            return iDs;
        }

        public SelectionTreeSetConfiguration ChildSet
        {
            get
            {
                return this._ChildSet;
            }
        }

        public string LevelId
        {
            get
            {
                return this._LevelId;
            }
        }

        public SelectionTreeSetConfiguration ParentSet
        {
            get
            {
                return this._ParentSet;
            }
        }

        public SelectionTreeElementConfiguration ParentElement
        {
            get
            {
                return this._ParentElement;
            }
        }

        public bool Selected
        {
            get
            {
                return this._Selected;
            }
        }
    }

    /// <summary>
    /// Common base for XML-backed configuration. Load is called from this constructor, so overrides
    /// run before the derived constructor body and must not rely on fields that body assigns. A
    /// null node skips loading entirely.
    /// </summary>
    public abstract class XmlElementConfigurationBase
    {
        protected XmlElementConfigurationBase(XmlNode aXmlNode)
        {
            if (aXmlNode != null)
            {
                this.Load(aXmlNode);
            }
        }

        protected abstract void Load(XmlNode aXmlNode);
    }

    /// <summary>
    /// Immutable year, month and day triple. Its parts are stored exactly as given, without any
    /// calendar validation.
    /// </summary>
    public class YearMonthDay
    {
        private int _Day;
        private int _Month;
        private int _Year;

        public YearMonthDay(int aYear, int aMonth, int aDay)
        {
            this._Year = aYear;
            this._Month = aMonth;
            this._Day = aDay;
        }

        public override string ToString()
        {
            return ("Year=" + this._Year + ", Month=" + this._Month + ", Day=" + this._Day);
        }

        public int Day
        {
            get
            {
                return this._Day;
            }
        }

        /// <summary>
        /// Empty only when all three parts equal int.MinValue; any other combination, zeros
        /// included, counts as not empty.
        /// </summary>
        public bool EmptyIs
        {
            get
            {
                return (((this._Year == -2147483648) && (this._Month == -2147483648)) && (this._Day == -2147483648));
            }
        }

        public int Month
        {
            get
            {
                return this._Month;
            }
        }

        public int Year
        {
            get
            {
                return this._Year;
            }
        }
    }

    /// <summary>
    /// Immutable year, month and week triple. Its parts are stored as given, without any
    /// validation.
    /// </summary>
    public class YearMonthWeek
    {
        private int _Month;
        private int _Week;
        private int _Year;

        public YearMonthWeek(int aYear, int aMonth, int aWeek)
        {
            this._Year = aYear;
            this._Month = aMonth;
            this._Week = aWeek;
        }

        public override string ToString()
        {
            return ("Year=" + this._Year + ", Month=" + this._Month + ", Week=" + this._Week);
        }

        public bool EmptyIs
        {
            get
            {
                // Same rule as YearMonthDay: empty only when year, month and week are all
                // int.MinValue.
                return (((this._Year == -2147483648) && (this._Month == -2147483648)) && (this._Week == -2147483648));
            }
        }

        public int Month
        {
            get
            {
                return this._Month;
            }
        }

        public int Week
        {
            get
            {
                return this._Week;
            }
        }

        public int Year
        {
            get
            {
                return this._Year;
            }
        }
    }
}
