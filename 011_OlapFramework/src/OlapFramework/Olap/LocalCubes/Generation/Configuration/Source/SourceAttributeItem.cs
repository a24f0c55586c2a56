/*
 * Holds one attribute of a source cube dimension in the generation configuration. It is either
 * built from an Analysis Services CubeAttribute or filled from saved XML properties. It finds its
 * server, database, cube and dimension by walking up the Parent chain four, three, two and one
 * levels, and uses their names to run a MembersFetchAction. Fetched members are merged with
 * destination members whose Name equals the member's UniqueName, and the destination's
 * SourceMember replaces the fetched one. Assigning AttributeDescription also parses date key
 * ranges from the text into the KeyRangeLevel properties.
 */
using System;
using System.Text.RegularExpressions;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Attributes;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Source.Actions;
using Microsoft.AnalysisServices;

namespace OlapFramework.Olap.LocalCubes.Generation.Configuration.Source
{
    #region SourceAttributeItem

    [Serializable]
    [XmlTagName("SourceAttribute")]
    public class SourceAttributeItem : SourceObjectBase
    {
        /// <summary>
        /// Names of the regex groups read from REGEX_DATE_RANGE_DESCRIPTION matches; they must
        /// equal the named groups in that pattern.
        /// </summary>
        private const string GVALUE = "value";
        private const string GVAR = "var";

        #region private fields 

        private string _AttributeName;
        private string _AttributeDescription;
        /// <summary>
        /// Not serialized, so it is null after deserialization, and the Attribute property resolves
        /// it again by name.
        /// </summary>
        [NonSerialized]
        private CubeAttribute _Attribute;
        private DestinationAttributeItem _Destination;
        private string _KeyRangeLevelDay;
        private string _KeyRangeLevelMonth;
        private string _KeyRangeLevelYear;
        private string _KeyRangeLevelWeek;
        private string _KeyRangeLevelQuarter;
        private SourceObjectsCollection<SourceMemberItem> _Items;
        private AttributeType _Type;
        private bool _HasLevelAll;

        #endregion private fields

        #region constructors

        public SourceAttributeItem()
        {
        }

        /// <summary>
        /// A null argument leaves every field at its default, the same as the parameterless
        /// constructor.
        /// </summary>
        public SourceAttributeItem(CubeAttribute aAttribute)
        {
            if ((_Attribute = aAttribute) != null)
            {
                _AttributeName = _Attribute.Attribute.Name;
                // This assigns the field rather than the property, so the key-range parsing in the
                // AttributeDescription setter does not run for objects built here.
                _AttributeDescription = _Attribute.Attribute.Description;
                // A usage other than Key, Regular or Parent leaves _Type at the default value of
                // AttributeType.
                switch (_Attribute.Attribute.Usage)
                {
                    case AttributeUsage.Key:
                        _Type = AttributeType.atKey;
                        break;
                    case AttributeUsage.Regular:
                        _Type = AttributeType.atRegular;
                        break;
                    case AttributeUsage.Parent:
                        _Type = AttributeType.atParentChild;
                        break;
                }
                // An aggregatable attribute is recorded as having an All level.
                HasLevelAll = _Attribute.Attribute.IsAggregatable;
            }
        }

        #endregion constructors


        #region private functions


        /// <summary>
        /// Assumes the chain dimension, cube, database, server above this item; a different parent
        /// type makes the cast throw InvalidCastException, and an unset Parent throws
        /// NullReferenceException.
        /// </summary>
        private SourceServerItem ServerGet()
        {
            return (SourceServerItem)this.Parent.Parent.Parent.Parent;
        }

        private SourceDatabaseItem DatabaseGet()
        {
            return (SourceDatabaseItem)this.Parent.Parent.Parent;
        }

        private SourceCubeItem CubeGet()
        {
            return (SourceCubeItem)this.Parent.Parent;
        }

        private SourceDimensionItem DimensionGet()
        {
            return (SourceDimensionItem)this.Parent;
        }

        #endregion private functions


        #region public functions

        /// <summary>
        /// Each call runs a new fetch action against the server and returns a new collection owned
        /// by this attribute; it does not touch _Items.
        /// </summary>
        public SourceObjectsCollection<SourceMemberItem> ItemsGet()
        {
            SourceObjectsCollection<SourceMemberItem> members = ((MembersFetchAction)this.ExecuteAction(new MembersFetchAction(
                this.ServerGet().ServerName,
                this.ServerGet().ServerVersion,
                this.DatabaseGet().DatabaseName,
                this.CubeGet().CubeName,
                this.DimensionGet().DimensionName,
                this._AttributeName,
                null,
                null,
                this.ServerGet().QueryAccessInfo))).Members;

            SourceObjectsCollection<SourceMemberItem> items = new SourceObjectsCollection<SourceMemberItem>(this);
            foreach (SourceMemberItem member in members)
            {
                bool found = false;
                if (this.Destination != null)
                {
                    foreach (DestinationMemberItem destinationMember in this.Destination.Members)
                    {
                        // Exact, case-sensitive string comparison; the first matching destination
                        // member wins, and later matches are skipped by the break.
                        if (destinationMember.Name == member.UniqueName)
                        {
                            items.Add(destinationMember.SourceMember);
                            found = true;
                            break;
                        }
                    }
                }

                if (!found)
                {
                    // Members with no configured destination counterpart are kept as fetched, so
                    // the result has one entry per fetched member.
                    items.Add(member);
                }
            }
            return items;
        }

