// Stand-in for the AMO core (Microsoft.AnalysisServices): ValidationSR, the texts of the validation errors, read from the AMO strings.
namespace Microsoft.AnalysisServices
{
    using System.Globalization;

    /// <summary>The texts of the validation errors: the AMO string under the member's name, with the arguments filled in.</summary>
    internal static class ValidationSR
    {
        /// <summary>The text under the key with the arguments; without a text, the key and the arguments.</summary>
        private static string Text(string key, params object[] args)
        {
            string text = SR.Keys.GetString(key);
            if (text == null)
            {
                return args.Length == 0 ? key : key + ": " + string.Join(", ", args);
            }
            return args.Length == 0 ? text : string.Format(CultureInfo.CurrentCulture, text, args);
        }

        internal static string Action_ExpressionNotDefined
        {
            get { return Text("Action_ExpressionNotDefined"); }
        }

        internal static string Action_TargetNotDefined
        {
            get { return Text("Action_TargetNotDefined"); }
        }

        internal static string Attribute_AttributeRelationshipIsUnknown(object arg0)
        {
            return Text("Attribute_AttributeRelationshipIsUnknown", arg0);
        }

        internal static string Attribute_AttributeRelationshipsRequireAttributeHierarchyEnabled
        {
            get { return Text("Attribute_AttributeRelationshipsRequireAttributeHierarchyEnabled"); }
        }

        internal static string Attribute_BrowsableRelatedAttributesRequireIsAggregatable
        {
            get { return Text("Attribute_BrowsableRelatedAttributesRequireIsAggregatable"); }
        }

        internal static string Attribute_KeyColumn_InvalidColumn(object arg0, object arg1, object arg2, object arg3)
        {
            return Text("Attribute_KeyColumn_InvalidColumn", arg0, arg1, arg2, arg3);
        }

        internal static string Attribute_KeyColumn_InvalidSourceType(object arg0, object arg1)
        {
            return Text("Attribute_KeyColumn_InvalidSourceType", arg0, arg1);
        }

        internal static string Attribute_KeyColumn_InvalidTable(object arg0, object arg1, object arg2)
        {
            return Text("Attribute_KeyColumn_InvalidTable", arg0, arg1, arg2);
        }

        internal static string Attribute_KeyColumns_Empty
        {
            get { return Text("Attribute_KeyColumns_Empty"); }
        }

        internal static string Attribute_KeyRequiresAttributeHierarchyEnabled
        {
            get { return Text("Attribute_KeyRequiresAttributeHierarchyEnabled"); }
        }

        internal static string Attribute_NameColumn_InvalidColumn(object arg0, object arg1, object arg2)
        {
            return Text("Attribute_NameColumn_InvalidColumn", arg0, arg1, arg2);
        }

        internal static string Attribute_NameColumn_InvalidSourceType(object arg0)
        {
            return Text("Attribute_NameColumn_InvalidSourceType", arg0);
        }

        internal static string Attribute_NameColumn_InvalidTable(object arg0, object arg1)
        {
            return Text("Attribute_NameColumn_InvalidTable", arg0, arg1);
        }

        internal static string Attribute_OrderByAttribute_IsNotRelated(object arg0)
        {
            return Text("Attribute_OrderByAttribute_IsNotRelated", arg0);
        }

        internal static string Attribute_OrderByAttribute_IsSelf
        {
            get { return Text("Attribute_OrderByAttribute_IsSelf"); }
        }

        internal static string Attribute_OrderByAttribute_IsUnknown(object arg0)
        {
            return Text("Attribute_OrderByAttribute_IsUnknown", arg0);
        }

        internal static string Attribute_OrderBy_IsSetWithoutOrderByAttributeID(object arg0)
        {
            return Text("Attribute_OrderBy_IsSetWithoutOrderByAttributeID", arg0);
        }

        internal static string Attribute_ParentAttributeCannotHaveAttributeRelationships
        {
            get { return Text("Attribute_ParentAttributeCannotHaveAttributeRelationships"); }
        }

