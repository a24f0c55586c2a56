using System.Xml;

namespace FrameworkBase.Utils
{
	/// <summary>
	/// An object whose settings are held as an XML node.
	/// </summary>
	public interface IXmlConfiguration
	{
		XmlNode XmlConfiguration { get; }
	}
}
