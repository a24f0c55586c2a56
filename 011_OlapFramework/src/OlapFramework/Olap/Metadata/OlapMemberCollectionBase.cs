/*
 * Builds a members request for one hierarchy level, or for the children of a parent member, and
 * turns the server's reply into member objects. FetchProcessBegin packs the database, cube,
 * dimension, hierarchy, level and parent member into the request, plus MDX MEMBER declarations
 * built from the optional calculated-members collection. ResultCollectionPrepare unzips the
 * returned MDDataSet and reads it as XML. MembersGet then creates one object per row through the
 * overridable MemberGet factory and stamps it with this collection's coordinates. Calculated
 * members take their type from the shared calculated-members collection, and when filtering is on,
 * rows of type 4 and data members are skipped.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using OlapFramework.Olap.DataPortal.Parameters;
using OlapFramework.Olap.DataPortal;
using OlapFramework.Data;
using OlapFramework.Exceptions;

namespace OlapFramework.Olap.Metadata
{
    public abstract class OlapMemberCollectionBase : OlapMetadataCollectionBase, OlapInterfaces.IOlapCube
        , OlapInterfaces.IOlapDataBase, OlapInterfaces.IOlapDimension, OlapInterfaces.IOlapHierarchy, OlapInterfaces.IOlapLevel
    {
        #region constants
        /// <summary>
        /// Line separator placed after each generated MEMBER declaration.
        /// </summary>
        private const string ENTER = "\n";

        #endregion constants

        #region fields
        private string _Database;

        private string _Cube;

        private string _Dimension;
                
        private string _Hierarchy;
                
        private string _Level;
                                
        private string _ParentMember;

        /// <summary>
        /// Shared collection of calculated members that is handed by reference to every fetched
        /// member. When it is null, no MEMBER declarations are sent and member types stay as
        /// returned.
        /// </summary>
        private readonly OlapMemberCollectionBase _CalculatedMembers;

        /// <summary>
        /// When true, MembersGet drops rows whose raw type is 4 or whose unique name ends in
        /// ".DATAMEMBER", compared without regard to case.
        /// </summary>
        private bool _FilterCalcAndDataMembers;

        #endregion fields

        #region constructors

        public OlapMemberCollectionBase(OlapConnectionInfo aConnectionInfo, Type aItemType
            , string aDatabase, string aCube, string aDimension, string aHierarchy, string aLevel, string aParentMember) 
            : this(aConnectionInfo, aItemType, aDatabase, aCube, aDimension, aHierarchy, aLevel, aParentMember, null, false)
        {
        }

        public OlapMemberCollectionBase(OlapConnectionInfo aConnectionInfo, Type aItemType
            , string aDatabase, string aCube, string aDimension, string aHierarchy, string aLevel, string aParentMember, bool aFilterCalcAndDataMembers) 
            : this(aConnectionInfo, aItemType, aDatabase, aCube, aDimension, aHierarchy, aLevel, aParentMember, null, aFilterCalcAndDataMembers)
        {
        }
        
        public OlapMemberCollectionBase(OlapConnectionInfo aConnectionInfo, Type aItemType
            , string aDatabase, string aCube, string aDimension, string aHierarchy, string aLevel, string aParentMember, OlapMemberCollectionBase aCalculatedMembers) 
            : this(aConnectionInfo, aItemType, aDatabase, aCube, aDimension, aHierarchy, aLevel, aParentMember, aCalculatedMembers, false)
        {
        }

        /// <summary>
        /// The other value constructors chain here with null and false defaults. The XmlNode
        /// constructor sets none of these fields, so they keep their null and false defaults.
        /// </summary>
        public OlapMemberCollectionBase(OlapConnectionInfo aConnectionInfo, Type aItemType
            , string aDatabase, string aCube, string aDimension, string aHierarchy, string aLevel, string aParentMember, OlapMemberCollectionBase aCalculatedMembers, bool aFilterCalcAndDataMembers)
            : base(aConnectionInfo, aItemType)
        {
            _Database = aDatabase;
            _Cube = aCube;
            _Dimension = aDimension;
            _Hierarchy = aHierarchy;
            _Level = aLevel;
            _ParentMember = aParentMember;
            _CalculatedMembers = aCalculatedMembers;
            _FilterCalcAndDataMembers = aFilterCalcAndDataMembers; 
        }

        public OlapMemberCollectionBase(OlapConnectionInfo aConnectionInfo, XmlNode aXmlNode)
            : base(aConnectionInfo, aXmlNode)
        {
        }
      
        #endregion constructors

        #region private methods

        /// <summary>
        /// One insertion-sort step that keeps the list ordered by MemberType's enum value, then by
        /// caption with an invariant, case-insensitive compare. The scan stops at the first entry
        /// that should come after aMember and inserts there. Ties go after existing entries, so
        /// equal keys keep arrival order. Example: with [Formula "b"], adding Formula "a" lands at
        /// index 0, and adding another Formula "b" lands at index 1.
        /// </summary>
        private static void CalculatedMemberAdd(IList<OlapMemberObjectBase> aMembers, OlapMemberObjectBase aMember)
        {
            int i = 0;
            while (i < aMembers.Count)
            {
                OlapMemberObjectBase member = aMembers[i];    
                if ((aMember.MemberType < member.MemberType) 
                    || ((aMember.MemberType == member.MemberType) 
                    && (String.Compare(aMember.Caption, member.Caption, StringComparison.InvariantCultureIgnoreCase) < 0)))
                {
                    break;
                }
                i++;
            }
            aMembers.Insert(i, aMember);

        }
        /// <summary>
        /// Declares every calculated member of this collection's hierarchy as "MEMBER &lt;ID&gt; AS
        /// '1'", one per line, in the sorted order from CalculatedMemberAdd. Returns null if there
        /// is no collection or no member matches.
        /// </summary>
        private string CalculatedMembersMDXGet()
        {
            if (_CalculatedMembers != null)
            {
                List<OlapMemberObjectBase> list = new List<OlapMemberObjectBase>();
                foreach (object item in _CalculatedMembers.Values)
                {
                    OlapMemberObjectBase member = (OlapMemberObjectBase)item;
                    // Hierarchy names are matched by exact, case-sensitive string equality.
                    if (member.Hierarchy == _Hierarchy)
                    {
                        CalculatedMemberAdd(list, member);
                    }
                }
                if (list.Count > 0)
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (OlapMemberObjectBase member in list)
                    {
                        sb.Append("MEMBER ");
                        sb.Append(member.ID);
                        sb.Append(" AS '1'");
                        sb.Append(ENTER);
                    }
                    return sb.ToString();
                }
            }
            // Null, not an empty string, is what FetchProcessBegin passes as the CalculatedMembers
            // parameter when nothing matches.
            return null;
        }

        #endregion private methods

        #region protected methods

        /// <summary>
        /// Links the member to the shared collection. If the member is calculated and its ID is
        /// found there, the collection entry's MemberType replaces the server's. MemberType must
        /// already be set, because IsCalculatedMember reads it. Example: a row typed Formula whose
        /// ID appears in the collection as CalculatedMemberUserReport becomes
        /// CalculatedMemberUserReport, which changes its ImageIndex.
        /// </summary>
        protected void CalculatedMembersSet(OlapMemberObjectBase aMember)
        {
            if (_CalculatedMembers != null)
            {
                aMember.CalculatedMembers = _CalculatedMembers; 
                object tmpMember = null;
                if (aMember.IsCalculatedMember 
                    && _CalculatedMembers.Find(aMember.ID, out tmpMember))
                {
                    aMember.MemberType = ((OlapMemberObjectBase)tmpMember).MemberType; 
                }   
            }
        }

        protected override OlapDataPortalParameterMetadata FetchProcessBegin()
        {
            OlapDataPortalParameterMetadata param = base.FetchProcessBegin();
            // Base setup runs first; the request is then marked as a members request and given
            // this collection's coordinates.
            param.RequestKind = OlapRequestKind.orMembers;
            // params -----------
            param.Parameters.Add("Database", _Database);
            param.Parameters.Add("Cube", _Cube);
            param.Parameters.Add("Dimension", _Dimension);
            param.Parameters.Add("Hierarchy", _Hierarchy);
            param.Parameters.Add("Level", _Level);
            param.Parameters.Add("ParentMember", _ParentMember);
            param.Parameters.Add("CalculatedMembers", CalculatedMembersMDXGet());
            return param;
        }

        /// <summary>
        /// Does nothing; in this class, items are created by MemberGet.
        /// </summary>
        protected override void ItemTypeConstructorGreate()
        {
        }

        /// <summary>
        /// Factory hook for the concrete member type. MembersGet uses the result directly, so
        /// overrides must return a non-null member.
        /// </summary>
        protected virtual OlapMemberObjectBase MemberGet(string aID, string aCaption)
        {
            return null; 
        }

        protected virtual void MembersGet(List<OlapMetadataObjectBase> aList, XmlReader aReader)
        {
            foreach (MemberItem item in XMLAResultParser.MembersGet(aReader))
            {
                // Type 4 is tested as a raw number before the cast to OlapMemberTypeEnum.
                // ToUpperInvariant makes the suffix test case-insensitive.
                if (_FilterCalcAndDataMembers && ((item.Type == 4) 
                    || item.UniqueName.ToUpperInvariant().EndsWith(".DATAMEMBER")))
                {
                    continue;
                }

                OlapMemberObjectBase member = MemberGet(item.UniqueName, item.Caption);
                BusinessObjectInitialize(member);
                member.Database = _Database;
                member.Cube = _Cube;
                member.Dimension = _Dimension;
                member.Hierarchy = _Hierarchy;
                // Level comes from the row, not from the collection's _Level, so each member
                // reports the level the server gave it.
                member.Level = item.LevelName; 
                member.LevelNumber = item.LevelNumber;
                member.MemberType = (OlapMemberTypeEnum)item.Type;
                member.ParentMember = _ParentMember;
                member.EstimatedChildrenCountSet(item.EstimatedChildrenCount);
                // Runs after MemberType is assigned, since the type override depends on it.
                CalculatedMembersSet(member);
                // Marked as fetched only after every property is set.
                member.FetchedSet();
                aList.Add(member);
            }
        }

        protected override List<OlapMetadataObjectBase> ResultCollectionPrepare(OlapDataPortalResultTable aDataPortalResult)
        {
            List<OlapMetadataObjectBase> list = new List<OlapMetadataObjectBase>();
            // A missing MDDataSet is treated as a server error rather than as an empty result.
            if (aDataPortalResult.MDDataSet == null)
            {
                throw new ExceptionASReturnedErrorsInMDDataSet("Errors occured while running mdx. MDDataSet = null.", null, null); 
            }
            using (MemoryStream ms = new MemoryStream(aDataPortalResult.MDDataSet))
            {
                // The payload is a zip archive; only its first entry is read, as XML.
                using (ZipInputStream zip = new ZipInputStream(ms))
                {
                    // Leaves the MemoryStream open when the zip stream is disposed; the outer
                    // using disposes it.
                    zip.IsStreamOwner = false;
                    zip.GetNextEntry();
                    using (XmlTextReader reader = new XmlTextReader(zip))
                    {
                        // No XmlResolver, so external DTDs and entities referenced by the reply
                        // are not fetched.
                        reader.XmlResolver = null;
                        MembersGet(list, reader);
                    }
                }
            }
            // Reached only if parsing did not throw, so a failed read leaves IsFetched unchanged.
            IsFetched = true;
            return list;
        }

       
        #endregion protected methods

        #region protectedproperties

        protected override bool EndAdd
        {
            get 
            {
                return true;
            }
        }

        /// <summary>
        /// Element name used when this collection is saved to or loaded from XML.
        /// </summary>
        protected override string XmlNodeName
        {
            get { return "Members"; }
        }

        #endregion protectedproperties

        #region public properties

        public string Cube
        {
            get 
            {
                return _Cube;
            }
        }

        public string Database
        {
            get 
            {
                return _Database;
            }
        }

        public string Dimension
        {
            get 
            {
                return _Dimension;
            }
        }

        public string Hierarchy
        {
            get 
            {
                return _Hierarchy;
            }
        }


        public string Level
        {
            get 
            {
                return _Level;
            }
        }

        public string ParentMember
        {
            get 
            {
                return _ParentMember;
            }
        }

        /// <summary>
        /// The same instance passed to the constructor; it is shared with every member, not copied.
        /// </summary>
        public OlapMemberCollectionBase CalculatedMembers
        {
            get
            {
                return _CalculatedMembers;
            }
        }

        public bool FilterCalcAndDataMembers
        {
            get 
            {
                return _FilterCalcAndDataMembers;
            }
        }
        #endregion public properties

    }    
}
