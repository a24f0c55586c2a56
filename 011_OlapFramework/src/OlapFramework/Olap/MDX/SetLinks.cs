namespace OlapFramework.Olap.MDX
{
    /// <summary>
    /// The links for creation MDX Set of the dimesion
    /// </summary>
    public class SetLinks
    {
        readonly string fHierarchyID;
        readonly string fName;
        readonly string fValue;
        /// <summary>
        /// If value is true this is a hierarchy for generate parents of another hierarchie
        /// </summary>
        readonly bool fIsGenerate;
        /// <summary>
        /// If value is true then this is hierarchie for calculated axises
        /// </summary>
        readonly bool fIsParents;
        /// <summary>
        /// If value is true then this is hierarchie form which (if generate is true) should be grenerated parents nodes
        /// </summary>
        readonly bool fIsSimpleParentsSet;
        /// <summary>
        /// If value is true then the fValue contains MDX Set
        /// </summary>
        readonly bool fContainsSet;

        /// <summary>
        /// Immutable link record: every field is assigned only here and exposed through read-only
        /// getters, so an instance can be shared without copying. No argument is checked. Null
        /// strings and any combination of flags are stored as given, and only ContainsSet tells
        /// readers whether Value holds an MDX set.
        /// </summary>
        public SetLinks(string aHierarchyID, string aName, string aValue, bool aIsGenerate, bool aIsParents, bool aIsSimpleParentsSet, bool aContainsSet)
        {
            fHierarchyID = aHierarchyID;
            fName = aName;
            fValue = aValue;
            fIsGenerate = aIsGenerate;
            fIsParents = aIsParents;
            fIsSimpleParentsSet = aIsSimpleParentsSet;
            fContainsSet = aContainsSet;
        }
        public string HierarchyID { get { return fHierarchyID; } }
        public string Name { get { return fName; } }
        public string Value { get { return fValue; } }
        public bool IsGenerate { get { return fIsGenerate; } }
        public bool IsParents { get { return fIsParents; } }
        public bool IsSimpleParentsSet { get { return fIsSimpleParentsSet; } }
        public bool ContainsSet { get { return fContainsSet; } }
    }
}
