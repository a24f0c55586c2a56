using System;

namespace FrameworkBase.Business
{
	/// <summary>
	/// Business object edited without an edit transaction: BeginEdit, EndEdit and CancelEdit do nothing (it is saved explicitly).
	/// </summary>
	[Serializable]
	public abstract class NonEditableBOBase : DataPortableBusinessObject
	{
		protected NonEditableBOBase(int aID) : base(aID) { }

		public override void BeginEdit() { }
		public override void EndEdit() { }
		public override void CancelEdit() { }
	}
}
