using System;
using System.Text.RegularExpressions;
using Microsoft.AnalysisServices;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Attributes;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Source.Actions;

namespace OlapFramework.Olap.LocalCubes.Generation.Configuration.Source
{
    /// <summary>
    /// Item of the source hierarchy.
    /// </summary>
    /// 
    [Serializable]
    [XmlTagName("SourceHierarchy")]
    public class SourceHierarchyItem : SourceObjectBase
    {
        /// <summary>
        /// These are group names that the date-range description pattern must define.
        /// </summary>
        private const string GVALUE = "value";
        private const string GVAR = "var";

        /// <summary>
        /// Additional item which is the destination for the source.
        /// </summary>
        /// 
        private DestinationHierarchyItem _Destination;

        /// <summary>
        /// Name of a range key field of a hierarchy used for day level in the time dimension.
        /// </summary>
        /// 
        private string _KeyRangeLevelDay;

        /// <summary>
        /// Name of a range key field of a hierarchy used for month level in the time dimension.
        /// </summary>
        /// 
        private string _KeyRangeLevelMonth;

        /// <summary>
        /// Name of a range key field of a hierarchy used for year level in the time dimension.
        /// </summary>
        /// 
        private string _KeyRangeLevelYear;

        /// <summary>
        /// Name of a range key field of a hierarchy used for week level in the time dimension.
        /// </summary>
        /// 
        private string _KeyRangeLevelWeek;

        /// <summary>
        /// Name of a range key field of a hierarchy.
        /// </summary>
        /// 
        private string _KeyRangeLevelQuarter;

        /// <summary>
        /// Cube hierarchy field.
        /// </summary>
        /// 
        [NonSerialized]
        private CubeHierarchy _Hierarchy;

        /// <summary>
        /// Description of a hierarchy.
        /// </summary>
        /// 
        private string _HierarchyDescription;

        /// <summary>
        /// Name of a hierarchy.
        /// </summary>
        /// 
        private string _HierarchyName;

        /// <summary>
        /// Collection of hierarchy levels.
        /// </summary>
        /// 
        private SourceObjectsCollection<SourceLevelItem> _Items;

        /// <summary>
        /// Collection of hierarchy members.
        /// </summary>
        /// 
        private SourceObjectsCollection<SourceMemberItem> _Members;

        /// <summary>
        /// Does a hierarchy contain the "All" level.
        /// </summary>
        /// 
        private bool _HasLevelAll;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// 
        public SourceHierarchyItem()
        {
        }

        /// <summary>
        /// Constructor which uses AMO library.
        /// </summary>
        /// <param name="aHierarchy">A hierarchy from the library.</param>
        /// 
        public SourceHierarchyItem(
            CubeHierarchy aHierarchy)
        {
            if ((this._Hierarchy = aHierarchy) != null) {
                this._HierarchyName = this._Hierarchy.Hierarchy.Name;
                // This goes through the property setter so that the range key fields are parsed
                // from the description.
                this.HierarchyDescription = this._Hierarchy.Hierarchy.Description;
                // Reads the first level's source attribute. A hierarchy with no levels makes this
                // throw.
                this.HasLevelAll = this._Hierarchy.Hierarchy.Levels[0].SourceAttribute.IsAggregatable;
            }
        }

        /// <summary>
        /// Gets the cube hierarchy.
        /// </summary>
        /// <returns></returns>
        /// 
        private CubeHierarchy CubeHierarchyFind()
        {
            // Resolves by hierarchy name through the parent dimension, which may itself be
            // resolved by name. Returns null when nothing matches.
            foreach (CubeHierarchy tCubeHierarchy in this.SourceDimensionGet().Dimension.Hierarchies) {
                if (tCubeHierarchy.Hierarchy.Name == this._HierarchyName) {
                    return tCubeHierarchy;
                }
            }

            return null;
        }
        
        /// <summary>
        /// Fetches all levels.
        /// </summary>
        /// <returns></returns>
        /// 
        private SourceObjectsCollection<SourceLevelItem> SourceLevelsFetch()
        {
            // Requires the parent chain to be dimension, cube, database, then server, going up;
            // otherwise a cast throws.
            LevelsFetchAction tSourceLevelsFetchAction = (LevelsFetchAction)this.ExecuteAction(
                new LevelsFetchAction(
                    this.SourceServerGet().ServerName,
                    this.SourceServerGet().ServerVersion,
                    this.SourceDatabaseGet().DatabaseName,
                    this.SourceCubeGet().CubeName,
                    this.SourceDimensionGet().DimensionName,
                    this.HierarchyName));

            SourceObjectsCollection<SourceLevelItem> tSourceLevels = tSourceLevelsFetchAction.Levels;
            SourceObjectsCollection<SourceLevelItem> tResult = new SourceObjectsCollection<SourceLevelItem>(this);
            
            foreach (SourceLevelItem tSourceLevel in tSourceLevels) {
                bool tCustomInstanceFound = false;

                if (this.Destination != null) {
                    foreach (DestinationLevelItem tLevelItem in this.Destination.Items) {
                        // Levels are matched by name. A customised level replaces the fetched one,
                        // and the first match wins.
                        if (tLevelItem.SourceLevel.LevelName == tSourceLevel.LevelName) {
                            tResult.Add(tLevelItem.SourceLevel);
                            tCustomInstanceFound = true;
                            break;
                        }
                    }
                }

                if (!tCustomInstanceFound) {
                    tResult.Add(tSourceLevel);
                }
            }

            return tResult;
        }

