//*****************************************************************************
using OlapFramework.Olap;
using OlapFramework.Olap.Metadata;
//*****************************************************************************

namespace OlapFormsFramework.Windows.Forms.AdvancedMDXEditor.Metadata
{
//*****************************************************************************
public class EditorVisualHierarchyObject : OlapHierarchyObjectBase
{
//-------------------------------------------------------------------------
public EditorVisualHierarchyObject(string aID, string aCaption)
	: base(aID, aCaption)
{
}
//-------------------------------------------------------------------------

//-------------------------------------------------------------------------
protected override OlapMetadataCollectionBase ChildCollectionCreate()
{
// No child collection is created. These objects are the fixed hierarchies that
// EditorVisualDimensionObject adds, and nothing is listed beneath them.
return null;
}
//-------------------------------------------------------------------------

//-------------------------------------------------------------------------
public override int EstimatedChildrenCount
{
// Reports zero, matching the null child collection, so callers using this estimate see no children
// to expect.
get { return 0; }
}
//-------------------------------------------------------------------------
}
//*****************************************************************************
}
