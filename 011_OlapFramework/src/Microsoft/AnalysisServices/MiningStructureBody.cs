/*
 * Holds a mining structure's settings and child collections as public fields. The constructor
 * creates the translation, column, model and permission collections up front, while the error
 * configuration and source binding stay null until assigned.
 */
using System.Xml.Serialization;

namespace Microsoft.AnalysisServices
{
    /// <summary>
    /// The Mining Structure body.
    /// </summary>
    internal class MiningStructureBody : ProcessableMajorObjectBody
    {
        public MiningStructureCacheMode cacheMode;
        public string collation;
        public MiningStructureColumnCollection columns;
        /// <summary>
        /// Not created by the constructor, so it is null until set.
        /// </summary>
        public ErrorConfiguration errorConfiguration;
        public long holdoutActualSize;
        public long holdoutMaxCases;
        public int holdoutMaxPercent;
        public long holdoutSeed;
        public int language;
        public MiningModelCollection miningModels;
        public MiningStructurePermissionCollection permissions;
        public Binding source;
        public TranslationCollection translations;

        /// <summary>
        /// The constructor is needed to initialize the child collections.
        /// </summary>
        /// <param name="parent"></param>
        public MiningStructureBody(MiningStructure parent) : base(parent)
        {
            // Each collection receives the owning structure, not this body, as its parent, so
            // items added later belong to the structure itself.
            this.translations = new TranslationCollection(parent);
            this.columns = new MiningStructureColumnCollection(parent);
            this.miningModels = new MiningModelCollection(parent);
            this.permissions = new MiningStructurePermissionCollection(parent);
        }
    }
}
