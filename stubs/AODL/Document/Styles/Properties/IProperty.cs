// Stand-in for AODL.Document.Styles.Properties.IProperty (AODL, OpenDocument library): a property element of a style.
using System.Xml;

namespace AODL.Document.Styles.Properties
{
	public interface IProperty
	{
		XmlNode Node { get; }
	}
}
