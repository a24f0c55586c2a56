/*
 * Holds a cube's properties as public fields for the Cube passed in; the constructor sets visible
 * to true and creates each child collection with that cube as owner, so the collections exist
 * before any caller fills them.
 */
namespace Microsoft.AnalysisServices
{
    internal class CubeBody : ProcessableMajorObjectBody
    {
        // allowed attributes
        public ActionCollection actions;
        public string aggregationPrefix;
        public string collation;
        public CubePermissionCollection cubePermissions;
        public string defaultMeasure;
        public CubeDimensionCollection dimensions;
        public ErrorConfiguration errorConfiguration;
        public long estimatedRows;
        public KpiCollection kpis;
        public int language;
        public MdxScriptCollection mdxScripts;
        public MeasureGroupCollection measureGroups;
        public PerspectiveCollection perspectives;   
        public ProactiveCaching proactiveCaching;
        public ProcessingMode processingMode;
        public int processingPriority;
        public ScriptCacheProcessingMode scriptCacheProcessingMode;
        public ScriptErrorHandlingMode scriptErrorHandlingMode;
        public DataSourceViewBinding source;
        public string storageLocation;
        public StorageMode storageMode;
        public TranslationCollection translations;
        public bool visible;

        /// <summary>
        /// Fields not assigned here keep the language defaults: strings, errorConfiguration,
        /// proactiveCaching and source start null, numbers start at zero, and each enum starts at
        /// its value zero.
        /// </summary>
        public CubeBody(Cube parent) : base(parent)
        {
            // Without this line a new cube would start hidden, since a bool field defaults to
            // false.
            this.visible = true;
            this.kpis = new KpiCollection(parent);
            this.measureGroups = new MeasureGroupCollection(parent);
            this.mdxScripts = new MdxScriptCollection(parent);
            this.translations = new TranslationCollection(parent);
            this.dimensions = new CubeDimensionCollection(parent);
            this.perspectives = new PerspectiveCollection(parent);
            this.cubePermissions = new CubePermissionCollection(parent);
            this.actions = new ActionCollection(parent);
        }
    }
}
