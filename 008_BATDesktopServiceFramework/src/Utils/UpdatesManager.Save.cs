using System.Configuration;
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace BATDesktopServiceFramework.Utils
{
	public static partial class UpdatesManager
	{
		/// <summary>
		/// Writes the catalogue back to the file named by the UpdatesListFile app setting, in the
		/// form ProcessUpdatesFile reads.
		/// </summary>
		private static void UpdatesSave()
		{
			using (StreamWriter sw = new StreamWriter(ConfigurationSettings.AppSettings[@"UpdatesListFile"], false, Encoding.UTF8))
			{
				new XmlSerializer(typeof(ApplicationUpdates)).Serialize(sw, _InstallersTAble);
			}
		}
	}
}
