/*
 * Registers DLLs by running InstallFrameworkDefs.PATH_REGSVR32 silently, and checks whether a
 * class GUID is present under CLSID in the classes root, either in the native view or under
 * Wow6432Node.
 */
using System;
using System.Diagnostics;
using System.Security.AccessControl;
using System.Security.Principal;
using Microsoft.Win32;
using InstallFramework.Windows.Forms;
using FrameworkBase.Utils;
using System.IO;
using FrameworkBase.Log;

namespace InstallFramework.Utils
{
	public static class RegistryManager
	{
		#region Constants

		/// <summary>
		/// Waits at most 15 s (15 * 1000 ms) for the registration process.
		/// </summary>
		private const int
			TIMEOUT_PROCESS_END = 15 * 1000;

		/// <summary>
		/// Key parts wrapped around a GUID, e.g. a GUID g becomes CLSID\{g} or
		/// Wow6432Node\CLSID\{g}.
		/// </summary>
		private const string
			KEY_CLSID_ = @"CLSID\{",
			KEY_WOW6432NODE_CLSID_ = @"Wow6432Node\CLSID\{",
			_KEY = "}";
		#endregion

		#region Public Methods

		/// <summary>
		/// Starts the process hidden in the temp folder with the path quoted and /s, and waits up
		/// to the timeout; a process still running after that is left running. Failures are traced
		/// at InstallApplication.ErrorLevel rather than thrown, and the exit code is not read.
		/// </summary>
		public static void DllRegister(string aDllPath)
		{
			try
			{
				ProcessStartInfo lProcessInfo = new ProcessStartInfo(
					InstallFrameworkDefs.PATH_REGSVR32,
					String.Format("/s {0}", PathEx.Enclose(aDllPath)));
				
				lProcessInfo.WorkingDirectory = Path.GetTempPath();
				lProcessInfo.CreateNoWindow = true;
				lProcessInfo.WindowStyle = ProcessWindowStyle.Hidden;

				Process.Start(lProcessInfo)
					.WaitForExit(TIMEOUT_PROCESS_END);
			}
			catch (Exception e)
			{
				Tracer.Write(InstallApplication.ErrorLevel, "RegistryManager.DllRegister.catch.1",
					String.Format("Failed to register dll {0}", aDllPath), e);
			}
		}

		public static bool GuidRegisteredCheck(string aGuid)
		{
			// True when the key can be opened; the key is disposed right away because only its
			// existence matters.
			using (RegistryKey lRegKey = Registry.ClassesRoot.OpenSubKey(KEY_CLSID_ + aGuid + _KEY))
			{
				return (lRegKey == null) ? false : true;
			}
		}

		/// <summary>
		/// Looks under Wow6432Node, where 32-bit class registrations are stored on 64-bit Windows.
		/// </summary>
		public static bool GuidRegisteredCheck64(string aGuid)
		{
			using (RegistryKey lRegKey = Registry.ClassesRoot.OpenSubKey(KEY_WOW6432NODE_CLSID_ + aGuid + _KEY))
			{
				return (lRegKey == null) ? false : true;
			}
		}


		#endregion
	}
}
