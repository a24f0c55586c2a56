/*
 * A property node with an ID and caption that has no child collection.
 */
using  OlapFramework.Olap.Metadata;

namespace LorsaZo.Olap.Basic
{
	public class BasicPropertyObject : OlapPropertyObjectBase
	{
		public BasicPropertyObject(string aID, string aCaption)  : base(aID, aCaption)  { }
		protected override OlapMetadataCollectionBase ChildCollectionCreate()  { return null; }
	}
}
