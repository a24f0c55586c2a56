//*****************************************************************************
using OlapFramework.Olap;
using OlapFramework.Olap.Metadata;
//*****************************************************************************

namespace OlapFormsFramework.Windows.Forms.AdvancedMDXEditor.Metadata
{
//*****************************************************************************
public class EditorMeasureCollection : OlapMeasureCollectionBase
{
//*************************************************************************
public EditorMeasureCollection(OlapConnectionInfo aConnectionInfo,
		string aDatabase, string aCube)
	: base(aConnectionInfo, OlapFormsFrameworkDefs.TYPE_EditorMeasureObject,
		aDatabase, aCube)
{
}
//-------------------------------------------------------------------------

//-------------------------------------------------------------------------
public new bool IsFetched
{
// Declared with new, so this public getter and setter apply only through an
// EditorMeasureCollection reference. Through a base-typed reference the base member is used
// instead.
get { return base.IsFetched; }
// Lets outside callers set the fetched state directly. The value goes straight to the base
// property.
set { base.IsFetched = value; }
}
//-------------------------------------------------------------------------

//*************************************************************************
}
//*****************************************************************************
}
