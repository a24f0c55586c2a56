/*
 * A button editor whose button opens a file-open dialog and writes the chosen path or paths into
 * its Text. Its public properties read and write the dialog's own settings, so changes take effect
 * at the next button click. The filter can also be named by a resource key, looked up in the
 * assembly whose code called the constructor and looked up again on each language update.
 */
namespace FormsFramework.Windows.Forms.Editors
{
	using System;
	using System.Reflection;
	using System.IO;
	using System.Windows.Forms;
	using DevExpress.XtraEditors;
	using DevExpress.XtraEditors.Controls;
    using FormsFramework.Common;
    using FrameworkBase.Utils;

	/// <summary>
	/// Summary description for FilePicker.
	/// </summary>
	public class FilePicker : ButtonEdit, IMultiLanguage   
	{
		#region Properties

		public bool AddExtension 
		{
			get{ return openFileDialog.AddExtension; }
			set{ openFileDialog.AddExtension = value; }
		}

		public bool CheckFileExists
		{
			get{ return openFileDialog.CheckFileExists; }
			set{ openFileDialog.CheckFileExists = value; }
		}

		public bool CheckPathExists
		{
			get{ return openFileDialog.CheckPathExists; }
			set{ openFileDialog.CheckPathExists = value; }
		}

		public string DefaultExt
		{
			get{ return openFileDialog.DefaultExt; }
			set{ openFileDialog.DefaultExt = value; }
		}
		
		public bool DereferenceLinks
		{
			get{ return openFileDialog.DereferenceLinks; }
			set{ openFileDialog.DereferenceLinks = value; }
		}
	
		public string FileName
		{
			get{ return openFileDialog.FileName; }
			set{ openFileDialog.FileName = value; }
		}

		public string[] FileNames
		{
			get{ return openFileDialog.FileNames; }
		}

		public string Filter
		{
			get{ return openFileDialog.Filter; }
			set{ openFileDialog.Filter = value; }
		}

		/// <summary>
		/// Setting a key replaces Filter at once when the assembly is known, and setting null keeps
		/// the current Filter.
		/// </summary>
		public string FilterResourceID
		{
			get{ return resourseFilter; }
			set{ resourseFilter = value; UpdateFilterResourceID(); }
		}

		public string InitialDirectory
		{
			get{ return openFileDialog.InitialDirectory; }
			set{ openFileDialog.InitialDirectory = value; }
		}

		public bool Multiselect
		{
			get{ return openFileDialog.Multiselect; }
			set{ openFileDialog.Multiselect = value; }
		}

		public bool ReadOnlyChecked
		{
			get{ return openFileDialog.ReadOnlyChecked; }
			set{ openFileDialog.ReadOnlyChecked = value; }
		}

		public bool RestoreDirectory
		{
			get{ return openFileDialog.RestoreDirectory; }
			set{ openFileDialog.RestoreDirectory = value; }
		}
		
		public bool ShowReadOnly
		{
			get{ return openFileDialog.ShowReadOnly; }
			set{ openFileDialog.ShowReadOnly = value; }
		}
		
		public string Title
		{
			get{ return openFileDialog.Title; }
			set{ openFileDialog.Title = value; }
		}
		
		public bool ValidateNames
		{
			get{ return openFileDialog.ValidateNames; }
			set{ openFileDialog.ValidateNames = value; }
		}
		#endregion
		#region Variables

		private OpenFileDialog openFileDialog = new OpenFileDialog();
		private string resourseFilter;
		private Assembly resourceAssembly;

		#endregion

		public FilePicker()
		{
			// Filter strings come from the caller's assembly rather than this one, so a control
			// built from another assembly reads that assembly's resources.
			resourceAssembly = Assembly.GetCallingAssembly();
			Properties.ButtonClick += new ButtonPressedEventHandler(onButtonClick);
			AddExtension = false;
			CheckFileExists = true;
			CheckPathExists = true;
			DefaultExt = String.Empty;
			// These defaults go through the forwarding properties, so they land on the dialog
			// itself.
			Filter = "All files | *.*";
			Multiselect = false;
		}

		private void onButtonClick(object aSender, ButtonPressedEventArgs e)
		{
			string value = String.Empty;

			// The dialog opens on the current Text only when it names an existing file; otherwise
			// it keeps its last FileName.
			if (File.Exists(this.Text))
			{
				openFileDialog.FileName = this.Text;
			}

			if(openFileDialog.ShowDialog() == DialogResult.OK)
			{
				if (this.Multiselect)
				{
					// Several files are joined into one quoted string with each name followed by a
					// semicolon, so a.txt and b.txt give "a.txt;b.txt;" including the quotes.
					if (this.FileNames.Length > 1)
					{
						value = '"' + value;
						foreach (string fileName in this.FileNames)
						{
							value += fileName + ';';
						}
						value += '"';
					}
					else
						value = FileNames[0];
				}
				else
					value = this.FileName;
				// Cancelling the dialog leaves Text as it was.
				Text = value;
			}
		}

        private void UpdateFilterResourceID()
        {
            // Without both an assembly and a key there is nothing to look up, so Filter stays as
            // it is.
            if (resourceAssembly != null && resourseFilter != null)
            {
                Filter = ResourceUtils.StringGet(resourseFilter, resourceAssembly);
            }
        }
        
        protected override void Dispose( bool aDisposing )
        {
            // The dialog is released only on explicit disposal, after the base control.
            base.Dispose(aDisposing);
            if (aDisposing && openFileDialog != null)
            {
                openFileDialog.Dispose();
            }
        }

		#region IMultiLanguage Members

		/// <summary>
		/// Re-reads the filter from resources so a key set earlier picks up the current language.
		/// </summary>
		void IMultiLanguage.LanguageUpdate()
		{
			UpdateFilterResourceID();
		}

		Assembly IMultiLanguage.ResourceAssembly
		{
			get{ return resourceAssembly;}
		}

		#endregion

	}
}
