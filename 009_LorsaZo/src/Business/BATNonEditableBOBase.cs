/*
 * Business object base whose explicit IEditableObject methods call Cache on BeginEdit and Restore
 * on CancelEdit for objects not new; EndEdit does nothing.
 */
using System;
using FrameworkBase.Business;
using System.ComponentModel;

namespace LorsaZo.Business
{
	[Serializable]
	public abstract class BATNonEditableBOBase : BATBusinessObjectBase, IEditableObject
	{
		public BATNonEditableBOBase(int aID) : base(aID) { }

		#region IEditableObject Members

		void IEditableObject.BeginEdit()
		{
			if (!this.IsNew)
				this.Cache();
		}

		void IEditableObject.CancelEdit()
		{
			if (!this.IsNew)
				this.Restore();
		}

		void IEditableObject.EndEdit()
		{
		}

		#endregion
	}
}
