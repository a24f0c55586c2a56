/*
 * Describes a hint built from a format string and a list of parameters read from the hint's XML
 * element. Load reads Format, which defaults to "{0}". It then collects each Parameter child,
 * skipping comments and whitespace, into an array in document order.
 */
using System.Collections;
using System.Xml;
using FrameworkBase.Utils;
using FormsFramework.Windows.Forms.DMC.Configuration.Description;


namespace FormsFramework.Windows.Forms.DMC.Configuration
{
	/// <summary>
	/// XmlConfiguration DMC HintConfiguration
	/// </summary>
	public class HintConfiguration : XmlConfigurationBase
	{
		private string _Format;
		private HintParameterDescription[] _Parameters;

		/// <param name="aXmlNode"></param>
		public HintConfiguration(XmlNode aXmlNode) : base(aXmlNode)
		{
		}

		private HintParameterDescription[] ParametersLoad(XmlNode aXmlNode)
		{
			ArrayList _Arr = new ArrayList();
			foreach (XmlNode _Sc in aXmlNode.ChildNodes)
			{
				if (!(_Sc is XmlComment) && !(_Sc is XmlWhitespace) && StringUtils.Equals(_Sc.Name, "Parameter", true))
				{
					_Arr.Add(new HintParameterDescription(_Sc));
				}
			}
			// Always returns an array, which is empty when there are no Parameter children.
			return (HintParameterDescription[])_Arr.ToArray(typeof(HintParameterDescription));
		}

		/// <param name="aXmlNode"></param>
		protected override void Load(XmlNode aXmlNode)
		{
			_Format = XmlUtils.AttributeStringGet(aXmlNode, "Format", "{0}");
			_Parameters = ParametersLoad(aXmlNode);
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
		/// Used Parameters
		/// </summary>
		public HintParameterDescription[] Parameters
		{
			get
			{
				return _Parameters;
			}
		}
	}
}
