/*
 * Gathers name/value facts about the machine, user, runtime, culture and current time in a fixed
 * order when constructed, then renders them as plain text or as XML. The list is filled only by
 * the constructor and only when aFetch is true; otherwise every output comes from an empty list.
 * ToString and ToStringWithEnterTabs share Join and differ only in the separator between name and
 * value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;

namespace FrameworkBase.Utils
{
	/// <summary>
	/// Snapshot of the machine and process an error happened on, attached to error reports.
	/// </summary>
	[Serializable]
	public class SystemInfo
	{
		#region Private Members
		/// <summary>
		/// A list of pairs rather than a dictionary keeps the order the constructor added items in,
		/// and that order is the output order.
		/// </summary>
		private readonly List<KeyValuePair<string, string>> _Items = new List<KeyValuePair<string, string>>();
		#endregion

		#region Ctor
		/// <param name="aFetch">True to read the environment now.</param>
		public SystemInfo(bool aFetch)
		{
			if (!aFetch)
				return;
			ItemAdd("Machine Name", Environment.MachineName);
			ItemAdd("User Name", Environment.UserDomainName + "\\" + Environment.UserName);
			ItemAdd("OS Version", Environment.OSVersion.ToString());
			ItemAdd("64-bit OS", Environment.Is64BitOperatingSystem.ToString());
			ItemAdd("64-bit Process", Environment.Is64BitProcess.ToString());
			ItemAdd("CLR Version", Environment.Version.ToString());
			ItemAdd("Processor Count", Environment.ProcessorCount.ToString());
			ItemAdd("Working Set", Environment.WorkingSet.ToString());
			ItemAdd("Current Directory", Environment.CurrentDirectory);
			ItemAdd("Command Line", Environment.CommandLine);
			ItemAdd("Culture", CultureInfo.CurrentCulture.Name);
			ItemAdd("UI Culture", CultureInfo.CurrentUICulture.Name);
			ItemAdd("Time", DateTime.Now.ToString("u", CultureInfo.InvariantCulture));
		}
		#endregion

		#region Private Methods
		private void ItemAdd(string aName, string aValue)
		{
			_Items.Add(new KeyValuePair<string, string>(aName, aValue));
		}

		private string Join(string aSeparator)
		{
			StringBuilder vText = new StringBuilder();
			foreach (KeyValuePair<string, string> vItem in _Items)
				vText.Append(vItem.Key).Append(aSeparator).Append(vItem.Value).Append(Environment.NewLine);
			return vText.ToString();
		}
		#endregion

		#region Public Methods
		/// <summary>One "name: value" line per item.</summary>
		public override string ToString()
		{
			return Join(": ");
		}

		/// <summary>Each name on its line and its value on the next one after a tab.</summary>
		public virtual string ToStringWithEnterTabs()
		{
			// For an item named "Culture" this yields "Culture:", then a line break and a tab
			// before the value.
			return Join(":\n\t");
		}

		/// <summary>The items as &lt;SystemInfo&gt;&lt;Item Name="…"&gt;value&lt;/Item&gt;…&lt;/SystemInfo&gt;.</summary>
		public virtual string ToStringXml()
		{
			XmlDocument vDocument = new XmlDocument();
			XmlNode vRoot = vDocument.AppendChild(vDocument.CreateElement("SystemInfo"));
			foreach (KeyValuePair<string, string> vItem in _Items)
			{
				XmlNode vNode = XmlUtils.ChildNodeAdd(vRoot, "Item");
				XmlUtils.AttributeValueSet(vNode, "Name", vItem.Key);
				// InnerText escapes markup characters, so a value such as the command line cannot
				// break the XML.
				vNode.InnerText = vItem.Value;
			}
			return vDocument.OuterXml;
		}
		#endregion
	}
}
