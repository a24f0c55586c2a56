/*
 * Opens a help file through the shell when a bar item is clicked. The constructor resolves the
 * file path against the directory of the entry assembly, or of this assembly when there is no
 * entry assembly. Execute runs a virtual hook, checks that the file exists, then starts it with
 * Process.Start. A missing file or a failed start shows a localized error. Subclasses can override
 * ApplicationPath and HelpFileExistsEnsure, and can reassign HelpFileFullName.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars;
using FormsFramework.Windows.Forms;
using FrameworkBase.Log;
using FrameworkBase.Utils;

namespace FormsFramework.Common.Help
{
	public class HelpFileMenuCommand
	{
		#region Constants

		protected const string HelpFileMenuCommand_HelpAppNotRegistered = "HelpFileMenuCommand_HelpAppNotRegistered";

		/// <summary>
		/// Resource key for the missing-file message, formatted with the file's short name.
		/// </summary>
		protected const string HelpFileMenuCommand_HelpFileAbsent = "HelpFileMenuCommand_HelpFileAbsent";

		#endregion Constants

		#region Fields

		private string mApplicationPath;

		/// <summary>
		/// Captured once per type. It serves as the resource source and as the fallback for finding
		/// the application directory.
		/// </summary>
		private static readonly Assembly mExecutingAssembly = Assembly.GetExecutingAssembly();

		private string mHelpFileFullName;

		private string mHelpFileInApplicationDir;

		private string mHelpFileLocalName;

		#endregion Fields

		#region Constructors

		public HelpFileMenuCommand(string aLocalPath)
		{
			HelpFileLocalName = aLocalPath;
			string aHelpFileFullName;
			// ApplicationPath is virtual, so an override runs here before the derived constructor
			// body. Both fields start with the same combined path, but only HelpFileFullName can
			// be replaced later. For example, local path Help\Guide.chm under C:\App gives
			// C:\App\Help\Guide.chm, while a rooted local path is returned unchanged by
			// Path.Combine.
			HelpFileInApplicationDir = aHelpFileFullName = Path.Combine(ApplicationPath, aLocalPath);
			HelpFileFullName = aHelpFileFullName;
		}

		#endregion Constructors

		#region Public Methods

		public void Execute(object aSender, ItemClickEventArgs aEventArgs)
		{
			bool cancelExecute;

			// Runs before the existence check, so an override can prepare the file or abort
			// without any message. The base version never cancels.
			HelpFileExistsEnsure(out cancelExecute);

			if (cancelExecute)
			{
				return;
			}

			if (!HelpFileExists())
			{
				string message = ResourceUtils.StringFormat(mExecutingAssembly, HelpFileMenuCommand_HelpFileAbsent, HelpFileShortName);
				AdvancedMessageBox.Show(null, message, null, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			try
			{
				// Starting a file path opens it with the application associated with its
				// extension. A failure is traced and then shown with the exception's message.
				Process.Start(HelpFileFullName);
			}
			catch (Exception e)
			{
				Tracer.WriteError("HelpFileMenuCommand.Execute.catch.1", e);
				string message = ResourceUtils.StringFormat(mExecutingAssembly, "HelpFileMenuCommand_CannotStartProcess", HelpFileShortName);
				AdvancedMessageBox.Show(null, message, null, MessageBoxButtons.OK, MessageBoxIcon.Error, e.Message);
			}
		}

		#endregion Public Methods

		#region Protected Properties

		protected virtual string ApplicationPath
		{
			get
			{
				// The result is cached, so the lookup below runs only while the field is null or
				// empty.
				if (string.IsNullOrEmpty(mApplicationPath))
				{
					Assembly assemblyExecuting = mExecutingAssembly;
					// GetEntryAssembly returns null when called from unmanaged code; the executing
					// assembly is used in that case.
					Assembly assemblyEntry = Assembly.GetEntryAssembly();
					if (assemblyEntry != null)
					{
						assemblyExecuting = assemblyEntry;
					}

					mApplicationPath = Path.GetDirectoryName(assemblyExecuting.Location);
				}
				return mApplicationPath;
			}
		}

		protected virtual void HelpFileExistsEnsure(out bool aCancelExecute)
		{
			aCancelExecute = false;
		}

		protected string HelpFileFullName
		{
			get
			{
				return mHelpFileFullName;
			}
			set
			{
				mHelpFileFullName = value;
			}
		}

		protected string HelpFileInApplicationDir
		{
			get
			{
				return mHelpFileInApplicationDir;
			}
			private set
			{
				mHelpFileInApplicationDir = value;
			}
		}

		protected string HelpFileLocalName
		{
			get
			{
				return mHelpFileLocalName;
			}
			private set
			{
				mHelpFileLocalName = value;
			}
		}

		protected string HelpFileShortName
		{
			get
			{
				// Only the file name part, for example Guide.chm, which appears in both error
				// messages.
				return Path.GetFileName(HelpFileFullName);
			}
		}

		#endregion Protected Properties

		#region Private Methods

		private bool HelpFileExists()
		{
			return File.Exists(HelpFileFullName);
		}

		#endregion Private Methods
	}
}
