namespace LorsaZo.Windows.Forms.ReportDesigner.Interface
{
	/// <summary>
	/// A page whose settings changes are grouped into update blocks and kept for undo and redo.
	/// </summary>
	public interface IUpdatable
	{
		#region Update blocks
		PageState CurrentPageState { get; }
		void UpdateBegin();
		void UpdateCancel();
		void UpdateDone(bool aUpdateActualFlag);
		void UpdateEnd(string aSettings);
		#endregion

		#region Undo and redo
		bool CanRedo { get; }
		bool CanUndo { get; }
		bool Redo(ref string aSummary);
		void Reset();
		bool Undo(ref string aSummary);
		#endregion

		#region Data updates
		bool CanUpdateData { get; }
		void UpdateDataResume();
		void UpdateDataSuspend();
		#endregion
	}
}
