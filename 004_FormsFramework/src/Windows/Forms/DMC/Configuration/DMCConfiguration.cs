/*
 * Reads the root configuration for a DMC from an XML resource embedded in an assembly and exposes
 * its parts: the shared action table, the grid configuration, four optional business-object editor
 * configurations and an optional form configuration. The base constructor loads the resource and
 * calls Load. Load builds the action table first and then passes that same table to every child
 * configuration it creates, so actions named anywhere in the file resolve against one collection.
 * Parts whose element is missing stay null, except the grid, which Load always constructs.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.Xml;
using FrameworkBase.Collections;
using FrameworkBase.Utils;
using FormsFramework.Windows.Forms.DMC.Configuration.Description;


namespace FormsFramework.Windows.Forms.DMC.Configuration
{
	/// <summary>
	/// XmlConfiguration for DMC
	/// </summary>
	[Serializable]
	public class DMCConfiguration : XmlConfigurationBase
	{
		/// <summary>
		/// Filled before any other part in Load, because every child configuration is constructed
		/// with it.
		/// </summary>
		private NameValueCollectionEx _Actions;
		private BOConfiguration _Clone;
		private BOConfiguration _Edit;
		private FormConfiguration _Forms;
		private BCConfiguration _Grid;
		private BOConfiguration _New;
		private BOConfiguration _View;

		/// <param name="aConfigurationFile"></param>
		/// <param name="aResourceAssembly"></param>
		public DMCConfiguration(string aConfigurationFile, Assembly aResourceAssembly) : base (aConfigurationFile, aResourceAssembly)
		{
		}
		
		/// <summary>
		/// Returns null when aXmlNode has no child named aName, so Edit, Clone, New and View are
		/// null for editors the file does not declare. Otherwise the child is built with the
		/// already loaded Actions, which is why Load must fill _Actions before calling this.
		/// </summary>
		private BOConfiguration BOConfigurationCreate(XmlNode aXmlNode, string aName)
		{
			XmlNode _Node = XmlUtils.ChildNodeFind(aXmlNode, aName);
			if (_Node != null)
			{
				return new BOConfiguration(_Node, Actions);
			}
			else
			{
				return null;
			}
		}


		/// <param name="aXmlNode"></param>
		protected override void Load(XmlNode aXmlNode)
		{
			XmlNode _ActionsNode = XmlUtils.ChildNodeFind(aXmlNode, "Actions");
			// A missing Actions element yields an empty collection rather than null, so Actions is
			// never null after Load.
			_Actions = (_ActionsNode == null ? new NameValueCollectionEx(0) : ActionsLoad(_ActionsNode));
			XmlNode _GridNode = XmlUtils.ChildNodeFind(aXmlNode, "Grid");
			// The grid is created even when no Grid element exists; _GridNode is then null and is
			// passed through as is.
			_Grid = new BCConfiguration(_GridNode, Actions);
			_Edit = BOConfigurationCreate(aXmlNode, "Edit");
			_Clone = BOConfigurationCreate(aXmlNode, "Clone");
			_New = BOConfigurationCreate(aXmlNode, "New");
			_View = BOConfigurationCreate(aXmlNode, "View");
			// Forms stays null unless a Forms element is present.
			XmlNode _FormsNode = XmlUtils.ChildNodeFind(aXmlNode, "Forms");
			if (_FormsNode != null)
			{
				_Forms = new FormConfiguration(_FormsNode, Actions);
			}
		}

		/// <summary>
		/// DMC.Action
		/// </summary>
		public NameValueCollectionEx Actions
		{
			get
			{
				return _Actions;
			}
		}

		/// <summary>
		/// Clone BusinessObject Editor
		/// </summary>
		public BOConfiguration Clone
		{
			get
			{
				return _Clone;
			}
		}

		/// <summary>
		/// Edit BusinessObject Editor
		/// </summary>
		public BOConfiguration Edit
		{
			get
			{
				return _Edit;
			}
		}

		/// <summary>
		/// DMC Forms
		/// </summary>
		public FormConfiguration Forms
		{
			get
			{
				return _Forms;
			}
		}

		/// <summary>
		/// DMC BusinessCollection Grid
		/// </summary>
		public BCConfiguration Grid
		{
			get
			{
				return _Grid;
			}
		}

		/// <summary>
		/// New BusinessObject Editor
		/// </summary>
		public BOConfiguration New
		{
			get
			{
				return _New;
			}
		}

		/// <summary>
		/// View BusinessObject Editor
		/// </summary>
		public BOConfiguration View
		{
			get
			{
				return _View;
			}
		}
	}
}
