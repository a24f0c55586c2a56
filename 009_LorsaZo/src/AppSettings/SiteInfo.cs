/*
 * XML-serializable site record: host header and path as attributes, plus cached config strings as
 * CachedConfig items.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace LorsaZo.AppSettings
{
	[Serializable]
	[XmlRoot("SiteInfo")]
	public class SiteInfo
	{
		List<string> _CachedConfigs;

		string FHostHeader;
		string FSitePath;

		public SiteInfo()
		{
		}

		[XmlAttribute("HostHeader")]
		public string HostHeader
		{
			get { return FHostHeader; }
			set { FHostHeader = value; }
		}

		[XmlAttribute("SitePath")]
		public string SitePath
		{
			get { return FSitePath; }
			set { FSitePath = value; }
		}

		[XmlArray("CachedConfigs"), XmlArrayItem("CachedConfig")]
		public List<string> CachedConfigs
		{
			// Created on first read, so the getter never returns null, even after null is
			// assigned.
			get { return _CachedConfigs ?? (_CachedConfigs = new List<string>()); }
			set { _CachedConfigs = value; }
		}
	}
}