        /// <summary>
        /// Replaces any earlier contents of Items with a fresh server fetch, so repeated calls
        /// query the server each time.
        /// </summary>
        public void FetchItems()
        {
            this._Items = new SourceObjectsCollection<SourceMemberItem>(this);
            foreach (SourceMemberItem member in ItemsGet())
            {
                this._Items.Add(member);
            }
        }


        public override string ToString()
        {
            return this._AttributeName;
        }

        /// <summary>
        /// Linear search by exact name; returns the first match, or null when the dimension has no
        /// attribute of that name.
        /// </summary>
        public CubeAttribute CubeAttributeGetByName(CubeDimension aDimension, string aAttributeName)
        {
            foreach (CubeAttribute cubeAttribute in aDimension.Attributes)
            {
                if (cubeAttribute.Attribute.Name == aAttributeName)
                {
                    return cubeAttribute;
                }
            }
            return null;
        }
        #endregion public functions


        #region public properties

        public CubeAttribute Attribute
        {
            get
            {
                // Resolved lazily from the parent dimension; when the lookup returns null, nothing
                // is cached and the search runs again on the next access.
                return this._Attribute ?? (this._Attribute = this.CubeAttributeGetByName(this.DimensionGet().Dimension, this._AttributeName));
            }
        }

        [XmlSave]
        public string AttributeDescription
        {
            get { return this._AttributeDescription; }
            set
            {
                // Parse the attributes description to extract the key ranges
                if (!string.IsNullOrEmpty(value))
                {
                    // For each match, the var and value captures are paired by index j. For
                    // example, a capture of var "YM" with value v sets KeyRangeLevelMonth to v.
                    // Unknown var names are ignored. No case sets the quarter range. Ranges that
                    // are absent from the text keep their earlier values.
                    foreach (Match match in OlapFrameworkDefs.REGEX_DATE_RANGE_DESCRIPTION.Matches(value))
                    {
                        int i = match.Groups[GVAR].Captures.Count;
                        for (int j = 0; j < i; j++)
                        {
                            string var = match.Groups[GVAR].Captures[j].Value;
                            string val = match.Groups[GVALUE].Captures[j].Value;
                            switch (var)
                            {
                                case "YMD":
                                    this._KeyRangeLevelDay = val;
                                    break;
                                case "YM":
                                    this._KeyRangeLevelMonth = val;
                                    break;
                                case "Y":
                                    this._KeyRangeLevelYear = val;
                                    break;
                                case "YW":
                                    this._KeyRangeLevelWeek = val;
                                    break;
                            }
                        }
                    }
                }

                // The raw text is stored even when it is null or empty; parsing is skipped in that
                // case.
                this._AttributeDescription = value;
            }
        }

        [XmlSave]
        public string AttributeName
        {
            get { return this._AttributeName; }
            set { this._AttributeName = value; }
        }

        public DestinationAttributeItem Destination
        {
            // Created on first access with this item as its source, so the getter does not return
            // null unless null was assigned through the setter.
            get { return this._Destination ?? (this._Destination = new DestinationAttributeItem(this)); }
            set { this._Destination = value; }
        }

        [XmlSave]
        public bool HasLevelAll
        {
            get { return this._HasLevelAll; }
            set { this._HasLevelAll = value; }
        }

        public string KeyRangeLevelDay
        {
            get { return this._KeyRangeLevelDay; }
            set { this._KeyRangeLevelDay = value; }
        }

        public string KeyRangeLevelMonth
        {
            get { return this._KeyRangeLevelMonth; }
            set { this._KeyRangeLevelMonth = value; }
        }

        public string KeyRangeLevelYear
        {
            get { return this._KeyRangeLevelYear; }
            set { this._KeyRangeLevelYear = value; }
        }

        public string KeyRangeLevelWeek
        {
            get { return this._KeyRangeLevelWeek; }
            set { this._KeyRangeLevelWeek = value; }
        }

        public string KeyRangeLevelQuarter
        {
            get { return this._KeyRangeLevelQuarter; }
            set { this._KeyRangeLevelQuarter = value; }
        }

        public SourceObjectsCollection<SourceMemberItem> Items
        {
            // Lazily creates an empty collection; it is filled only by FetchItems or by callers
            // adding to it.
            get { return this._Items ?? (this._Items = new SourceObjectsCollection<SourceMemberItem>(this)); }
        }

        [XmlSave]
        public AttributeType Type
        {
            get { return this._Type; }
            set { this._Type = value; }
        }
        #endregion public properties
    }
    #endregion SourceAttributeItem SourceAttribute
}
