namespace LorsaZo.Controls
{
	/// <summary>
	/// Helpers of a report page: the undo/redo stack of its settings (ReportPage.UndoRedo.cs).
	/// </summary>
	internal partial class ReportPage
	{
		#region Delegates
		/// <summary>True when two settings XML texts describe the same page state.</summary>
		internal delegate bool myGuidComparer(string aSettings1, string aSettings2);
		#endregion
	}
}
