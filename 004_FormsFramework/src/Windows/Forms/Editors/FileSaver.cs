/*
 * A button editor whose button opens a save-file dialog and writes the chosen path into its Text,
 * with its properties passing straight through to that dialog. The filter can also come from a
 * resource key, resolved in the assembly whose code called the constructor and resolved again on
 * each language update.
 */
namespace FormsFramework.Windows.Forms.Editors
{
	using System;
	using System.Reflection;
	using System.Windows.Forms;
	using System.IO;
	using DevExpress.XtraEditors;
	using DevExpress.XtraEditors.Controls;
	using FormsFramework.Common;
    using FrameworkBase.Utils;


	/// <summary>
	/// Summary description for FileSaver.
	/// </summary>
	public class FileSaver : ButtonEdit, IMultiLanguage   
	{
		#region Properties

		public bool AddExtension 
		{
			get{ return saveFileDialog.AddExtension; }
			set{ saveFileDialog.AddExtension = value; }
		}

		public bool CheckFileExists
		{
			get{ return saveFileDialog.CheckFileExists; }
			set{ saveFileDialog.CheckFileExists = value; }
		}

		public bool CheckPathExists
		{
			get{ return saveFileDialog.CheckPathExists; }
			set{ saveFileDialog.CheckPathExists = value; }
		}

		public string DefaultExt
		{
			get{ return saveFileDialog.DefaultExt; }
			set{ saveFileDialog.DefaultExt = value; }
		}
		
		public bool DereferenceLinks
		{
			get{ return saveFileDialog.DereferenceLinks; }
			set{ saveFileDialog.DereferenceLinks = value; }
		}
	
		public string FileName
		{
			get{ return saveFileDialog.FileName; }
			set{ saveFileDialog.FileName = value; }
		}

		public string[] FileNames
		{
			get{ return saveFileDialog.FileNames; }
		}

		/// <summary>
		/// Setting a key overwrites Filter immediately when the assembly is known, and null leaves
		/// Filter alone.
		/// </summary>
		public string FilterResourceID
		{
			get{ return resourseFilter; }
			set{ resourseFilter = value; UpdateFilterResourceID(); }
		}

		public string Filter
		{
			get{ return saveFileDialog.Filter; }
			set{ saveFileDialog.Filter = value; }
		}

		public string InitialDirectory
		{
			get{ return saveFileDialog.InitialDirectory; }
			set{ saveFileDialog.InitialDirectory = value; }
		}

		public string Title
		{
			get{ return saveFileDialog.Title; }
			set{ saveFileDialog.Title = value; }
		}
		
		public bool ValidateNames
		{
			get{ return saveFileDialog.ValidateNames; }
			set{ saveFileDialog.ValidateNames = value; }
		}
		
		#endregion
		#region Variables

		private SaveFileDialog saveFileDialog = new SaveFileDialog();
		private string resourseFilter;
		private Assembly resourceAssembly;

		#endregion

		public FileSaver()
		{
			// Resource lookups use the constructing code's assembly, so filter keys must exist in
			// that assembly.
			resourceAssembly = Assembly.GetCallingAssembly();
			Properties.ButtonClick += new ButtonPressedEventHandler(onButtonClick);
			// CheckFileExists is not set here, so it keeps the dialog's own setting.
			AddExtension = false;
			CheckPathExists = true;
			DefaultExt = String.Empty;
			Filter = "All files | *.*";
		}

		private void onButtonClick(object aSender, ButtonPressedEventArgs e)
		{
			string value = String.Empty;

			// The dialog is prefilled only when Text already names an existing file, so a path in
			// Text that does not exist yet is not passed on.
			if (File.Exists(this.Text))
			{
				saveFileDialog.FileName = this.Text;
			}

			if(saveFileDialog.ShowDialog() == DialogResult.OK)
			{
				// Only the single FileName is taken, since no multiple selection is offered here.
				value = FileName;
				// Cancelling the dialog leaves Text as it was.
				Text = value;
			}
		}

		private void UpdateFilterResourceID()
		{
			// Both an assembly and a key are needed; otherwise Filter stays as it was set.
			if (resourceAssembly != null && resourseFilter != null)
			{
				Filter = ResourceUtils.StringGet(resourseFilter, resourceAssembly);
			}
		}

        protected override void Dispose(bool aDisposing)
        {
            // Base disposal runs first, and the dialog is released only on explicit disposal.
            base.Dispose(aDisposing);
            if (aDisposing && saveFileDialog != null)
            {
                saveFileDialog.Dispose();
            }
        }

		#region IMultiLanguage Members

		void IMultiLanguage.LanguageUpdate()
		{
			UpdateFilterResourceID();
		}

		/// <summary>
		/// Exposes the same assembly that the filter lookups use.
		/// </summary>
		Assembly IMultiLanguage.ResourceAssembly
		{
			get{ return resourceAssembly;}
		}

		#endregion

	}
}
