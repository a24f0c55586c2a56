/*
 * One published version with its packages. UpdateSave keeps at most one package per installation
 * type. The version is stored in XML as the text attribute Version and is parsed into
 * System.Version on every read. Lookups by installation type scan the package list and return the
 * first match.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BATDesktopServiceFramework.Utils
{
	[Serializable]
	public class UpdateVersionInfo
	{
		#region Private
		private string _VersionString;
		private List<UpdatePackageInfo> _Updates;
		#endregion

		#region Public
		public UpdateVersionInfo()
		{}

		public bool ContainsInstallationType(InstallationType aInstallationType)
		{
			if (_Updates != null)
			{
				foreach (UpdatePackageInfo info in _Updates)
				{
					if (info.InstallType == aInstallationType)
					{
						return true;
					}
				}
			}
			return false;
		}

		[XmlArray(@"PackageInfos")]
		[XmlArrayItem(@"PackageInfo")]
		public List<UpdatePackageInfo> Updates
		{
			get
			{
				if (_Updates == null)
				{
					_Updates = new List<UpdatePackageInfo>();
				}
				return _Updates;
			}
			set
			{
				_Updates = value;
			}
		}

		[XmlAttribute(@"Version")]
		public string VersionString
		{
			get
			{
				return _VersionString;
			}
			set
			{
				_VersionString = value;
			}
		}
      
		[XmlIgnore]
		public Version Version
		{
			get
			{
				if (string.IsNullOrEmpty(_VersionString) == false)
				{
					return new Version(_VersionString);
				}
				return null;
			}
			set
			{
				_VersionString = value == null ? null : value.ToString();
			}
		}

		/// <summary>
		/// Returns null when no package has that type, so callers check ContainsInstallationType
		/// first.
		/// </summary>
		public UpdatePackageInfo this[InstallationType aInstallationType]
		{
			get
			{
                if (_Updates != null)
                {
                    foreach (UpdatePackageInfo item in _Updates)
                    {
                        if (item.InstallType == aInstallationType)
                        {
                            return item;
                        }
                    }
                }
                return null;
			}
		}
		#endregion
	}
}
