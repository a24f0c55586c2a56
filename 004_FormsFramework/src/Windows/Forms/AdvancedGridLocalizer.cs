using DevExpress.XtraGrid.Localization;
using FrameworkBase.Utils;
using System.Reflection;

namespace FormsFramework.Windows.Forms
{
	/// <summary>
	/// Grid localizer that reads its strings from the assembly resources.
	/// </summary>
	public class AdvancedGridLocalizer : GridLocalizer
	{
		public AdvancedGridLocalizer()
		{
		}

		/// <summary>
		/// overrides subclass by returning localized string.
		/// </summary>
		/// <param name="aID"></param>
		/// <returns></returns>
		public override string GetLocalizedString(GridStringId aID)
		{
			const string RESOURCE_PREFIX = @"GridLocalizer_GridStringId_";
			// The key is the prefix plus the enum name. For example,
			// GridStringId.MenuColumnSortAscending reads
			// GridLocalizer_GridStringId_MenuColumnSortAscending from this assembly.
			string localized = ResourceUtils.StringGet(RESOURCE_PREFIX + aID.ToString(), typeof(AdvancedGridLocalizer).Assembly);
			// A missing or empty resource falls back to the built-in grid text.
			return string.IsNullOrEmpty(localized) ?
				base.GetLocalizedString(aID) : localized;
		}

		/// <summary>
		/// overrides subclass by returning UICulture Language.
		/// </summary>
		public override string Language
		{
			get 
			{ 
				return System.Threading.Thread.CurrentThread.CurrentUICulture.DisplayName;
			}
		}
	}
}
