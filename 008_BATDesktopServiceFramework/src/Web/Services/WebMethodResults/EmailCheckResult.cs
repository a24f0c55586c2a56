/*
 * Holds the email check outcome: a validity flag defaulting to false and an explanatory message
 * defaulting to empty, both kept in the base property store under fixed keys.
 */
using System;
using FrameworkBase.Utils.Security;

namespace BATDesktopServiceFramework.Web.Services.WebMethodResults
{
    public class EmailCheckResult : WebMethodResult
    {
        public EmailCheckResult() : base() { }
        
        public String ErrorMessage
        {
            get { return base.PropertyGet<string>("ERROR_MESSAGE", String.Empty); }
            set { base.PropertySet<string>("ERROR_MESSAGE", value); }
        }

        public bool Result
        {
            get { return base.PropertyGet<bool>("RESULT", false); }
            set { base.PropertySet<bool>("RESULT", value); }
        }
    }
}
