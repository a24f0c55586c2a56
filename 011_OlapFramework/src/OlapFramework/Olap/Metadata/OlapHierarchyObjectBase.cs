/*
 * Models a dimension hierarchy as a metadata object carrying its database, cube and dimension
 * names, a hierarchy type, date key-range level names parsed from its description, and a slice
 * configuration. ChildLevelAdd stamps each added level with this hierarchy's ID and its current
 * dimension, cube and database names. Levels can then be looked up by ID or by level number, or
 * listed all at once. The Description setter reads key-range pairs through a shared regular
 * expression with named groups, and ImageIndex puts hierarchy icons at 6 to 9, after the dimension
 * range of 3 to 5.
 */
using System;
using System.Collections.Generic;
using OlapFramework.Olap.Metadata.OlapInterfaces;
using OlapFramework.Olap.Attributes;
using System.Xml;
using System.Text.RegularExpressions;

namespace OlapFramework.Olap.Metadata
{
    /// <summary>
    /// Иерархия измерения OLAP-куба
    /// </summary>
    [MetadataObject("HIERARCHY_UNIQUE_NAME", "HIERARCHY_CAPTION", "HIERARCHY_CHILDREN_COUNT_NOTXMLA")]
    public abstract class OlapHierarchyObjectBase : OlapMetadataObjectBase,
        IOlapCube, IOlapDataBase, IOlapDimension, IOlapHierarchy
    {
        #region Constants
        /// <summary>Смещение добавляемое к ImageIndex в зависимости от DimensionType</summary>
        private const int IMAGE_INDEX_OFFSET = 2 * 3;
        /// <summary>
        /// These are group names that OlapFrameworkDefs.REGEX_DATE_RANGE_DESCRIPTION must define,
        /// because the Description setter reads its captures by these names.
        /// </summary>
        private const string GVALUE = "value";
        private const string GVAR = "var";
        #endregion
        
        
        #region Fields
        private string _Database;
        private string _Description;
        private string _Cube, _Dimension;
        private OlapHierarchyType _HierarchyType;
        /// <summary>
        /// Each field stays null until the description or a setter supplies it; IsDateRange is true
        /// as soon as any one of them is non-null.
        /// </summary>
        private string _KeyRangeLevelDay, _KeyRangeLevelMonth, _KeyRangeLevelYear, _KeyRangeLevelWeek, _KeyRangeLevelQuarter;
        /// <summary>
        /// Backing field for SliceConfig. Nothing in this class reads or sets it apart from that
        /// property, and PropertiesCopyTo does not copy it.
        /// </summary>
        DateRangeSliceConfiguration bal;
        #endregion


        #region Constructors
        public OlapHierarchyObjectBase(string aID, string aCaption) : base(aID, aCaption) { }
        public OlapHierarchyObjectBase(OlapConnectionInfo aConnectionInfo, XmlNode aXmlNode) 
            : base(aConnectionInfo, aXmlNode) { }
        #endregion
        #region Private methods
        #endregion


        #region Protected properties
        protected override string XmlNodeName { get { return "Hierarchy"; } }
        #endregion


        #region Public methods
        /// <summary>
        /// The child is added first and then given this hierarchy's ID and the Dimension, Cube and
        /// Database values held right now; later changes are not passed on.
        /// </summary>
        public void ChildLevelAdd(OlapLevelObjectBase aLevel)
        {
            ChildAdd(aLevel);
            aLevel.Hierarchy = ID;
            aLevel.Dimension = Dimension;
            aLevel.Cube = Cube;
            aLevel.Database = Database;
        }
        public virtual OlapLevelObjectBase LevelGet(string aLevelID)
        {
            // Linear scan in child order that returns the first level whose ID matches exactly, or
            // null if none does. Each child is cast to OlapLevelObjectBase by the foreach.
            foreach (OlapLevelObjectBase i in Children.Values)
                if (i.ID == aLevelID)
                    return i;
            return null;
        }
        public virtual OlapLevelObjectBase LevelGet(int aLevelNumber)
        {
            // Returns the first level with that number in child order, or null. Uniqueness of
            // level numbers is not checked here.
            foreach (OlapLevelObjectBase i in Children.Values)
                if (i.LevelNumber == aLevelNumber)
                    return i;
            return null;
        }
        public virtual List<OlapLevelObjectBase> LevelsGet()
        {
            // A new list is built on each call, in the order of Children.Values, so changing the
            // list does not change the children.
            List<OlapLevelObjectBase> Result = new List<OlapLevelObjectBase>();
            foreach (OlapLevelObjectBase i in Children.Values)
                Result.Add(i);
            return Result;
        }
        /// <remarks><B>28/10/2009</B></remarks>
        public void PropertiesCopyTo(OlapHierarchyObjectBase aHierarchy)
        {
            // Fields are copied directly, so the Description setter is not run again; ID, caption,
            // children and SliceConfig are not copied.
            aHierarchy._Cube = _Cube;
            aHierarchy._Database = _Database;
            aHierarchy._Description = _Description;
            aHierarchy._Dimension = _Dimension;
            aHierarchy._HierarchyType = _HierarchyType;
            aHierarchy._KeyRangeLevelYear = _KeyRangeLevelYear;
            aHierarchy._KeyRangeLevelQuarter = _KeyRangeLevelQuarter;
            aHierarchy._KeyRangeLevelMonth = _KeyRangeLevelMonth;
            aHierarchy._KeyRangeLevelWeek = _KeyRangeLevelWeek;
            aHierarchy._KeyRangeLevelDay = _KeyRangeLevelDay;
        }
        #endregion


        #region Public properties
        /// <summary>Куб, к которому принадлежит иерархия</summary>
        [MetadataObjectProperty(InitSource.srcOwnerCollection, "Cube")]
        public string Cube { get { return _Cube; } set { _Cube = value; } }
        /// <summary>База, к которой принадлежит иерархия</summary>
        [MetadataObjectProperty(InitSource.srcOwnerCollection, "Database")]
        public string Database { get { return _Database; } set { _Database = value; } }
        /// <summary>Описание этого объекта</summary>
        [MetadataObjectProperty(InitSource.srcDataPortalResult, "DESCRIPTION")]
        public string Description
        {
            get { return _Description; }
            set
            {
                // A null or empty value is stored without parsing, and key-range values found
                // earlier are never cleared by a later description.
                if (!String.IsNullOrEmpty(value))
                {
                    foreach (Match m in OlapFrameworkDefs.REGEX_DATE_RANGE_DESCRIPTION.Matches(value))
                    {
                        // A single match can repeat the var and value groups. The i-th var capture
                        // is paired with the i-th value capture, so the pattern must capture both
                        // the same number of times.
                        Int32 VarCount = m.Groups[GVAR].Captures.Count;
                        for (Int32 i = 0; i < VarCount; i++)
                        {
                            String Var = m.Groups[GVAR].Captures[i].Value;

                            String Value = m.Groups[GVALUE].Captures[i].Value;
                            // Keys must match exactly and case-sensitively; unknown keys are
                            // ignored, and a later repeat of a key overwrites the earlier value.
                            if (Var == "YMD")
                                _KeyRangeLevelDay = Value;
                            else if (Var == "YM")
                                _KeyRangeLevelMonth = Value;
                            else if (Var == "Y")
                                _KeyRangeLevelYear = Value;
                            else if (Var == "YW")
                                _KeyRangeLevelWeek = Value;
                            else if (Var == "YQ")
                                _KeyRangeLevelQuarter = Value;
                        }
                    }
                }
                // Unlike the dimension class, the description text is stored unchanged, including
                // the key-range part.
                _Description = value;
              }
        }
        /// <summary>Измерение, к которому принадлежит иерархия</summary>
        [MetadataObjectProperty(InitSource.srcDataPortalResult, "DIMENSION_UNIQUE_NAME")]
        public string Dimension { get { return _Dimension; } set { _Dimension = value; } }
        /// <summary>Тип иерархии</summary>
        [MetadataObjectProperty(InitSource.srcDataPortalResult, "HIERARCHY_TYPE")]
        public OlapHierarchyType HierarchyType { get { return _HierarchyType; } set { _HierarchyType = value; } }
        public override int ImageIndex
        {
            get
            {
                // Types not listed keep 0, the same as a regular hierarchy. For example, a key
                // attribute gives 6 + 3 = 9.
                int ii = 0;
                switch (_HierarchyType)
                {
                    case OlapHierarchyType.ohtRegularHierarchy:
                        ii = 0;
                        break;
                    case OlapHierarchyType.ohtAttribute:
                        ii = 2;
                        break;
                    case OlapHierarchyType.ohtParentChildHierarchy:
                        ii = 1;
                        break;
                    case OlapHierarchyType.ohtKeyAttribute:
                        ii = 3;
                        break;
                }
                return IMAGE_INDEX_OFFSET + ii;
            }
        }
        /// <summary>Является ли эта иерахия диапазоном дат ИЛИ НЕТ</summary>
        public bool IsDateRange
        { get { return KeyRangeLevelDay != null || KeyRangeLevelMonth != null || KeyRangeLevelYear != null 
              || KeyRangeLevelWeek != null || KeyRangeLevelQuarter != null; } }
        public bool IsParentChild { get { return _HierarchyType == OlapHierarchyType.ohtParentChildHierarchy; } }
        public string KeyRangeLevelDay
        {
            get { return _KeyRangeLevelDay; }
            set { _KeyRangeLevelDay = value; }
        }
        public string KeyRangeLevelMonth
        {
            get { return _KeyRangeLevelMonth; }
            set { _KeyRangeLevelMonth = value; }
        }
        public string KeyRangeLevelYear
        {
            get { return _KeyRangeLevelYear; }
            set { _KeyRangeLevelYear = value; }
        }
        public string KeyRangeLevelWeek
        {
            get { return _KeyRangeLevelWeek; }
            set { _KeyRangeLevelWeek = value; }
        }
        public string KeyRangeLevelQuarter
        {
            get { return _KeyRangeLevelQuarter; }
            set { _KeyRangeLevelQuarter = value; }
        }
        public DateRangeSliceConfiguration SliceConfig { get { return bal; } set { bal = value; } }
        #endregion


        #region IOlapHierarchy Members
        /// <summary>
        /// Explicit interface member, so through IOlapHierarchy the hierarchy name is this object's
        /// own ID.
        /// </summary>
        string IOlapHierarchy.Hierarchy
        {
            get { return ID; }
        }
        #endregion
    }
}
