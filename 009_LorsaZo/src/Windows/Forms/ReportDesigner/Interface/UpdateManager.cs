using FrameworkBase.Utils;
using LorsaZo.Controls;

namespace LorsaZo.Windows.Forms.ReportDesigner.Interface
{
	/// <summary>
	/// The undo/redo history of a page's settings, kept in a <see cref="ReportPage.myUndoRedoStack"/>.
	/// </summary>
	internal class UpdateManager
	{
		#region Variables
		private readonly ReportPage.myUndoRedoStack _Stack;
		#endregion

		#region Constructor
		public UpdateManager(ReportPage.myGuidComparer aComparer)
		{
			_Stack = new ReportPage.myUndoRedoStack(aComparer);
		}
		#endregion

		#region Methods
		/// <summary>Records a new settings state (ignored when equal to the current one).</summary>
		public void Add(string aSettings, bool aSaved)
		{
			_Stack.Update(aSettings, aSaved);
		}

		public Pair<string, bool> Undo()
		{
			return _Stack.Undo();
		}

		public Pair<string, bool> Redo()
		{
			return _Stack.Redo();
		}

		public void Reset()
		{
			_Stack.Clear();
		}
		#endregion

		#region Properties
		public bool CanUndo
		{
			get { return _Stack.CanUndo(); }
		}

		public bool CanRedo
		{
			get { return _Stack.CanRedo(); }
		}
		#endregion
	}
}
