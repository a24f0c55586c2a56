using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;

using FormsFramework.Common;
using FrameworkBase.Utils;

namespace FormsFramework.Windows.Forms
{
    /// <summary>
    /// Advanced user control which handles both application and resource assembly.
    /// Supports thread synchronization when working on background operations.
    /// </summary>
    [ToolboxItem(false)]
    public class AdvancedUserControl : XtraUserControl, IMultiLanguage
    {
        /// <summary>
        /// An async operation timeout.
        /// </summary>
        private static readonly TimeSpan TIMEOUT_ASYNC_OPERATION = TimeSpan.FromSeconds(1);

        /// <see cref="BarManagerHolder"/>
        private BarManagerHolder _BarManagerHolder;
        /// <summary>
        /// A hold for the cursor before waiting.
        /// </summary>
        private Cursor _previousCursor;
        /// <summary>
        /// A visible state of the control.
        /// </summary>
        private Boolean _VisibleInternal;
        /// <summary>
        /// A resource assembly.
        /// </summary>
        private Assembly _ResourceAssembly;
        /// <see cref="BarManager"/>
        private BarManager _BarManager;

        /// <summary>
        /// Constructs an instance.
        /// </summary>
        public AdvancedUserControl()
        {
            //Quote from msdn: Important Resetting this property to None or Inherit from the designer will have unpredictable results, and is not a supported operation.
            base.AutoScaleMode = AutoScaleMode.None; //reset scale factor

            // GetType() returns the runtime type, so a subclass declared in another assembly
            // resolves its strings from that assembly rather than from this library.
            this.ResourceAssembly = this.GetType().Assembly; //the default is the own assembly

            // Seeds the flag from the current state; from here on only SetVisibleCore updates it.
            this._VisibleInternal = this.Visible;
        }

        /// <summary>
        /// Gets a who async operation wait time.
        /// </summary>
        public virtual TimeSpan AsyncWaitTime
        {
            // Work that finishes within this span never shows the wait dialog. Subclasses may
            // override it to lengthen or shorten the delay.
            get { return TIMEOUT_ASYNC_OPERATION; }
        }

        /// <summary>
        /// A bar manager reference.
        /// </summary>
        [Browsable(false)]
        public virtual BarManager BarManager
        {
            get { return this._BarManager; }
            set { this._BarManager = value; }
        }

        /// <summary>
        /// Forward to the <see cref="ResourceAssembly"/>.
        /// </summary>
        /// <param name="aResourceID">The resource ID.</param>
        /// <returns>A custom resource string.</returns>
        protected String CustomStringGet(String aResourceID)
        {
            return ResourceUtils.CustomStringGet(aResourceID, this.ResourceAssembly);
        }

