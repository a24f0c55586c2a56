/*
 * Defines the highlight-rule enums: gradient kinds and targets, comparison conditions, null
 * handling and measure data type.
 */
using System;

namespace OlapFormsFramework.Windows.Forms.Grid.HighlightRules
{
    /// <summary>
    /// Only GradientType and MeasureDataType carry the Serializable attribute here.
    /// </summary>
    [Serializable]
    public enum GradientType
    {
        gtOneColor = 0,
        gtTwoColors = 1,
        gtRainbow = 2
    }

    public enum HighlightCondition
    {
        hcEqual = 0,
        hcNotEqual = 1,
        hcLess = 2,
        hcLessEqual = 3,
        hcGreater = 4,
        hcGreaterEqual = 5,
        hcBetween = 6,
        hcNotBetween = 7,
        hcGreaterEqualAndLess = 8,
        hcGreaterAndLessEqual = 9
    }

    public enum HighlightGradientTarget
    {
        hgtBackColor = 0,
        hgtForeColor = 1
    }

    /// <summary>
    /// hntIgnore is 0, so it is what a new field of this type holds.
    /// </summary>
    public enum HighlightNullType
    {
        hntIgnore = 0,
        hntMinimum = 1,
        hntMaximum = 2,
        hntValue = 3
    }

    [Serializable]
    public enum MeasureDataType
    {
        mdtNumberDefault = 0,
        mdtNumberPercentage = 1,
        mdtDateTime = 2,
        mdtText = 3
    }
}
