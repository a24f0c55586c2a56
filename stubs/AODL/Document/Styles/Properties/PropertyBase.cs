// Stand-in for the property classes of AODL.Document.Styles.Properties (AODL, OpenDocument library): one properties element of a cell style.
using System.Xml;

namespace AODL.Document.Styles.Properties
{
	public abstract class PropertyBase : IProperty
	{
		private readonly CellStyle _Style;

		protected PropertyBase(CellStyle aStyle, string aElementName)
		{
			_Style = aStyle;
			Node = aStyle.Document.CreateNode(aElementName, "style");
		}

		protected void AttributeSet(string aName, string aPrefix, string aValue)
		{
			Node.Attributes.Append(_Style.Document.CreateAttribute(aName, aPrefix)).Value = aValue;
		}

		protected string AttributeGet(string aQualifiedName)
		{
			XmlAttribute lAttribute = Node.Attributes[aQualifiedName];
			return lAttribute == null ? null : lAttribute.Value;
		}

		public XmlNode Node { get; private set; }
	}
}
