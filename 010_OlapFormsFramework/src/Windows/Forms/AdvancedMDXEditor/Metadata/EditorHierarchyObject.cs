//*****************************************************************************
using OlapFramework.Olap;
using OlapFramework.Olap.Attributes;
using OlapFramework.Olap.Metadata;
//*****************************************************************************

namespace OlapFormsFramework.Windows.Forms.AdvancedMDXEditor.Metadata
{
//*****************************************************************************
public class EditorHierarchyObject : OlapHierarchyObjectBase
{
//=========================================================================
private OlapMemberCollectionBase FCalculatedMembers;
//=========================================================================

//-------------------------------------------------------------------------
public EditorHierarchyObject(string aID, string aCaption)
	: base(aID, aCaption)
{
}
//-------------------------------------------------------------------------

//-------------------------------------------------------------------------
public EditorHierarchyObject(string aID, string aCaption,
		OlapMemberCollectionBase aCalculatedMembers)
	: base(aID, aCaption)
{
// Only this constructor sets the field. The two-argument and XML constructors leave it null until
// the setter or the owner collection supplies it.
FCalculatedMembers = aCalculatedMembers;
}
//-------------------------------------------------------------------------

//-------------------------------------------------------------------------
public EditorHierarchyObject(OlapConnectionInfo aConnectionInfo,
	System.Xml.XmlNode aXmlNode)
	: base(aConnectionInfo, aXmlNode)
{
}
//-------------------------------------------------------------------------

//-------------------------------------------------------------------------
protected override OlapMetadataCollectionBase ChildCollectionCreate()
{
// Levels are filtered by the dimension and by this hierarchy's ID. The calculated members pass on
// unchanged, so the new collection's level objects get them through their own attribute-bound
// property.
return new EditorLevelCollection(ConnectionInfo, Database, Cube, Dimension, ID, CalculatedMembers);
}
//-------------------------------------------------------------------------

//*************************************************************************

//-------------------------------------------------------------------------
[MetadataObjectProperty(InitSource.srcOwnerCollection, "CalculatedMembers")]
public OlapMemberCollectionBase CalculatedMembers
{
// The attribute fills this property from the owner collection's CalculatedMembers on a fetch. The
// setter lets objects built without the three-argument constructor receive the members later.
get { return FCalculatedMembers; }
// Assignment has no other effect. An EditorLevelCollection already created keeps its readonly
// reference. Only collections that ChildCollectionCreate builds after the change see the new
// value.
set { FCalculatedMembers = value; }
}
//-------------------------------------------------------------------------

//*************************************************************************
}
//*****************************************************************************
}