        internal static string Attribute_Type_ShouldBeDaysForTheKeyOfATimeDimension
        {
            get { return Text("Attribute_Type_ShouldBeDaysForTheKeyOfATimeDimension"); }
        }

        internal static string BindingProperty_CannotCheckReference(object arg0, object arg1, object arg2)
        {
            return Text("BindingProperty_CannotCheckReference", arg0, arg1, arg2);
        }

        internal static string BindingProperty_InvalidType(object arg0, object arg1, object arg2)
        {
            return Text("BindingProperty_InvalidType", arg0, arg1, arg2);
        }

        internal static string BindingProperty_UnknownReference(object arg0, object arg1, object arg2)
        {
            return Text("BindingProperty_UnknownReference", arg0, arg1, arg2);
        }

        internal static string BindingProperty_UnspecifiedReference(object arg0, object arg1)
        {
            return Text("BindingProperty_UnspecifiedReference", arg0, arg1);
        }

        internal static string DataItem_DataType_IsInvalid(object arg0, object arg1)
        {
            return Text("DataItem_DataType_IsInvalid", arg0, arg1);
        }

        internal static string DataItem_DataType_IsUnexpected(object arg0, object arg1, object arg2)
        {
            return Text("DataItem_DataType_IsUnexpected", arg0, arg1, arg2);
        }

        internal static string DataItem_NullProcessing_UnknownMember(object arg0)
        {
            return Text("DataItem_NullProcessing_UnknownMember", arg0);
        }

        internal static string DataItem_NullProcessing_UnknownMemberForKey(object arg0, object arg1)
        {
            return Text("DataItem_NullProcessing_UnknownMemberForKey", arg0, arg1);
        }

        internal static string DataItem_Source_InvalidType(object arg0, object arg1, object arg2)
        {
            return Text("DataItem_Source_InvalidType", arg0, arg1, arg2);
        }

        internal static string DataItem_Source_NotSpecified(object arg0)
        {
            return Text("DataItem_Source_NotSpecified", arg0);
        }

        internal static string DataItems_DataType_IsInvalid(object arg0, object arg1, object arg2)
        {
            return Text("DataItems_DataType_IsInvalid", arg0, arg1, arg2);
        }

        internal static string DataMiningMeasureGroupDimension_CaseCubeDimensionIsInvalid
        {
            get { return Text("DataMiningMeasureGroupDimension_CaseCubeDimensionIsInvalid"); }
        }

        internal static string DataMiningMeasureGroupDimension_CaseDimensionsShouldMatch
        {
            get { return Text("DataMiningMeasureGroupDimension_CaseDimensionsShouldMatch"); }
        }

        internal static string DataMiningMeasureGroupDimension_CubeDimensionShouldBeDataMiningDimension(object arg0)
        {
            return Text("DataMiningMeasureGroupDimension_CubeDimensionShouldBeDataMiningDimension", arg0);
        }

        internal static string DataSourceView_DataSourceNotSpecified
        {
            get { return Text("DataSourceView_DataSourceNotSpecified"); }
        }

        internal static string DatabasePermission_WriteCannotBeAllowed
        {
            get { return Text("DatabasePermission_WriteCannotBeAllowed"); }
        }

        internal static string DimensionPermission_AccessNoneRequiresAllAttributesAggregatable
        {
            get { return Text("DimensionPermission_AccessNoneRequiresAllAttributesAggregatable"); }
        }

        internal static string DimensionPermission_WriteAccessRequiresNoAllowedOrDeniedSets
        {
            get { return Text("DimensionPermission_WriteAccessRequiresNoAllowedOrDeniedSets"); }
        }

        internal static string DimensionPermission_WriteAccessRequiresRead
        {
            get { return Text("DimensionPermission_WriteAccessRequiresRead"); }
        }

