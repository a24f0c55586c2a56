/*
 * Holds one member of an OLAP hierarchy, either parsed from a member element of an XML response or
 * built directly from values. The two XmlReader constructors walk the child elements of the
 * current element and copy the ones they recognise into fields. The second also fills display
 * property values from lookup tables keyed by hierarchy name. Identity rests on the unique name
 * alone: equality, hashing and ToString all use it. Caption, unique name, child count, the
 * top-level flag and the tree link can change after construction; the other fields are fixed.
 */
namespace OlapFramework.Data {
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Xml;

    public class MemberItem : System.IEquatable<MemberItem> {
        public MemberItem(XmlReader aReader) {
            this._hierarchy = aReader.GetAttribute("Hierarchy");
            // A hierarchy name without a leading bracket is wrapped, so "Time" becomes "[Time]".
            if (this._hierarchy != null && !this._hierarchy.StartsWith("[")) {
                this._hierarchy = string.Format("[{0}]", this._hierarchy);
            }
            // The member element's own depth marks where parsing stops: the loop runs while the
            // reader is below it, and ReadEndElement then consumes its closing tag.
            int depth = aReader.Depth;
            aReader.ReadStartElement();
            do {
                // Matched by prefix, so any element whose name begins with PARENT_UNIQUE_NAME sets
                // the parent name, and the last one read wins.
                if (aReader.Name.StartsWith("PARENT_UNIQUE_NAME")) {
                    this._parentUniqueName = aReader.ReadString();
                    // Inside a do-while, continue jumps to the loop condition, which reads the
                    // next node; elements with other names fall through the switch and are
                    // skipped.
                    continue;
                }
                switch (aReader.Name) {
                case "UName":
                    this._uniqueName = aReader.ReadString();
                    continue;
                case "Caption":
                    this._caption = aReader.ReadString();
                    continue;
                case "LName":
                    this._levelName = aReader.ReadString();
                    continue;
                case "LNum":
                    // Parsed with the invariant culture; text that isn't an integer makes
                    // Int32.Parse throw, so the member isn't built.
                    this._levelNumber = Int32.Parse(aReader.ReadString(), CultureInfo.InvariantCulture);
                    continue;
                case "Key":
                    this._key = aReader.ReadString();
                    continue;
                case "MEMBER_TYPE":
                    this._type = Int32.Parse(aReader.ReadString(), CultureInfo.InvariantCulture);
                    continue;
                case "CHILDREN_CARDINALITY":
                    this.EstimatedChildrenCount = Int32.Parse(aReader.ReadString(), CultureInfo.InvariantCulture);
                    continue;
                }
            } while (aReader.Read() && depth < aReader.Depth);
            aReader.ReadEndElement();
        }

