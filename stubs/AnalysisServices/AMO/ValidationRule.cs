// Stand-in for the AMO core (Microsoft.AnalysisServices): ValidationRule, a design rule the warnings are checked against.
namespace Microsoft.AnalysisServices
{
    /// <summary>A design rule; its ID names the text of the warning among the AMO strings.</summary>
    public sealed class ValidationRule
    {
        #region Rules
        public static readonly ValidationRule AttributeIsLargeWithNonNumericKey = new ValidationRule("AttributeIsLargeWithNonNumericKey");
        public static readonly ValidationRule AttributeRelationshipName = new ValidationRule("AttributeRelationshipName");
        public static readonly ValidationRule AttributeTypeAccountOrTimeNeedsMatchingDimension = new ValidationRule("AttributeTypeAccountOrTimeNeedsMatchingDimension");
        public static readonly ValidationRule AttributeTypeNeedsMatchingDimension = new ValidationRule("AttributeTypeNeedsMatchingDimension");
        public static readonly ValidationRule HierarchyIsUnNatural = new ValidationRule("HierarchyIsUnNatural");
        public static readonly ValidationRule KeyAttributeOfParentChildHasVisibleHierarchy = new ValidationRule("KeyAttributeOfParentChildHasVisibleHierarchy");
        public static readonly ValidationRule LargePartitionWithNoAggs = new ValidationRule("LargePartitionWithNoAggs");
        public static readonly ValidationRule LevelHasFewerMembersThanUpperLevel = new ValidationRule("LevelHasFewerMembersThanUpperLevel");
        public static readonly ValidationRule NonAggregatableAttributeNeedsDefaultMember = new ValidationRule("NonAggregatableAttributeNeedsDefaultMember");
        public static readonly ValidationRule NonKeyLargeAttributeWithVisibleHierarchy = new ValidationRule("NonKeyLargeAttributeWithVisibleHierarchy");
        public static readonly ValidationRule ParentChildDimensionWithNonAggregatableAttribute = new ValidationRule("ParentChildDimensionWithNonAggregatableAttribute");
        public static readonly ValidationRule PartitionIsRemoteRolap = new ValidationRule("PartitionIsRemoteRolap");
        public static readonly ValidationRule PartitionWithPollingQuery = new ValidationRule("PartitionWithPollingQuery");
        public static readonly ValidationRule PartitionWithTooManyAggregations = new ValidationRule("PartitionWithTooManyAggregations");
        public static readonly ValidationRule Partition_RolapWithNoSlice = new ValidationRule("Partition_RolapWithNoSlice");
        public static readonly ValidationRule RedundantRelationship = new ValidationRule("RedundantRelationship");
        #endregion

        private readonly string id;

        private ValidationRule(string id)
        {
            this.id = id;
        }

        /// <summary>The ID of the rule.</summary>
        public string ID
        {
            get { return id; }
        }

        /// <summary>The text of the warning with the arguments filled in.</summary>
        internal string TextGet(object[] args)
        {
            string text = SR.Keys.GetString("ValidationRule_" + id) ?? id;
            return args == null || args.Length == 0 ? text : string.Format(System.Globalization.CultureInfo.CurrentCulture, text, args);
        }

        /// <summary>The ID.</summary>
        public override string ToString()
        {
            return id;
        }
    }
}
