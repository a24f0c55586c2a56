using OlapFramework.Olap;
using OlapFramework.Olap.Metadata;
using System.Xml;

namespace LorsaZo.Olap.MemberEdit {
	/// <summary>
	/// Parent collection of parent objects of type MemberEditLevelObject. 
	/// </summary>
	public class MemberEditLevelCollection : OlapLevelCollectionBase {

			/// <summary>
		/// Creates instance. 
		/// </summary>
		/// <param name="aConnectionInfo">Connection to database</param>
		/// <param name="aDatabase">Database</param>
		/// <param name="aCube">Cube</param>
		/// <param name="aDimension">Dimension</param>
		/// <param name="aHierarchy">Hierarchy</param>
		public MemberEditLevelCollection(OlapConnectionInfo aConnectionInfo, string aDatabase, string aCube, string aDimension, string aHierarchy)
			: base(aConnectionInfo, LorsaZoDefs.TYPE_MemberEditLevelObject, aDatabase, aCube, aDimension, aHierarchy) {
		}


		/// <summary>
		/// Creates instance, and fills it with xml data from aXmlNode 
		/// </summary>
		/// <param name="aConnectionInfo">Connection to DB</param>
		/// <param name="aXmlNode">XML node with collection data</param>
		public MemberEditLevelCollection(OlapConnectionInfo aConnectionInfo, XmlNode aXmlNode)
			: base(aConnectionInfo, aXmlNode) {
		}
	}
}
