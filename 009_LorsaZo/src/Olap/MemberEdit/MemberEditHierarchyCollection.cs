using OlapFramework.Olap;
using OlapFramework.Olap.Metadata;
using System.Xml;

namespace LorsaZo.Olap.MemberEdit {
	/// <summary>
	/// Provides list of MemberEditHierarchyObject.
	/// </summary>
	public class MemberEditHierarchyCollection : OlapHierarchyCollectionBase {
		/// <summary>
		/// Creates instance. 
		/// </summary>
		/// <param name="aConnectionInfo">Connection to database</param>
		/// <param name="aDatabase">Database</param>
		/// <param name="aCube">Cube</param>
		/// <param name="aDimension">Dimension</param>
		public MemberEditHierarchyCollection(OlapConnectionInfo aConnectionInfo, string aDatabase, string aCube, string aDimension
			)
			: base(aConnectionInfo, LorsaZoDefs.TYPE_MemberEditHierarchyObject, aDatabase, aCube, aDimension) {
		}


		/// <summary>
		/// Creates instance, and fills it with xml data from aXmlNode 
		/// </summary>
		/// <param name="aConnectionInfo">Connection to DB</param>
		/// <param name="aXmlNode">XML node with collection data</param>
		public MemberEditHierarchyCollection(OlapConnectionInfo aConnectionInfo, XmlNode aXmlNode)
			: base(aConnectionInfo, aXmlNode) {
		}
	}
}
