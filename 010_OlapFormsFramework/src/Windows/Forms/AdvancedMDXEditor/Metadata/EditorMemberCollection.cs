//*****************************************************************************
using OlapFramework.Olap;
using OlapFramework.Olap.Metadata;
//*****************************************************************************

namespace OlapFormsFramework.Windows.Forms.AdvancedMDXEditor.Metadata
{
//===========================================================================
public class EditorMemberCollection : OlapMemberCollectionBase
{
//---------------------------------------------------------------------------
public EditorMemberCollection(OlapConnectionInfo aConnectionInfo,
	string aDatabase, string aCube, string aDimension, string aHierarchy,
	string aParentLevel, string aParentMember,
	OlapMemberCollectionBase aCalculatedMembers)
	: base(aConnectionInfo, OlapFormsFrameworkDefs.TYPE_EditorMemberObject, aDatabase,
		aCube, aDimension, aHierarchy, aParentLevel, aParentMember, aCalculatedMembers)
{
}
//---------------------------------------------------------------------------
protected override OlapMemberObjectBase MemberGet(string aID, string aCaption)
{
// Each member row becomes an EditorMemberObject built from ID and caption only. The
// calculated-member collection is not passed here. The object's own ChildCollectionCreate later
// builds another EditorMemberCollection for that member's children.
return new EditorMemberObject(aID, aCaption);
}
//---------------------------------------------------------------------------
}
//*****************************************************************************
}
