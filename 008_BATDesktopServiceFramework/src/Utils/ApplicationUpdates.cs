/*
 * XML root of the updates list, read and written by XmlSerializer: a caption plus one
 * UpdateVersionInfo per published version. Lookups scan the list in order and return the first
 * entry whose parsed Version equals the key.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BATDesktopServiceFramework.Utils
{
	[Serializable]
	public class ApplicationUpdates
	{
		#region Private
		private string _Caption;
		private List<UpdateVersionInfo> _Updates;
		#endregion

		#region Public
		public ApplicationUpdates()
		{}
		#endregion

		#region Public API
		public bool Contains(Version aVersion)
		{
			if (_Updates != null)
			{
				foreach (UpdateVersionInfo item in _Updates)
				{
					if(item.Version == aVersion)
					{
						return true;
					}
				}
			}
			return false;
		}
		#endregion

		#region Public Mebers
		[XmlAttribute(@"Caption")]
		public string Caption
		{
			get
			{
				return _Caption;
			}
			set
			{
				_Caption = value;
			}
		}

		[XmlArray(@"UpdateVersions")]
		[XmlArrayItem(@"UpdateVersion")]
		public List<UpdateVersionInfo> Updates
		{
			get
			{
				if (_Updates == null)
				{
					_Updates = new List<UpdateVersionInfo>();
				}
				return _Updates;
			}
			set
			{
				_Updates = value;
			}
		}

		/// <summary>
		/// Returns null when no entry matches, which is why UpdateSave calls Contains first.
		/// </summary>
		public UpdateVersionInfo this[Version aVersion]
		{
			get
			{
                if (_Updates != null)
                {
                    foreach (UpdateVersionInfo item in _Updates)
                    {
                        if (item.Version == aVersion)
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
