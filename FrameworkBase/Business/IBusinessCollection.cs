using System;

namespace FrameworkBase.Business
{
	/// <summary>
	/// What data-bound editors need from a business collection (the collection is also an IDictionary/IList).
	/// </summary>
	public interface IBusinessCollection
	{
		Type ItemType { get; }
		int Count { get; }
		object this[object aKey] { get; set; }
		BusinessObjectBase New();
		void Save();
		void Fetch();
		bool Contains(object aKey);
		void Remove(object aKey);

		/// <summary>
		/// Drops the items added since the last save or fetch and restores the items being edited.
		/// </summary>
		void EditCancel();
	}
}
