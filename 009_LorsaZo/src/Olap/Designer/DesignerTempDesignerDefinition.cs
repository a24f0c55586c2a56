namespace LorsaZo.Olap.Designer {
    
    
    /// <summary>
    /// Kolekcia property pre designer
    /// </summary>
    public class DesignerPropertyCollection : OlapFramework.Olap.Metadata.OlapPropertyCollectionBase {
        
        /// <summary>
        /// Konštruktor
        /// </summary>
        public DesignerPropertyCollection(OlapFramework.Olap.OlapConnectionInfo aConnectionInfo, string aDatabase, string aCube, string aDimension, string aHierarchy, string aLevel) : 
                base(aConnectionInfo, LorsaZoDefs.TYPE_DesignerPropertyObject, aDatabase, aCube, aDimension, aHierarchy, aLevel) {
        }
        
        private void PropertyCaptionAdd(bool aForSearch, System.Collections.Generic.IEnumerable<string> aLevels) {
            string id = "CAPTION";
            DesignerPropertyObject propertyObject = new DesignerPropertyObject(id, FrameworkBase.Utils.ResourceUtils.StringGet(aForSearch ? "DesignerPropertyCollection_PropertyMemberCaption_SearchCaption" : "DesignerPropertyCollection_PropertyMemberCaption_Caption", typeof(DesignerPropertyCollection).Assembly));
            propertyObject.Cube = this.Cube;
            propertyObject.Database = this.Database;
            propertyObject.Dimension = this.Dimension;
            propertyObject.Hierarchy = this.Hierarchy;
            string levels = string.Empty;
            foreach (string level in aLevels) {
                levels = (levels == string.Empty) ? level : (levels + '\u0002' + level);
            }
            propertyObject.Level = levels;
            // The entry gets no property-type bits, so FilterByPropertyType with a nonzero
            // required mask drops it. Its value is treated as text.
            propertyObject.PropertyType = OlapFramework.Olap.Metadata.OlapPropertyType.ptNone;
            propertyObject.PropertyValueType = OlapFramework.Olap.Metadata.OlapPropertyValueType.pvtText;
            // Inserting at index 0 puts CAPTION ahead of anything PropertiesSort has already
            // placed, including KEY and NAME.
            base.Insert(0, "CAPTION", propertyObject);
        }
        
        public DesignerPropertyCollection FilterByContainsLevel(string aLevel) {
            // The result takes aLevel as its own Level. Only FilterByLevel does the same; the
            // other filters keep this collection's Level.
            DesignerPropertyCollection toReturn = new DesignerPropertyCollection(base.ConnectionInfo, base.Database, base.Cube, base.Dimension, base.Hierarchy, aLevel);
            foreach (System.Collections.DictionaryEntry item in this) {
                if (((DesignerPropertyObject)(item.Value)).Level.Contains(aLevel)) {
                    // Entries keep their original key and the same object instance, so a change
                    // made to an object through the result also shows in this collection.
                    toReturn.Add(((string)(item.Key)), item.Value);
                }
            }
            return toReturn;
        }
        
        /// <summary>
        /// Compares each object's Hierarchy with the given unique name by exact, case-sensitive
        /// equality. The result records that name as its own Hierarchy.
        /// </summary>
        public DesignerPropertyCollection FilterByHierarchy(string aHierarchyUniqueName) {
            DesignerPropertyCollection toReturn = new DesignerPropertyCollection(base.ConnectionInfo, base.Database, base.Cube, base.Dimension, aHierarchyUniqueName, base.Level);
            foreach (System.Collections.DictionaryEntry item in this) {
                if (((DesignerPropertyObject)(item.Value)).Hierarchy == aHierarchyUniqueName) {
                    toReturn.Add(((string)(item.Key)), item.Value);
                }
            }
            return toReturn;
        }
        
        /// <summary>
        /// Keeps entries whose Hierarchy appears in aRestrictions by exact match, so an empty list
        /// yields an empty collection. The result keeps this collection's hierarchy and level
        /// context.
        /// </summary>
        public DesignerPropertyCollection FilterByHierarchiesRestriction(System.Collections.Generic.List<string> aRestrictions) {
            DesignerPropertyCollection toReturn = new DesignerPropertyCollection(base.ConnectionInfo, base.Database, base.Cube, base.Dimension, base.Hierarchy, base.Level);
            foreach (System.Collections.DictionaryEntry item in this) {
                if (aRestrictions.Contains(((DesignerPropertyObject)(item.Value)).Hierarchy)) {
                    toReturn.Add(((string)(item.Key)), item.Value);
                }
            }
            return toReturn;
        }
        
        public DesignerPropertyCollection FilterByLevel(string aLevel) {
            DesignerPropertyCollection toReturn = new DesignerPropertyCollection(base.ConnectionInfo, base.Database, base.Cube, base.Dimension, base.Hierarchy, aLevel);
            foreach (System.Collections.DictionaryEntry item in this) {
                if (((DesignerPropertyObject)(item.Value)).Level == aLevel) {
                    toReturn.Add(((string)(item.Key)), item.Value);
                }
            }
            return toReturn;
        }
        
        /// <summary>
        /// Filters by the type of the Property
        /// </summary>
        public DesignerPropertyCollection FilterByPropertyType(int aRequiredTypesMask, int aRejectedTypesMask) {
            DesignerPropertyCollection toReturn = new DesignerPropertyCollection(base.ConnectionInfo, base.Database, base.Cube, base.Dimension, base.Hierarchy, base.Level);
            foreach (System.Collections.DictionaryEntry item in this) {
                // An entry passes when its PropertyType has every bit of aRequiredTypesMask and
                // none of aRejectedTypesMask. With required 3 and rejected 4, type 3 passes, type
                // 7 fails on the rejected bit, and type 1 fails for lack of bit 2. A required mask
                // of 0 accepts everything that is not rejected.
                if (((((int)(((DesignerPropertyObject)(item.Value)).PropertyType)) 
                            & aRequiredTypesMask) 
                            == aRequiredTypesMask) 
                            && ((((int)(((DesignerPropertyObject)(item.Value)).PropertyType)) 
                            & aRejectedTypesMask) 
                            == 0)) {
                    toReturn.Add(((string)(item.Key)), item.Value);
                }
            }
            return toReturn;
        }
        
        /// <summary>
        /// Merges entries that share an ID into one, keyed by that ID. The first occurrence is
        /// cloned into the result; later ones with the same ID get no entry of their own and extend
        /// that clone instead.
        /// </summary>
        public DesignerPropertyCollection FilterIDsUnique() {
            DesignerPropertyCollection toReturn = new DesignerPropertyCollection(base.ConnectionInfo, base.Database, base.Cube, base.Dimension, base.Hierarchy, base.Level);
            foreach (System.Collections.DictionaryEntry item in this) {
                string id = ((DesignerPropertyObject)(item.Value)).ID;
                object existingPropertyAsObject;
                // Find searches the result, which holds only clones, so the merge below changes
                // the clone and never the source objects.
                if (toReturn.Find(id, out existingPropertyAsObject)) {
                    DesignerPropertyObject existingProperty = ((DesignerPropertyObject)(existingPropertyAsObject));
                    // When duplicates disagree on value type, the merged property falls back to
                    // text.
                    if ((((DesignerPropertyObject)(item.Value)).PropertyValueType != existingProperty.PropertyValueType)) {
                        existingProperty.PropertyValueType = OlapFramework.Olap.Metadata.OlapPropertyValueType.pvtText;
                    }
                    existingProperty.Level = (existingProperty.Level + ('\u0002' + ((DesignerPropertyObject)(item.Value)).Level));
                    continue;
                }
                toReturn.Add(id, ((DesignerPropertyObject)(item.Value)).Clone());
            }
            return toReturn;
        }
        
        /// <summary>
        /// Drops every entry whose ID is "TRAN" in any letter case followed by text that
        /// int.TryParse accepts, such as "TRAN12" or "tran7". "TRANSIT" stays, and so does a bare
        /// "TRAN", because its empty remainder does not parse.
        /// </summary>
        public DesignerPropertyCollection FilterNonQuerryableProperties() {
            DesignerPropertyCollection toReturn = new DesignerPropertyCollection(base.ConnectionInfo, base.Database, base.Cube, base.Dimension, base.Hierarchy, base.Level);
            foreach (System.Collections.DictionaryEntry item in this) {
                string id = ((DesignerPropertyObject)(item.Value)).ID;
                int tranCode;
                if ((!(id.ToLower().StartsWith("TRAN".ToLower())) 
                            || !(int.TryParse(id.Substring("TRAN".Length), out tranCode)))) {
                    toReturn.Add(((string)(item.Key)), item.Value);
                }
            }
            return toReturn;
        }
        
        /// <summary>
        /// Overrides the IDContains
        /// </summary>
        public bool IDContains(string aID) {
            // Compares each object's own ID, not the dictionary key, so it still finds a property
            // stored under a different key. It scans every entry one by one.
            foreach (System.Collections.DictionaryEntry item in this) {
                string id = ((DesignerPropertyObject)(item.Value)).ID;
                if ((id == aID)) {
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Checks if the Property object is the Member caption
        /// </summary>
        public static bool IsMemberCaption(string aPropertyID) {
            // Uses an ordinal, case-sensitive comparison; a null ID returns false.
            return string.Equals("CAPTION", aPropertyID);
        }
        
        /// <summary>
        /// Collects the Level of every entry with the given ID, in enumeration order, and returns
        /// an empty array if none match.
        /// </summary>
        public string[] LevelIDsGet(string aPropertyID) {
            System.Collections.Generic.List<string> levels = new System.Collections.Generic.List<string>();
            foreach (DesignerPropertyObject tempProperty in this.Values) {
                if ((tempProperty.ID == aPropertyID)) {
                    levels.Add(tempProperty.Level);
                }
            }
            return levels.ToArray();
        }
        
        /// <summary>
        /// Shorthand that always asks for the CAPTION entry, though it is only added when
        /// aForSearch is false.
        /// </summary>
        public DesignerPropertyCollection PropertiesSort(bool aForSearch, System.Collections.Generic.IEnumerable<string> aLevels) {
            return this.PropertiesSort(aForSearch, true, aLevels);
        }
        
        /// <summary>
        /// Produces a cloned, reordered copy for display. The non-search list runs CAPTION (if
        /// aAddCaption), the key property, NAME, then the rest in source order. The search list
        /// leaves out the key property and CAPTION, puts NAME first and passes every other caption
        /// through the search format.
        /// </summary>
        public DesignerPropertyCollection PropertiesSort(bool aForSearch, bool aAddCaption, System.Collections.Generic.IEnumerable<string> aLevels) {
            DesignerPropertyCollection toReturn = new DesignerPropertyCollection(base.ConnectionInfo, base.Database, base.Cube, base.Dimension, base.Hierarchy, base.Level);
            // Do translations
            System.Reflection.Assembly asm = typeof(DesignerPropertyCollection).Assembly;
            DesignerPropertyObject keyProperty = null;
            DesignerPropertyObject nameProperty = null;
            // Set Key Property
            string nameKey = ((base.ConnectionInfo.ServerVersion == OlapFramework.Olap.ASServerVersion.as2000) ? "KEY" : "KEY0");
            string searchByPropertyFormat = FrameworkBase.Utils.ResourceUtils.StringGet("DesignerPropertyCollection_SearchByProperty", asm);
            // Key and NAME are held aside instead of being added, so they can be placed at the
            // front afterwards. If several entries carry one of those IDs, the last one wins.
            foreach (DesignerPropertyObject item in this.Values) {
                if ((item.ID == nameKey)) {
                    keyProperty = item.Clone();
                    keyProperty.Caption = FrameworkBase.Utils.ResourceUtils.StringGet((aForSearch ? "DesignerPropertyCollection_PropertyKey_SearchCaption" : "DesignerPropertyCollection_PropertyKey_Caption"), asm);
                }
                else {
                    if ((item.ID == "NAME")) {
                        nameProperty = item.Clone();
                        nameProperty.Caption = FrameworkBase.Utils.ResourceUtils.StringGet((aForSearch ? "DesignerPropertyCollection_PropertyName_SearchCaption" : "DesignerPropertyCollection_PropertyName_Caption"), asm);
                    }
                    else {
                        DesignerPropertyObject clone = item.Clone();
                        if (aForSearch) {
                            // The original caption is passed as the single argument to the
                            // search-format string loaded from resources.
                            clone.Caption = string.Format(searchByPropertyFormat, clone.Caption);
                        }
                        // Other properties keep their source order and are keyed by their ID
                        // rather than by the source key.
                        toReturn.Add(clone.ID, clone);
                    }
                }
            }
            // Inserting at 0 in this order, first NAME, then KEY, then CAPTION, leaves CAPTION,
            // KEY, NAME at the top.
            if ((nameProperty != null)) {
                toReturn.Insert(0, nameProperty.ID, nameProperty);
            }
            if (!(aForSearch)) {
                if ((keyProperty != null)) {
                    toReturn.Insert(0, keyProperty.ID, keyProperty);
                }
                // CAPTION is built with the non-search caption here, because this branch only runs
                // when aForSearch is false.
                if (aAddCaption) {
                    // Pridám Caption
                    toReturn.PropertyCaptionAdd(false, aLevels);
                }
            }
            return toReturn;
        }
    }
}
namespace LorsaZo.Olap.Designer {
    
    /// <summary>
    /// Trieda bussiness objectu 
    /// </summary>
    public class DesignerPropertyObject : OlapFramework.Olap.Metadata.OlapPropertyObjectBase {
        
        /// <summary>
        /// Konštruktor
        /// </summary>
        public DesignerPropertyObject(string aID, string aCaption) : 
                base(aID, aCaption) {
        }
        
        /// <summary>
        /// Property objects are leaves, so returning null gives them no child collection.
        /// </summary>
        protected override OlapFramework.Olap.Metadata.OlapMetadataCollectionBase ChildCollectionCreate() {
            return null;
        }
        
        /// <summary>
        /// Clones the Designer property
        /// </summary>
        public DesignerPropertyObject Clone() {
            // Builds a fresh object from ID and caption and copies the location and type members.
            // FilterIDsUnique and PropertiesSort rely on this so that their edits do not touch the
            // source objects.
            DesignerPropertyObject toReturn = new DesignerPropertyObject(this.ID, this.Caption);
            toReturn.Cube = this.Cube;
            toReturn.Database = this.Database;
            toReturn.Dimension = this.Dimension;
            toReturn.Hierarchy = this.Hierarchy;
            toReturn.Level = this.Level;
            toReturn.PropertyType = this.PropertyType;
            toReturn.PropertyValueType = this.PropertyValueType;
            return toReturn;
        }
    }
}
namespace LorsaZo.Olap.Designer {
    using OlapFramework;
    using OlapFramework.Olap;
    using OlapFramework.Olap.MDX;
    using OlapFramework.Olap.Metadata;
    using System.Collections.Generic;
    using System.Xml;
    
    
    /// <summary>
    /// Set collection that registers TYPE_DesignerSetObject as its item type; the second
    /// constructor takes its content from an XmlNode.
    /// </summary>
    public class DesignerSetCollection : OlapFramework.Olap.Metadata.OlapSetCollectionBase {
        
        public DesignerSetCollection(OlapConnectionInfo aConnectionInfo, string aDatabase, string aCube, OlapDimensionCollectionBase aDimensions, System.Collections.Generic.Dictionary<string, CalculationMDX> aCalculationMDXs) : 
                base(aConnectionInfo, LorsaZoDefs.TYPE_DesignerSetObject, aDatabase, aCube, aDimensions, aCalculationMDXs) {
        }
        
        public DesignerSetCollection(OlapConnectionInfo aConnectionInfo, XmlNode aXmlNode) : 
                base(aConnectionInfo, aXmlNode) {
        }
    }
}
namespace LorsaZo.Olap.Designer {
    using OlapFramework;
    using OlapFramework.Olap;
    using System.Xml;
    
    
    /// <summary>
    /// Set object that adds nothing to its base beyond constructors taking either an ID and caption
    /// or a connection and an XmlNode.
    /// </summary>
    public class DesignerSetObject : OlapFramework.Olap.Metadata.OlapSetObjectBase {
        
        public DesignerSetObject(string aID, string aCaption) : 
                base(aID, aCaption) {
        }
        
        /// <summary>
        /// Konträktor nes XMLNode
        /// </summary>
        public DesignerSetObject(OlapConnectionInfo aConnectionInfo, XmlNode aXmlNode) : 
                base(aConnectionInfo, aXmlNode) {
        }
    }
}
namespace LorsaZo.Olap.Formatting {
    using OlapFramework.Olap.Metadata;
    
    
    public class FormattingMeasuresLevelObject : LorsaZo.Olap.Basic.BasicLevelObject {
        /// <summary>
        /// The constructor passes the same "[Measures]" literal as the ID, so MEASURES_ID equals
        /// the ID of every instance.
        /// </summary>
        public const string MEASURES_ID = "[Measures]";
        
        /// <summary>
        /// The member type passed to the base is the integer value of OlapMemberTypeEnum.Measure.
        /// </summary>
        public FormattingMeasuresLevelObject(string aCaption) : 
                base("[Measures]", aCaption, (int)OlapFramework.Olap.Metadata.OlapMemberTypeEnum.Measure) {
        }
        
        /// <summary>
        /// A leaf with no child collection, and EstimatedChildrenCount reports 0 to match.
        /// </summary>
        protected override OlapMetadataCollectionBase ChildCollectionCreate() {
            return null;
        }
        
        public override int EstimatedChildrenCount {
            get {
                return 0;
            }
        }
    }
}
namespace LorsaZo.Olap.InitParams {
    using OlapFramework;
    using OlapFramework.Olap;
    using OlapFramework.Olap.DataPortal.Parameters;
    using OlapFramework.Olap.Metadata;
    using System.Xml;
    
    
    /// <summary>
    /// Dimension list that creates InitParamsDimensionObject items.
    /// </summary>
    public class InitParamsDimensionCollection : OlapFramework.Olap.Metadata.OlapDimensionCollectionBase {
        
        public InitParamsDimensionCollection(OlapConnectionInfo aConnectionInfo, string aDatabase, string aCube) : 
                base(aConnectionInfo, LorsaZoDefs.TYPE_InitParamsDimensionObject, aDatabase, aCube) {
        }
        
        public InitParamsDimensionCollection(OlapConnectionInfo aConnectionInfo, XmlNode aXmlNode) : 
                base(aConnectionInfo, aXmlNode) {
        }
        
        /// <summary>
        /// Takes the base fetch parameters and adds "SkipMeasures" set to true, so every metadata
        /// fetch this collection starts carries that flag.
        /// </summary>
        protected override OlapDataPortalParameterMetadata FetchProcessBegin() {
            OlapDataPortalParameterMetadata toReturn = base.FetchProcessBegin();
            toReturn.Parameters.Add("SkipMeasures", true);
            return toReturn;
        }
    }
}
namespace LorsaZo.Olap.InitParams {
    using OlapFramework;
    using OlapFramework.Olap;
    using OlapFramework.Olap.Metadata;
    using System.Xml;
    
    
    public class InitParamsDimensionObject : OlapFramework.Olap.Metadata.OlapDimensionObjectBase {
        
        public InitParamsDimensionObject(string aID, string aCaption) : 
                base(aID, aCaption) {
        }
        
        public InitParamsDimensionObject(OlapConnectionInfo aConnectionInfo, XmlNode aXmlNode) : 
                base(aConnectionInfo, aXmlNode) {
        }
        
        /// <summary>
        /// Each dimension's children are a fresh InitParamsHierarchyCollection scoped to this
        /// dimension's ID, connection, database and cube.
        /// </summary>
        protected override OlapMetadataCollectionBase ChildCollectionCreate() {
            return new InitParamsHierarchyCollection(this.ConnectionInfo, this.Database, this.Cube, this.ID);
        }
        
        /// <summary>
        /// Dimensions here report CanCheck as false, as MemberEdit elements also do.
        /// </summary>
        public override bool CanCheck {
            get {
                return false;
            }
        }
    }
}
namespace LorsaZo.Olap.InitParams {
    using OlapFramework;
    using OlapFramework.Olap;
    using OlapFramework.Olap.Metadata;
    using System.Xml;
    
    
    /// <summary>
    /// Hierarchy collection whose items are InitParamsHierarchyObject.
    /// </summary>
    public class InitParamsHierarchyCollection : OlapFramework.Olap.Metadata.OlapHierarchyCollectionBase {
        
        public InitParamsHierarchyCollection(OlapConnectionInfo aConnectionInfo, string aDatabase, string aCube, string aDimension) : 
                base(aConnectionInfo, LorsaZoDefs.TYPE_InitParamsHierarchyObject, aDatabase, aCube, aDimension) {
        }
        
        public InitParamsHierarchyCollection(OlapConnectionInfo aConnectionInfo, XmlNode aXmlNode) : 
                base(aConnectionInfo, aXmlNode) {
        }
    }
}
namespace LorsaZo.Olap.InitParams {
    using OlapFramework;
    using OlapFramework.Olap;
    using OlapFramework.Olap.Metadata;
    using System.Xml;
    
    
    public class InitParamsHierarchyObject : OlapFramework.Olap.Metadata.OlapHierarchyObjectBase {
        
        public InitParamsHierarchyObject(string aID, string aCaption) : 
                base(aID, aCaption) {
        }
        
        public InitParamsHierarchyObject(OlapConnectionInfo aConnectionInfo, XmlNode aXmlNode) : 
                base(aConnectionInfo, aXmlNode) {
        }
        
        /// <summary>
        /// Hierarchies are the bottom of this tree: they have no child collection and an estimate
        /// of 0 children.
        /// </summary>
        protected override OlapMetadataCollectionBase ChildCollectionCreate() {
            return null;
        }
        
        public override int EstimatedChildrenCount {
            get {
                return 0;
            }
        }
    }
}
namespace LorsaZo.Olap.MemberEdit {
    using OlapFramework;
    using OlapFramework.Olap;
    using OlapFramework.Olap.Attributes;
    using OlapFramework.Olap.Metadata;
    using System.Collections;
    using System.Xml;
    
    
    /// <summary>
    /// Dimension whose children are a supplied calculated-member collection instead of fetched
    /// hierarchies.
    /// </summary>
    public class MemberEditCalculatedDimensionObject : OlapFramework.Olap.Metadata.OlapDimensionObjectBase {
        
        private readonly LorsaZo.Olap.Selector.SelectorCalculatedMemberCollection m_CalculatedMembers;
        
        public MemberEditCalculatedDimensionObject(string aID, string aCaption, LorsaZo.Olap.Selector.SelectorCalculatedMemberCollection aCalculatedMembers) : 
                base(aID, aCaption) {
            m_CalculatedMembers = aCalculatedMembers;
        }
        
        /// <summary>
        /// Returns the stored collection itself, so every call yields the same instance the
        /// constructor received.
        /// </summary>
        protected override OlapMetadataCollectionBase ChildCollectionCreate() {
            return this.m_CalculatedMembers;
        }
    }
    
    public class MemberEditDimensionCollection : OlapFramework.Olap.Metadata.OlapDimensionCollectionBase {
        
        /// <summary>
        /// Copies every dimension of aDimensions into MemberEdit objects, then switches on manual
        /// fetch mode once all copies are in.
        /// </summary>
        public MemberEditDimensionCollection(OlapDimensionCollectionBase aDimensions) : 
                base(aDimensions.ConnectionInfo, LorsaZoDefs.TYPE_MemberEditDimensionObject, aDimensions.Database, aDimensions.Cube) {
            foreach (OlapDimensionObjectBase tempDimension in aDimensions.Values) {
                this.CopyDimension(tempDimension);
            }
            base.ManualFetchModeSet(true);
        }
        
        /// <summary>
        /// With aIsDate true, only Time dimensions are copied; with false, this behaves like the
        /// single-argument constructor.
        /// </summary>
        public MemberEditDimensionCollection(OlapDimensionCollectionBase aDimensions, bool aIsDate) : 
                base(aDimensions.ConnectionInfo, LorsaZoDefs.TYPE_MemberEditDimensionObject, aDimensions.Database, aDimensions.Cube) {
            foreach (OlapDimensionObjectBase tempDimension in aDimensions.Values) {
                if ((!(aIsDate) 
                            || (tempDimension.DimensionType == OlapDimensionTypeEnum.Time))) {
                    this.CopyDimension(tempDimension);
                }
            }
            base.ManualFetchModeSet(true);
        }
        
        /// <summary>
        /// BusinessObjectInitialize runs before Cube and Database are set, and those two values
        /// come from this collection, not from aDimension. aDimension.PropertiesCopyTo then copies
        /// the source's properties onto the copy.
        /// </summary>
        private void CopyDimension(OlapDimensionObjectBase aDimension) {
            MemberEditDimensionObject dim = new MemberEditDimensionObject(aDimension.ID, aDimension.Caption);
            this.BusinessObjectInitialize(dim);
            dim.Cube = this.Cube;
            dim.Database = this.Database;
            aDimension.PropertiesCopyTo(dim);
            // Each hierarchy is wrapped and attached to the copy before its properties are copied
            // over.
            foreach (OlapHierarchyObjectBase tempHierarchy in aDimension.Children.Values) {
                MemberEditHierarchyObject hierarchy = new MemberEditHierarchyObject(tempHierarchy);
                dim.ChildHierarchyAdd(hierarchy);
                tempHierarchy.PropertiesCopyTo(hierarchy);
            }
            this.Add(dim.ID, dim);
        }
        
        /// <summary>
        /// Prefers the first hierarchy of the first Time dimension that has any; a Time dimension
        /// with no hierarchies is skipped. If no Time dimension yields one, it falls back to the
        /// first hierarchy of any dimension, and it returns null when no dimension has a hierarchy.
        /// </summary>
        public OlapHierarchyObjectBase FirstTimeHierarchyGet() {
            foreach (OlapDimensionObjectBase tempDimension in this.Values) {
                if ((tempDimension.DimensionType == OlapDimensionTypeEnum.Time)) {
                    foreach (OlapHierarchyObjectBase tempHierarchy in tempDimension.Children.Values) {
                        return tempHierarchy;
                    }
                }
            }
            foreach (OlapDimensionObjectBase tempDimension in this.Values) {
                foreach (OlapHierarchyObjectBase tempHierarchy in tempDimension.Children.Values) {
                    return tempHierarchy;
                }
            }
            return null;
        }
    }
    
    public class MemberEditDimensionObject : OlapFramework.Olap.Metadata.OlapDimensionObjectBase {
        
        public MemberEditDimensionObject(string aID, string aCaption) : 
                base(aID, aCaption) {
        }
        
        public MemberEditDimensionObject(OlapConnectionInfo aConnectionInfo, XmlNode aXmlNode) : 
                base(aConnectionInfo, aXmlNode) {
        }
        
        protected override OlapMetadataCollectionBase ChildCollectionCreate() {
            return new MemberEditHierarchyCollection(this.ConnectionInfo, this.Database, this.Cube, this.ID);
        }
    }
    
    /// <summary>
    /// Member collection under aParentMember that hands its depth limit to each member it creates.
    /// </summary>
    public class MemberEditElementCollection : OlapFramework.Olap.Metadata.OlapMemberCollectionBase {
        
        private readonly int m_MaxLevelNumber;
        
        public MemberEditElementCollection(OlapFramework.Olap.OlapConnectionInfo aConnectionInfo, string aDatabase, string aCube, string aDimension, string aHierarchy, string aParentMember, int aMaxLevelNumber) : 
                base(aConnectionInfo, LorsaZoDefs.TYPE_MemberEditElementObject, aDatabase, aCube, aDimension, aHierarchy, null, aParentMember, true) {
            m_MaxLevelNumber = aMaxLevelNumber;
        }
        
        /// <summary>
        /// Called for each member the collection creates. Setting MaxLevelNumber here is how the
        /// limit reaches the next level, since the member passes it on in ChildCollectionCreate.
        /// </summary>
        protected override OlapMemberObjectBase MemberGet(string aID, string aCaption) {
            OlapMemberObjectBase toReturn = new MemberEditElementObject(aID, aCaption);
            ((MemberEditElementObject)(toReturn)).MaxLevelNumber = this.m_MaxLevelNumber;
            return toReturn;
        }
        
        public int MaxLevelNumber {
            get {
                return this.m_MaxLevelNumber;
            }
        }
    }
    
    /// <summary>
    /// Member of the edit tree that stops offering children once it reaches the depth limit.
    /// </summary>
    public class MemberEditElementObject : OlapFramework.Olap.Metadata.OlapMemberObjectBase {
        
        private int m_MaxLevelNumber;
        
        public MemberEditElementObject(string aID, string aCaption) : 
                base(aID, aCaption) {
        }
        
        /// <summary>
        /// With MaxLevelNumber 3, a member at LevelNumber 1 gets a child collection (1 &lt; 2) and
        /// one at LevelNumber 2 gets none. A limit of 0 makes any member with LevelNumber -1 or
        /// above a leaf.
        /// </summary>
        protected override OlapFramework.Olap.Metadata.OlapMetadataCollectionBase ChildCollectionCreate() {
            if ((this.LevelNumber >= (this.MaxLevelNumber - 1))) {
                return null;
            }
            return new MemberEditElementCollection(this.ConnectionInfo, this.Database, this.Cube, this.Dimension, this.Hierarchy, this.ID, this.MaxLevelNumber);
        }
        
        public override bool CanCheck {
            get {
                return false;
            }
        }
        
        /// <summary>
        /// Uses the same cutoff as ChildCollectionCreate, so a member with no child collection also
        /// reports 0 children; below the limit the base estimate is used.
        /// </summary>
        public override int EstimatedChildrenCount {
            get {
                if ((this.LevelNumber >= (this.MaxLevelNumber - 1))) {
                    return 0;
                }
                return base.EstimatedChildrenCount;
            }
        }
        
        /// <summary>
        /// The attribute names the owner collection as the source and "MaxLevelNumber" as the name,
        /// matching MemberEditElementCollection's property of that name. MemberGet also sets the
        /// value directly.
        /// </summary>
        [MetadataObjectProperty(InitSource.srcOwnerCollection, "MaxLevelNumber")]
        public int MaxLevelNumber {
            get {
                return this.m_MaxLevelNumber;
            }
            set {
                this.m_MaxLevelNumber = value;
            }
        }
    }
}
