//*****************************************************************************
using OlapFramework.Olap;
using OlapFramework.Olap.Metadata;
//*****************************************************************************

namespace OlapFormsFramework.Windows.Forms.AdvancedMDXEditor.Metadata
{
//*****************************************************************************
public class EditorMemberObject : OlapMemberObjectBase
{
//-------------------------------------------------------------------------
public EditorMemberObject(string aID, string aCaption)
	: base(aID, aCaption)
{}
//-------------------------------------------------------------------------

//-------------------------------------------------------------------------
protected override OlapMetadataCollectionBase ChildCollectionCreate()
{
// Children are looked up by parent member: the parent level is null and this member's ID is the
// parent. EditorLevelObject does the reverse, passing its ID as the parent level and null as the
// member. The other arguments come from this member.
return new EditorMemberCollection(ConnectionInfo, Database, Cube,
	Dimension, Hierarchy, null, ID, CalculatedMembers);
}
//-------------------------------------------------------------------------
}
//*****************************************************************************
}