        /// <summary>
        /// Parses like the first constructor but also collects display property values. When the
        /// captions table has the bracketed hierarchy, the other three tables must have it too, or
        /// their indexers throw. Here Key is not read from a Key element; it comes from a property
        /// node marked as key.
        /// </summary>
        public MemberItem(XmlReader aReader, System.Collections.Hashtable aVisiblePropertiesCaptions, Dictionary<string, List<string>> aVisiblePropertiesNodeNames, Dictionary<string, List<List<int>>> aVisiblePropertiesIndexes, Dictionary<string, List<bool>> aVisiblePropertiesNodeIsKey) {
            this._hierarchy = aReader.GetAttribute("Hierarchy");
            if (this._hierarchy != null) {
                if (!this._hierarchy.StartsWith("[")) {
                    this._hierarchy = string.Format("[{0}]", this._hierarchy);
                }
            }
            List<string> nodeNames = null;
            List<List<int>> indexes = null;
            List<bool> isKey = null;
            int i;
            if (aVisiblePropertiesCaptions != null && aVisiblePropertiesCaptions.Contains(this._hierarchy)) {
                // Values start as empty strings, one per caption, so a property absent from the
                // XML shows as empty.
                this._propertiesToShowNames = new List<string>((string[])aVisiblePropertiesCaptions[this._hierarchy]);
                this._propertiesToShowValues = new List<string>(this._propertiesToShowNames.Count);
                for (i = 0; i < this._propertiesToShowNames.Count; i++) {
                    this._propertiesToShowValues.Add(string.Empty);
                }
                nodeNames = aVisiblePropertiesNodeNames[this._hierarchy];
                indexes = aVisiblePropertiesIndexes[this._hierarchy];
                isKey = aVisiblePropertiesNodeIsKey[this._hierarchy];
            }
            // Cursor into nodeNames that only moves forward across the child elements.
            int nodeIndex = 0;
            int depth = aReader.Depth;
            aReader.ReadStartElement();
            do {
                if (aReader.Name.StartsWith("PARENT_UNIQUE_NAME")) {
                    this._parentUniqueName = aReader.ReadString();
                } else {
                    switch (aReader.Name) {
                    case "UName":
                        this._uniqueName = aReader.ReadString();
                        continue;
                    case "Caption":
                        this._caption = aReader.ReadString();
                        continue;
                    case "LName":
                        this._levelName = aReader.ReadString();
                        continue;
                    case "LNum":
                        this._levelNumber = Int32.Parse(aReader.ReadString(), CultureInfo.InvariantCulture);
                        continue;
                    case "MEMBER_TYPE":
                        this._type = Int32.Parse(aReader.ReadString(), CultureInfo.InvariantCulture);
                        continue;
                    case "CHILDREN_CARDINALITY":
                        this.EstimatedChildrenCount = Int32.Parse(aReader.ReadString(), CultureInfo.InvariantCulture);
                        continue;
                    default:
                        // Without display properties for this hierarchy, unrecognised elements are
                        // skipped.
                        if (nodeNames == null) {
                            continue;
                        }
                        // Entries in nodeNames are compared with the lowercase element name, so
                        // they must be stored lowercase. The search resumes at the cursor, so the
                        // list must follow the order of the child elements. An element not found
                        // further along moves the cursor to the end, and no later property of this
                        // member is matched.
                        string lower = aReader.Name.ToLower();
                        while (nodeIndex < nodeNames.Count && nodeNames[nodeIndex] != lower) {
                            nodeIndex++;
                        }
                        if (nodeIndex < nodeNames.Count) {
                            string aValue = aReader.ReadString();
                            if (isKey[nodeIndex]) {
                                this._key = aValue;
                            }
                            // One node can feed several displayed properties: with indexes[n] =
                            // [0, 2] and value "x", positions 0 and 2 both become "x".
                            List<int> targets = indexes[nodeIndex];
                            for (int k = targets.Count - 1; k >= 0; k--) {
                                this._propertiesToShowValues[targets[k]] = aValue;
                            }
                            // Stepping past the matched entry means each entry is used once per
                            // member.
                            nodeIndex++;
                        }
                        break;
                    }
                }
            } while (aReader.Read() && depth < aReader.Depth);
            aReader.ReadEndElement();
        }

        /// <summary>
        /// A virtual member has an empty caption and level name, its unique name as key and an
        /// estimated child count of 1. Its type stays 0, so CanExpand is true.
        /// </summary>
        public MemberItem(string aHierarchy, string aUniqueName, int aLevelNumber, string aParentUniqueName) : this(aHierarchy, aUniqueName, "", "", aLevelNumber, aUniqueName, 1, aParentUniqueName) {
            this._virtual = true;
        }