        /// <summary>
        /// Fetches all members.
        /// </summary>
        /// <returns></returns>
        /// 
        private SourceObjectsCollection<SourceMemberItem> SourceMembersFetch()
        {
            MembersFetchAction tSourceMembersFetchAction = (MembersFetchAction)this.ExecuteAction(
                new MembersFetchAction(
                    this.SourceServerGet().ServerName,
                    this.SourceServerGet().ServerVersion,
                    this.SourceDatabaseGet().DatabaseName,
                    this.SourceCubeGet().CubeName,
                    this.SourceDimensionGet().DimensionName,
                    this.HierarchyName,
                    null,
                    null,
                    this.SourceServerGet().QueryAccessInfo));

            SourceObjectsCollection<SourceMemberItem> tSourceMembers = tSourceMembersFetchAction.Members;
            SourceObjectsCollection<SourceMemberItem> tResult = new SourceObjectsCollection<SourceMemberItem>(this);

            foreach (SourceMemberItem tSourceMember in tSourceMembers) {
                bool tCustomInstanceFound = false;

                if (this.Destination != null) {
                    foreach (DestinationMemberItem tMemberItem in this.Destination.Members) {
                        // The destination member's Name is compared with the source member's
                        // UniqueName, and the destination's own source member is added in its
                        // place.
                        if (tMemberItem.Name == tSourceMember.UniqueName) {
                            tResult.Add(tMemberItem.SourceMember);
                            tCustomInstanceFound = true;
                            break;
                        }
                    }
                }

                if (!tCustomInstanceFound) {
                    tResult.Add(tSourceMember);
                }
            }

            return tResult;
        }

        /// <summary>
        /// Gets the source cube.
        /// </summary>
        /// <returns></returns>
        /// 
        private SourceCubeItem SourceCubeGet()
        {
            // Two levels up: hierarchy, then dimension, then cube.
            return (SourceCubeItem)this.Parent.Parent;
        }

        /// <summary>
        /// Gets the source database.
        /// </summary>
        /// <returns></returns>
        /// 
        private SourceDatabaseItem SourceDatabaseGet()
        {
            return (SourceDatabaseItem)this.Parent.Parent.Parent;
        }

        /// <summary>
        /// Gets the source dimension.
        /// </summary>
        /// <returns></returns>
        /// 
        private SourceDimensionItem SourceDimensionGet()
        {
            return (SourceDimensionItem)this.Parent;
        }

        /// <summary>
        /// Gets the source server.
        /// </summary>
        /// <returns></returns>
        /// 
        private SourceServerItem SourceServerGet()
        {
            // Four levels up; this must be the server item.
            return (SourceServerItem)this.Parent.Parent.Parent.Parent;
        }
        
        /// <summary>
        /// Fetches the source levels.
        /// </summary>
        /// 
        public void ItemsFetch()
        {
            this._Items = this.SourceLevelsFetch();
        }

        /// <summary>
        /// Fetches the source levels if it has not happened yet.
        /// </summary>
        /// 
        public void ItemsFetchEnsure()
        {
            // An empty collection also triggers a fetch, so a hierarchy whose fetch returns no
            // levels is queried again on every call.
            if (this._Items == null || this._Items.Count == 0) {
                this._Items = this.SourceLevelsFetch();
            }
        }

        /// <summary>
        /// Fetches the source members.
        /// </summary>
        /// 
        public void MembersFetch()
        {
            // Each call discards earlier members and builds a new collection owned by this
            // hierarchy.
            this._Members = new SourceObjectsCollection<SourceMemberItem>(this);

            foreach (SourceMemberItem tSourceMember in this.SourceMembersFetch()) {
                this._Members.Add(tSourceMember);
            }
        }

        /// <summary>
        /// Makes the string name of the item.
        /// </summary>
        /// <returns>String name of the item.</returns>
        /// 
        public override string ToString()
        {
            return this._HierarchyName;
        }

        /// <summary>
        /// Gets the aggregated and processed collection of the destinations, links used to link multiple local cubes into one result.
        /// </summary>
        /// 
        public DestinationHierarchyItem Destination
        {
            get { return this._Destination ?? (this._Destination = new DestinationHierarchyItem(this)); }
            set { this._Destination = value; }
        }

