using OlapFramework.Olap;
using OlapFramework.Olap.Metadata;
using System.Xml;

namespace LorsaZo.Olap.MemberEdit {
	/// <summary>
	/// Metadata collection object of type Level.
	/// </summary>
	public class MemberEditLevelObject : OlapLevelObjectBase {
		/// <summary>
		/// Creates instance.
		/// </summary>
		/// <param name="aID">ID</param>
		/// <param name="aCaption">Caption</param>
		public MemberEditLevelObject(string aID, string aCaption)
			: base(aID, aCaption) {
		}

		/// <summary>
		/// Creates instance and fills it with serialized data from XML node.
		/// </summary>
		/// <param name="aConnectionInfo">Connection</param>
		/// <param name="aXmlNode">XML node with serialized object</param>
		public MemberEditLevelObject(OlapConnectionInfo aConnectionInfo, XmlNode aXmlNode): base(aConnectionInfo, aXmlNode) {
		}

		/// <summary>
		/// Overriden function for create list of subobjects. 
		/// </summary>
		/// <returns></returns>
		protected override OlapMetadataCollectionBase ChildCollectionCreate() {
			// Levels have no child collection here, so this returns null rather than an empty
			// collection.
			return null;
		}

		public override int EstimatedChildrenCount {
			get {
				// Always zero, consistent with the null child collection above.
				return (0);
			}
		}
	}
}
