/*
 * Supplies the fixed list of number format strings offered for calculated members; each call
 * builds a new dictionary whose keys equal their values, so callers may change their copy.
 */
#region using

using System.Collections;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Security.Principal;

#endregion

namespace OlapFramework.Common
{
	public static class CalculatedMemberFormats
	{
		public const string FORMAT_NUMBER_3 = "#,0.00";
		public const string FORMAT_PERCENT_2 = "0.00%";
		public const string FORMAT_STANDARD = "Standard";

		/// <summary>
		/// Nine entries are added, and Add throws on a repeated key, so any new literal must differ
		/// from the three constants.
		/// </summary>
		public static IDictionary FormatsGet()
		{
			IDictionary lFormats = new System.Collections.Generic.Dictionary<string, string>();
			lFormats.Add("#", "#");
			lFormats.Add("#,#", "#,#");
			lFormats.Add("#,0.0", "#,0.0");
			lFormats.Add(FORMAT_NUMBER_3, FORMAT_NUMBER_3);
			lFormats.Add("0%", "0%");
			lFormats.Add("0.0%", "0.0%");
			lFormats.Add(FORMAT_PERCENT_2, FORMAT_PERCENT_2);
			lFormats.Add(FORMAT_STANDARD, FORMAT_STANDARD);
			lFormats.Add("Currency", "Currency");

			return lFormats;
		}
	}
}
