using System;
using System.Globalization;
using FrameworkBase.Business.Attributes;

namespace LorsaZo.Business
{
    /// <summary>
    /// One currency entry per culture, using the LCID as its ID.
    /// </summary>
    [Serializable]
    [DBTable("", "")]
    public class CurrencyClass : BATNonEditableBOBase
    {
        private string _Name;

        public CurrencyClass(int aLCID) : this(new CultureInfo(aLCID)) { }

        public CurrencyClass(CultureInfo aCultureInfo)
            : base(aCultureInfo.LCID)
        {
            string lNativeName = aCultureInfo.NativeName;
            // NativeName must contain '('. Otherwise IndexOf returns -1 and Substring throws. For
            // example, "$" and "English (United States)" give "$ (United States)".
            _Name = string.Format("{0} {1}", aCultureInfo.NumberFormat.CurrencySymbol, lNativeName.Substring(lNativeName.IndexOf('(')));
        }

        public string Name
        {
            get { return _Name; }
        }
    }
}
