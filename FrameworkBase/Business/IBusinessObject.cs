using System.Collections;
using System.ComponentModel;
using FrameworkBase.Collections;

namespace FrameworkBase.Business
{
	/// <summary>
	/// What data-bound editors need from a business object. EndEdit saves, CancelEdit restores the values of BeginEdit.
	/// </summary>
	public interface IBusinessObject : IEditableObject
	{
		int ID { get; }
		bool IsNew { get; }
		bool IsDeleted { get; }
		bool HasErrors { get; }

		/// <summary>
		/// Validation errors: property name → message.
		/// </summary>
		NameValueCollectionEx ErrorMessagesGet();

		/// <summary>
		/// True when the object's record no longer exists.
		/// </summary>
		bool DeletedCheck();

		void Delete();
		void Fetch();
		void DirtyMark();

		/// <summary>
		/// Copies the property values of aSource (a new object made from an existing one).
		/// </summary>
		void Initialize(IBusinessObject aSource);

		/// <summary>
		/// Sets properties from aValues (key = property name, or the name aKeyMap gives for the key) and validates;
		/// false when a value did not fit or validation failed.
		/// </summary>
		bool Load(IDictionary aValues, IDictionary aKeyMap);
	}
}
