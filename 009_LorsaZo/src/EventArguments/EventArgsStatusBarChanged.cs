using System;
using System.Runtime.CompilerServices;

namespace LorsaZo.EventArguments
{
	/// <summary>
	/// Generated: #. Contains information for the events, that tell us there was a
	/// status bar change in an <see cref="Forms.frmMain"/> type form. This event is 
	/// fired when status bar grid is expanded / shrunk either when selecting a cell,
	/// or when it's rows / columns increase/decrease.
	/// </summary>
	public class EventArgsStatusBarChanged : EventArgs
	{
		/// <summary>
		/// Generated: #. Column counts of the status bar grid.
		/// </summary>
		private readonly int _ColumnsCount;

		/// <summary>
		/// Generated: #. Row counts of the status bar grid.
		/// </summary>
		private readonly int _RowsCount;

		/// <summary>
		/// Generated: #. True when status bar is visible, false if we need to hide it.
		/// </summary>
		private readonly bool _Visible;

		/// <summary>
		/// Generated: #. Constructor.
		/// </summary>
		/// <param name="aRowsCount">Number of rows in the status bar grid.</param>
		/// <param name="aColumnsCount">Number of columns in the status bar grid.</param>
		public EventArgsStatusBarChanged(int aRowsCount, int aColumnsCount)
		{
			// Counts are stored as given, with no range check, so zero or negative values reach
			// handlers unchanged.
			this._RowsCount = aRowsCount;
			this._ColumnsCount = aColumnsCount;
			this._Visible = true; //If we have initialized the int / int constructor of the class, then we must have an area in mind...
		}

		/// <summary>
		/// Generated: #. Constructor to show / hide the status bar.
		/// </summary>
		public EventArgsStatusBarChanged()
		{
			// Counts stay zero here, so handlers should read Visible before using RowsCount or
			// ColumnsCount.
			this._Visible = false;
		}

		//No overrides.

		/// <summary>
		/// Generated: #. Gets the number of columns of the status bar grid.
		/// </summary>
		public int ColumnsCount { get { return this._ColumnsCount; } }

		/// <summary>
		/// Generated: #. Gets the number of rows of the status bar grid.
		/// </summary>
		public int RowsCount { get { return this._RowsCount; } }

		/// <summary>
		/// Generated: #. Gets whether the status bar is visible.
		/// </summary>
		public bool Visible { get { return this._Visible; } }
	}
}
