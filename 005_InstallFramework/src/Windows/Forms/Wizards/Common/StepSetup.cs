/*
 * Runs the install or uninstall on a background worker while this page shows progress. ShowProcess
 * blocks navigation, creates an InstallWorker, wires its work, progress and completion handlers
 * and starts it; the work handler picks Install or Uninstall from the removal state. Progress and
 * pending-operation events are handled on the UI thread, where the user answers dialogs whose
 * result is written back into the event arguments. On completion the page stores the next page ID,
 * finish or cancel, and performs Accept itself so the wizard moves on.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using InstallFramework.Common;
using InstallFramework.Common.EventArguments;
using InstallFramework.Exceptions;
using FormsFramework;
using FormsFramework.Common.Actions;
using FormsFramework.Windows.Forms;
using FrameworkBase.Utils;
using InstallFramework.Utils;

namespace InstallFramework.Windows.Forms.Wizards.Common{
	public class StepSetup : StepBase{
     private InstallFramework.Common.InstallerBase _installer = InstallFramework.Common.InstallerBase.Current;
			/// <summary>
			/// This is the page the wizard goes to after Accept. It starts as the finish page and
			/// becomes the cancel page only if the worker reports cancellation.
			/// </summary>
			private int _PageNext;
			private InstallWorker _worker;

     private IContainer components;
     private AdvancedLabel _lblStatus;
     private AdvancedLabel _lblMessage;
     private AdvancedProgressBar _pbProcess;

     public StepSetup(){
       InitializeComponent();
       ControlsInit();
       _PageNext = InstallFrameworkDefs.PAGE_ID_FINISH;
       HandlesPageChangeOnCancel = true;
       _installer.EventPendingOperation += OnEventPendingOperation;
     }

     #region Methods
     private void ControlsInit(){
         _lblStatus.Text = StringGet("StepUninstall_LBL_Status");
     }

     private void NextStepShow(){
       // Accept is enabled first because ShowProcess disabled it; performing it then moves the
       // wizard to PageNext.
       Wizard.Actions.Enable(WizardCommand.Accept, true);
       ((IActionListener)Wizard).ActionPerform(WizardCommand.Accept, null);
     }

     /// <summary>
     /// The installer is handed the worker itself. If the worker was asked to cancel by the time
     /// the call returns, the result is marked Cancelled so the completion handler routes to the
     /// cancel page.
     /// </summary>
     private void Worker_DoWork(BackgroundWorkerEx aSender, DoWorkEventArgs aEventArgs){
       if (_installer.IsBeingRemoved || WizardState.IsBeingRemovedOnModify){
         _installer.Uninstall(_worker);
       }else{
         _installer.Install(_worker);
       }

       if (_worker.IsCancelling){
         aEventArgs.Cancel = true;
       }
     }

     private delegate void ProgressReportProcess(BackgroundWorkerEx aSender, ProgressChangedEventArgs aEventArgs);

     private void Worker_ProgressChanged(BackgroundWorkerEx aSender, ProgressChangedEventArgs aEventArgs){
       // Progress can arrive off the UI thread, so the method re-enters itself through a delegate
       // via Invoke; all control updates then happen on the thread that owns the controls.
       if (InvokeRequired){
         ProgressReportProcess workerProgressReportProcess = new ProgressReportProcess(Worker_ProgressChanged);
         object[] arguments = new object[] { aSender, aEventArgs };
         Invoke(workerProgressReportProcess, arguments);
         return;
       }      
       
       Int32 position = aEventArgs.ProgressPercentage;
       // Once the product counts as installed and progress is exactly 95, Cancel is disabled. A
       // report of 94, for example, leaves Cancel as ShowProcess set it.
       if (_installer.IsInstalled && position == 95){
         Wizard.Actions.Enable(WizardCommand.Cancel, false);
       }

       _pbProcess.Position = position;

       ProgressMessage progressMessage = aEventArgs.UserState as ProgressMessage;
       if (progressMessage != null && progressMessage.Message != null){
         // A resource message is looked up by ID, with its argument formatted in when one is
         // present; otherwise the text is shown as is.
         if(progressMessage.IsResourceID)
           _lblMessage.Text = string.IsNullOrEmpty(progressMessage.Argument)
             ? StringGet(progressMessage.Message)
             : StringGet(progressMessage.Message, progressMessage.Argument);
         else
           _lblMessage.Text = progressMessage.Message;

         // Refresh repaints the label at once instead of waiting for the next paint.
         _lblMessage.Refresh();
       }
     }

     private void Worker_RunWorkerCompleted(BackgroundWorkerEx aSender, RunWorkerCompletedEventArgs aEventArgs){
       // A failure in the work is rethrown wrapped in ExceptionInstaller, so NextStepShow is not
       // reached.
       if (aEventArgs.Error != null){
         throw new ExceptionInstaller("Installer exception", aEventArgs.Error);
       }

       if (aEventArgs.Cancelled){
         _PageNext = InstallFrameworkDefs.PAGE_ID_CANCEL;
       }

       NextStepShow();
     }

     private delegate void PendingOperationProcess(object aSender, EventArgsPendingOperation aEventArgs);

     private void OnEventPendingOperation(Object aSender, EventArgsPendingOperation aEventArgs){
       // Each case uses Invoke, which runs the handler on the UI thread and waits for it, so the
       // Action it sets is in the event arguments before the raising code continues. Other
       // operation kinds are left unanswered.
       switch (aEventArgs.Operation){
         case PendingOperation.poFailedToRemoveFileOrDirectory:{
             PendingOperationProcess failedToRemoveFileOrDirectoryProcess = FailedToRemoveFileOrDirectoryProcess;
             Object[] arguments = new Object[] { aSender, aEventArgs };
             Invoke(failedToRemoveFileOrDirectoryProcess, arguments);
             break;
           }
         case PendingOperation.poProcessesMustBeClosed:{
             PendingOperationProcess processesMustBeClosedProcess = ProcessesMustBeClosedProcess;
             Object[] arguments = new Object[] { aSender, aEventArgs };
             Invoke(processesMustBeClosedProcess, arguments);
             break;
           }
         case PendingOperation.poFileAlreadyExists:{
             PendingOperationProcess fileAlreadyExistsProcess = FileAlreadyExistsProcess;
             Object[] arguments = new Object[] { aSender, aEventArgs };
             Invoke(fileAlreadyExistsProcess, arguments);
             break;
           }
       }
     }

     private void FailedToRemoveFileOrDirectoryProcess(Object aSender, EventArgsPendingOperation aEventArgs){
       String message = StringGet("AdvancedMessageBox_FailedToRemove", aEventArgs.State);
       // Cancel is offered only when rollback is possible. A Cancel answer becomes Abort, which
       // cancels the worker.
       MessageBoxButtons messageBoxButtons = WizardState.IsRollBackEnabled
         ? MessageBoxButtons.OKCancel
         : MessageBoxButtons.OK;
       DialogResult dialogResult = AdvancedMessageBox.Show(this, message, _installer.Product, messageBoxButtons);
       if (dialogResult == DialogResult.Cancel){
         dialogResult = DialogResult.Abort;
       }

       // The cast maps by numeric value, so each PendingOperationAction member must share its
       // number with the matching DialogResult, for example Abort with aAbort.
       aEventArgs.Action = (PendingOperationAction)dialogResult;

       if (aEventArgs.Action == PendingOperationAction.aAbort){
         _worker.Cancel();
       }
     }

     private void ProcessesMustBeClosedProcess(Object aSender, EventArgsPendingOperation aEventArgs){
       // State carries the processes to close; each one is listed on its own line with its name
       // and ID.
       Process[] processes = (Process[])aEventArgs.State;
       StringBuilder processesText = new StringBuilder();
       foreach (Process process in processes){
         processesText.Append(String.Format("\n{0} (ID={1})", process.ProcessName, process.Id));
       }

       String message = StringGet("AdvancedMessageBox_ProcessesClose", processesText.ToString());
       MessageBoxButtons messageBoxButtons = WizardState.IsRollBackEnabled
        ? MessageBoxButtons.AbortRetryIgnore
        : MessageBoxButtons.RetryCancel;
       DialogResult dialogResult = AdvancedMessageBox.Show(this, message, _installer.Product, messageBoxButtons);

       // Without rollback the chosen button is not used, and aRetry is always reported.
       aEventArgs.Action = WizardState.IsRollBackEnabled ? (PendingOperationAction)dialogResult : PendingOperationAction.aRetry;

       if (aEventArgs.Action == PendingOperationAction.aAbort){
         _worker.Cancel();
       }
     }

     private void FileAlreadyExistsProcess(Object aSender, EventArgsPendingOperation aEventArgs){
       String question = StringGet("AdvancedMessageBox_FileAlreadyExists", aEventArgs.State);
       String applyToAllFiles = StringGet("AdvancedMessageBox_ApplyToAllFiles");
       Boolean applyToAll = false;
       // The ref flag returns the state of the apply-to-all option shown with the question.
       DialogResult dialogResult =
         AdvancedMessageBox.Show(this, new String[]{question, null, null, applyToAllFiles}, _installer.Product, MessageBoxButtons.YesNo, ref applyToAll);
       // Yes maps to aRetry and anything else to aIgnore; the apply-to-all choice is passed on
       // with the answer.
       aEventArgs.ActionToAllApplied = applyToAll;
       aEventArgs.Action = dialogResult == DialogResult.Yes ? PendingOperationAction.aRetry : PendingOperationAction.aIgnore;
     }
    #endregion

     #region Page Methods
     /// <summary>
     /// Cancel and window close are turned off before the worker is told to cancel. Completion
     /// reports Cancelled only if DoWork sees IsCancelling, and that routes to the cancel page.
     /// </summary>
     protected override void CancelProcess(){
       base.CancelProcess();

       Wizard.Actions.Enable(WizardCommand.Cancel, false);
       Wizard.CanClose = false;

       _worker.Cancel();
     }

     protected override void ShowProcess(){
       base.ShowProcess();

       Wizard.LogoLeftVisible = false;
       Wizard.HeaderVisible = true;

       Wizard.Actions.Enable(WizardCommand.Accept, false);
       Wizard.Actions.Enable(WizardCommand.Back, false);
       // Cancelling or closing during the run is allowed only when rollback is enabled.
       Wizard.Actions.Enable(WizardCommand.Cancel, WizardState.IsRollBackEnabled);
       Wizard.CanClose = WizardState.IsRollBackEnabled;

       _worker = new InstallWorker();
       _worker.EventDoWork += Worker_DoWork;
       _worker.EventWorkCompleted += Worker_RunWorkerCompleted;
       _worker.EventProgressChanged += Worker_ProgressChanged;
        
       _worker.Work();
     }
     #endregion

     #region Utility
     /// <summary>
     /// CancelPreProcess and CancelUndoProcess form a pair: the worker is suspended while a cancel
     /// is pending and resumed if the cancel is undone.
     /// </summary>
     public override void CancelPreProcess(){
       base.CancelPreProcess();
       _worker.Suspend();
     }

     public override void CancelUndoProcess(){
       base.CancelUndoProcess();
       _worker.Resume();
     }
     #endregion

     protected override Int32 ID{
       get { return InstallFrameworkDefs.PAGE_ID_SETUP; }
     }

     protected override String PageDescription{
				get{
					String key = _installer.IsBeingRemoved || WizardState.IsBeingRemovedOnModify 
            ? "StepUninstall_Description" 
            : "StepInstall_Description";
          return CustomStringGet(key);
				}
			}

			protected override Int32 PageNext{
				get{ return _PageNext; }
			}

			protected override String PageTitle{
				get{
					String key = _installer.IsBeingRemoved || WizardState.IsBeingRemovedOnModify
            ? "StepUninstall_Title" 
            : "StepInstall_Title";
          return CustomStringGet(key);
				}
			}

     #region Designer
     protected override void Dispose(bool disposing){
       if (disposing && components != null){
         components.Dispose();
       }
       base.Dispose(disposing);
     }

     private void InitializeComponent(){
       _lblStatus = new AdvancedLabel();
       _lblMessage = new AdvancedLabel();
       _pbProcess = new AdvancedProgressBar();
       ((ISupportInitialize)_pbProcess.Properties).BeginInit();
       SuspendLayout();
       // 
       // _lblStatus
       // 
       _lblStatus.Cursor = Cursors.Default;
       _lblStatus.Location = new Point(13, 58);
       _lblStatus.Name = "_lblStatus";
       _lblStatus.Reference = null;
       _lblStatus.ResourceID = null;
       _lblStatus.Size = new Size(475, 23);
       _lblStatus.TabIndex = 5;
       _lblStatus.TextAlign = ContentAlignment.MiddleLeft;
       // 
       // _lblMessage
       // 
       _lblMessage.Cursor = Cursors.Default;
       _lblMessage.Location = new Point(13, 81);
       _lblMessage.Name = "_lblMessage";
       _lblMessage.Reference = null;
       _lblMessage.ResourceID = null;
       _lblMessage.Size = new Size(475, 20);
       _lblMessage.TabIndex = 4;
       _lblMessage.TextAlign = ContentAlignment.MiddleLeft;
       // 
       // _pbProcess
       // 
       _pbProcess.Location = new Point(16, 104);
       _pbProcess.Name = "_pbProcess";
       _pbProcess.Properties.ShowTitle = true;
       _pbProcess.Size = new Size(472, 24);
       _pbProcess.TabIndex = 3;
       _pbProcess.TabStop = false;
       _pbProcess.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
       _pbProcess.Properties.ProgressViewStyle = DevExpress.XtraEditors.Controls.ProgressViewStyle.Broken;
       // 
       // StepSetup
       // 
       AutoScaleDimensions = new SizeF(6F, 13F);
       AutoScaleMode = AutoScaleMode.Font;
       Controls.Add(_lblStatus);
       Controls.Add(_lblMessage);
       Controls.Add(_pbProcess);
       Name = "StepSetup";
       ((ISupportInitialize)_pbProcess.Properties).EndInit();
       ResumeLayout(false);
     }
     #endregion
  }
}
