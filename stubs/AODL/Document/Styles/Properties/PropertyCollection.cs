// Stand-in for AODL.Document.Styles.Properties.PropertyCollection (AODL, OpenDocument library): adds property elements to their style node.
using System.Collections.Generic;
using System.Xml;

namespace AODL.Document.Styles.Properties
{
	public class PropertyCollection : List<IProperty>
	{
		private readonly XmlNode _StyleNode;

		internal PropertyCollection(XmlNode aStyleNode)
		{
			_StyleNode = aStyleNode;
		}

		public new void Add(IProperty aProperty)
		{
			base.Add(aProperty);
			_StyleNode.AppendChild(aProperty.Node);
		}
	}
}
