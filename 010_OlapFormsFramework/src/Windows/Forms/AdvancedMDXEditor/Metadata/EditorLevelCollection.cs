//*****************************************************************************
using OlapFramework.Olap;
using OlapFramework.Olap.Metadata;
//*****************************************************************************

namespace OlapFormsFramework.Windows.Forms.AdvancedMDXEditor.Metadata
{
//*****************************************************************************
public class EditorLevelCollection : OlapLevelCollectionBase
{
//=========================================================================
private readonly OlapMemberCollectionBase FCalculatedMembers;
//=========================================================================

//-------------------------------------------------------------------------
public EditorLevelCollection(OlapConnectionInfo aConnectionInfo,
	string aDatabase, string aCube, string aDimension, string aHierarchy,
	OlapMemberCollectionBase aCalculatedMembers)
	: base(aConnectionInfo, OlapFormsFrameworkDefs.TYPE_EditorLevelObject,
			aDatabase, aCube, aDimension, aHierarchy)
{
// Stored so that each EditorLevelObject from this collection can have its CalculatedMembers filled
// from here, through the MetadataObjectProperty attribute that names this property. Because the
// field is readonly, the reference is fixed once the collection exists.
FCalculatedMembers = aCalculatedMembers;
}
//-------------------------------------------------------------------------

//-------------------------------------------------------------------------
public EditorLevelCollection(OlapConnectionInfo aConnectionInfo,
	System.Xml.XmlNode aXmlNode)
	: base(aConnectionInfo, aXmlNode)
{
}
//-------------------------------------------------------------------------

//*************************************************************************

//-------------------------------------------------------------------------
public OlapMemberCollectionBase CalculatedMembers
{
// Returns null for collections built from XML, since that constructor never sets the field. A null
// here reaches the level objects and, from them, the member collections.
get { return FCalculatedMembers; }
}
//-------------------------------------------------------------------------

//*************************************************************************
}
//*****************************************************************************
}
