/*
 * Fills itself in the constructor with one CurrencyClass per specific culture, keyed by LCID, and
 * skips user-defined custom cultures. It is not fetched automatically and is kept unsorted.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace LorsaZo.Business
{
    [Serializable]
    public class CurrenciesClass : BATBusinessCollectionBase
    {
        public CurrenciesClass() : base(typeof(CurrencyClass)) 
        {
            IsAutoFetched = false;
            Sorted = false;
            List<CultureInfo> lUserDefined = new List<CultureInfo>(CultureInfo.GetCultures(CultureTypes.UserCustomCulture));
            foreach (CultureInfo lCultureInfo in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
            {
                if(!lUserDefined.Contains(lCultureInfo)) Add(lCultureInfo.LCID, new CurrencyClass(lCultureInfo));
            }
        }
    }
}