        internal static string FullErrorText(object arg0, object arg1)
        {
            return Text("FullErrorText", arg0, arg1);
        }

        internal static string Hierarchy_LevelBasedOnAttributeMarkedAsParentMustNotBeInHierarchy
        {
            get { return Text("Hierarchy_LevelBasedOnAttributeMarkedAsParentMustNotBeInHierarchy"); }
        }

        internal static string Hierarchy_ManyLevelsReuseTheSameAttribute(object arg0, object arg1)
        {
            return Text("Hierarchy_ManyLevelsReuseTheSameAttribute", arg0, arg1);
        }

        internal static string Hierarchy_NoneAggregatableLevelCantHaveLevelsAboveIt
        {
            get { return Text("Hierarchy_NoneAggregatableLevelCantHaveLevelsAboveIt"); }
        }

        internal static string Kpi_AssociatedMeasureGroupIsUnknown(object arg0)
        {
            return Text("Kpi_AssociatedMeasureGroupIsUnknown", arg0);
        }

        internal static string Kpi_Value_Missing
        {
            get { return Text("Kpi_Value_Missing"); }
        }

        internal static string MdxScript_CommandHasNoText(object arg0)
        {
            return Text("MdxScript_CommandHasNoText", arg0);
        }

        internal static string MeasureGroupAttribute_AParentAttributeCannotBeGranularity
        {
            get { return Text("MeasureGroupAttribute_AParentAttributeCannotBeGranularity"); }
        }

        internal static string MeasureGroupAttribute_GranularityRequiresAttributeHierarchyEnabled
        {
            get { return Text("MeasureGroupAttribute_GranularityRequiresAttributeHierarchyEnabled"); }
        }

        internal static string MeasureGroupAttribute_KeyColumnDataTypeDoesnMatch(object arg0, object arg1, object arg2)
        {
            return Text("MeasureGroupAttribute_KeyColumnDataTypeDoesnMatch", arg0, arg1, arg2);
        }

        internal static string MeasureGroupAttribute_KeyColumnsCountDontMatch(object arg0, object arg1)
        {
            return Text("MeasureGroupAttribute_KeyColumnsCountDontMatch", arg0, arg1);
        }

        internal static string Measure_AggregateFunctionNotAllow(object arg0)
        {
            return Text("Measure_AggregateFunctionNotAllow", arg0);
        }

        internal static string Measure_DistinctCountRequiresNumericDataType
        {
            get { return Text("Measure_DistinctCountRequiresNumericDataType"); }
        }

        internal static string Measure_Source_ValueNotSupportedForNullProcessing(object arg0, object arg1)
        {
            return Text("Measure_Source_ValueNotSupportedForNullProcessing", arg0, arg1);
        }

        internal static string MiningModelColumn_Columns_KeyNotDefined
        {
            get { return Text("MiningModelColumn_Columns_KeyNotDefined"); }
        }

        internal static string MiningModelColumn_NoFilterShouldBeDefinedBecauseSourceIsScalar
        {
            get { return Text("MiningModelColumn_NoFilterShouldBeDefinedBecauseSourceIsScalar"); }
        }

        internal static string MiningModelColumn_NoNestedColumnShouldBeDefinedBecauseSourceIsScalar
        {
            get { return Text("MiningModelColumn_NoNestedColumnShouldBeDefinedBecauseSourceIsScalar"); }
        }

        internal static string MiningModelColumn_UnexpectedType(object arg0, object arg1)
        {
            return Text("MiningModelColumn_UnexpectedType", arg0, arg1);
        }

        internal static string MiningStructureColumn_AttributeHierarchyNotEnabled(object arg0)
        {
            return Text("MiningStructureColumn_AttributeHierarchyNotEnabled", arg0);
        }

        internal static string MiningStructureColumn_Columns_KeyNotTextType
        {
            get { return Text("MiningStructureColumn_Columns_KeyNotTextType"); }
        }

