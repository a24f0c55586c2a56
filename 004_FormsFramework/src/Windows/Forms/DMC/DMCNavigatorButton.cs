/*
 * Adds an EventClick event to a navigator button and raises it with empty event args each time
 * DoClick runs, after the base click handling has finished.
 */
using System;
using DevExpress.XtraEditors;

namespace FormsFramework.Windows.Forms.DMC
{
	/// <summary>
	/// Summary description for DMCNavigatorButton.
	/// </summary>
	public class DMCNavigatorButton : NavigatorCustomButton
	{

		#region Events

		// Declaration
		public event EventHandler EventClick; 

		#endregion Events

		#region Constructors and Destructors

		public DMCNavigatorButton()
		{
		}

		#endregion

		#region Methods

		public override void DoClick()
		{
			base.DoClick();
			if (EventClick != null)
			{
				EventClick(this, EventArgs.Empty);
			}
		}

		#endregion
	}
}
