/*
 * Base for XML-backed configuration: the constructor calls the derived Load, so parsing finishes
 * before any derived constructor body runs.
 */
using System.Xml;

namespace OlapFramework.Olap.MDX.TreeMap.Configuration {
	public abstract class TreeMapXmlElementConfigurationBase {
		protected abstract void Load(XmlNode aXmlNode);

		protected TreeMapXmlElementConfigurationBase(XmlNode aXmlNode) {
			Load(aXmlNode);
		}
	}
}
