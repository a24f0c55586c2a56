//*****************************************************************************

using FrameworkBase.Utils;

using OlapFramework.Olap;
using OlapFramework.Olap.Metadata;
using OlapFramework;
//*****************************************************************************

namespace OlapFormsFramework.Windows.Forms.AdvancedMDXEditor.Metadata
{
//*****************************************************************************
public class EditorVisualDimensionObject : OlapDimensionObjectBase
{
//=========================================================================
public const string VISUAL_DIMENSION_ID = "";
//=========================================================================

//-------------------------------------------------------------------------
public EditorVisualDimensionObject()
	: base(VISUAL_DIMENSION_ID,
		ResourceUtils.StringGet("EditorVisualDimensionObject_Caption",
			typeof(OlapFormsFrameworkDefs).Assembly))
{
}
//-------------------------------------------------------------------------

//-------------------------------------------------------------------------
private static void ChildFirstLastAdd(OlapMetadataCollectionBase aHierarchies,
		string aUID, string aCaptionResName)
{
// Both helpers derive the hierarchy ID with the same DYNAMIC_HIERARCHY_GET call, so the key added
// here is the one ChildFirstLastCaptionSet later looks up.
string vID = OlapFrameworkDefs.DYNAMIC_HIERARCHY_GET(aUID);
// The derived ID serves both as the collection key and as the object's own ID. The caption is read
// from this assembly's resources when the add happens.
aHierarchies.Add(vID,
	new EditorVisualHierarchyObject(vID,
		ResourceUtils.StringGet(aCaptionResName, typeof(OlapFormsFrameworkDefs).Assembly)));
}
//-------------------------------------------------------------------------

//-------------------------------------------------------------------------
private void ChildFirstLastCaptionSet(string aUID, string aCaptionResName)
{
string vID = OlapFrameworkDefs.DYNAMIC_HIERARCHY_GET(aUID);
// The indexer lookup relies on ChildCollectionCreate having added a hierarchy for the same UID.
Children[vID].Caption = ResourceUtils.StringGet(
		aCaptionResName, typeof(OlapFormsFrameworkDefs).Assembly);
}
//-------------------------------------------------------------------------

//-------------------------------------------------------------------------
protected override OlapMetadataCollectionBase ChildCollectionCreate()
{
// Built with null calculated members and this dimension's ID. It is filled here by four Add calls.
EditorHierarchyCollection vHierarchies =
	new EditorHierarchyCollection(ConnectionInfo, Database, Cube, ID, null);

// These four UID and resource-key pairs must match the ones in CaptionReset. Otherwise the lookups
// there ask for keys that were never added.
ChildFirstLastAdd(vHierarchies, "FirstOnRows",
	"Common_Hierarchy_FirstOnRows_Caption");
ChildFirstLastAdd(vHierarchies, "FirstOnColumns",
	"Common_Hierarchy_FirstOnColumns_Caption");
ChildFirstLastAdd(vHierarchies, "LastOnRows",
	"Common_Hierarchy_LastOnRows_Caption");
ChildFirstLastAdd(vHierarchies, "LastOnColumns",
	"Common_Hierarchy_LastOnColumns_Caption");

// Called with false once the four hierarchies are in. EditorDimensionCollection instead passes
// true after building its tree by hand.
vHierarchies.ManualFetchModeSet(false);

return vHierarchies;
}
//-------------------------------------------------------------------------

//-------------------------------------------------------------------------
public void CaptionReset()
{
// Re-reads the same resource key the constructor uses, so the caption reflects whatever StringGet
// returns at the time of the call.
Caption = ResourceUtils.StringGet("EditorVisualDimensionObject_Caption",
	typeof(OlapFormsFrameworkDefs).Assembly);
// Hierarchy captions are reset only when HasChildren is true. Each of the four lookups below
// depends on a child that ChildCollectionCreate added.
if (HasChildren)
	{
	ChildFirstLastCaptionSet("FirstOnRows",
		"Common_Hierarchy_FirstOnRows_Caption");
	ChildFirstLastCaptionSet("FirstOnColumns",
		"Common_Hierarchy_FirstOnColumns_Caption");
	ChildFirstLastCaptionSet("LastOnRows",
		"Common_Hierarchy_LastOnRows_Caption");
	ChildFirstLastCaptionSet("LastOnColumns",
		"Common_Hierarchy_LastOnColumns_Caption");
	}
}
//-------------------------------------------------------------------------
}
//*****************************************************************************
}
