/*
 * Reports newer releases found by an update check: one major and one minor version, each read as
 * null when unset or when the check found nothing newer than the installed version.
 */
using System;
using FrameworkBase.Utils.Security;

namespace BATDesktopServiceFramework.Web.Services.WebMethodResults
{
    public class UpdateCheckResult : WebMethodResult
    {
        public UpdateCheckResult() : base() { }
        
        public System.Version NewerMajorVersion
        {
            get { return base.PropertyGet<System.Version>("NEWER_MAJOR_VERSION", null); }
            set { base.PropertySet<System.Version>("NEWER_MAJOR_VERSION", value); }
        }

        public System.Version NewerMinorVersion
        {
            get { return base.PropertyGet<System.Version>("NEWER_MINOR_VERSION", null); }
            set { base.PropertySet<System.Version>("NEWER_MINOR_VERSION", value); }
        }
    }
}
