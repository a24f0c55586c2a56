// Stand-in for the AMO core (Microsoft.AnalysisServices): AllowedBindingsHelper, the binding properties and the binding types each allows.
namespace Microsoft.AnalysisServices
{
    using System;

    /// <summary>The names of the binding properties checked by the validation, and the binding types each allows.</summary>
    internal static class AllowedBindingsHelper
    {
        internal const string DimensionAttributeKeyColumns = "KeyColumns";
        internal const string DimensionAttributeNameColumn = "NameColumn";
        internal const string DimensionAttributeCustomRollupColumn = "CustomRollupColumn";
        internal const string DimensionAttributeCustomRollupPropertiesColumn = "CustomRollupPropertiesColumn";
        internal const string DimensionAttributeSkippedLevelsColumn = "SkippedLevelsColumn";
        internal const string DimensionAttributeUnaryOperatorColumn = "UnaryOperatorColumn";
        internal const string MeasureGroupAttributeKeyColumns = "KeyColumns";
        internal const string ScalarMiningStructureColumnKeyColumns = "KeyColumns";
        internal const string ScalarMiningStructureColumnNameColumn = "NameColumn";
        internal const string ScalarMiningStructureColumnSource = "Source";
        internal const string TableMiningStructureColumnSourceMeasureGroup = "SourceMeasureGroup";

        /// <summary>The binding types the property of the object allows.</summary>
        internal static Type[] GetAllowedBindingTypes(object obj, string propertyName)
        {
            if (propertyName == ScalarMiningStructureColumnSource)
            {
                return new Type[] { typeof(CubeAttributeBinding), typeof(MeasureBinding), typeof(CalculatedMeasureBinding) };
            }
            if (propertyName == TableMiningStructureColumnSourceMeasureGroup)
            {
                return new Type[] { typeof(MeasureGroupBinding) };
            }
            return new Type[] { typeof(ColumnBinding) };
        }
    }
}
