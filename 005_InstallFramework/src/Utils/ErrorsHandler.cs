/*
 * Ends the process after an unrecoverable error. It shows a localized internal-error message,
 * shows the install log and exits with a code, 1 by default. The mail overloads first let the user
 * choose whether to e-mail the log; sending is the default, and a failed send is reported without
 * stopping the exit. A shared lock makes concurrent callers take turns, and the first one to enter
 * exits the process.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using FormsFramework.Windows.Forms;
using FrameworkBase.Utils;
using FrameworkBase.Log;
using System.Windows.Forms;
using InstallFramework;
using InstallFramework.Windows.Forms;


using System.Net.Mail;

namespace InstallFramework.Utils
{
	public static class ErrorsHandler
	{
		#region Constants
		/// <summary>
		/// Resource keys looked up in this assembly, not the texts shown.
		/// </summary>
		private const string
			#region Resources

			ErrorsHandler_MSG_InternalError = "ErrorsHandler_MSG_InternalError",
			ErrorsHandler_MSG_InternalErrorCaption = "ErrorsHandler_MSG_InternalErrorCaption";
		#endregion
		#endregion Constants

		#region - Fields -
		private static int _defaultErrorExitCode = 1;
		private static Assembly _executingAssembly = Assembly.GetExecutingAssembly();
		private static Object _syncRoot = new Object();
		#endregion

		#region - Methods -
		public static void ErrorShowAndExit(IWin32Window aOwner, Exception aException)
		{
			ErrorShowAndExit(aOwner, aException, _defaultErrorExitCode);
		}

		public static void ErrorShowAndExit(IWin32Window aOwner, Exception aException, int aExitCode)
		{
			lock (_syncRoot)
			{
				// Tracing is closed before the dialog, so nothing after this point is traced.
				Tracer.Close();
				AdvancedMessageBox.Show(aOwner,
				ResourceUtils.StringGet(ErrorsHandler_MSG_InternalError, _executingAssembly),
				ResourceUtils.StringGet(ErrorsHandler_MSG_InternalErrorCaption, _executingAssembly),
				MessageBoxButtons.OK,
				MessageBoxIcon.Error);
				InstallApplication.LogShow();

				// Ends the process with the given code; nothing after this call runs.
				Environment.Exit(aExitCode);
			}
		}

		public static void ErrorShowAndExit(IWin32Window aOwner, Exception aException, String aSubject, String aMailFrom, String aMailTo, SmtpClient aSmtpClient)
		{
			ErrorShowAndExit(aOwner, aException, _defaultErrorExitCode, aSubject, aMailFrom, aMailTo, aSmtpClient);
		}

		public static void ErrorShowAndExit(IWin32Window aOwner, Exception aException, int aExitCode, String aSubject, String aMailFrom, String aMailTo, SmtpClient aSmtpClient)
		{
			bool lSendReport;
			lock (_syncRoot)
			{
				// Starts true so that sending is the default; the dialog returns the user's choice
				// through the ref argument.
				lSendReport = true;
				AdvancedMessageBox.Show(aOwner,
				new[] { 
					ResourceUtils.StringGet(ErrorsHandler_MSG_InternalError, _executingAssembly), 
					null,
					null,
					ResourceUtils.StringGet("OptionSendLog_Text", InstallFrameworkDefs.RESOURCE_ASSEMBLY)
				},
				ResourceUtils.StringGet(ErrorsHandler_MSG_InternalErrorCaption, _executingAssembly),
				MessageBoxButtons.OK,
				MessageBoxIcon.Error,
				ref lSendReport);
				if (lSendReport)
					try
					{
						InstallApplication.LogSend(aSubject, aMailFrom, aMailTo, aSmtpClient);
					}
					catch (Exception e)
					{
						// A failed send is traced as a warning and shown to the user, then the
						// exit goes ahead as usual.
						Tracer.Write(TraceLevel.Warning, "ErrorsHandler.ErrorShowAndExit.catch.1",
							Strings.Error_EmailSending, e);
						AdvancedMessageBox.Show(aOwner,
							Strings.Error_EmailSending,
							null,
							MessageBoxButtons.OK,
							MessageBoxIcon.Error,
							ExceptionUtils.ToStringShort(e));
					}
				// Closed only after sending, so a mail failure above can still be traced.
				Tracer.Close();
				InstallApplication.LogShow();

				Environment.Exit(aExitCode);
			}
		}
		#endregion
	}
}
