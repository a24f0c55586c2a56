// Stand-in for the AMO core (Microsoft.AnalysisServices): MeasureGroup, a measure group of a cube.
namespace Microsoft.AnalysisServices
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>A measure group of a cube.</summary>
    public sealed class MeasureGroup : ProcessableMajorObject, ICloneable
    {
        #region Fields
        internal MeasureCollection measures;
        internal MeasureGroupDimensionCollection dimensions;
        internal PartitionCollection partitions;
        internal AggregationDesignCollection aggregationDesigns;
        internal TranslationCollection translations;
        internal MeasureGroupType type = MeasureGroupType.Regular;
        internal ErrorConfiguration errorConfiguration;
        internal StorageMode storageMode = StorageMode.Molap;
        internal ProcessingMode processingMode = ProcessingMode.Regular;
        internal long estimatedRows = 0;
        internal long estimatedSize = 0;
        internal ProactiveCaching proactiveCaching;
        internal MeasureGroupBinding source;
        internal bool ignoreUnrelatedDimensions = true;
        #endregion

        private void Initialize()
        {
            measures = new MeasureCollection(this);
            dimensions = new MeasureGroupDimensionCollection(this);
            partitions = new PartitionCollection(this);
            aggregationDesigns = new AggregationDesignCollection(this);
            translations = new TranslationCollection(this);
        }

        /// <summary>Creates an object without ID and name.</summary>
        public MeasureGroup()
        {
            Initialize();
        }

        /// <summary>Creates an object with the name; the ID is the name.</summary>
        public MeasureGroup(string name) : base(name)
        {
            Initialize();
        }

        /// <summary>Creates an object with the name and the ID.</summary>
        public MeasureGroup(string name, string id) : base(name, id)
        {
            Initialize();
        }

        #region Properties
        /// <summary>The owner.</summary>
        [Browsable(false), XmlIgnore]
        public new Cube Parent
        {
            get { return (Cube)base.Parent; }
        }
        /// <summary>The database the object lives in.</summary>
        [Browsable(false), XmlIgnore]
        public Database ParentDatabase
        {
            get { return AncestorGet<Database>(); }
        }

        /// <summary>The server the object lives on.</summary>
        [Browsable(false), XmlIgnore]
        public Server ParentServer
        {
            get { return AncestorGet<Server>(); }
        }
        /// <summary>The measures.</summary>
        public MeasureCollection Measures
        {
            get { return measures; }
        }

        /// <summary>The dimensions.</summary>
        public MeasureGroupDimensionCollection Dimensions
        {
            get { return dimensions; }
        }

        /// <summary>The partitions.</summary>
        public PartitionCollection Partitions
        {
            get { return partitions; }
        }

        /// <summary>The aggregation designs.</summary>
        public AggregationDesignCollection AggregationDesigns
        {
            get { return aggregationDesigns; }
        }

        /// <summary>The translations.</summary>
        public TranslationCollection Translations
        {
            get { return translations; }
        }

        /// <summary>The type.</summary>
        public MeasureGroupType Type
        {
            get { return type; } set { type = value; }
        }

        /// <summary>The error configuration.</summary>
        public ErrorConfiguration ErrorConfiguration
        {
            get { return errorConfiguration; } set { errorConfiguration = value; }
        }

        /// <summary>The storage mode.</summary>
        public StorageMode StorageMode
        {
            get { return storageMode; } set { storageMode = value; }
        }

        /// <summary>The processing mode.</summary>
        public ProcessingMode ProcessingMode
        {
            get { return processingMode; } set { processingMode = value; }
        }

        /// <summary>The estimated rows.</summary>
        public long EstimatedRows
        {
            get { return estimatedRows; } set { estimatedRows = value; }
        }

        /// <summary>The estimated size.</summary>
        public long EstimatedSize
        {
            get { return estimatedSize; } set { estimatedSize = value; }
        }

        /// <summary>The proactive caching.</summary>
        public ProactiveCaching ProactiveCaching
        {
            get { return proactiveCaching; } set { proactiveCaching = value; }
        }

        /// <summary>The source.</summary>
        public MeasureGroupBinding Source
        {
            get { return source; } set { source = value; }
        }

        /// <summary>The ignore unrelated dimensions.</summary>
        public bool IgnoreUnrelatedDimensions
        {
            get { return ignoreUnrelatedDimensions; } set { ignoreUnrelatedDimensions = value; }
        }

        /// <summary>The measure group of another cube this one is linked to, or null.</summary>
        [Browsable(false), XmlIgnore]
        public MeasureGroupBinding SourceMeasureGroup
        {
            get { return source; }
        }

        /// <summary>Tells whether the measure group is linked to one of another cube.</summary>
        [Browsable(false), XmlIgnore]
        public bool IsLinked
        {
            get { return source != null; }
        }

        /// <summary>Tells whether a measure aggregates otherwise than by distinct count.</summary>
        [Browsable(false), XmlIgnore]
        public bool HasNonDistinctCountMeasures
        {
            get
            {
                foreach (Measure measure in measures)
                {
                    if (measure.AggregateFunction != AggregationFunction.DistinctCount)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>The cube the measure group belongs to.</summary>
        internal Cube ParentOrNull
        {
            get { return (Cube)base.Parent; }
        }

        /// <summary>The cube the measure group belongs to; an exception when there is none.</summary>
        internal Cube ParentOrException
        {
            get
            {
                if (base.Parent == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(Cube));
                }
                return (Cube)base.Parent;
            }
        }

        #endregion

        #region Copy
        /// <summary>Makes a copy without an owner: ID, name, description and annotations.</summary>
        protected internal override MajorObject Clone(bool forceBodyLoading)
        {
            MajorObject obj = new MeasureGroup();
            CopyTo(obj, forceBodyLoading);
            return obj;
        }

        object ICloneable.Clone()
        {
            return Clone(true);
        }
        #endregion
    }
}
