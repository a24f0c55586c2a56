// Stand-in for AODL.Document.Styles.IStyle (AODL, OpenDocument library): a style with its XML node.
using System.Xml;

namespace AODL.Document.Styles
{
	public interface IStyle
	{
		XmlNode Node { get; }
	}
}
