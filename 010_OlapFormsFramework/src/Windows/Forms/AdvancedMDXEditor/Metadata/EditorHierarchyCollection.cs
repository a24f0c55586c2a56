//*****************************************************************************
using OlapFramework.Olap;
using OlapFramework.Olap.Metadata;
//*****************************************************************************

namespace OlapFormsFramework.Windows.Forms.AdvancedMDXEditor.Metadata
{
//*****************************************************************************
public class EditorHierarchyCollection : OlapHierarchyCollectionBase
{
//=========================================================================
private readonly OlapMemberCollectionBase FCalculatedMembers;
//=========================================================================

//-------------------------------------------------------------------------
public EditorHierarchyCollection(OlapConnectionInfo aConnectionInfo,
	string aDatabase, string aCube, string aDimension, OlapMemberCollectionBase aCalculatedMembers)
	: base(aConnectionInfo, OlapFormsFrameworkDefs.TYPE_EditorHierarchyObject,
		aDatabase, aCube, aDimension)
{
// Stored so that each EditorHierarchyObject from this collection can have its CalculatedMembers
// filled from here, because its MetadataObjectProperty attribute names this property. The field is
// readonly, so the reference is fixed for the collection's lifetime. It is passed down unchanged
// even when the dimension argument is String.Empty, as in EditorDimensionCollection.ChildrenFetch.
FCalculatedMembers = aCalculatedMembers;
}
//-------------------------------------------------------------------------

//-------------------------------------------------------------------------
public EditorHierarchyCollection(OlapConnectionInfo aConnectionInfo,
	System.Xml.XmlNode aXmlNode)
	: base(aConnectionInfo, aXmlNode)
{
}
//-------------------------------------------------------------------------

//*************************************************************************

//-------------------------------------------------------------------------
public OlapMemberCollectionBase CalculatedMembers
{
// Returns null for collections built from XML, since that constructor never sets the field.
// EditorVisualDimensionObject also creates this collection with null.
get { return FCalculatedMembers; }
}
//-------------------------------------------------------------------------

//*************************************************************************
}
//*****************************************************************************
}