        internal static string MiningStructureColumn_ForeignKeyColumns_Count(object arg0, object arg1, object arg2)
        {
            return Text("MiningStructureColumn_ForeignKeyColumns_Count", arg0, arg1, arg2);
        }

        internal static string MiningStructureColumn_ForeignKeyColumns_DataType(object arg0, object arg1, object arg2, object arg3)
        {
            return Text("MiningStructureColumn_ForeignKeyColumns_DataType", arg0, arg1, arg2, arg3);
        }

        internal static string MiningStructureColumn_IncompatibleContentType(object arg0)
        {
            return Text("MiningStructureColumn_IncompatibleContentType", arg0);
        }

        internal static string MiningStructureColumn_PropertyShouldNotBeDefinedInOlapMiningStructure(object arg0)
        {
            return Text("MiningStructureColumn_PropertyShouldNotBeDefinedInOlapMiningStructure", arg0);
        }

        internal static string MiningStructureColumn_PropertyShouldNotBeDefinedInRelationalMiningStructure(object arg0)
        {
            return Text("MiningStructureColumn_PropertyShouldNotBeDefinedInRelationalMiningStructure", arg0);
        }

        internal static string MiningStructureColumn_SourceCubeNeedsToBeTheSameAsForTheMiningStructure
        {
            get { return Text("MiningStructureColumn_SourceCubeNeedsToBeTheSameAsForTheMiningStructure"); }
        }

        internal static string MiningStructureColumn_UnexpectedType(object arg0, object arg1)
        {
            return Text("MiningStructureColumn_UnexpectedType", arg0, arg1);
        }

        internal static string MiningStructureColumns_KeyColumnNotDefined
        {
            get { return Text("MiningStructureColumns_KeyColumnNotDefined"); }
        }

        internal static string MiningStructureColumns_MultipleKeyColumnsDefined(object arg0)
        {
            return Text("MiningStructureColumns_MultipleKeyColumnsDefined", arg0);
        }

        internal static string MiningStructure_ContentTypeNotSupportedMessage(object arg0, object arg1)
        {
            return Text("MiningStructure_ContentTypeNotSupportedMessage", arg0, arg1);
        }

        internal static string NameColumnShouldBeDefinedIfMoreThanOneKeyColumnIsDefined
        {
            get { return Text("NameColumnShouldBeDefinedIfMoreThanOneKeyColumnIsDefined"); }
        }

        internal static string ParentOfParticularTypeIsMissing(object arg0)
        {
            return Text("ParentOfParticularTypeIsMissing", arg0);
        }

        internal static string Partition_RemotePartitionNotAllowed
        {
            get { return Text("Partition_RemotePartitionNotAllowed"); }
        }

        internal static string ProactiveCaching_CanNotEnable
        {
            get { return Text("ProactiveCaching_CanNotEnable"); }
        }

        internal static string PropertiesCannotBeSpecifiedInTheSameTime(object arg0, object arg1)
        {
            return Text("PropertiesCannotBeSpecifiedInTheSameTime", arg0, arg1);
        }

        internal static string ReferenceIsInvalid(object arg0, object arg1, object arg2)
        {
            return Text("ReferenceIsInvalid", arg0, arg1, arg2);
        }

        internal static string SourceIsMissing
        {
            get { return Text("SourceIsMissing"); }
        }

        internal static string TableMiningStructureColumn_ForeignKeyColumns_MultiPathsFromTheNestedKey(object arg0, object arg1)
        {
            return Text("TableMiningStructureColumn_ForeignKeyColumns_MultiPathsFromTheNestedKey", arg0, arg1);
        }

        internal static string TableMiningStructureColumn_ForeignKeyColumns_NoPathFromTheNestedKey(object arg0, object arg1)
        {
            return Text("TableMiningStructureColumn_ForeignKeyColumns_NoPathFromTheNestedKey", arg0, arg1);
        }

        internal static string Translation_NotAllow
        {
            get { return Text("Translation_NotAllow"); }
        }
    }
}
