// Stand-in for the AMO core (Microsoft.AnalysisServices): PartitionBody, the body of a partition.
namespace Microsoft.AnalysisServices
{
    /// <summary>The body of a partition: its source, storage, aggregations and processing settings.</summary>
    internal class PartitionBody : ProcessableMajorObjectBody
    {
        public string aggregationDesignID;
        public AggregationInstanceCollection aggregationInstances;
        public DataSourceViewBinding aggregationInstanceSource;
        public string aggregationPrefix;
        public StorageMode currentStorageMode;
        public ErrorConfiguration errorConfiguration;
        public long estimatedRows;
        public long estimatedSize;
        public ProactiveCaching proactiveCaching;
        public ProcessingMode processingMode;
        public int processingPriority;
        public string remoteDataSourceID;
        public string slice;
        public TabularBinding source;
        public string storageLocation;
        public StorageMode storageMode;
        public PartitionType type;

        /// <summary>Creates the body of the partition.</summary>
        public PartitionBody(Partition parent) : base(parent)
        {
            aggregationInstances = new AggregationInstanceCollection(parent);
        }
    }
}
