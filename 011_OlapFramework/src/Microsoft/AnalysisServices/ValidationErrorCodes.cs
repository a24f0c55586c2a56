using System;

namespace Microsoft.AnalysisServices
{

    /// <summary>
    /// This class represents the error codes used by Validate().  These error codes are passed back in
    /// ValidationError and provide more granularity to ValidationSeverities.
    /// </summary>
    [Obsolete("The ValidationErrorCodes class is obsolete and will be removed in the next version.", true)]
    public sealed class ValidationErrorCodes 
    {
        //MeasureGroup errors
        /// <summary>
        /// This error code is used to flag MeasureGroups that have not joined any dimensions including the default dimension.
        /// </summary>
        public const int MeasureGroupNoDimensionsDefined = 1;
    }
}
