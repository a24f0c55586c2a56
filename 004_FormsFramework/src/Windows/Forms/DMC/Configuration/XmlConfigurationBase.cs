/*
 * Base for every configuration object in this namespace: a subclass supplies Load, and each
 * constructor ends by calling it. The node passed in is either the root element of an XML resource
 * embedded in an assembly or a node handed in by a parent configuration. Because Load runs inside
 * the base constructor, subclass field initializers have run but subclass constructor bodies have
 * not. Shared helpers build the action table and button arrays from child elements.
 */
using System.IO;
using System.Reflection;
using System.Collections;
using System.Xml;
using FrameworkBase.Collections;
using FrameworkBase.Utils;
using FormsFramework.Windows.Forms.DMC.Configuration.Description;


namespace FormsFramework.Windows.Forms.DMC.Configuration
{
	/// <summary>
	/// Abstract base class for XmlConfiguration
	/// </summary>
	public abstract class XmlConfigurationBase
	{
		/// <param name="aConfigurationFile"></param>
		/// <param name="aResourceAssembly"></param>
		protected XmlConfigurationBase(string aConfigurationFile, Assembly aResourceAssembly)
		{
			// The manifest resource name is the assembly's default-namespace suffix followed by
			// aConfigurationFile. The stream is disposed once Load returns.
			using (Stream _Stream = aResourceAssembly.GetManifestResourceStream(SystemUtils.DefaultNamespaceAttributeGet(aResourceAssembly).DefaultNamespaceSufix + aConfigurationFile))
			{
				XmlDocument _Doc = new XmlDocument();
				// With no resolver, XmlDocument does not fetch external entities or DTDs that the
				// resource refers to.
				_Doc.XmlResolver = null;
				_Doc.Load(_Stream);
				Load(_Doc.DocumentElement);
			}
		}

		/// <param name="aXmlNode"></param>
		protected XmlConfigurationBase(XmlNode aXmlNode)
		{
			// Runs the subclass override before the subclass constructor body.
			Load(aXmlNode);
		}

		/// <summary>
		/// loads Actions from XmlNode
		/// </summary>
		/// <param name="aXmlNode"></param>
		/// <returns></returns>
		protected NameValueCollectionEx ActionsLoad(XmlNode aXmlNode)
		{
			NameValueCollectionEx _Actions = new NameValueCollectionEx();
			foreach (XmlNode _Sc in aXmlNode.ChildNodes)
			{
				// Each Action child becomes an ActionDescription keyed by its Command, the key
				// that ButtonDescription and ColumnDescriptionBase look up later.
				if (!(_Sc is XmlComment) && StringUtils.Equals(_Sc.Name, "Action", true))
				{
					ActionDescription _Action = new ActionDescription(_Sc);
					_Actions.Add(_Action.Command, _Action);
				}
			}
			return _Actions;
		}

		/// <summary>
		/// Loads Buttons From XmlNode
		/// </summary>
		/// <param name="aXmlNode"></param>
		/// <returns></returns>
		protected ButtonDescription[] ButtonsLoad(XmlNode aXmlNode)
		{
			ArrayList _Arr = new ArrayList();
			foreach (XmlNode _Sc in aXmlNode.ChildNodes)
			{
				// Comments and whitespace nodes are skipped, and only children named Button are
				// kept, in document order. The result is an empty array when there are none.
				if (!(_Sc is XmlComment) && !(_Sc is XmlWhitespace) && StringUtils.Equals(_Sc.Name, "Button", true))
				{
					_Arr.Add(new ButtonDescription(_Sc));
				}
			}
			return (ButtonDescription[])_Arr.ToArray(typeof(ButtonDescription));
		}

		/// <param name="aXmlNode"></param>
		protected abstract void Load(XmlNode aXmlNode);
	}
}
