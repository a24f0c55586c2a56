using System;
using System.Xml;
using FrameworkBase.Utils;

namespace LorsaZo.Business.Settings
{
	/// <summary>
	/// Reprezentuje nastavení procedury řazení (sortu) v nějakém view.
	/// </summary>
	[Serializable()]
	public class SortOrderSettings : SettingsBase
	{
		// Constants ------

		/// <summary>
		/// XML definition of the node. Used in reading from configuration.
		/// </summary>
		private const string XML_ATTRIBUTE_ACTIVE = "Active";
		/// <summary>
		/// Name has no setter. It is set only by the constructor or by Load.
		/// </summary>
		private const string XML_ATTRIBUTE_NAME = "Name";

		/// <summary>
		/// Default setting of the procedure.
		/// </summary>
		private bool _Active = true;
		private string _Name = string.Empty;

		// Contructors ----

		internal SortOrderSettings(XmlNode aNode)
			:
			base(aNode,
				 true)
		{
		}

		public SortOrderSettings(Boolean aActive,
								 String aName,
								 XmlNode aXmlConfiguration)
			:
			base (aXmlConfiguration)
		{
			Active = aActive;
			_Name = aName;
		}

		// Override members -----

		public override void Load(XmlNode aNode)
		{
			base.Load (aNode);

			// Attributes come from the same node whose first child the base stores. A missing
			// Active gives true and a missing Name gives an empty string.
			Active = XmlUtils.AttributeBoolGet(aNode,
												XML_ATTRIBUTE_ACTIVE,
												true);
			_Name = XmlUtils.AttributeStringGet(aNode,
												XML_ATTRIBUTE_NAME,
												string.Empty);
		}

		public override XmlNode Save(XmlNode aNode)
		{
			// Attributes go on aNode and the base appends the configuration copy as a child. Load
			// picks the first child, so aNode should have no children yet.
			XmlUtils.AttributeValueSet(aNode,
										XML_ATTRIBUTE_ACTIVE,
										Active);
			XmlUtils.AttributeValueSet(aNode,
										XML_ATTRIBUTE_NAME,
										Name);
			return base.Save (aNode);
		}

		// Props. ------

		public bool Active {
			get {
				return this._Active;
			}
			set {
				this._Active = value;
			}
		}

		public string Name {
			get {
				return this._Name;
			}
		}
	}
}
