/*
 * Describes one button read from a Button element: its size, kind and the command name of the
 * action it triggers. Load only stores the command string. ActionAssign must be called afterwards
 * with the action table to turn that string into an ActionDescription. When the button has no
 * caption of its own, ActionAssign also takes the action's caption resource ID. Until then Action
 * is null.
 */
using System.Xml;
using FrameworkBase.Collections;
using FrameworkBase.Utils;


namespace FormsFramework.Windows.Forms.DMC.Configuration.Description
{
	/// <summary>
	/// XmlConfiguration for DMC Forms ButtonDescription
	/// </summary>
	public class ButtonDescription : DescriptionBase
	{
		private ActionDescription _Action;
		/// <summary>
		/// Key that ActionAssign looks up in the action table; empty when the ActionCommand
		/// attribute is missing.
		/// </summary>
		private string _actionCommand;
		private int _Height;
		private ActionButtonKind _Kind;
		private int _Width;

		/// <param name="aXmlNode"></param>
		public ButtonDescription(XmlNode aXmlNode) : base(aXmlNode)
		{
		}

		internal ActionButtonKind Kind()
		{
			return _Kind;
		}

		/// <param name="aXmlNode"></param>
		protected override void Load(XmlNode aXmlNode)
		{
			base.Load(aXmlNode);
			_actionCommand = XmlUtils.AttributeStringGet(aXmlNode, "ActionCommand", string.Empty);
			_Height = XmlUtils.AttributeIntGet(aXmlNode, "Height", 0);
			// Kind falls back to ActionButtonKind.Default when the attribute is absent.
			_Kind = (ActionButtonKind)XmlUtils.AttributeEnumGet(aXmlNode, "Kind", typeof(ActionButtonKind), ActionButtonKind.Default);
			_Width = XmlUtils.AttributeIntGet(aXmlNode, "Width", 0);
		}

		/// <param name="aActions"></param>
		public override void ActionAssign(NameValueCollectionEx aActions)
		{
			base.ActionAssign(aActions);
			// Resolves the command against the table passed in. The cast matches ActionsLoad,
			// which stores ActionDescription objects keyed by command.
			_Action = (ActionDescription)aActions[_actionCommand];
			// A caption given on the button itself wins; only an empty CaptionResourceID is
			// replaced by the action's.
			if (CaptionResourceID.Length == 0)
			{
				CaptionResourceIDSet(_Action.CaptionResourceID);
			}
		}

		/// <summary>
		/// Action
		/// </summary>
		public ActionDescription Action
		{
			get
			{
				return _Action;
			}
		}

		/// <summary>
		/// Columns Height
		/// </summary>
		public int Height
		{
			get
			{
				return _Height;
			}
		}

		/// <summary>
		/// Columns Width
		/// </summary>
		public int Width
		{
			get
			{
				return _Width;
			}
		}
	}
}
