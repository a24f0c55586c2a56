/*
 * List of sites with lookup and removal keyed by site path, compared case-insensitively under the
 * current culture.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace LorsaZo.AppSettings
{
	[Serializable]
	[XmlRoot("SiteInfos")]
	public class SiteInfos : List<SiteInfo>
	{
		public SiteInfos()
		{
		}

		public SiteInfo FindByPath(string aPath)
		{
			return Find(delegate(SiteInfo aSiteInfo) { return string.Equals(aPath, aSiteInfo.SitePath, StringComparison.CurrentCultureIgnoreCase); });
		}

		public bool RemoveByPath(string aPath)
		{
			SiteInfo LSiteInfo = FindByPath(aPath);
			if (LSiteInfo == null)
				return false;

			// Removes only the first match; returns false when no entry has the path.
			Remove(LSiteInfo);
			return true;
		}
	}
}
