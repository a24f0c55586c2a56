/*
 * Builds a fixed list of date and time display choices, each pairing a numeric ID with a standard
 * .NET format specifier and a culture's DateTimeFormatInfo. DateTimeTypesClass creates all nine
 * entries in its constructor, and each entry's Name shows the current moment in its own format, so
 * the text changes with the clock and the culture supplied.
 */
using System;
using System.Globalization;
using FrameworkBase.Business.Attributes;

namespace LorsaZo.Business
{
    [Serializable]
    [DBTable("","")]
    public class DateTimeTypeClass : BATNonEditableBOBase
    {
        #region private fields
        DateTimeFormatInfo _dateFormat;
        private string _formatType;
        #endregion

        #region ctor

        public DateTimeTypeClass(int aID):base(aID)
        {}

        public DateTimeTypeClass(int aID, DateTimeFormatInfo aDateFormat, string aFormatType)
            : this(aID)
        {
            _dateFormat = aDateFormat;
            _formatType = aFormatType;
        }
        #endregion

        #region public properties
        public string Name
        {
            // Name is rebuilt from DateTime.Now on every read. With the one-argument constructor
            // both fields stay null, so ToString falls back to the general format and the current
            // culture.
            get { return DateTime.Now.ToString(_formatType, _dateFormat); }
        }
        #endregion

        
    }

    #region Collection Class

    [Serializable]
    public class DateTimeTypesClass : BATBusinessCollectionBase
    {
        #region ctor
        public DateTimeTypesClass(DateTimeFormatInfo aDateFormat)
            : base(typeof(DateTimeTypeClass))
        {
            IsAutoFetched = false;
            Sorted = false;
            
            // Each entry is added under the same number it carries as its ID. The insertion order
            // (1, 0, 8, 3, ...) is not ID order.
            Add(1, new DateTimeTypeClass(1, aDateFormat, "D"));
            Add(0, new DateTimeTypeClass(0, aDateFormat, "d"));
            Add(8, new DateTimeTypeClass(8, aDateFormat, "y"));
            Add(3, new DateTimeTypeClass(3, aDateFormat, "T"));
            Add(2, new DateTimeTypeClass(2, aDateFormat, "t"));
            Add(5, new DateTimeTypeClass(5, aDateFormat, "F"));
            Add(4, new DateTimeTypeClass(4, aDateFormat, "f"));
            Add(7, new DateTimeTypeClass(7, aDateFormat, "G"));
            Add(6, new DateTimeTypeClass(6, aDateFormat, "g"));
        }
        #endregion
    }
    #endregion
}
