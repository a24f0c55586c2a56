using System.Xml;
using FrameworkBase.Utils;


namespace FormsFramework.Windows.Forms.DMC.Configuration.Description
{
	/// <summary>
	/// XmlConfiguration for DMC Forms HintParameterDescription
	/// </summary>
	public class HintParameterDescription : DescriptionBase
	{
		private string _Format;
		private string _Name;

		/// <param name="aXmlNode"></param>
		public HintParameterDescription(XmlNode aXmlNode) : base(aXmlNode)
		{
		}

		/// <param name="aXmlNode"></param>
		protected override void Load(XmlNode aXmlNode)
		{
			base.Load(aXmlNode);
			_Name = XmlUtils.AttributeStringGet(aXmlNode, "Name", string.Empty);
			// The default "{0}" shows the value unchanged, e.g. 42 becomes "42".
			_Format = XmlUtils.AttributeStringGet(aXmlNode, "Format", "{0}");
		}

		/// <summary>
		/// Format
		/// </summary>
		public string Format
		{
			get
			{
				return _Format;
			}
		}

		/// <summary>
		/// Name or full Name of BusinessObject Value
		/// </summary>
		public string Name
		{
			get
			{
				return _Name;
			}
		}
	}
}
