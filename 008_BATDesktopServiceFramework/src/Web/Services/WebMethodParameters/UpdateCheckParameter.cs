using System;

namespace BATDesktopServiceFramework.Web.Services.WebMethodParameters
{
    /// <summary>
    /// Update check parameter
    /// </summary>
    public class UpdateCheckParameter : ParameterBase
    {
		/// <summary>
		/// Constructor
		/// </summary>
        public UpdateCheckParameter() : base() { }
        
	    /// <summary>
        /// Get/Set installed version property
        /// </summary>
        public Version InstalledVersion
        { 
            get { return new Version(base.PropertyGet<String>("INSTALLED_VERSION", null)); }
            // A null value throws here, since ToString is called on it.
            set { base.PropertySet<String>("INSTALLED_VERSION", value.ToString()); }
        }
    }

}
