/*
 * Shows one panel per required component and lets the user install each from a bundled archive or
 * open a download page for it, keeping each panel's colour, caption and text in step with whether
 * the component is found. The constructor fills a table for the current 32- or 64-bit platform,
 * checks what is already present, disables every panel and then enables only the first missing one
 * in enum order. An install runs two background workers in turn: one unpacks the archive into a
 * temporary directory, the other waits for the installer to exit, records success from the exit
 * code and deletes that directory. While the page is shown and something is still missing, a
 * polling worker rechecks the enabled panel every five seconds, so an install done by other means
 * also moves the user on; once nothing later is missing, Accept is enabled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using BATClientSetupWizard.Wizard;
using FormsFramework;
using FormsFramework.Common.Actions;
using FormsFramework.Windows.Forms;
using FrameworkBase.Utils;
using InstallFramework.Utils;

namespace BATDesktopInstall.Wizard
{
	/// <summary>
	/// Wizard page that walks the user through the prerequisites one panel at a time and holds back
	/// Accept until the chain of panels is finished.
	/// </summary>
	public class StepPrerequisites : StepBaseDesktop
	{
		/// <summary>
		/// Declaration order matters: Enum.GetValues returns these in ascending value order, and
		/// that order decides which panel is offered next. Only one key of each Win32/Win64 pair is
		/// ever put in the table.
		/// </summary>
		private enum Prerequisite { prNC2008_Win32, prNC2008_Win64, prMsXml6_Win32, prMsXml6_Win64, prPts8, prAdoMd10_Win32, prAdoMd10_Win64, prOleDb_Win32, prOleDb_Win64 }
		
		/// <summary>
		/// Ties a prerequisite's state to its UI: setting IsInstalled recolours the panel, and
		/// setting ExistsInResources picks the button caption resource.
		/// </summary>
		private class PrerequsiteInfo
		{
			private bool _ExistsInResources = true;
			private AdvancedButton _Button;
			private bool _IsInstalled;
			private AdvancedPanel _OwnPanel;
			private string _textInstalled;
			private string _textNeedDownload;
			private string _textNotInstalled;

			public PrerequsiteInfo(bool aIsInstalled, bool aExistsInResources, AdvancedPanel aOwnPanel, AdvancedButton aButton,
				string aTextInstalled, string aTextNotInstalled, string aTextNeedDownload)
			{
				_OwnPanel = aOwnPanel;
				_Button = aButton;
				// This runs before IsInstalled is assigned, so the setter still sees _IsInstalled
				// as false and the caption at construction depends only on whether the archive is
				// bundled.
				ExistsInResources = aExistsInResources;
				IsInstalled = aIsInstalled;
				_textInstalled = aTextInstalled;
				_textNotInstalled = aTextNotInstalled;
				_textNeedDownload = aTextNeedDownload;
			}

			public bool ExistsInResources
			{
				get => _ExistsInResources;
				// Stores the flag and chooses the caption in one expression: the Install caption
				// when the archive is bundled or the item is installed, otherwise the Download
				// caption.
				set => _Button.ResourceID = (_ExistsInResources = value) || _IsInstalled
						? "StepPrerequisites_btnInstall"
						: "StepPrerequisites_btnDownload";
			}

			public bool IsInstalled
			{
				get => _IsInstalled;
				set
				{
					_IsInstalled = value;
					Color backColor = value ? Color.LightGreen : Color.MistyRose;
					// IsInstalled is also set from worker threads (the exit waiter and the
					// poller), so the colour change is posted to the panel's UI thread when
					// needed.
					if (_OwnPanel.InvokeRequired)
						_OwnPanel.BeginInvoke((MethodInvoker) (() => _OwnPanel.Appearance.BackColor = backColor));
					else
						_OwnPanel.Appearance.BackColor = backColor;
				}
			}

			public AdvancedPanel OwnPanel => _OwnPanel;

			/// <summary>
			/// Installed text wins; otherwise the not-installed text is shown when a bundled
			/// archive exists and the download text when it does not.
			/// </summary>
			public string Text => _IsInstalled
										? _textInstalled
										: _ExistsInResources ? _textNotInstalled : _textNeedDownload;
		}
		
		/// <summary>
		/// Pause in milliseconds between polling rounds in Refresh.
		/// </summary>
		private const int REFRESH_TIMEOUT = 5000;
		private static readonly Type TYPE_Prerequisite = typeof(Prerequisite);
		
		/// <summary>
		/// Stops a second install from starting while one runs; it is set once unpacking is done
		/// and cleared by the exit waiter or when the installer cannot be started.
		/// </summary>
		private bool _isInstalling;
		private BackgroundWorkerEx _refreshWorker;
		/// <summary>
		/// Holds prPts8 plus the four keys for the running platform only, so loops over all enum
		/// values test ContainsKey before indexing.
		/// </summary>
		private Dictionary<Prerequisite, PrerequsiteInfo> _prTable = new Dictionary<Prerequisite, PrerequsiteInfo>();

		private IContainer components;
		private AdvancedButton _btnAdoMD;
		private AdvancedButton _btnMsXml;
		private AdvancedButton _btnNC2005;
		private AdvancedButton _btnPTS;
		private AdvancedLabel _lblAdoMd;
		private AdvancedLabel _lblMsXml;
		private AdvancedLabel _lblNC2005;
		private AdvancedLabel _lblPts;
		private AdvancedPanel _pnlAdoMd;
		private FlowLayoutPanel _pnlMain;
		private AdvancedPanel _pnlMsXml;
		private AdvancedPanel _pnlNC2005;
		private AdvancedPanel _pnlPts;
		private AdvancedPanel _pnlOleDb;
		private AdvancedLabel _lblOleDb;
		private AdvancedButton _btnOleDb;

		/// <summary>
		/// Each click handler follows the same pattern: pick the key for the current platform, then
		/// either install from the bundle or open the download page. PrerequisiteInstall blocks
		/// until the installer exits, so the label refresh after it already reflects the exit code.
		/// </summary>
		private void BtnAdoMd_Click(object aSender, EventArgs aEventArgs)
		{
			if (EnvironmentEx.IsWin32)
			{
				if (_prTable[Prerequisite.prAdoMd10_Win32].ExistsInResources)
				{
					PrerequisiteInstall(Prerequisite.prAdoMd10_Win32, "SQLSERVER2008_ASADOMD10_x86.zip", "SQLSERVER2008_ASADOMD10_x86.msi");
					_lblAdoMd.Text = _prTable[Prerequisite.prAdoMd10_Win32].Text;
				}
				else
				{
					PrerequisiteDownload("http://download.microsoft.com/download/0/E/6/0E67502A-22B4-4C47-92D3-0D223F117190/SQLSERVER2008_ASADOMD10.msi");
				}
			}
			else
			{
				if (_prTable[Prerequisite.prAdoMd10_Win64].ExistsInResources)
				{
					PrerequisiteInstall(Prerequisite.prAdoMd10_Win64, "SQLSERVER2008_ASADOMD10_x64.zip", "SQLSERVER2008_ASADOMD10_x64.msi");
					_lblAdoMd.Text = _prTable[Prerequisite.prAdoMd10_Win64].Text;
				}
				else
				{
					PrerequisiteDownload("http://download.microsoft.com/download/A/D/0/AD021EF1-9CBC-4D11-AB51-6A65019D4706/SQLSERVER2008_ASADOMD10.msi");
				}
			}
		}

		private void BtnMsXml_Click(object aSender, EventArgs aEventArgs)
		{
			if (EnvironmentEx.IsWin32)
			{
				if (_prTable[Prerequisite.prMsXml6_Win32].ExistsInResources)
				{
					PrerequisiteInstall(Prerequisite.prMsXml6_Win32, "msxml6.zip", "msxml6_x86.msi");
					_lblMsXml.Text = _prTable[Prerequisite.prMsXml6_Win32].Text;
				}
				else
				{
					PrerequisiteDownload("http://download.microsoft.com/download/e/a/f/eafb8ee7-667d-4e30-bb39-4694b5b3006f/msxml6_x86.msi");
				}
			}
			else
			{
				if (_prTable[Prerequisite.prMsXml6_Win64].ExistsInResources)
				{
					PrerequisiteInstall(Prerequisite.prMsXml6_Win64, "msxml6_x64.zip", "msxml6_x64.msi");
					_lblMsXml.Text = _prTable[Prerequisite.prMsXml6_Win64].Text;
				}
				else
				{
					PrerequisiteDownload("http://download.microsoft.com/download/e/a/f/eafb8ee7-667d-4e30-bb39-4694b5b3006f/msxml6_x64.msi");
				}
			}
		}

		private void BtnOleDb_Click(object aSender, EventArgs aEventArgs)
		{
			if (EnvironmentEx.IsWin32)
			{
				if (_prTable[Prerequisite.prOleDb_Win32].ExistsInResources)
				{
					PrerequisiteInstall(Prerequisite.prOleDb_Win32, "SQLSERVER2008_ASOLEDB10_x86.zip", "SQLSERVER2008_ASOLEDB10_x86.msi");
					_lblOleDb.Text = _prTable[Prerequisite.prOleDb_Win32].Text;
				}
				else
				{
					PrerequisiteDownload("http://download.microsoft.com/download/0/E/6/0E67502A-22B4-4C47-92D3-0D223F117190/SQLSERVER2008_ASOLEDB10.msi");
				}
			}
			else
			{
				if (_prTable[Prerequisite.prOleDb_Win64].ExistsInResources)
				{
					PrerequisiteInstall(Prerequisite.prOleDb_Win64, "SQLSERVER2008_ASOLEDB10_x64.zip", "SQLSERVER2008_ASOLEDB10_x64.msi");
					_lblOleDb.Text = _prTable[Prerequisite.prOleDb_Win64].Text;
				}
				else
				{
					PrerequisiteDownload("http://download.microsoft.com/download/A/D/0/AD021EF1-9CBC-4D11-AB51-6A65019D4706/SQLSERVER2008_ASOLEDB10.msi");
				}
			}
		}

		/// <summary>
		/// Same pattern as the other handlers, for the panel whose table entries are prNC2008_Win32
		/// and prNC2008_Win64.
		/// </summary>
		private void BtnNC2005_Click(object aSender, EventArgs aEventArgs)
		{
			if (EnvironmentEx.IsWin32)
			{
				if (_prTable[Prerequisite.prNC2008_Win32].ExistsInResources)
				{
					PrerequisiteInstall(Prerequisite.prNC2008_Win32, "sqlncli_x86.zip", "sqlncli_x86.msi");
					_lblNC2005.Text = _prTable[Prerequisite.prNC2008_Win32].Text;
				}
				else
				{
					PrerequisiteDownload("http://download.microsoft.com/download/0/E/6/0E67502A-22B4-4C47-92D3-0D223F117190/sqlncli.msi");
				}
			}
			else
			{
				if (_prTable[Prerequisite.prNC2008_Win64].ExistsInResources)
				{
					PrerequisiteInstall(Prerequisite.prNC2008_Win64, "sqlncli_x64.zip", "sqlncli_x64.msi");
					_lblNC2005.Text = _prTable[Prerequisite.prNC2008_Win64].Text;
				}
				else
				{
					PrerequisiteDownload("http://download.microsoft.com/download/A/D/0/AD021EF1-9CBC-4D11-AB51-6A65019D4706/sqlncli.msi");
				}
			}
		}

		/// <summary>
		/// prPts8 has one entry shared by both platforms, so no platform branch is needed.
		/// </summary>
		private void BtnPts_Click(object aSender, EventArgs aEventArgs)
		{
			if (_prTable[Prerequisite.prPts8].ExistsInResources)
			{
				PrerequisiteInstall(Prerequisite.prPts8, "ptslite.zip", "ptslite.exe");
				_lblPts.Text = _prTable[Prerequisite.prPts8].Text;
			}
			else
			{
				PrerequisiteDownload("http://download.microsoft.com/download/2/7/c/27c60d49-6dbe-423e-9a9e-1c873f269484/ptslite.exe");
			}
		}

		/// <summary>
		/// Sets every label from its table entry and then enables exactly one panel.
		/// </summary>
		private void ControlsInit()
		{
			_lblPts.Text = _prTable[Prerequisite.prPts8].Text;
			if (EnvironmentEx.IsWin32)
			{
				_lblAdoMd.Text = _prTable[Prerequisite.prAdoMd10_Win32].Text;
				_lblMsXml.Text = _prTable[Prerequisite.prMsXml6_Win32].Text;
				_lblNC2005.Text = _prTable[Prerequisite.prNC2008_Win32].Text;
				_lblOleDb.Text = _prTable[Prerequisite.prOleDb_Win32].Text;
			}
			else
			{
				_lblAdoMd.Text = _prTable[Prerequisite.prAdoMd10_Win64].Text;
				_lblMsXml.Text = _prTable[Prerequisite.prMsXml6_Win64].Text;
				_lblNC2005.Text = _prTable[Prerequisite.prNC2008_Win64].Text;
				_lblOleDb.Text = _prTable[Prerequisite.prOleDb_Win64].Text;
			}

			// Enables the first missing prerequisite in enum order and stops; the ContainsKey test
			// skips keys of the other platform.
			foreach (Prerequisite prerequisite in Enum.GetValues(TYPE_Prerequisite))
			{
				if (_prTable.ContainsKey(prerequisite) && (! _prTable[prerequisite].IsInstalled))
				{
					PanelEnable(_prTable[prerequisite].OwnPanel, true);
					return;
				}
			}

			// Reached only when everything is installed; the first panel is still enabled so the
			// page never has every panel disabled.
			if (EnvironmentEx.IsWin32)
			{
				PanelEnable(_prTable[Prerequisite.prNC2008_Win32].OwnPanel, true);
			}
			else
			{
				PanelEnable(_prTable[Prerequisite.prNC2008_Win64].OwnPanel, true);
			}
		}

		private void DirectoryRemove(string aDirectoryPath)
		{
			if (Directory.Exists(aDirectoryPath))
			{
				Directory.Delete(aDirectoryPath, true);
			}
		}

		/// <summary>
		/// Worker body: the argument is the archive resource name and the result is the path of the
		/// temporary directory it was unpacked into.
		/// </summary>
		private void FilesDecompress(BackgroundWorkerEx aSender, DoWorkEventArgs aEventArgs)
		{
			string Directory = string.Empty;
			try
			{
				Directory = FileTemp.Get("dir", "dir");
				Install.Utils.ResourceManager.ResourceDecompress((string) aEventArgs.Argument, Directory);
			}
			finally
			{
				// On cancellation the partly unpacked directory is deleted and no Result is set;
				// PrerequisiteInstall returns before reading Result in that case.
				if (aSender.IsCancelling)
				{
					if (System.IO.Directory.Exists(Directory))
						System.IO.Directory.Delete(Directory, true);
				}
				else
				{
					aEventArgs.Result = Directory;
				}
			}
		}

		/// <summary>
		/// Worker body; the argument is the object[] { Process, Prerequisite } built in
		/// PrerequisiteInstall, so the casts depend on that order.
		/// </summary>
		private void ForProcessExitWait(BackgroundWorkerEx aSender, DoWorkEventArgs aEventArgs)
		{
			object[] objs = (object[]) aEventArgs.Argument;
			Process process = (Process) objs[0];
			Prerequisite prerequisite = (Prerequisite) objs[1];

			process.WaitForExit();
			int exitCode = process.ExitCode;

			// Only exit code 0 counts as installed; any other code leaves the panel enabled so the
			// user can retry.
			_prTable[prerequisite].IsInstalled = exitCode == 0;

			_isInstalling = false;

			// The installer sits directly inside the temporary directory from FilesDecompress, so
			// its parent directory is the one removed.
			string directory = new DirectoryInfo(Path.GetDirectoryName(process.StartInfo.FileName)).FullName;
			DirectoryRemove(directory);

			// Invoke is synchronous, so the wizard is re-enabled and the next panel chosen on the
			// UI thread before this worker finishes and the caller's Join returns.
			Invoke((MethodInvoker) (() =>
									{
										WizardEnable(true);
										if (exitCode == 0)
										{
											NextPanelSelect(prerequisite);
										}

										return;
									}));
		}

		/// <summary>
		/// Disables the panel just handled and scans only later enum values for the next missing
		/// entry. Example on 32-bit: after prMsXml6_Win32 (index 2), index 3 is skipped as absent
		/// and prPts8 at index 4 is offered if missing. If none is found, Accept is enabled.
		/// </summary>
		private void NextPanelSelect(Prerequisite aInstalledPrerequisite)
		{
			PanelEnable(_prTable[aInstalledPrerequisite].OwnPanel, false);
			Array prerequisites = Enum.GetValues(TYPE_Prerequisite);
			int startIndex = Array.IndexOf(prerequisites, aInstalledPrerequisite) + 1;

			for (int i = startIndex, count = prerequisites.Length; i < count; i++)
			{
				Prerequisite prerequisite = (Prerequisite) prerequisites.GetValue(i);
				if (_prTable.ContainsKey(prerequisite) && (! _prTable[prerequisite].IsInstalled))
				{
					PanelEnable(_prTable[prerequisite].OwnPanel, true);
					return;
				}
			}

			Wizard.Actions.Enable(WizardCommand.Accept, true);
		}

		/// <summary>
		/// Used when nothing is missing: Accept is enabled and then performed at once, so the page
		/// is passed over.
		/// </summary>
		private void NextStepShow()
		{
			WizardCommand nextCommand = Wizard.PreviousPage is StepSerialKey ||
											Wizard.PreviousPage is BATClientSetupWizard.Wizard.StepDirectory
					? WizardCommand.Accept
					: WizardCommand.Accept;

			Wizard.Actions.Enable(nextCommand);

			((IActionListener) Wizard).ActionPerform(nextCommand, null);
		}

		private void PanelEnable(AdvancedPanel aPanel, bool aEnable) => aPanel.Enabled = aEnable;

		/// <summary>
		/// Opens the link through the shell; a Win32Exception, for example when no handler is
		/// available, is shown to the user instead of being thrown.
		/// </summary>
		private void PrerequisiteDownload(string aUrl)
		{
			try
			{
				Process.Start(aUrl);
			}
			catch (System.ComponentModel.Win32Exception ex)
			{
				AdvancedMessageBox.Show(this, Strings.StepPrerequisites_ProcessStart_Error, null, MessageBoxButtons.OK,
										MessageBoxIcon.Error, ex.Message);
			}
		}

		/// <summary>
		/// Does nothing while another install is running. Otherwise unpacks, starts the installer
		/// and blocks until it exits.
		/// </summary>
		private void PrerequisiteInstall(Prerequisite aPrerequisite, string aCompressedName, string aInstallerName)
		{
			if (! _isInstalling)
			{
				BackgroundWorkerEx decompressWorker = new BackgroundWorkerEx(FilesDecompress, true, aCompressedName);
				CursorSwitch(Cursors.WaitCursor);

				// A quick unpack finishes within AsyncWaitTime without a dialog; a slow one shows
				// a modal working form, and cancelling it aborts the worker and returns before the
				// wizard is disabled.
				if (! decompressWorker.Join(AsyncWaitTime))
				{
					using (WorkingForm workingForm = new WorkingForm())
					{
						if (workingForm.ShowDialog(this, decompressWorker.SyncRoot) == DialogResult.Cancel)
						{
							decompressWorker.Abort();
							_isInstalling = false;
							return;
						}
					}
				}

				// From here Back, Cancel and closing stay disabled until ForProcessExitWait or the
				// failure branch below turns them on again.
				_isInstalling = true;
				WizardEnable(false);
				CursorRestore();

				// The untimed Join makes sure Result has been written before it is read.
				decompressWorker.Join();
				string pathTemp = (string) decompressWorker.Result;

				Process prerequisitesInstaller = ProcessStart($"{pathTemp}\\{aInstallerName}");

				// ProcessStart has already shown the error, so only the flag and wizard buttons
				// are restored here.
				if (prerequisitesInstaller == null)
				{
					_isInstalling = false;
					WizardEnable(true);
					return;
				}
				
				decompressWorker = new BackgroundWorkerEx(ForProcessExitWait, true, new object[] { prerequisitesInstaller, aPrerequisite });
				// The dialog result is not checked, so closing the working form only shows it
				// again until the installer has exited.
				while (! decompressWorker.Join(AsyncWaitTime))
				{
					using (var workingForm = new WorkingForm())
					{
						workingForm.ShowDialog(this, decompressWorker.SyncRoot);
					}
				}

				decompressWorker.Join();
			}
		}

		/// <summary>
		/// Looks for a prerequisite using registry registration checks and, for some items, a file
		/// on disk; the 64-bit branch uses the 64-bit registry check for some entries. prPts8
		/// accepts either of two registrations. A key from the other platform matches no case and
		/// returns false.
		/// </summary>
		private bool PrerequisiteInstalledCheck(Prerequisite aPrerequisite)
		{
			if (EnvironmentEx.IsWin32)
			{
				switch (aPrerequisite)
				{
					case Prerequisite.prPts8:
						return RegistryManager.GuidRegisteredCheck("a07ccd0c-8148-11d0-87bb-00c04fc33942")
								|| RegistryManager.GuidRegisteredCheck("176941F9-18E8-47D6-860D-006FF2655608");
					case Prerequisite.prAdoMd10_Win32:
						return RegistryManager.GuidRegisteredCheck("B9776FC2-70D8-4664-A0DF-998114524D67")
								&& File.Exists(ASPrerequisitesInfo.PATH_ADOMD);
					case Prerequisite.prMsXml6_Win32:
						return RegistryManager.GuidRegisteredCheck("2933BF90-7B36-11d2-B20E-00C04F983E60")
								&& File.Exists(ASPrerequisitesInfo.PATH_MSXML6);
					case Prerequisite.prNC2008_Win32:
						return RegistryManager.GuidRegisteredCheck("53F9C3BC-275F-4FA5-B3E6-25EDCD512023");
					case Prerequisite.prOleDb_Win32:
						return File.Exists(ASPrerequisitesInfo.PATH_OLE_DB);
				}
			}
			else
			{
				switch (aPrerequisite)
				{
					case Prerequisite.prPts8:
						return RegistryManager.GuidRegisteredCheck64("a07ccd0c-8148-11d0-87bb-00c04fc33942")
								|| RegistryManager.GuidRegisteredCheck64("176941F9-18E8-47D6-860D-006FF2655608");
					case Prerequisite.prAdoMd10_Win64:
						return RegistryManager.GuidRegisteredCheck64("B9776FC2-70D8-4664-A0DF-998114524D67")
								&& File.Exists(ASPrerequisitesInfo.PATH_ADOMD);
					case Prerequisite.prMsXml6_Win64:
						return RegistryManager.GuidRegisteredCheck("2933BF90-7B36-11d2-B20E-00C04F983E60")
								&& File.Exists(ASPrerequisitesInfo.PATH_MSXML6);
					case Prerequisite.prNC2008_Win64:
						return RegistryManager.GuidRegisteredCheck("53F9C3BC-275F-4FA5-B3E6-25EDCD512023");
					case Prerequisite.prOleDb_Win64:
						return File.Exists(ASPrerequisitesInfo.PATH_OLE_DB);
				}
			}

			return false;
		}

		/// <summary>
		/// The installer runs with the system temp folder as its working directory. Returns null
		/// after showing the error if the start throws a Win32Exception.
		/// </summary>
		private Process ProcessStart(string aPath)
		{
			var psi = new ProcessStartInfo(aPath)
						{
							WorkingDirectory = System.IO.Path.GetTempPath()
						};
			var process = new Process { StartInfo = psi };
			try
			{
				process.Start();
			}
			catch (System.ComponentModel.Win32Exception ex)
			{
				AdvancedMessageBox.Show(this, Strings.StepPrerequisites_ProcessStart_Error, null, MessageBoxButtons.OK,
										MessageBoxIcon.Error, ex.Message);
				return null;
			}

			return process;
		}

		/// <summary>
		/// Polling worker body, looping until every entry for the platform is installed.
		/// </summary>
		private void Refresh(BackgroundWorkerEx aSender, DoWorkEventArgs aEventArgs)
		{
			while (! IsEverythingInstalled)
			{
				foreach (KeyValuePair<Prerequisite, PrerequsiteInfo> kvp in _prTable)
				{
					// Only enabled panels are checked, and the loop breaks at the first hit, so at
					// most one prerequisite advances per round; its key travels as the progress
					// UserState.
					if (kvp.Value.OwnPanel.Enabled && PrerequisiteInstalledCheck(kvp.Key))
					{
						kvp.Value.IsInstalled = true;
						aSender.ProgressReport(0, kvp.Key);
						break;
					}
				}

				Thread.Sleep(REFRESH_TIMEOUT);
			}
		}

		private void RefreshWorker_EventProgressChanged(BackgroundWorkerEx aSender, ProgressChangedEventArgs aEventArgs)
		{
			// Progress is raised on the polling thread, so the panels are switched on the UI thread.
			BeginInvoke((MethodInvoker) (() => NextPanelSelect((Prerequisite) aEventArgs.UserState)));
		}

		/// <summary>
		/// Back, Cancel and closing the wizard are switched together so the user cannot leave the
		/// page while an installer runs.
		/// </summary>
		private void WizardEnable(bool aEnable)
		{
			Wizard.Actions.Enable(WizardCommand.Back, aEnable);
			Wizard.Actions.Enable(WizardCommand.Cancel, aEnable);
			Wizard.CanClose = aEnable;
		}

		/// <summary>
		/// True only when all five entries for the running platform are installed; both branches
		/// read only keys that the constructor adds for that platform.
		/// </summary>
		private bool IsEverythingInstalled => EnvironmentEx.IsWin32
												? _prTable[Prerequisite.prAdoMd10_Win32].IsInstalled 
													&& _prTable[Prerequisite.prMsXml6_Win32].IsInstalled
													&& _prTable[Prerequisite.prPts8].IsInstalled 
													&& _prTable[Prerequisite.prNC2008_Win32].IsInstalled
													&& _prTable[Prerequisite.prOleDb_Win32].IsInstalled
												: _prTable[Prerequisite.prAdoMd10_Win64].IsInstalled 
													&& _prTable[Prerequisite.prMsXml6_Win64].IsInstalled
													&& _prTable[Prerequisite.prPts8].IsInstalled 
													&& _prTable[Prerequisite.prNC2008_Win64].IsInstalled
													&& _prTable[Prerequisite.prOleDb_Win64].IsInstalled;

		/// <summary>
		/// InitializeComponent must run first because each table entry captures its panel and
		/// button. Installed state and archive presence are checked once here; later changes come
		/// from installs and polling.
		/// </summary>
		public StepPrerequisites()
		{
			InitializeComponent();

			if (EnvironmentEx.IsWin32)
			{
				_prTable.Add(Prerequisite.prPts8,
							new PrerequsiteInfo(PrerequisiteInstalledCheck(Prerequisite.prPts8), Install.Utils.ResourceManager.ResourceExist("ptslite.zip"), _pnlPts, _btnPTS,
												Strings.StepPrerequisites_lblPTS_Installed, Strings.StepPrerequisites_lblPTS_NotInstalled,
												Strings.StepPrerequisites_lblPTS_Download));
				_prTable.Add(Prerequisite.prAdoMd10_Win32,
							new PrerequsiteInfo(PrerequisiteInstalledCheck(Prerequisite.prAdoMd10_Win32), Install.Utils.ResourceManager.ResourceExist("SQLSERVER2008_ASADOMD10_x86.zip"), _pnlAdoMd, _btnAdoMD,
												Strings.StepPrerequisites_lblAdoMD_Installed, Strings.StepPrerequisites_lblAdoMD_NotInstalled,
												Strings.StepPrerequisites_lblAdoMD_Download));
				_prTable.Add(Prerequisite.prMsXml6_Win32,
							new PrerequsiteInfo(PrerequisiteInstalledCheck(Prerequisite.prMsXml6_Win32), Install.Utils.ResourceManager.ResourceExist("msxml6.zip"), _pnlMsXml, _btnMsXml,
												Strings.StepPrerequisites_lblMsXml_Installed, Strings.StepPrerequisites_lblMsXml_NotInstalled,
												Strings.StepPrerequisites_lblMsXml_Download));
				_prTable.Add(Prerequisite.prNC2008_Win32,
							new PrerequsiteInfo(PrerequisiteInstalledCheck(Prerequisite.prNC2008_Win32), Install.Utils.ResourceManager.ResourceExist("sqlncli_x86.zip"), _pnlNC2005, _btnNC2005,
												Strings.StepPrerequisites_lblNC2005_Installed, Strings.StepPrerequisites_lblNC2005_NotInstalled,
												Strings.StepPrerequisites_lblNC2005_Download));
				_prTable.Add(Prerequisite.prOleDb_Win32,
							new PrerequsiteInfo(PrerequisiteInstalledCheck(Prerequisite.prOleDb_Win32), Install.Utils.ResourceManager.ResourceExist("SQLSERVER2008_ASOLEDB10_x86.zip"), _pnlOleDb, _btnOleDb,
												Strings.StepPrerequisites_lblOleDb_Installed, Strings.StepPrerequisites_lblOleDb_NotInstalled,
												Strings.StepPrerequisites_lblOleDb_Download));
			}
			else
			{
				_prTable.Add(Prerequisite.prPts8,
							new PrerequsiteInfo(PrerequisiteInstalledCheck(Prerequisite.prPts8), Install.Utils.ResourceManager.ResourceExist("ptslite.zip"), _pnlPts, _btnPTS,
												Strings.StepPrerequisites_lblPTS_Installed, Strings.StepPrerequisites_lblPTS_NotInstalled,
												Strings.StepPrerequisites_lblPTS_Download));
				_prTable.Add(Prerequisite.prAdoMd10_Win64,
							new PrerequsiteInfo(PrerequisiteInstalledCheck(Prerequisite.prAdoMd10_Win64), Install.Utils.ResourceManager.ResourceExist("SQLSERVER2008_ASADOMD10_x64.zip"), _pnlAdoMd, _btnAdoMD,
												Strings.StepPrerequisites_lblAdoMD_Installed, Strings.StepPrerequisites_lblAdoMD_NotInstalled,
												Strings.StepPrerequisites_lblAdoMD_Download));
				_prTable.Add(Prerequisite.prMsXml6_Win64,
							new PrerequsiteInfo(PrerequisiteInstalledCheck(Prerequisite.prMsXml6_Win64), Install.Utils.ResourceManager.ResourceExist("msxml6_x64.zip"), _pnlMsXml, _btnMsXml,
												Strings.StepPrerequisites_lblMsXml_Installed, Strings.StepPrerequisites_lblMsXml_NotInstalled, 
												Strings.StepPrerequisites_lblMsXml_Download));
				_prTable.Add(Prerequisite.prNC2008_Win64,
							new PrerequsiteInfo(PrerequisiteInstalledCheck(Prerequisite.prNC2008_Win64), Install.Utils.ResourceManager.ResourceExist("sqlncli_x64.zip"), _pnlNC2005, _btnNC2005,
												Strings.StepPrerequisites_lblNC2005_Installed, Strings.StepPrerequisites_lblNC2005_NotInstalled,
												Strings.StepPrerequisites_lblNC2005_Download));
				_prTable.Add(Prerequisite.prOleDb_Win64,
							new PrerequsiteInfo(PrerequisiteInstalledCheck(Prerequisite.prOleDb_Win64), Install.Utils.ResourceManager.ResourceExist("SQLSERVER2008_ASOLEDB10_x64.zip"), _pnlOleDb, _btnOleDb,
												Strings.StepPrerequisites_lblOleDb_Installed, Strings.StepPrerequisites_lblOleDb_NotInstalled,
												Strings.StepPrerequisites_lblOleDb_Download));
			}

			// Every panel starts disabled so that ControlsInit can enable a single one.
			foreach (Prerequisite prerequisite in Enum.GetValues(TYPE_Prerequisite))
			{
				if (_prTable.ContainsKey(prerequisite))
				{
					PanelEnable(_prTable[prerequisite].OwnPanel, false);
				}
			}

			ControlsInit();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Layout only. The flow panel stacks the five panels top-down in the order they are added,
		/// and ControlsInit replaces the label texts set here.
		/// </summary>
		private void InitializeComponent()
		{
			_pnlPts = new AdvancedPanel();
			_lblPts = new AdvancedLabel();
			_btnPTS = new AdvancedButton();
			_pnlMsXml = new AdvancedPanel();
			_lblMsXml = new AdvancedLabel();
			_btnMsXml = new AdvancedButton();
			_pnlAdoMd = new AdvancedPanel();
			_lblAdoMd = new AdvancedLabel();
			_btnAdoMD = new AdvancedButton();
			_pnlMain = new FlowLayoutPanel();
			_pnlNC2005 = new AdvancedPanel();
			_lblNC2005 = new AdvancedLabel();
			_btnNC2005 = new AdvancedButton();
			_pnlOleDb = new AdvancedPanel();
			_lblOleDb = new AdvancedLabel();
			_btnOleDb = new AdvancedButton();
			((ISupportInitialize) _pnlPts).BeginInit();
			_pnlPts.SuspendLayout();
			((ISupportInitialize) _pnlMsXml).BeginInit();
			_pnlMsXml.SuspendLayout();
			((ISupportInitialize) _pnlAdoMd).BeginInit();
			_pnlAdoMd.SuspendLayout();
			_pnlMain.SuspendLayout();
			((ISupportInitialize) _pnlNC2005).BeginInit();
			_pnlNC2005.SuspendLayout();
			((ISupportInitialize) _pnlOleDb).BeginInit();
			_pnlOleDb.SuspendLayout();
			SuspendLayout();
			// 
			// _pnlPts
			// 
			_pnlPts.Appearance.Options.UseBackColor = true;
			_pnlPts.BorderStyle = AdvancedBorderStyle.Simple;
			_pnlPts.Controls.Add(_lblPts);
			_pnlPts.Controls.Add(_btnPTS);
			_pnlPts.Location = new Point(23, 83);
			_pnlPts.Name = "_pnlPts";
			_pnlPts.Size = new Size(466, 30);
			_pnlPts.TabIndex = 3;
			// 
			// _lblPts
			// 
			_lblPts.Cursor = Cursors.Default;
			_lblPts.Dock = DockStyle.Fill;
			_lblPts.IsResourceIDCustom = false;
			_lblPts.Location = new Point(62, 2);
			_lblPts.Name = "_lblPts";
			_lblPts.Padding = new Padding(10, 0, 0, 0);
			_lblPts.Reference = null;
			_lblPts.ResourceID = null;
			_lblPts.Size = new Size(402, 26);
			_lblPts.TabIndex = 1;
			_lblPts.Text = "SQL Server 2005 ADOMD.NET is not installed. Please, press 'Install' button.";
			_lblPts.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// _btnPTS
			// 
			_btnPTS.Dock = DockStyle.Left;
			_btnPTS.IsResourceIDCustom = false;
			_btnPTS.Location = new Point(2, 2);
			_btnPTS.Margin = new Padding(3, 3, 10, 3);
			_btnPTS.Name = "_btnPTS";
			_btnPTS.Padding = new Padding(0, 0, 10, 0);
			_btnPTS.ResourceID = "StepPrerequisites_btnInstall";
			_btnPTS.Size = new Size(60, 26);
			_btnPTS.TabIndex = 0;
			_btnPTS.Text = "Install";
			_btnPTS.Click += BtnPts_Click;
			// 
			// _pnlMsXml
			// 
			_pnlMsXml.Appearance.Options.UseBackColor = true;
			_pnlMsXml.BorderStyle = AdvancedBorderStyle.Simple;
			_pnlMsXml.Controls.Add(_lblMsXml);
			_pnlMsXml.Controls.Add(_btnMsXml);
			_pnlMsXml.Location = new Point(23, 47);
			_pnlMsXml.Name = "_pnlMsXml";
			_pnlMsXml.Size = new Size(466, 30);
			_pnlMsXml.TabIndex = 4;
			// 
			// _lblMsXml
			// 
			_lblMsXml.Cursor = Cursors.Default;
			_lblMsXml.Dock = DockStyle.Fill;
			_lblMsXml.IsResourceIDCustom = false;
			_lblMsXml.Location = new Point(62, 2);
			_lblMsXml.Margin = new Padding(0);
			_lblMsXml.Name = "_lblMsXml";
			_lblMsXml.Padding = new Padding(10, 0, 0, 0);
			_lblMsXml.Reference = null;
			_lblMsXml.ResourceID = null;
			_lblMsXml.Size = new Size(402, 26);
			_lblMsXml.TabIndex = 1;
			_lblMsXml.Text = "asdasd";
			_lblMsXml.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// _btnMsXml
			// 
			_btnMsXml.Dock = DockStyle.Left;
			_btnMsXml.IsResourceIDCustom = false;
			_btnMsXml.Location = new Point(2, 2);
			_btnMsXml.Name = "_btnMsXml";
			_btnMsXml.ResourceID = "StepPrerequisites_btnInstall";
			_btnMsXml.Size = new Size(60, 26);
			_btnMsXml.TabIndex = 0;
			_btnMsXml.Click += BtnMsXml_Click;
			// 
			// _pnlAdoMd
			// 
			_pnlAdoMd.Appearance.BackColor = Color.Transparent;
			_pnlAdoMd.Appearance.Options.UseBackColor = true;
			_pnlAdoMd.BorderStyle = AdvancedBorderStyle.Simple;
			_pnlAdoMd.Controls.Add(_lblAdoMd);
			_pnlAdoMd.Controls.Add(_btnAdoMD);
			_pnlAdoMd.Location = new Point(23, 119);
			_pnlAdoMd.Name = "_pnlAdoMd";
			_pnlAdoMd.Size = new Size(466, 30);
			_pnlAdoMd.TabIndex = 4;
			// 
			// _lblAdoMd
			// 
			_lblAdoMd.Cursor = Cursors.Default;
			_lblAdoMd.Dock = DockStyle.Fill;
			_lblAdoMd.IsResourceIDCustom = false;
			_lblAdoMd.Location = new Point(62, 2);
			_lblAdoMd.Margin = new Padding(0);
			_lblAdoMd.Name = "_lblAdoMd";
			_lblAdoMd.Padding = new Padding(10, 0, 0, 0);
			_lblAdoMd.Reference = null;
			_lblAdoMd.ResourceID = null;
			_lblAdoMd.Size = new Size(402, 26);
			_lblAdoMd.TabIndex = 1;
			_lblAdoMd.Text = "asdasd";
			_lblAdoMd.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// _btnAdoMD
			// 
			_btnAdoMD.Dock = DockStyle.Left;
			_btnAdoMD.IsResourceIDCustom = false;
			_btnAdoMD.Location = new Point(2, 2);
			_btnAdoMD.Name = "_btnAdoMD";
			_btnAdoMD.ResourceID = "StepPrerequisites_btnInstall";
			_btnAdoMD.Size = new Size(60, 26);
			_btnAdoMD.TabIndex = 0;
			_btnAdoMD.Click += BtnAdoMd_Click;
			// 
			// _pnlMain
			// 
			_pnlMain.Controls.Add(_pnlNC2005);
			_pnlMain.Controls.Add(_pnlMsXml);
			_pnlMain.Controls.Add(_pnlPts);
			_pnlMain.Controls.Add(_pnlAdoMd);
			_pnlMain.Controls.Add(_pnlOleDb);
			_pnlMain.Dock = DockStyle.Fill;
			_pnlMain.FlowDirection = FlowDirection.TopDown;
			_pnlMain.Location = new Point(0, 0);
			_pnlMain.Margin = new Padding(0);
			_pnlMain.Name = "_pnlMain";
			_pnlMain.Padding = new Padding(20, 8, 20, 8);
			_pnlMain.Size = new Size(506, 270);
			_pnlMain.TabIndex = 5;
			// 
			// _pnlNC2005
			// 
			_pnlNC2005.Appearance.Options.UseBackColor = true;
			_pnlNC2005.BorderStyle = AdvancedBorderStyle.Simple;
			_pnlNC2005.Controls.Add(_lblNC2005);
			_pnlNC2005.Controls.Add(_btnNC2005);
			_pnlNC2005.Location = new Point(23, 11);
			_pnlNC2005.Name = "_pnlNC2005";
			_pnlNC2005.Size = new Size(466, 30);
			_pnlNC2005.TabIndex = 5;
			// 
			// _lblNC2005
			// 
			_lblNC2005.Cursor = Cursors.Default;
			_lblNC2005.Dock = DockStyle.Fill;
			_lblNC2005.IsResourceIDCustom = false;
			_lblNC2005.Location = new Point(62, 2);
			_lblNC2005.Margin = new Padding(0);
			_lblNC2005.Name = "_lblNC2005";
			_lblNC2005.Padding = new Padding(10, 0, 0, 0);
			_lblNC2005.Reference = null;
			_lblNC2005.ResourceID = null;
			_lblNC2005.Size = new Size(402, 26);
			_lblNC2005.TabIndex = 1;
			_lblNC2005.Text = "asdasd";
			_lblNC2005.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// _btnNC2005
			// 
			_btnNC2005.Dock = DockStyle.Left;
			_btnNC2005.IsResourceIDCustom = false;
			_btnNC2005.Location = new Point(2, 2);
			_btnNC2005.Name = "_btnNC2005";
			_btnNC2005.ResourceID = "StepPrerequisites_btnInstall";
			_btnNC2005.Size = new Size(60, 26);
			_btnNC2005.TabIndex = 0;
			_btnNC2005.Click += BtnNC2005_Click;
			// 
			// _pnlOleDb
			// 
			_pnlOleDb.Appearance.BackColor = Color.Transparent;
			_pnlOleDb.Appearance.Options.UseBackColor = true;
			_pnlOleDb.BorderStyle = AdvancedBorderStyle.Simple;
			_pnlOleDb.Controls.Add(_lblOleDb);
			_pnlOleDb.Controls.Add(_btnOleDb);
			_pnlOleDb.Location = new Point(23, 227);
			_pnlOleDb.Name = "_pnlOleDb";
			_pnlOleDb.Size = new Size(466, 30);
			_pnlOleDb.TabIndex = 7;
			// 
			// _lblOleDb
			// 
			_lblOleDb.Cursor = Cursors.Default;
			_lblOleDb.Dock = DockStyle.Fill;
			_lblOleDb.IsResourceIDCustom = false;
			_lblOleDb.Location = new Point(62, 2);
			_lblOleDb.Margin = new Padding(0);
			_lblOleDb.Name = "_lblOleDb";
			_lblOleDb.Padding = new Padding(10, 0, 0, 0);
			_lblOleDb.Reference = null;
			_lblOleDb.ResourceID = null;
			_lblOleDb.Size = new Size(402, 26);
			_lblOleDb.TabIndex = 1;
			_lblOleDb.Text = "asdasd";
			_lblOleDb.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// _btnOleDb
			// 
			_btnOleDb.Dock = DockStyle.Left;
			_btnOleDb.IsResourceIDCustom = false;
			_btnOleDb.Location = new Point(2, 2);
			_btnOleDb.Name = "_btnOleDb";
			_btnOleDb.ResourceID = "StepPrerequisites_btnInstall";
			_btnOleDb.Size = new Size(60, 26);
			_btnOleDb.TabIndex = 0;
			_btnOleDb.Click += BtnOleDb_Click;
			// 
			// StepPrerequisites
			// 
			Controls.Add(_pnlMain);
			Name = "StepPrerequisites";
			((ISupportInitialize) _pnlPts).EndInit();
			_pnlPts.ResumeLayout(false);
			((ISupportInitialize) _pnlMsXml).EndInit();
			_pnlMsXml.ResumeLayout(false);
			((ISupportInitialize) _pnlAdoMd).EndInit();
			_pnlAdoMd.ResumeLayout(false);
			_pnlMain.ResumeLayout(false);
			((ISupportInitialize) _pnlNC2005).EndInit();
			_pnlNC2005.ResumeLayout(false);
			((ISupportInitialize) _pnlOleDb).EndInit();
			_pnlOleDb.ResumeLayout(false);
			ResumeLayout(false);
		}

		/// <summary>
		/// Leaving the page stops the polling worker so it does not keep checking and switching
		/// panels in the background.
		/// </summary>
		protected override void BackProcess()
		{
			base.BackProcess();
			if (_refreshWorker != null)
			{
				_refreshWorker.Abort();
			}
		}

		/// <summary>
		/// Same as BackProcess: cancelling also stops the polling worker.
		/// </summary>
		protected override void CancelProcess()
		{
			base.CancelProcess();
			if (_refreshWorker != null)
			{
				_refreshWorker.Abort();
			}
		}

		/// <summary>
		/// Each visit either skips the page when nothing is missing or disables Accept and starts a
		/// new polling worker, with progress routed to the panel switcher.
		/// </summary>
		protected override void ShowProcess()
		{
			base.ShowProcess();
			Wizard.LogoLeftVisible = false;
			Wizard.HeaderVisible = true;

			if (IsEverythingInstalled)
			{
				NextStepShow();
			}
			else
			{
				Wizard.Actions.Enable(WizardCommand.Accept, false);
				_refreshWorker = new BackgroundWorkerEx(Refresh, true);
				_refreshWorker.EventProgressChanged += RefreshWorker_EventProgressChanged;
			}
		}

		#region Implementation of WinFormController

		protected override int ID => 12;
		
		protected override string PageDescription => StringGet("StepPrerequisites_Description");

		protected override int PageNext => 11;
		
		protected override string PageTitle => StringGet("StepPrerequisites_Title");

		#endregion
	}
}
