/*
 * Turns each help file description into a HelpFileDownloadMenuCommand, passing its local and
 * remote paths and the stored window, so help menu entries can download their files.
 */
using FormsFramework.Common.Help;
using FrameworkBase.Help;
using System.Windows.Forms;

namespace LorsaZo.Help
{
	public class HelpDownloadMenuManager : HelpMenuManager
	{
		private readonly Control _Window;

		public HelpDownloadMenuManager(Control aWindow)
		{
			this._Window = aWindow;
		}

		protected override HelpFileMenuCommand MenuCommandGet(HelpFileDescription aFile)
		{
			return new HelpFileDownloadMenuCommand(aFile.LocalPath, aFile.RemotePath, this._Window);
		}
	}
}