        /// <summary>
        /// With this constructor the type stays 0 and the display property lists stay null.
        /// </summary>
        public MemberItem(string aHierarchy, string aUniqueName, string aCaption, string aLevelName, int aLevelNumber, string aKey, int aEstimatedChildrenCount, string aParentUniqueName) {
            this._hierarchy = aHierarchy;
            this._uniqueName = aUniqueName;
            this._caption = aCaption;
            this._levelName = aLevelName;
            this._levelNumber = aLevelNumber;
            this._key = aKey;
            this._estimatedChildrenCount = aEstimatedChildrenCount;
            this._parentUniqueName = aParentUniqueName;
        }

        /// <summary>
        /// Compares unique names with ordinal string equality; two null names count as equal.
        /// </summary>
        public bool Equals(MemberItem aOther) {
            return aOther != null && aOther.UniqueName == this.UniqueName;
        }

        /// <summary>
        /// Hashes the unique name to match Equals. A null name throws here, and changing UniqueName
        /// while the member is in a hashed collection leaves it filed under the old hash.
        /// </summary>
        public override int GetHashCode() {
            return this._uniqueName.GetHashCode();
        }

        public override string ToString() {
            return this._uniqueName;
        }

        public bool CanExpand {
            get {
                return this.EstimatedChildrenCount > 0;
            }
        }

        public string Caption {
            get {
                return this._caption;
            }
            internal set {
                this._caption = value;
            }
        }
        /// <summary>
        /// Type 4, the value IsCalculatedMember tests for, forces 0 regardless of the stored count,
        /// which also makes CanExpand false.
        /// </summary>
        public int EstimatedChildrenCount {
            get {
                if (this.Type == 4) {
                    return 0;
                } else {
                    return this._estimatedChildrenCount;
                }
            }

            set {
                this._estimatedChildrenCount = value;
            }
        }

        public string Hierarchy {
            get {
                return this._hierarchy;
            }
        }

        public bool IsCalculatedMember {
            get {
                return this._type == 4;
            }
        }

        public bool IsTopVisibleLevel {
            get {
                return this._isTopVisibleLevel;
            }

            set {
                this._isTopVisibleLevel = value;
            }
        }
        bool _isTopVisibleLevel;
        /// <summary>
        /// A member parsed without a UName element, or with an empty one, is not valid.
        /// </summary>
        public bool IsValid {
            get {
                return !string.IsNullOrEmpty(this._uniqueName);
            }
        }
        string _caption;
        int _estimatedChildrenCount;
        readonly string _hierarchy;
        public string Key {
            get {
                return this._key;
            }
        }
        readonly string _key;
        public string LevelName {
            get {
                return this._levelName;
            }
        }
        readonly string _levelName;
        public int LevelNumber {
            get {
                return this._levelNumber;
            }
        }
        readonly int _levelNumber;
        public string ParentUniqueName {
            get {
                return this._parentUniqueName;
            }
        }
        /// <summary>
        /// Stays empty when the XML has no PARENT_UNIQUE_NAME element.
        /// </summary>
        readonly string _parentUniqueName = string.Empty;
        /// <summary>
        /// Null unless the second constructor found display properties for the hierarchy; then
        /// names and PropertiesToShowValues match index for index.
        /// </summary>
        public List<string> PropertiesToShowNames {
            get {
                return this._propertiesToShowNames;
            }
        }
        readonly List<string> _propertiesToShowNames;
        public List<string> PropertiesToShowValues {
            get {
                return this._propertiesToShowValues;
            }
        }
        readonly List<string> _propertiesToShowValues;
        OlapDataTree _treeItem;
        public OlapDataTree TreeItem {
            get {
                return this._treeItem;
            }

            set {
                this._treeItem = value;
            }
        }

        public int Type {
            get {
                return this._type;
            }
        }
        readonly int _type;
        string _uniqueName;
        public string UniqueName {
            get {
                return this._uniqueName;
            }
            internal set {
                this._uniqueName = value;
            }
        }

        public bool Virtual {
            get {
                return this._virtual;
            }
        }
        /// <summary>
        /// True only for members built by the four-argument constructor.
        /// </summary>
        readonly bool _virtual;
    }
}
