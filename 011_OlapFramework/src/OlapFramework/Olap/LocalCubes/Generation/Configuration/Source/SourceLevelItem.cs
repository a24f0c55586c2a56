using System;
using System.Xml.Serialization;
using Microsoft.AnalysisServices;



using OlapFramework.Olap.LocalCubes;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Source.Actions;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Attributes;



namespace OlapFramework.Olap.LocalCubes.Generation.Configuration.Source
    {
    /// <summary>
    /// Represents an OLAP source level.
    /// </summary>
    [global::System.Serializable]
    [XmlTagName("SourceLevel")]
	public class SourceLevelItem: SourceObjectBase
        {
        #region Attributes
        /// <summary>
        /// The destination level.
        /// </summary>
        private DestinationLevelItem _Destination;
        /// <summary>
        /// The assigned level.
        /// </summary>
        [NonSerialized]
        private Level aLevel;
        /// <summary>
        /// The level index.
        /// </summary>
        private Int32 _LevelIndex;
        /// <summary>
        /// The level name.
        /// </summary>
        private String _LevelName;
        #endregion Attributes
        #region Constructors
        /// <summary>
        /// Creates a new source level object.
        /// </summary>
        public SourceLevelItem()
            : base()
            {
            }
        /// <summary>
        /// Creates a new source level object.
        /// </summary>
        /// <param name="aLevel">The assigned level.</param>
        public SourceLevelItem(Level aLevel)
            : this(aLevel, aLevel.Parent.Levels.IndexOf(aLevel) + 1)
            {
            }
        /// <summary>
        /// Creates a new source level object.
        /// </summary>
        /// <param name="aLevel">The assigned level.</param>
        /// <param name="aLevelIndex">The level index.</param>
        public SourceLevelItem(Level aLevel, Int32 aLevelIndex)
            : base()
            {
            // A null level leaves LevelName null, but the index is still stored.
            if ((this.aLevel = aLevel) != null)
                {
                _LevelName = aLevel.Name;
                }
            // The single-argument constructor passes the 1-based position in the parent
            // hierarchy's Levels, e.g. the third level gives 3. That constructor reads
            // aLevel.Parent first, so it needs a non-null level.
            _LevelIndex = aLevelIndex;
            }
        #endregion Constructors
        #region Methods
        /// <summary>
        /// These helpers assume a fixed parent chain: hierarchy, dimension, cube, database, server.
        /// A tree of any other shape makes the casts throw InvalidCastException.
        /// </summary>
        private SourceCubeItem FindParentSourceCube()
            {
            return (SourceCubeItem)Parent.Parent.Parent;
            }
        private SourceDatabaseItem FindParentSourceDatabase()
            {
            return (SourceDatabaseItem)Parent.Parent.Parent.Parent;
            }
        private SourceDimensionItem FindParentSourceDimension()
            {
            return (SourceDimensionItem)Parent.Parent;
            }
        private SourceHierarchyItem FindParentSourceHierarchy()
            {
            return (SourceHierarchyItem)Parent;
            }
        private SourceServerItem FindParentSourceServer()
            {
            return (SourceServerItem)Parent.Parent.Parent.Parent.Parent;
            }
        /// <summary>
        /// Returns a textual description/identification of a source level.
        /// </summary>
        /// <returns>A textual description/identification of a source level.</returns>
        public override string ToString()
            {
            // Returns the stored name, not the live level's name.
            return _LevelName;
            }
        #endregion Methods
        #region Properties
        /// <summary>
        /// Returns destination part of current source level object.
        /// </summary>
        public DestinationLevelItem Destination
            {
            get
                {
                if (_Destination == null)
                    _Destination = new DestinationLevelItem(this);
                return _Destination;
                }
            set
                {
                _Destination = value;
                }
            }
        /// <summary>
        /// Returns the level of current source level object.
        /// </summary>
        public Level Level
            {
            get
                {
                // After XML loading only the name is known. The level is resolved by name through
                // the Hierarchy of the parent hierarchy item's Hierarchy, then cached. Parent must
                // be a SourceHierarchyItem.
                if (aLevel == null)
                    return (aLevel = ((SourceHierarchyItem)Parent).Hierarchy.Hierarchy.Levels.GetByName(_LevelName));
                return aLevel;
                }
            }
        /// <summary>
        /// Returns the level name of current source level object.
        /// </summary>
        [XmlSave]
        public String LevelName
            {
            get
                {
                // Unlike KpiName and MeasureGroupName, this always returns the stored name, even
                // when a level is attached.
                return _LevelName;
                }
            set
                {
                _LevelName = value;
                }
            }
        /// <summary>
        /// Returns the level index of current source level object.
        /// </summary>
        [XmlSave]
        public Int32 LevelIndex
            {
            get
                {
                return _LevelIndex;
                }
            set
                {
                _LevelIndex = value;
                }
            }
        #endregion Properties
        }
    }
