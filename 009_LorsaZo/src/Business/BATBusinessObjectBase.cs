using System;

using FrameworkBase.Business;
using FrameworkBase.Business.DataPortal;
using FrameworkBase.Business.ServiceUtils;
using FrameworkBase.Business.Attributes;
using FrameworkBase.Business.DataPortal.DataPortalObjects;
using FrameworkBase.Business.DataPortal.DataPortalObjects.Update;
using FrameworkBase.Business.DataPortal.DataPortalObjects.Update.DataComponents;
using FrameworkBase.Business.DataPortal.DataPortalObjects.Update.FieldsManagers;
using FrameworkBase.Business.DataPortal.DataPortalObjects.Update.FieldsManagers.Actions;
using FrameworkBase.Business.DataPortal.DataPortalObjects.Update.SqlGenerators;

namespace LorsaZo.Business
{
	/// <summary>
	/// Common root for the suite's business objects. It adds no members, so all behavior comes from
	/// DataPortableBusinessObject; derived classes pass their record ID through.
	/// </summary>
	[Serializable]
	public abstract class BATBusinessObjectBase : DataPortableBusinessObject
	{
		protected BATBusinessObjectBase(int aID) : base(aID)
		{
		}
	}
}
