using System;

using FrameworkBase.Business;

namespace LorsaZo.Business
{
	/// <summary>
	/// Common root for the suite's business objects. It adds no members, so all behavior comes from
	/// DataPortableBusinessObject; derived classes pass their record ID through.
	/// </summary>
	[Serializable]
	public abstract class BATBusinessObjectBase : DataPortableBusinessObject
	{
		/// <summary>Status of a user's inbox; schedule users are the system's own inboxes.</summary>
		public enum InboxStatus
		{
			ScheduleSystem
		}

		protected BATBusinessObjectBase(int aID) : base(aID)
		{
		}
	}
}
