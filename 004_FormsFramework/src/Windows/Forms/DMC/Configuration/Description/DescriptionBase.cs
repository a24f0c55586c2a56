using System.Xml;
using FrameworkBase.Collections;
using FrameworkBase.Utils;


namespace FormsFramework.Windows.Forms.DMC.Configuration.Description
{
	/// <summary>
	/// Base XmlConfiguration for DMC BOEditor & BOView Description
	/// </summary>
	public abstract class DescriptionBase : XmlConfigurationBase
	{
		private string _CaptionResourceID;

		/// <param name="aXmlNode"></param>
		protected DescriptionBase(XmlNode aXmlNode) : base (aXmlNode)
		{
		}

		/// <param name="aXmlNode"></param>
		protected override void Load(XmlNode aXmlNode)
		{
			// An absent attribute gives an empty string, which ButtonDescription treats as "take
			// the caption from the action".
			_CaptionResourceID = XmlUtils.AttributeStringGet(aXmlNode, "CaptionResourceID", string.Empty);
		}

		/// <summary>
		/// CaptionResourceIDSet
		/// </summary>
		/// <param name="aCaptionResourceID"></param>
		protected internal void CaptionResourceIDSet(string aCaptionResourceID)
		{
			// Lets ActionAssign replace the caption after Load has run.
			_CaptionResourceID = aCaptionResourceID;
		}

		/// <param name="aActions"></param>
		public virtual void ActionAssign(NameValueCollectionEx aActions)
		{
		}

		/// <summary>
		/// CaptionResourceId
		/// </summary>
		public string CaptionResourceID
		{
			get
			{
				return _CaptionResourceID;
			}
		}
	}
}
