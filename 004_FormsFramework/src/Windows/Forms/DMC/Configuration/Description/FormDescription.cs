/*
 * Describes one form read from its XML element, together with its optional panel buttons.
 * ActionAssign forwards the action table to each panel button so that their actions and captions
 * are resolved. PanelButtons stays null when the element has no PanelButtons child.
 */
using System.Xml;
using FrameworkBase.Collections;
using FrameworkBase.Utils;


namespace FormsFramework.Windows.Forms.DMC.Configuration.Description
{
	/// <summary>
	/// XmlConfiguration for DMC Forms
	/// </summary>
	public class FormDescription : DescriptionBase
	{
		private ButtonDescription[] _PanelButtons;

		/// <param name="aXmlNode"></param>
		public FormDescription(XmlNode aXmlNode) : base(aXmlNode)
		{
		}

		/// <param name="aXmlNode"></param>
		protected override void Load(XmlNode aXmlNode)
		{
			base.Load(aXmlNode);
			XmlNode _PanelButtonsNode = XmlUtils.ChildNodeFind(aXmlNode, "PanelButtons");
			if (_PanelButtonsNode != null)
			{
				// The buttons are the Button children of the PanelButtons element, not of the form
				// element.
				_PanelButtons = ButtonsLoad(_PanelButtonsNode);
			}
		}

		/// <param name="aActions"></param>
		public override void ActionAssign(NameValueCollectionEx aActions)
		{
			base.ActionAssign(aActions);
			if (PanelButtons != null)
			{
				foreach (ButtonDescription _Button in PanelButtons)
				{
					_Button.ActionAssign(aActions);
				}
			}
		}

		/// <summary>
		/// Button Container
		/// </summary>
		public ButtonDescription[] PanelButtons
		{
			get
			{
				return _PanelButtons;
			}
		}
	}
}
