/*
 * Represents one OLAP member: its database, cube, dimension, hierarchy, level, parent, type and a
 * link to the shared calculated-members collection. Properties are filled either directly by the
 * owning collection's MembersGet or through Init, where MetadataObjectProperty attributes mark
 * whether a value comes from the owner collection or from a named result column. After base.Init,
 * a calculated member whose ID is found in CalculatedMembers takes that entry's MemberType.
 * MemberType is also kept as an XML attribute, and it determines both ImageIndex and
 * IsCalculatedMember.
 */
using System.Collections.Generic;
using System.Xml;
using OlapFramework.Olap.Attributes;
using FrameworkBase.Utils;

namespace OlapFramework.Olap.Metadata
{
    [MetadataObject("MEMBER_UNIQUE_NAME", "MEMBER_CAPTION", "CHILDREN_CARDINALITY")]
    public abstract class OlapMemberObjectBase : OlapMetadataObjectBase, OlapInterfaces.IOlapCube
        , OlapInterfaces.IOlapDataBase, OlapInterfaces.IOlapDimension, OlapInterfaces.IOlapHierarchy
        , OlapInterfaces.IOlapLevel, OlapInterfaces.IOlapMember
    {
        #region constants

        /// <summary>
        /// Base added to the image indices of the calculated-member types and of the default case.
        /// </summary>
        const int IMAGE_INDEX_OFFSET = 21;

        #endregion constants

        #region fields

        private string _Database;

        private string _Cube;

        private string _Dimension;
        
        private string _Hierarchy;

        private string _Key;

        private int _LevelNumber;

        private OlapMemberTypeEnum _MemberType;

        private string _Level;

        private string _ParentMember;

        /// <summary>
        /// A reference to the collection-wide object, not a per-member copy.
        /// </summary>
        private OlapMemberCollectionBase _CalculatedMembers;

        #endregion fields

        #region constructors

        public OlapMemberObjectBase(string aID, string aCaption)
            : base(aID, aCaption)
        {

        }

        public OlapMemberObjectBase(OlapConnectionInfo aConnectionInfo, XmlNode aXmlNode)
            : base(aConnectionInfo, aXmlNode)
        {

        }

        #endregion constructors

        #region protected methods

        protected override void XmlLoad(XmlNode aXmlNode)
        {
            base.XmlLoad(aXmlNode);
            // Reads the MemberType attribute, with All passed as the default.
            _MemberType = (OlapMemberTypeEnum)XmlUtils.AttributeEnumGet(aXmlNode, "MemberType", typeof(OlapMemberTypeEnum), OlapMemberTypeEnum.All);
        }

        protected override void XmlSave(XmlDocument aXmlDocument, XmlNode aXmlNode)
        {
            base.XmlSave(aXmlDocument, aXmlNode);
            // Only MemberType is written here; the other fields of this class are not written by
            // this override.
            XmlUtils.AttributeValueSet(aXmlNode, "MemberType", MemberType);
        }

        #endregion protected methods

        #region protected properties

        protected override string XmlNodeName
        {
            get { return "Member"; }
        }

        #endregion protected properties

        #region public methods

        /// <summary>
        /// The override check runs after base.Init, so CalculatedMembers and MemberType, which both
        /// carry MetadataObjectProperty attributes, are assigned before it reads them. It repeats
        /// the collection's CalculatedMembersSet rule: a calculated member found by ID takes the
        /// collection entry's MemberType.
        /// </summary>
        internal override void Init(Dictionary<string, object> aResultData, Dictionary<string, object> aOwnerCollectionData)
        {
            base.Init(aResultData, aOwnerCollectionData);
            object tmpMember = null;
            if ((CalculatedMembers != null) 
                && this.IsCalculatedMember 
                && CalculatedMembers.Find(this.ID, out tmpMember))
            {
                this.MemberType = ((OlapMemberObjectBase)tmpMember).MemberType; 
            }
        }

        #endregion public methods

        #region public properties

        [MetadataObjectProperty(InitSource.srcOwnerCollection, "Cube")]
        public string Cube
        {
            get 
            {
                return _Cube;
            }
            set
            {
                _Cube = value;
            }
        }

        [MetadataObjectProperty(InitSource.srcOwnerCollection, "Database")]
        public string Database
        {
            get 
            {
                return _Database;
            }
            set
            {
                _Database = value;
            }
        }

        [MetadataObjectProperty(InitSource.srcOwnerCollection, "Dimension")]
        public string Dimension
        {
            get 
            {
                return _Dimension;
            }
            set
            {
                _Dimension = value;
            }
        }

        [MetadataObjectProperty(InitSource.srcOwnerCollection, "Hierarchy")]
        public string Hierarchy
        {
            get 
            {
                return _Hierarchy;
            }
            set
            {
                _Hierarchy = value;
            }
        }

        public string Key
        {
            get
            {
                return _Key;
            }
            set
            {
                _Key = value;
            }
        }

        /// <summary>
        /// Filled from the result's LEVEL_UNIQUE_NAME column, not from the owner collection.
        /// </summary>
        [MetadataObjectProperty(InitSource.srcDataPortalResult, "LEVEL_UNIQUE_NAME")]
        public string Level
        {
            get
            {
                return _Level;
            }
            set
            {
                _Level = value;
            }
        }

        [MetadataObjectProperty(InitSource.srcDataPortalResult, "LEVEL_NUMBER")]
        public int LevelNumber
        {
            get
            {
                return _LevelNumber;
            }
            set
            {
                _LevelNumber = value;
            }
        }

        [MetadataObjectProperty(InitSource.srcOwnerCollection, "ParentMember")]
        public string ParentMember
        {
            get
            {
                return _ParentMember;
            }
            set
            {
                _ParentMember = value;
            }
        }

        /// <summary>
        /// Filled from the result's MEMBER_TYPE column; Init and CalculatedMembersSet may replace
        /// it afterwards.
        /// </summary>
        [MetadataObjectProperty(InitSource.srcDataPortalResult, "MEMBER_TYPE")]
        public OlapMemberTypeEnum MemberType
        {
            get
            {
                return _MemberType;
            }
            set
            {
                _MemberType = value;
            }
        }


        [MetadataObjectProperty(InitSource.srcOwnerCollection, "CalculatedMembers")]
        public OlapMemberCollectionBase CalculatedMembers
        {
            get
            {
                return _CalculatedMembers;
            }
            set
            {
                _CalculatedMembers = value;
            }
        }

        /// <summary>
        /// Fixed indices for All (23), Measure (22) and Formula (24). The three calculated-member
        /// kinds add an enabled or disabled step to the offset of 21: AdminCube gives 40 or 47,
        /// AdminReport gives 41 or 48, and UserReport gives 42 or 49. Any other type gives 21.
        /// </summary>
        public override int ImageIndex
        {
            get
            {
                switch (_MemberType)
                {
                    case OlapMemberTypeEnum.All: 
                        return 23;
                    case OlapMemberTypeEnum.Measure: 
                        return 22;
                    case OlapMemberTypeEnum.Formula: 
                        return 24;
                    case OlapMemberTypeEnum.CalculatedMemberAdminCube:
                        int retVal = IMAGE_INDEX_OFFSET;
                        return retVal + (this.Enabled ? 19 : 26);
                    case OlapMemberTypeEnum.CalculatedMemberAdminReport:
                        return IMAGE_INDEX_OFFSET + (this.Enabled ? 20 : 27);
                    case OlapMemberTypeEnum.CalculatedMemberUserReport:
                        return IMAGE_INDEX_OFFSET + (this.Enabled ? 21 : 28);
                    default:
                        return IMAGE_INDEX_OFFSET;
                }
            }
}

        /// <summary>
        /// Exactly four types count as calculated: Formula and the three CalculatedMember kinds.
        /// This result decides whether the type override applies in Init and CalculatedMembersSet.
        /// </summary>
        public bool IsCalculatedMember
        {
            get
            {
                return (this._MemberType == OlapMemberTypeEnum.Formula)
                    || (this._MemberType == OlapMemberTypeEnum.CalculatedMemberAdminCube)
                    || (this._MemberType == OlapMemberTypeEnum.CalculatedMemberAdminReport)
                    || (this._MemberType == OlapMemberTypeEnum.CalculatedMemberUserReport);
            }
        }

        /// <summary>
        /// Explicit interface member that returns ID; it is reachable only through an IOlapMember
        /// reference.
        /// </summary>
        string OlapInterfaces.IOlapMember.Memeber
        {
            get 
            {
                return this.ID;
            }
        }

        #endregion public properties
    }
}
