/*
 * Keeps one XML node as a settings object's configuration and writes a copy of it back on save.
 * The public constructor stores the given node itself, while Load stores the first child of the
 * node it receives; both go through the null-rejecting setter. The protected constructor calls the
 * virtual Load only when aLoad is true, so an override runs before the derived constructor body.
 */
using System;
using System.Xml;
using FrameworkBase.Exceptions;

namespace LorsaZo.Business.Settings
{
	[Serializable()]
	public abstract class SettingsBase
	{
		private XmlNode _XmlConfiguration;

		protected SettingsBase(XmlNode aNode,
							   bool aLoad)
		{
			// With aLoad false nothing is stored, and XmlConfiguration stays null until Load runs.
			if (aLoad)
			{
				this.Load(aNode);
			}
		}

		/// <summary>
		/// Constructor. Creates setting with given default.
		/// </summary>
		/// <param name="aXmlConfiguration">Creation default</param>
		public SettingsBase(XmlNode aXmlConfiguration)
		{
			this.XmlConfiguration_set(aXmlConfiguration);
		}

		/// <summary>
		/// Loads settings from node.
		/// </summary>
		/// <param name="aNode">Loaded node</param>
		public virtual void Load(XmlNode aNode)
		{
			this.XmlConfiguration_set(aNode.FirstChild);
		}

		/// <summary>
		/// Saves settings to node.
		/// </summary>
		/// <param name="aNode">Saved node</param>
		public virtual XmlNode Save(XmlNode aNode)
		{
			// i records the last step reached, so "place=2" means importing the stored node
			// failed.
			int i = 0;
			try
			{
				i = 1;
				XmlNode appendedNode = aNode;
				XmlDocument document = appendedNode.OwnerDocument;
				i = 2;
				// ImportNode copies the node into the target's own document, since a node from
				// another document can't be appended directly.
				XmlNode copyNode = document.ImportNode(this.XmlConfiguration, true);
				i = 3;
				aNode.AppendChild(copyNode);
				i = 4;
				return aNode;
			}
			catch (Exception exception)
			{
				throw new ExceptionFramework("SettingsBase.Save crashed, place=" + i, exception);
			}
		}

		public XmlNode XmlConfiguration
		{
			get
			{
				return this._XmlConfiguration;
			}
		}

		private void XmlConfiguration_set(XmlNode aXmlConfiguration)
		{
			if (aXmlConfiguration == null)
		{
			throw new ExceptionFramework("SettingsBase.XmlConfiguration can not be set at null.", ExceptionKind.ArgumentNull);
		}

		this._XmlConfiguration = aXmlConfiguration;
		}
	}
}
