/*
 * Defines the formatting enums: alignment, date-time layouts, date and number categories, format
 * type, Location, orientation, and point and separator symbols.
 */
namespace OlapFormsFramework.Windows.Forms.Grid.Formatting
{
    public enum AlignHorizontal
    {
        ahLeft = 0,
        ahCenter = 1,
        ahRight = 2
    }

    public enum AlignVertical
    {
        avTop = 0,
        avMiddle = 1,
        avBottom = 2
    }

    /// <summary>
    /// Nine date-time layouts, numbered 0 through 8 in declaration order.
    /// </summary>
    public enum DateTimeType
    {
        dttShortDate = 0,
        dttLongDate = 1,
        dttShortTime = 2,
        dttLongTime = 3,
        dttFullDateShortTime = 4,
        dttFullDateLongTime = 5,
        dttGeneralDateShortTime = 6,
        dttGeneralDateLongTime = 7,
        dttYearMonth = 8
    }

    public enum FormatDateCategory
    {
        fdcDefault = 0,
        fdcDate = 1,
        fdcTime = 2,
        fdcDateTime = 3
    }

    public enum FormatNumberCategory
    {
        fcDefault = 0,
        fcPercentage = 1,
        fcNumber = 2,
        fcCurrency = 3
    }

    public enum FormatType
    {
        ftNumber = 0,
        ftDate = 1,
        ftText = 2
    }

    public enum Location
    {
        lGeneral = 0,
        lEng = 1,
        lUkr = 2,
        lRus = 3
    }

    public enum Orientation
    {
        oAuto = 0,
        oHorizontal = 1,
        oVertical = 2
    }

    /// <summary>
    /// PointSymbol and SeparatorSymbol both have comma and dot members with different numbers
    /// (psComma is 1 and ssComma is 3), so a value cannot be cast from one enum to the other.
    /// </summary>
    public enum PointSymbol
    {
        psDot = 0,
        psComma = 1
    }

    /// <summary>
    /// ssNone is 0, the value a new field of this type holds.
    /// </summary>
    public enum SeparatorSymbol
    {
        ssNone = 0,
        ssSpace = 1,
        ssApostrophe = 2,
        ssComma = 3,
        ssDot = 4
    }
}
