//*****************************************************************************
using System;

using OlapFramework.Olap;
using OlapFramework.Olap.DataPortal;
using OlapFramework.Olap.DataPortal.Parameters;
using OlapFramework.Olap.Metadata;
//*****************************************************************************

namespace OlapFormsFramework.Windows.Forms.AdvancedMDXEditor.Metadata
{
//*****************************************************************************
public class EditorDimensionCollection : OlapDimensionCollectionBase
{
//=========================================================================
private readonly OlapMemberCollectionBase FCalculatedMembers;
/// <summary>
/// Read only in FetchProcessEnd. When true, each fetch that completes also builds the hierarchy and
/// level tree under every dimension. The four-argument constructor passes false. The XML
/// constructor leaves this false and FCalculatedMembers null.
/// </summary>
private readonly bool FNeedsChildrenFetch;
//=========================================================================

//-------------------------------------------------------------------------
public EditorDimensionCollection(OlapConnectionInfo aConnectionInfo,
	string aDatabase, string aCube, OlapMemberCollectionBase aCalculatedMembers)
	: this(aConnectionInfo, aDatabase, aCube, aCalculatedMembers, false)
{
}
//-------------------------------------------------------------------------

//-------------------------------------------------------------------------
public EditorDimensionCollection(OlapConnectionInfo aConnectionInfo,
	string aDatabase, string aCube, OlapMemberCollectionBase aCalculatedMembers,
	bool aNeedsChildrenFetch)
	: base(aConnectionInfo, OlapFormsFrameworkDefs.TYPE_EditorDimensionObject,
			aDatabase, aCube)
{
	// ChildrenFetch hands this same member collection reference down to the hierarchy and level
	// collections it builds.
	FCalculatedMembers = aCalculatedMembers;
	FNeedsChildrenFetch = aNeedsChildrenFetch;
}
//-------------------------------------------------------------------------

//-------------------------------------------------------------------------
public EditorDimensionCollection(OlapConnectionInfo aConnectionInfo,
	System.Xml.XmlNode aXmlNode)
	: base(aConnectionInfo, aXmlNode)
{
}
//-------------------------------------------------------------------------

//-------------------------------------------------------------------------
private void ChildrenFetch()
{
// Fetched once with String.Empty in place of a dimension, not once per dimension. The loops below
// then give each row to its owner by comparing IDs.
EditorHierarchyCollection vHierarchies =
	new EditorHierarchyCollection(ConnectionInfo, Database, Cube, String.Empty, FCalculatedMembers);
vHierarchies.Fetch();

// Levels are fetched the same way, with String.Empty for both dimension and hierarchy, so a second
// single fetch covers all of them.
EditorLevelCollection vLevels =
	new EditorLevelCollection(ConnectionInfo, Database, Cube, String.Empty, String.Empty, FCalculatedMembers);
vLevels.Fetch();

// A hierarchy is attached to every dimension whose ID equals its Dimension. A level is attached to
// the hierarchy whose ID equals its Hierarchy. Rows with no match are dropped. Example: with 3
// dimensions, 10 hierarchies and 40 levels, the hierarchy test runs 30 times. If dimension IDs are
// unique, the level loop runs at most 10 times, which adds at most 400 tests. The foreach casts
// throw if Values holds an object of another type.
foreach (EditorDimensionObject vDimension in Values)
	{
	foreach (EditorHierarchyObject vHierarchy in vHierarchies.Values)
		{
		if (vHierarchy.Dimension == vDimension.ID)
			{
			vDimension.ChildHierarchyAdd(vHierarchy);

			foreach (EditorLevelObject vLevel in vLevels.Values)
				{
				if (vLevel.Hierarchy == vHierarchy.ID)
					vHierarchy.ChildLevelAdd(vLevel);
				}
			}
		}
	}

// Called only after the whole tree has been attached.
ManualFetchModeSet(true);
}
//-------------------------------------------------------------------------

//-------------------------------------------------------------------------
protected override OlapDataPortalParameterMetadata FetchProcessBegin()
{
OlapDataPortalParameterMetadata vParameterMetadata =
	base.FetchProcessBegin();

// Added on top of the parameters the base prepared, so the request for this collection carries
// SkipMeasures=true.
vParameterMetadata.Parameters.Add("SkipMeasures", true);

return vParameterMetadata;
}
//-------------------------------------------------------------------------

//-------------------------------------------------------------------------
protected override void FetchProcessEnd(OlapDataPortalResultTable aDataPortalResult)
{
// ChildrenFetch walks Values, so it must run after the base has processed the result.
base.FetchProcessEnd(aDataPortalResult);

if (FNeedsChildrenFetch)
	ChildrenFetch();
}
//-------------------------------------------------------------------------

//*************************************************************************

//-------------------------------------------------------------------------
public OlapMemberCollectionBase CalculatedMembers
{
get { return FCalculatedMembers; }
}
//-------------------------------------------------------------------------

//*************************************************************************
}
//*****************************************************************************
}
