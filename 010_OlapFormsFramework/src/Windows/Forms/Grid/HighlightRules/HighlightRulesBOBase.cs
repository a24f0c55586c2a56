/*
 * Base class for highlight rule objects that maps IEditableObject onto the business object's Cache
 * and Restore, so an edit on an object that is not new can be rolled back, while EndEdit keeps the
 * changes.
 */
using System.ComponentModel;

using FrameworkBase.Business;

namespace OlapFormsFramework.Windows.Forms.Grid.HighlightRules
{
	#region HighlightRulesBOBase Class

	[System.Serializable()]
	public abstract class HighlightRulesBOBase : DataPortableBusinessObject, IEditableObject
	{
		public HighlightRulesBOBase( int aID) : base( aID)
		{
		}

		#region IEditableObject Members

		void IEditableObject.BeginEdit()
		{
			if( !IsNew)
			{
				Cache();
			}
		}

		void IEditableObject.CancelEdit()
		{
			if( !IsNew)
			{
				Restore();
			}
		}

		void IEditableObject.EndEdit()
		{
		}

		#endregion
	}

	#endregion
}
