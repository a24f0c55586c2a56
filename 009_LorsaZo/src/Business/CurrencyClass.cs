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
            // From the '(' on, or the whole NativeName when it has none. For example, "$" and
            // "English (United States)" give "$ (United States)".
            _Name = string.Format("{0} {1}", aCultureInfo.NumberFormat.CurrencySymbol, lNativeName.Substring(Math.Max(0, lNativeName.IndexOf('('))));
        }

        public string Name
        {
            get { return _Name; }
        }
    }
}
