/*
 * One installer package for a version: its installation type and file path, both stored as XML
 * attributes. Caption returns the enum name and, because it has no setter, is not serialized.
 */
using System;
using System.Xml.Serialization;

namespace BATDesktopServiceFramework.Utils
{
	[Serializable]
	public class UpdatePackageInfo
	{
		#region Private
		private InstallationType _InstallType;
		private string _Path;
		#endregion

		#region Public
		public UpdatePackageInfo()
		{ }

		[XmlAttribute(@"InstallationType")]
		public InstallationType InstallType
		{
			get
			{
				return _InstallType;
			}
			set
			{
				_InstallType = value;
			}
		}

		[XmlAttribute(@"Path")]
		public string Path
		{
			get
			{
				return _Path;
			}
			set
			{
				_Path = value;
			}
		}

		public string Caption
		{
			get
			{
				return InstallType.ToString();
			}
		}
		#endregion
	}
}
