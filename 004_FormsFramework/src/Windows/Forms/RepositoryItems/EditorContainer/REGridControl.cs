/*
 * Grid control bound to an assigned business collection, which can be marked read-only to skip
 * validation.
 */
using System.ComponentModel;
using DevExpress.XtraGrid;
using FrameworkBase.Business;

namespace FormsFramework.Windows.Forms.RepositoryItems.EditorContainer
{
	#region REGridControl

	internal sealed class REGridControl: GridControl
	{
		private IBusinessCollection _businessCollection;
		private bool _isReadOnly;

		public REGridControl()
		{
		}

		protected override void OnValidating(CancelEventArgs e)
		{
			// Returning before base.OnValidating means the Validating event is not raised, so
			// e.Cancel stays unset while the control is read-only.
			if (IsReadOnly)
				return;
			base.OnValidating(e);
		}

		/// <summary>
		/// Bind the grid to its business collection
		/// </summary>
		public void Initialize()
		{
			((DevExpress.XtraEditors.Container.EditorContainer)this).BeginInit();
			// BusinessCollection must be assigned before Initialize; the assignment sits between
			// BeginInit and EndInit.
			DataSource = BusinessCollection;
			((DevExpress.XtraEditors.Container.EditorContainer)this).EndInit();
		}

		public IBusinessCollection BusinessCollection
		{
			get
			{
				return _businessCollection;
			}
			set
			{
				_businessCollection = value;
			}
		}

		/// <summary>
		/// Read only control (no validation)
		/// </summary>
		public bool IsReadOnly
		{
			get
			{
				return _isReadOnly;
			}
			set
			{
				_isReadOnly = value;
			}
		}
	}

	#endregion
}
