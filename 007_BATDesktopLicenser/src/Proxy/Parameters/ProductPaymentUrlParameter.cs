/*
 * Request body for ProductPaymentUrlGet, holding a language LCID, a discount flag and a discount
 * Guid in the keyed store. When unset they read back as 0, false and Guid.Empty. Those are the
 * values the executor's one-argument overload sends.
 */
namespace BATDesktopLicenser.Proxy.Parameters
{
    [System.Serializable]
    public class ProductPaymentUrlParameter : ParameterBase
    {
        private const string PROP_LANGUAGE = "LANGUAGE";
        private const string PROP_IS_DISCOUNT = "IS_DISCOUNT";
        private const string PROP_GUID = "GUID";
        public ProductPaymentUrlParameter()
            : base()
        { }

        public int Language
        {
            get { return PropertyGet<int>(PROP_LANGUAGE, 0); }
            set { PropertySet<int>(PROP_LANGUAGE, value); }
        }

        public bool IsDiscount
        {
            get { return PropertyGet<bool>(PROP_IS_DISCOUNT, false); }
            set { PropertySet<bool>(PROP_IS_DISCOUNT, value); }
        }

        public System.Guid DiscountGuid
        {
            get { return PropertyGet<System.Guid>(PROP_GUID, System.Guid.Empty); }
            set { PropertySet<System.Guid>(PROP_GUID, value); }
        }
    }
}
