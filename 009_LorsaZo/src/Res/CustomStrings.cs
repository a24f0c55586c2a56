using System.Globalization;
using System.Resources;

namespace LorsaZo.Res
{
	/// <summary>
	/// The product's custom strings (table LorsaZo.StringsCustom): product group, company and error mail address,
	/// and the formatting of custom texts that name them.
	/// </summary>
	public sealed class CustomStrings
	{
		#region Variables
		private static readonly CustomStrings _Instance = new CustomStrings();
		private readonly ResourceManager _ResourceManager = new ResourceManager("LorsaZo.StringsCustom", typeof(CustomStrings).Assembly);
		#endregion

		private CustomStrings()
		{
		}

		#region Methods
		private string StringGet(string aName)
		{
			return _ResourceManager.GetString(aName, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Handler of ResourceUtils.EventCustomStringFormat: puts the custom values in place of their names in braces.
		/// </summary>
		public string OnEventCustomStringFormat(string aText)
		{
			return aText == null ? null : aText.Replace("{ProductGroupName}", ProductGroupName).Replace("{AssemblyCompany}", AssemblyCompany).Replace("{EMailError}", EMailError);
		}
		#endregion

		#region Properties
		public static CustomStrings Instance
		{
			get { return _Instance; }
		}

		public string AssemblyCompany
		{
			get { return StringGet("AssemblyCompany"); }
		}

		public string EMailError
		{
			get { return StringGet("EMailError"); }
		}

		public string ProductGroupName
		{
			get { return StringGet("ProductGroupName"); }
		}
		#endregion
	}
}
