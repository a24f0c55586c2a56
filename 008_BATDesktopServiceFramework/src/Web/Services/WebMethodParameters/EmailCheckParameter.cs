/*
 * Carries the email address to validate; it is stored under the "EMAIL" key and reads as empty
 * when unset.
 */
using System;

namespace BATDesktopServiceFramework.Web.Services.WebMethodParameters
{
    public class EmailCheckParameter : ParameterBase
    {
        public EmailCheckParameter() : base() { }
        
        public String Email
        { 
            get { return base.PropertyGet<String>("EMAIL", String.Empty); }
            set { base.PropertySet<String>("EMAIL", value); }
        }

    }
}