        /// <summary>
        /// Forward to the <see cref="ResourceAssembly"/>.
        /// </summary>
        /// <param name="aResourceID">The resource ID.</param>
        /// <param name="aParams">A parameters used for string format.</param>
        /// <returns>A custom resource format string.</returns>
        protected String CustomStringGet(String aResourceID, params Object[] aParams)
        {
            return ResourceUtils.CustomStringFormat(this.ResourceAssembly, aResourceID, aParams);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="aDisposing">If true, disposes both managed and unmanaged resources.</param>
        protected override void Dispose(Boolean aDisposing)
        {
            // The finally block makes the base control dispose even if disposing the holder
            // throws.
            try
            {
                if (aDisposing)
                {
                    // The holder exists only after the BarManagerHolder property was first read,
                    // so it may be null here. Disposing it also disposes every bar item it
                    // created.
                    if (this._BarManagerHolder != null) ((IDisposable)this._BarManagerHolder).Dispose();

                    this._previousCursor = null;
                }
            }
            finally
            {
                base.Dispose(aDisposing);
            }
        }

        /// <summary>
        /// Update all strings in the <see cref="BarManagerHolder"/>.
        /// </summary>
        protected virtual void LanguageUpdate()
        {
            // Uses the field, not the property, so a control that never asked for a holder does
            // not create one here. Creating one without a BarManager set would throw.
            if (this._BarManagerHolder != null) ((IMultiLanguage)this._BarManagerHolder).LanguageUpdate();
        }

        /// <summary>
        /// Changes (override) the visibility state of the control.
        /// </summary>
        /// <param name="aValue">The new visible state.</param>
        protected override void SetVisibleCore(Boolean aValue)
        {
            // Stores the requested state before the base call, so it is current even while a
            // hidden parent keeps Visible false.
            this._VisibleInternal = aValue;
            base.SetVisibleCore(aValue);
        }

        /// <summary>
        /// Forward to the <see cref="ResourceAssembly"/>.
        /// </summary>
        /// <param name="aResourceID">The resource ID.</param>
        /// <returns>A resource string.</returns>
        protected String StringGet(String aResourceID)
        {
            return ResourceUtils.StringGet(aResourceID, this.ResourceAssembly);
        }

        /// <summary>
        /// Forward to the <see cref="ResourceAssembly"/>.
        /// </summary>
        /// <param name="aResourceID">The resource ID.</param>
        /// <param name="aParams">A parameters used for string format.</param>
        /// <returns>A resource format string.</returns>
        protected String StringGet(String aResourceID, params Object[] aParams)
        {
            return ResourceUtils.StringFormat(this.ResourceAssembly, aResourceID, aParams);
        }

        /// <summary>
        /// Gets an instance of the <see cref="BarManagerHolder"/>.
        /// </summary>
        protected BarManagerHolder BarManagerHolder
        {
            // The holder is created on first read with the BarManager and ResourceAssembly current
            // at that moment. BarManager must be assigned before then, or the holder constructor
            // throws. Later changes to either are not seen by an existing holder.
            get { return this._BarManagerHolder ?? (this._BarManagerHolder = new BarManagerHolder(this.BarManager, this.ResourceAssembly)); }
        }

        /// <summary>
        /// Restores the previous Cursor from <see cref="CursorSwitch"/>.
        /// </summary>
        protected void CursorRestore()
        {
            // A restore without a prior switch does nothing. Clearing the field makes a second
            // restore a no-op as well.
            if (this._previousCursor != null)
            {
                Cursor.Current = this._previousCursor;
                this._previousCursor = null;
            }
        }

        /// <summary>
        /// Saves the current cursor and then switches to the new cursor.
        /// </summary>
        /// <param name="aToCursor">The cursor to change to.</param>
        protected void CursorSwitch(Cursor aToCursor)
        {
            // Switches do not nest: a second switch before a restore overwrites the saved cursor.
            this._previousCursor = Cursor.Current;
            Cursor.Current = aToCursor;
        }

        /// <summary>
        /// Gets or sets the assembly associated with this resource manager.
        /// </summary>
        protected virtual Assembly ResourceAssembly
        {
            get { return this._ResourceAssembly; }
            set { this._ResourceAssembly = value; }
        }

        #region IMultiLanguage Members

        void IMultiLanguage.LanguageUpdate()
        {
            // Suspends layout so relabelling many controls costs one layout pass.
            // ResumeLayout(false) does not force that pass immediately.
            this.SuspendLayout();
            try { this.LanguageUpdate(); }
            finally { this.ResumeLayout(false); }
        }

        Assembly IMultiLanguage.ResourceAssembly
        {
            get { return this.ResourceAssembly; }
        }

        #endregion

        /// <summary>
        /// Execute an invoker on a thread.
        /// </summary>
        /// <param name="aInvoker">A thread invoker.</param>
        /// <param name="aArgument">An argument.</param>
        /// <param name="aCanCancel">Can be canceled.</param>
        /// <returns>Returns false if was canceled.</returns>
        public Boolean ThreadExecute(DoWorkEventHandlerEx aInvoker, Object aArgument, Boolean aCanCancel)
        {
            return this.ThreadExecute(null, aInvoker, aArgument, aCanCancel);
        }

        /// <summary>
        /// Execute an invoker on a thread.
        /// </summary>
        /// <param name="aText">A custom control text.</param>
        /// <param name="aInvoker">A thread invoker.</param>
        /// <param name="aArgument">An argument.</param>
        /// <param name="aCanCancel">Can be canceled.</param>
        /// <returns>Returns false if was canceled.</returns>
        public Boolean ThreadExecute(String aText, DoWorkEventHandlerEx aInvoker, Object aArgument, Boolean aCanCancel)
        {
            Object target;
            return this.ThreadExecute(aText, aInvoker, aArgument, aCanCancel, out target);
        }

        /// <summary>
        /// Execute an invoker on a thread.
        /// </summary>
        /// <param name="aInvoker">A thread invoker.</param>
        /// <param name="aArgument">An argument.</param>
        /// <param name="aCanCancel">Can be canceled.</param>
        /// <param name="aResult">A thread result. Error in case false is returned.</param>
        /// <returns>Returns false if was canceled.</returns>
        public Boolean ThreadExecute(DoWorkEventHandlerEx aInvoker, Object aArgument, Boolean aCanCancel, out Object aResult)
        {
            return this.ThreadExecute(null, aInvoker, aArgument, aCanCancel, out aResult);
        }

        /// <summary>
        /// Execute an invoker on a thread.
        /// </summary>
        /// <param name="aText">A custom control text.</param>
        /// <param name="aInvoker">A thread invoker.</param>
        /// <param name="aArgument">An argument.</param>
        /// <param name="aCanCancel">Can be canceled.</param>
        /// <param name="aResult">A thread result. Error in case false is returned.</param>
        /// <returns>Returns false if was canceled.</returns>
        public Boolean ThreadExecute(String aText, DoWorkEventHandlerEx aInvoker, Object aArgument, Boolean aCanCancel, out Object aResult)
        {
            return this.ThreadExecute(aText, aInvoker, aArgument, aCanCancel, false, out aResult);
        }

        /// <summary>
        /// Execute an invoker on a thread.
        /// </summary>
        /// <param name="aInvoker">A thread invoker.</param>
        /// <param name="aArgument">An argument.</param>
        /// <param name="aCanCancel">Can be canceled.</param>
        /// <param name="aAbortOnCancel">Abort the thread while form is cancelled.</param>
        /// <param name="aResult">A thread result. Error in case false is returned.</param>
        /// <returns>Returns false if was canceled.</returns>
        public Boolean ThreadExecute(DoWorkEventHandlerEx aInvoker, Object aArgument, Boolean aCanCancel, Boolean aAbortOnCancel, out Object aResult)
        {
            return this.ThreadExecute(null, aInvoker, aArgument, aCanCancel, aAbortOnCancel, out aResult);
        }

        /// <summary>
        /// Execute an invoker on a thread.
        /// </summary>
        /// <param name="aText">A custom control text.</param>
        /// <param name="aInvoker">A thread invoker.</param>
        /// <param name="aArgument">An argument.</param>
        /// <param name="aCanCancel">Can be canceled.</param>
        /// <param name="aAbortOnCancel">Abort the thread while form is cancelled.</param>
        /// <param name="aResult">A thread result. Error in case false is returned.</param>
        /// <returns>Returns false if was canceled.</returns>
        public Boolean ThreadExecute(String aText, DoWorkEventHandlerEx aInvoker, Object aArgument, Boolean aCanCancel, Boolean aAbortOnCancel, out Object aResult)
        {
            // The result stays null on the cancel path.
            aResult = null;
            //Waiting cursor
            this.CursorSwitch(Cursors.WaitCursor);

            BackgroundWorkerEx worker = new BackgroundWorkerEx(aInvoker, true, aArgument);
            // The dialog is shown only when the work is still running after AsyncWaitTime. Short
            // work returns without any visible form.
            if (!worker.Join(this.AsyncWaitTime))
            {
                //Show resizable form with OK/Cancel
                using (WorkingForm switchForm = new WorkingForm())
                {
                    // Without aCanCancel the dialog offers no OK/Cancel buttons and cannot be
                    // cancelled.
                    switchForm.ShowOKCancel = switchForm.CanCancel = aCanCancel;
                    // A null or empty aText selects the overload without a custom text.
                    DialogResult result = String.IsNullOrEmpty(aText) ?
                        switchForm.ShowDialog(this, worker.SyncRoot) :
                        switchForm.ShowDialog(this, worker.SyncRoot, aText);

                    // Cancelling returns false with aResult null, unless the worker's exception
                    // check below throws first.
                    if (result == DialogResult.Cancel) //is it possible to cancel?
                    {
                        // The overloads without aAbortOnCancel pass false, so they always use
                        // Cancel.
                        if (aAbortOnCancel)
                        {
                            worker.Abort(); //abort the async operation
                        }
                        else
                        {
                            worker.Cancel(); //just cancel the async operation
                        }

                        worker.ExceptionThrowIfAny(); //check for exceptions because of an async interruption is possible
                        return false;
                    }
                }
            }

            //Waiting finished and cursor restored
            this.CursorRestore();

            // Blocks without a timeout until the work ends, so a closed dialog never leaves the
            // work unfinished here. Exceptions from the work then surface on the calling thread
            // before the result is read.
            worker.Join(); //wait for the async operation completed
            worker.ExceptionThrowIfAny();
            aResult = worker.Result;

            return true;
        }

        /// <summary>
        /// Checks if a control can be used for modal dialog.
        /// </summary>
        /// <param name="aControl">A control.</param>
        /// <returns>True if is valid.</returns>
        public static Boolean IsValidModalHandle(Control aControl)
        {
            // A control qualifies only if its window handle exists and it is neither disposing nor
            // disposed.
            if (aControl == null) return false;
            if (!aControl.IsHandleCreated) return false;
            return !aControl.Disposing && !aControl.IsDisposed;
        }

        /// <summary>
        /// Validate the modal dialog parent.
        /// The default <paramref name="aModalHandle"/> is used when is null or has no valid handle.
        /// It is essential to have a valid handle when ShowDialog is used, to avoid parent wheel.
        /// </summary>
        /// <param name="aModalHandle">The modal handle.</param>
        /// <param name="aSkipToParent">Forward to parent for the control modal handle.</param>
        /// <returns>A valid modal handle.</returns>
        public static IWin32Window ValidModalHandleGet(IWin32Window aModalHandle, Boolean aSkipToParent)
        {
            Control parent;

            // A window that is not a Control, including null, is returned unchanged.
            if ((parent = (aModalHandle as Control)) == null) return aModalHandle;

            IWin32Window toReturn = null;
            // Walks up the parents. The first valid Form wins. An AdvancedUserControl ancestor
            // defers to its own ModalHandle; if that yields null, the walk continues upward.
            for (Control current = aSkipToParent ? parent.Parent : parent; toReturn == null && current != null; current = current.Parent)
                if ((current is Form) && IsValidModalHandle(current))
                    toReturn = current;
                else if (current is AdvancedUserControl) //search for a container with a modal handle
                    toReturn = ((AdvancedUserControl)current).ModalHandle;

            // If no ancestor gives an owner, the control itself is used when it qualifies.
            // Otherwise the result is null.
            if (toReturn != null || !IsValidModalHandle(parent)) return toReturn;
            return parent;
        }

        /// <summary>
        /// Gets a modal handle owner for this control.
        /// </summary>
        public virtual IWin32Window ModalHandle
        {
            // Passes true: starting at this control would match it as an AdvancedUserControl and
            // call this property again without end.
            get { return ValidModalHandleGet(this, true); }
        }

        /// <summary>
        /// Setting the <see cref="AutoScaleMode"/> is ignored, it stays none due to <see href="http://msdn.microsoft.com/en-us/library/system.windows.forms.containercontrol.autoscalemode.aspx"/> not supporting setting.
        /// </summary>
        public new AutoScaleMode AutoScaleMode
        {
            get { return base.AutoScaleMode; }
            // The assignment is ignored on purpose, so designer-generated code cannot change the
            // mode set in the constructor.
            set { }
        }

        /// <summary>
        /// Gets a flag indicating the visibility state.
        /// </summary>
        public Boolean VisibleInternal
        {
            // Reports the last requested visibility. It can be true while Visible is false because
            // a parent is hidden.
            get { return this._VisibleInternal; }
        }
    }
}
