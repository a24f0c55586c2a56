/*
 * Records which export targets may be used: Word, two Excel variants, OpenOffice, PDF and images.
 * The flags are set once by a constructor and kept in readonly fields, so an instance cannot
 * change after creation.
 */
#region using

using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Security.Principal;

#endregion


namespace OlapFramework.Common
{
	public class ExportsAllowed
	{
		/// <summary>
		/// With no arguments every one of the six exports is allowed.
		/// </summary>
		public ExportsAllowed() : this(true, true, true, true, true, true)
		{
		}

		public ExportsAllowed(bool aWordAllowed, bool aExcel2000Allowed, bool aExcel2007Allowed, bool aOpenOfficeAllowed,
		                      bool aPDFAllowed, bool aImagesAllowed)
		{
			this._WordAllowed = aWordAllowed;
			// The Excel2000 argument is kept in _Excel2002Allowed, and the Excel2000Allowed
			// property reads it back from that field.
			this._Excel2002Allowed = aExcel2000Allowed;
			this._Excel2007Allowed = aExcel2007Allowed;
			this._OpenOfficeAllowed = aOpenOfficeAllowed;
			this._PDFAllowed = aPDFAllowed;
			this._ImagesAllowed = aImagesAllowed;
		}

		public bool WordAllowed
		{
			get { return this._WordAllowed; }
		}

		public bool Excel2000Allowed
		{
			get { return this._Excel2002Allowed; }
		}

		public bool Excel2007Allowed
		{
			get { return this._Excel2007Allowed; }
		}

		public bool OpenOfficeAllowed
		{
			get { return this._OpenOfficeAllowed; }
		}

		public bool PDFAllowed
		{
			get { return this._PDFAllowed; }
		}

		public bool ImagesAllowed
		{
			get { return this._ImagesAllowed; }
		}

		#region Приватные члены класса OlapFramework.Common.ExportsAllowed

		private readonly bool _WordAllowed;
		private readonly bool _Excel2002Allowed;
		private readonly bool _Excel2007Allowed;
		private readonly bool _OpenOfficeAllowed;
		private readonly bool _PDFAllowed;
		private readonly bool _ImagesAllowed;

		#endregion
	}
}
