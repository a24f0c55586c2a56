/*
 * Builds a checkout URL from three settable properties. The culture picks a language number, and
 * the discount flag picks one of two product IDs. When the discount flag is set, the discount GUID
 * is added as an extra parameter.
 */
using System;

namespace BATDesktopLicenser.Utils {
    public static class ShareItDefs {
        public const int PRODUCTS_FULL = 300384540;
        public const int PRODUCTS_DISCOUNT = 300384884;
    }

    public class ShareItUrlBuilder {
        #region Misc

        /// <summary>
        /// Only culture 1049 gives 12; 1033 and every other value, including the unset default 0,
        /// give 1.
        /// </summary>
        private int GetLanguageID() {
            switch( this.CultureID ) {
                case 1049:
                    return 12;
                case 1033:
                default:
                    return 1;
            }
        }

        private int GetProductID() {
            return this.IsDiscount ? ShareItDefs.PRODUCTS_DISCOUNT : ShareItDefs.PRODUCTS_FULL;
        }

        #endregion

        #region URL Get

        /// <summary>
        /// For example, with no discount and CultureID 1049 the result ends in
        /// checkout.html?PRODUCT[300384540]=1&amp;languageid=12. With a discount,
        /// HADD[300384884][DiscountID]= followed by the GUID is inserted before languageid.
        /// </summary>
        public String UrlGet() {
            if( this.IsDiscount ) {
                return String.Format( @"https://secure.shareit.com/shareit/checkout.html?{0}[{1}]={2}&{3}[{1}][{4}]={5}&{6}={7}",
                    "PRODUCT", this.GetProductID(), 1, "HADD", "DiscountID", this.DiscountGuid, "languageid", this.GetLanguageID() );
            }

            return String.Format( @"https://secure.shareit.com/shareit/checkout.html?{0}[{1}]={2}&{3}={4}", "PRODUCT", this.GetProductID(), 1, "languageid", this.GetLanguageID() );
        }

        #endregion

        #region Properties

        public Int32 CultureID { get; set; }

        public Boolean IsDiscount { get; set; }

        public Guid DiscountGuid { get; set; }

        #endregion
    }
}