        /// <summary>
        /// Gets or sets the name of a range key field of a hierarchy used for day level in the time dimension.
        /// </summary>
        /// 
        public string KeyRangeLevelDay
        {
            get { return this._KeyRangeLevelDay; }
            set { this._KeyRangeLevelDay = value; }
        }

        /// <summary>
        /// Gets or sets the name of a range key field of a hierarchy used for month level in the time dimension.
        /// </summary>
        /// 
        public string KeyRangeLevelMonth
        {
            get { return this._KeyRangeLevelMonth; }
            set { this._KeyRangeLevelMonth = value; }
        }

        /// <summary>
        /// Gets or sets the name of a range key field of a hierarchy used for year level in the time dimension.
        /// </summary>
        /// 
        public string KeyRangeLevelYear
        {
            get { return this._KeyRangeLevelYear; }
            set { this._KeyRangeLevelYear = value; }
        }

        /// <summary>
        /// Gets or sets the name of a range key field of a hierarchy used for week level in the time dimension.
        /// </summary>
        /// 
        public string KeyRangeLevelWeek
        {
            get { return this._KeyRangeLevelWeek; }
            set { this._KeyRangeLevelWeek = value; }
        }

        /// <summary>
        /// Gets or sets the name of a range key field of a hierarchy.
        /// </summary>
        /// 
        public string KeyRangeLevelQuarter
        {
            get { return this._KeyRangeLevelQuarter; }
            set { this._KeyRangeLevelQuarter = value; }
        }
        
        /// <summary>
        /// Gets the instance of a cube hierarchy.
        /// </summary>
        /// 
        public CubeHierarchy Hierarchy
        {
            // A failed lookup stores null, so the search runs again on the next read.
            get { return this._Hierarchy ?? (this._Hierarchy = this.CubeHierarchyFind()); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a hierarchy contains the "All" level. 
        /// </summary>
        [XmlSave]
        public bool HasLevelAll
        {
            get { return this._HasLevelAll; }
            set { this._HasLevelAll = value; }
        }

        /// <summary>
        /// Gets or sets the description of a hierarchy.
        /// </summary>
        /// 
        [XmlSave]
        public string HierarchyDescription
        {
            // While the AMO hierarchy is attached, its live description is returned, even if a
            // different value was set.
            get { return this._Hierarchy != null ? this._Hierarchy.Hierarchy.Description : this._HierarchyDescription; }
            set {
                // A null or empty value skips parsing and leaves any earlier range key fields
                // unchanged.
                if (!string.IsNullOrEmpty(value)) {
                    Regex tRegex = OlapFrameworkDefs.REGEX_DATE_RANGE_DESCRIPTION;

                    // One match can carry several var/value pairs. The i-th var capture is paired
                    // with the i-th value capture, so the value group needs at least as many
                    // captures as var, or indexing throws.
                    foreach (Match tMatch in tRegex.Matches(value)) {
                        int tCount = tMatch.Groups[GVAR].Captures.Count;
                        for (int tCounter = 0; tCounter < tCount; tCounter++) {
                            string tCaptureVar = tMatch.Groups[GVAR].Captures[tCounter].Value;
                            string tCaptureValue = tMatch.Groups[GVALUE].Captures[tCounter].Value;

                            // Only YMD, YM, Y and YW are recognised, and other codes are ignored.
                            // A repeated code keeps its last value. The quarter field is never set
                            // from the description.
                            if (tCaptureVar == "YMD") {
                                this._KeyRangeLevelDay = tCaptureValue;
                            }
                            else if (tCaptureVar == "YM") {
                                this._KeyRangeLevelMonth = tCaptureValue;
                            }
                            else if (tCaptureVar == "Y") {
                                this._KeyRangeLevelYear = tCaptureValue;
                            }
                            else if (tCaptureVar == "YW") {
                                this._KeyRangeLevelWeek = tCaptureValue;
                            }
                        }
                    }
                }

                // The raw value is stored even when it is null or empty.
                this._HierarchyDescription = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of a hierarchy.
        /// </summary>
        /// 
        [XmlSave]
        public string HierarchyName
        {
            get { return this._Hierarchy != null ? this._Hierarchy.Hierarchy.Name : this._HierarchyName; }
            set { this._HierarchyName = value; }
        }
        
        /// <summary>
        /// Gets all the level items.
        /// </summary>
        /// 
        public SourceObjectsCollection<SourceLevelItem> Items
        {
            // This stays empty until the levels are fetched.
            get { return this._Items ?? (this._Items = new SourceObjectsCollection<SourceLevelItem>(this)); }
        }

        /// <summary>
        /// Gets the members collection.
        /// </summary>
        /// 
        public SourceObjectsCollection<SourceMemberItem> Members
        {
            // This stays empty until MembersFetch runs.
            get { return this._Members ?? (this._Members = new SourceObjectsCollection<SourceMemberItem>(this)); }
        }
    }
}
