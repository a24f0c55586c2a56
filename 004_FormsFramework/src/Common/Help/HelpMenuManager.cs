/*
 * Builds help menu items from HelpMap, with one button per registered help file, each wired to its
 * own HelpFileMenuCommand. With exactly one language the buttons are returned flat. With several,
 * each language becomes a submenu captioned with its culture's native name. MenuCommandGet is the
 * point where subclasses supply the command for each file.
 */
using System.Collections.Generic;
using DevExpress.XtraBars;
using FormsFramework.Windows.Forms;
using FrameworkBase.Help;
using FrameworkBase.Utils;

namespace FormsFramework.Common.Help
{
	public class HelpMenuManager
	{
		#region Private Methods

		private AdvancedBarButtonItem HelpFileBarButtonItemBuild(HelpFileDescription aFile, BarManagerHolder aManagerHolder)
		{
			AdvancedBarButtonItem barButtonItem = aManagerHolder.AdvancedBarButtonItemCreate();
			barButtonItem.Caption = aFile.Caption;
			// A new command object is made for each file, and the subscribed delegate keeps it
			// alive for as long as the button holds the handler.
			barButtonItem.ItemClick += new ItemClickEventHandler(MenuCommandGet(aFile).Execute);
			return barButtonItem;
		}

		private AdvancedBarButtonItem[] HelpFilesBarButtonItemsBuild(HelpLanguageDescription aLanguage, string aLanguageTitle, BarManagerHolder aManagerHolder)
		{
			List<AdvancedBarButtonItem> items = new List<AdvancedBarButtonItem>();

			foreach (HelpFileDescription file in aLanguage.RegisteredFiles)
			{
				items.Add(HelpFileBarButtonItemBuild(file, aManagerHolder));
			}

			return items.ToArray();
		}

		private AdvancedBarSubItem HelpFilesBarSubItemCreate(HelpLanguageDescription aLanguage, string aLanguageTitle, BarManagerHolder aManagerHolder)
		{
			AdvancedBarSubItem item = aManagerHolder.AdvancedBarSubItemCreate();
			item.Caption = aLanguageTitle;
			item.AddItems(HelpFilesBarButtonItemsBuild(aLanguage, aLanguageTitle, aManagerHolder));
			return item;
		}

		#endregion Private Methods

		#region Protected Methods

		/// <summary>
		/// Override to return a subclass of HelpFileMenuCommand. It is called once per file while
		/// the buttons are built.
		/// </summary>
		protected virtual HelpFileMenuCommand MenuCommandGet(HelpFileDescription aFile)
		{
			return new HelpFileMenuCommand(aFile.LocalPath);
		}

		#endregion Protected Methods

		#region Public Methods

		public BarItem[] ItemsGet(BarManagerHolder aManagerHolder)
		{
			List<BarItem> list = new List<BarItem>();

			foreach (HelpLanguageDescription language in HelpMap.Languages)
			{
				// The CultureInfo constructor throws for an unknown culture, so one bad LanguageID
				// stops the whole menu build.
				System.Globalization.CultureInfo cultureInfo = new System.Globalization.CultureInfo(language.LanguageID);
				// Two languages give two submenus, each holding its own files. One language puts
				// its file buttons directly in the list, and its title is not shown. No languages
				// give an empty array.
				if (HelpMap.Languages.Count == 1)
				{
					list.AddRange(HelpFilesBarButtonItemsBuild(language, (StringUtils.CultureInfoNativeNameGet(cultureInfo)), aManagerHolder));
				}
				else
				{
					list.Add(HelpFilesBarSubItemCreate(language, (StringUtils.CultureInfoNativeNameGet(cultureInfo)), aManagerHolder));
				}
			}
			return list.ToArray();
		}

		#endregion Public Methods
	}
}
