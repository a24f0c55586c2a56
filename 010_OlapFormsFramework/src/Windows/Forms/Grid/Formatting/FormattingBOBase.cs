/*
 * Base for the grid formatting objects: in its IEditableObject implementation, BeginEdit caches
 * state and CancelEdit restores it, both skipped while IsNew, and EndEdit keeps the edited values.
 */
using System;
using System.ComponentModel;

using FrameworkBase.Business;

using System.Xml;

namespace OlapFormsFramework.Windows.Forms.Grid.Formatting
{
	[Serializable]
	public abstract class FormattingBOBase : DataPortableBusinessObject, IEditableObject
	{
		public FormattingBOBase(int aID)
			: base(aID)
		{ }

		#region IEditableObject Implementation
		void System.ComponentModel.IEditableObject.BeginEdit()
		{
			if (!IsNew)
				Cache();
		}

		void System.ComponentModel.IEditableObject.CancelEdit()
		{
			if (!IsNew)
				Restore();
		}

		void System.ComponentModel.IEditableObject.EndEdit()
		{ }
		#endregion
	}
}
