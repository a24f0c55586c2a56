/*
 * Groups the optional form descriptions for the Clone, Edit, New and View modes of a DMC. The base
 * constructor runs Load first, which creates a FormDescription for each mode whose child element
 * exists. Only then does this constructor store the action table and call Initiate, which resolves
 * actions for every form that was created. Modes without an element remain null.
 */
using System.Xml;
using FrameworkBase.Collections;
using FrameworkBase.Utils;
using FormsFramework.Windows.Forms.DMC.Configuration.Description;


namespace FormsFramework.Windows.Forms.DMC.Configuration
{
	/// <summary>
	/// XmlConfiguration DMC Forms
	/// </summary>
	public class FormConfiguration : XmlConfigurationBase
	{
		private NameValueCollectionEx _Actions;
		private FormDescription _Clone;
		private FormDescription _Edit;
		private FormDescription _New;
		private FormDescription _View;

		/// <param name="aXmlNode"></param>
		/// <param name="aActions"></param>
		public FormConfiguration(XmlNode aXmlNode, NameValueCollectionEx aActions) : base(aXmlNode)
		{
			// Assigned after base(aXmlNode) has already run Load, so Load cannot use _Actions;
			// resolving actions is left to Initiate.
			_Actions = aActions;
			Initiate();
		}

		private void Initiate()
		{
			// Each mode is checked for null because its element may be absent.
			if (Clone != null)
			{
				Clone.ActionAssign(_Actions);
			}
			if (Edit != null)
			{
				Edit.ActionAssign(_Actions);
			}
			if (New != null )
			{
				New.ActionAssign(_Actions);
			}
			if (View != null)
			{
				View.ActionAssign(_Actions);
			}
		}

		/// <summary>
		/// Returns null when aXmlNode has no child named aName.
		/// </summary>
		private FormDescription FormDescriptionCreate(XmlNode aXmlNode, string aName)
		{
			XmlNode _Node = XmlUtils.ChildNodeFind(aXmlNode, aName);
			if (_Node != null)
			{
				return new FormDescription(_Node);
			}
			else
			{
				return null;
			}
		}

		/// <param name="aXmlNode"></param>
		protected override void Load(XmlNode aXmlNode)
		{
			_Clone = FormDescriptionCreate(aXmlNode, "Clone");
			_Edit = FormDescriptionCreate(aXmlNode, "Edit");
			_New = FormDescriptionCreate(aXmlNode, "New");
			_View = FormDescriptionCreate(aXmlNode, "View");
		}

		/// <summary>
		/// Cloned BusinessObject Forms
		/// </summary>
		public FormDescription Clone
		{
			get
			{
				return _Clone;
			}
		}

		/// <summary>
		/// Edit BusinessObject Forms
		/// </summary>
		public FormDescription Edit
		{
			get
			{
				return _Edit;
			}
		}

		/// <summary>
		/// New BusinessObject Forms
		/// </summary>
		public FormDescription New
		{
			get
			{
				return _New;
			}
		}

		/// <summary>
		/// View BusinessObject Forms
		/// </summary>
		public FormDescription View
		{
			get
			{
				return _View;
			}
		}
	}

}
