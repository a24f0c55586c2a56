using System;
using System.Collections.Generic;
using FrameworkBase.Utils;
using System.Drawing.Imaging;
using System.Drawing;

namespace BATDesktopServiceFramework.Web.Services.WebMethodParameters
{
    /// <summary>
    /// Error log parameter
    /// </summary>
    public class ErrorLogParameter : ParameterBase
    {
		/// <summary>
		/// Constructor
		/// </summary>
        public ErrorLogParameter() : base() { }
        
	    /// <summary>
        /// Get/Set user email property
        /// </summary>
		public String Email
		{ 
			// Empty string when never set, so the mail body shows a blank value.
			get { return base.PropertyGet<String>("EMAIL", String.Empty); }
			set { base.PropertySet<String>("EMAIL", value); }
		}
    
        /// <summary>
        /// Get/Set error log message property
        /// </summary>
        public String Message
        {
            // Empty string when never set; becomes the "Message" line of the mail body.
            get { return base.PropertyGet<String>("MESSAGE", String.Empty); }
            set { base.PropertySet<String>("MESSAGE", value); }
        }

		/// <summary>
        /// Get/Set User user name property
        /// </summary>
        public String Name
        {
            get { return base.PropertyGet<String>("NAME", String.Empty); }
            set { base.PropertySet<String>("NAME", value); }
        }

        /// <summary>
        /// Get/Set user phone property
        /// </summary>
        public String Phone
        {
            get { return base.PropertyGet<String>("PHONE", String.Empty); }
            set { base.PropertySet<String>("PHONE", value); }
        }

		/// <summary>
        /// Get/Set screen shots property
        /// </summary>
        public List<Bitmap> ScreenShots
        {
            // Null when never set; ErrorLog iterates it directly, so callers must supply a list,
            // even an empty one.
            get { return base.PropertyGet<List<Bitmap>>("SCREENSHOTS", null); }
            set { base.PropertySet<List<Bitmap>>("SCREENSHOTS", value); }
        }

		/// <summary>
		/// Gets or sets a list of zip attachments
		/// </summary>
		public List<ZipAttachment> ZipAttachments
		{
			// Null when never set; ErrorLog iterates it directly, so callers must supply a list,
			// even an empty one.
			get { return base.PropertyGet<List<ZipAttachment>>("ZIP_ATTACHMENTS", null); }
			set { base.PropertySet<List<ZipAttachment>>("ZIP_ATTACHMENTS", value); }
		}

    }
}
