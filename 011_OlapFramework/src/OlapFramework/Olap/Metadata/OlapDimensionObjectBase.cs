/*
 * Models an OLAP dimension as a metadata object that carries its owning cube and database names, a
 * dimension type, and the names of date key-range levels read from its description text.
 * ChildHierarchyAdd stamps each added hierarchy with this dimension's ID and its current Cube and
 * Database, so those two should be set before hierarchies are added. The Description setter pulls
 * an optional bracketed block of key=value entries out of the text and fills the key-range fields
 * from it. ImageIndex maps the dimension type to an icon index, and PropertiesCopyTo copies the
 * field state to another dimension.
 */
using System;
using System.Xml;


using OlapFramework.Olap;
using OlapFramework.Olap.Attributes;
using OlapFramework.Olap.DataPortal;
using OlapFramework.Olap.DataPortal.Parameters;
using OlapFramework.Olap.Metadata.OlapInterfaces;

namespace OlapFramework.Olap.Metadata
{
    [MetadataObject("DIMENSION_UNIQUE_NAME", "DIMENSION_CAPTION", "DIMENSION_CHILDREN_COUNT_NOTXMLA")]
    public abstract class OlapDimensionObjectBase : OlapMetadataObjectBase, OlapInterfaces.IOlapCube,
      IOlapDataBase, IOlapDimension
    {

        #region Constants
        /// <summary>Смещение добавляемое к ImageIndex в зависимости от DimensionType</summary>
        private const int IMAGE_INDEX_OFFSET = 3;
        #endregion
        #region Fields
        private string _Cube;
        private string _Database;
        private string _Description;
        private OlapDimensionTypeEnum _DimensionType;
        /// <summary>
        /// Key-range level names stay null until the Description setter finds a matching key or a
        /// setter assigns them; a later description without the key leaves the old value in place.
        /// </summary>
        private string _KeyRangeLevelDay;
        private string _KeyRangeLevelMonth;
        private string _KeyRangeLevelYear;
        private string _KeyRangeLevelWeek;
        private string _KeyRangeLevelQuarter;
        #endregion


        #region Constructors
        public OlapDimensionObjectBase(string aID, string aCaption) : base(aID, aCaption) { }
        public OlapDimensionObjectBase(OlapConnectionInfo aConnection, XmlNode aXmlNode)
          : base(aConnection, aXmlNode) { }
        #endregion
        #region Private methods
        #endregion


        #region Protected properties
        protected override string XmlNodeName { get { return "Dimension"; } }
        #endregion


        #region Public methods
        /// <summary>
        /// The child is added first, then given this dimension's ID and the Cube and Database
        /// values held right now; later changes to this dimension's Cube or Database do not reach
        /// hierarchies that were already added.
        /// </summary>
        public void ChildHierarchyAdd(OlapHierarchyObjectBase aHierarchy)
        {
            ChildAdd(aHierarchy);
            aHierarchy.Dimension = ID;
            aHierarchy.Cube = Cube;
            aHierarchy.Database = Database;
        }
        /// <remarks><B>28/10/2009</B></remarks>
        public void PropertiesCopyTo(OlapDimensionObjectBase aDimension)
        {
            // Fields are copied directly and the Description setter is bypassed, so the key-range
            // block is not parsed again and the stored description, already stripped of its
            // brackets, is copied as it stands. ID, caption and children are not copied here.
            aDimension._Cube = _Cube;
            aDimension._Database = _Database;
            aDimension._DimensionType = _DimensionType;
            aDimension._Description = _Description;
            aDimension._KeyRangeLevelYear = _KeyRangeLevelYear;
            aDimension._KeyRangeLevelQuarter = _KeyRangeLevelQuarter;
            aDimension._KeyRangeLevelMonth = _KeyRangeLevelMonth;
            aDimension._KeyRangeLevelWeek = _KeyRangeLevelWeek;
            aDimension._KeyRangeLevelDay = _KeyRangeLevelDay;
        }
        #endregion


        #region Public properties
        [MetadataObjectProperty(InitSource.srcOwnerCollection, "Cube")]
        public string Cube 
        { 
            get { return _Cube; }
            set { _Cube = value; }
        }
        [MetadataObjectProperty(InitSource.srcOwnerCollection, "Database")]
        public string Database 
        { 
            get { return _Database; }
            set { _Database = value; }
        }
        [MetadataObjectProperty(InitSource.srcDataPortalResult, "DESCRIPTION")]
        public string Description 
        { 
            get { return _Description; }
            set 
            {
                // A null value skips parsing and is stored as null.
                if (value != null)
                {
                    // Only the first '[' and the first ']' after it count. With no '[', the end
                    // index is -1. With a '[' but no ']' after it, IndexOf also returns -1. In
                    // both cases the check below fails and the text is stored unchanged.
                    int _KeyRangeStartIndex = value.IndexOf('[');
                    int _KeyRangeEndIndex = _KeyRangeStartIndex < 0 ? -1 : value.IndexOf(']', _KeyRangeStartIndex + 1);

                  // Было обнаружено описание диапазона дат
                  if (_KeyRangeEndIndex > _KeyRangeStartIndex)
                  {
                    // For "Sales [Y=Year, YM=Month] data", start is 6 and end is 23, so the inner
                    // text is Substring(7, 16) = "Y=Year, YM=Month".
                    string _KeyRangeDescription = value.Substring(_KeyRangeStartIndex + 1,
                      _KeyRangeEndIndex - _KeyRangeStartIndex - 1);
                    // The block and its brackets are cut out and the two sides are joined as they
                    // are, so the example is stored as "Sales  data", with two spaces.
                    value = value.Substring(0, _KeyRangeStartIndex) + value.Substring(_KeyRangeEndIndex + 1);

                    foreach (string s in _KeyRangeDescription.Split(','))
                    {
                      // Each comma-separated entry is split at its first '=' and both sides are
                      // trimmed. An entry without '=' yields a null value, which clears the
                      // matching field.
                      int _VarEndPos = s.IndexOf('=');
                      string _Var = _VarEndPos >= 0 ? s.Substring(0, _VarEndPos).Trim() : s.Trim();
                      string _Value = _VarEndPos >= 0 ? s.Substring(_VarEndPos + 1).Trim() : null;
                      // Keys must match exactly and case-sensitively; unknown keys are ignored,
                      // and a repeated key keeps its last value.
                      if (_Var == "YMD")
                        _KeyRangeLevelDay = _Value;
                      else if (_Var == "YM")
                        _KeyRangeLevelMonth = _Value;
                      else if (_Var == "Y")
                        _KeyRangeLevelYear = _Value;
                      else if (_Var == "YW")
                        _KeyRangeLevelWeek = _Value;
                      else if (_Var == "YQ")
                        _KeyRangeLevelQuarter = _Value;
                    }
                  }
                }

              _Description = value;
            }
        }
        [MetadataObjectProperty(InitSource.srcDataPortalResult, "DIMENSION_TYPE")]
        public OlapDimensionTypeEnum DimensionType 
        { 
            get { return _DimensionType; }
            set { _DimensionType = value; }
        }
        public override int ImageIndex
        {
            get
            {
                // Time gives 3, the offset itself; Measure gives 4; every other type gives 5.
                return _DimensionType == OlapDimensionTypeEnum.Time ? IMAGE_INDEX_OFFSET
                  : _DimensionType == OlapDimensionTypeEnum.Measure ? IMAGE_INDEX_OFFSET + 1
                  : IMAGE_INDEX_OFFSET + 2;
            }
        }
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
        #endregion


        #region IOlapDimension Members
        /// <summary>
        /// Explicit interface member, so it is reachable only through IOlapDimension, where the
        /// dimension name is this object's own ID.
        /// </summary>
        string IOlapDimension.Dimension
        {
            get { return ID; }
        }
        #endregion

    }
}
