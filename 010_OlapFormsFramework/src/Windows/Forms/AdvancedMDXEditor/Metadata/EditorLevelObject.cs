//*****************************************************************************
using OlapFramework.Olap;
using OlapFramework.Olap.Attributes;
using OlapFramework.Olap.Metadata;
//*****************************************************************************

namespace OlapFormsFramework.Windows.Forms.AdvancedMDXEditor.Metadata
{
//*****************************************************************************
public class EditorLevelObject : OlapLevelObjectBase
{
//=========================================================================
private OlapMemberCollectionBase FCalculatedMembers;
//=========================================================================

//-------------------------------------------------------------------------
public EditorLevelObject(string aID, string aCaption)
	: base(aID, aCaption)
{
}
//-------------------------------------------------------------------------

//-------------------------------------------------------------------------
public EditorLevelObject(string aID, string aCaption,
		OlapMemberCollectionBase aCalculatedMembers)
	: base(aID, aCaption)
{
// Only this constructor sets the field. The two-argument and XML constructors leave it null unless
// the setter or the owner collection assigns it.
FCalculatedMembers = aCalculatedMembers;
}
//-------------------------------------------------------------------------

//-------------------------------------------------------------------------
public EditorLevelObject(OlapConnectionInfo aConnectionInfo,
	System.Xml.XmlNode aXmlNode)
	: base(aConnectionInfo, aXmlNode)
{
}
//-------------------------------------------------------------------------

//-------------------------------------------------------------------------
protected override OlapMetadataCollectionBase ChildCollectionCreate()
{
// Members are listed by parent level: this level's ID goes in as the parent level and null as the
// parent member. EditorMemberObject does the reverse and asks for the children of one member.
// Database, cube, dimension and hierarchy come from this level.
return new EditorMemberCollection(ConnectionInfo, Database, Cube, Dimension, Hierarchy,
	ID, null, CalculatedMembers);
}
//-------------------------------------------------------------------------

//*************************************************************************

//-------------------------------------------------------------------------
[MetadataObjectProperty(InitSource.srcOwnerCollection, "CalculatedMembers")]
public OlapMemberCollectionBase CalculatedMembers
{
// The attribute fills this property from the owner collection's CalculatedMembers on a fetch. A null
// value reaches the member collection unchanged.
get { return FCalculatedMembers; }
// A change affects only member collections that ChildCollectionCreate builds afterwards. A
// collection built earlier keeps the reference it was given.
set { FCalculatedMembers = value; }
}
//-------------------------------------------------------------------------

//*************************************************************************
}
//*****************************************************************************
}
