using System;
using FrameworkBase.Exceptions;

namespace FormsFramework.Common.Actions
{
    /// <summary>
    /// Summary description for ActionItemBase.
    /// </summary>
    public abstract class ActionItemBase : IDisposable
    {
        #region Fields

        /// <summary>
        /// Set by the owning Action when the item is added, and re-pointed when another action with
        /// the same key takes the item over.
        /// </summary>
        private Action action;

        private object controlItem;

        private readonly object mutex = new object();

        private bool disposed;

        #endregion

        #region Internal Methods

        internal void SetAction(Action e)
        {
            CheckIfDisposed();
            action = e;
        }

        #endregion

        #region Protected Constructors

        protected ActionItemBase(object aControl)
        {
            // The control is held untyped, and each subclass casts it to its own type on every
            // access.
            controlItem = aControl;
        }

        #endregion

        #region Implementation Methods

        /// <summary>
        /// Provides an optimized and secure method for releasing unmanaged resources when the garbage collector is disposing the object.
        /// </summary>
        ~ActionItemBase()
        {
            Dispose(false);
        }

        /// <since>2.21</since>
        protected void ActionPerform()
        {
            ActionPerform(null);
        }

        /// <since>2.21</since>
        protected void ActionPerform(object aState)
        {
            // Throws if disposed. SetAction must also have run, or there is no action to report
            // to.
            CheckIfDisposed();
            Action.ActionPerform(aState);
        }

        /// <since>2.21</since>
        protected  void CheckIfDisposed()
        {
            if (disposed)
                throw new ExceptionFramework("ObjectDisposed", new ObjectDisposedException(String.Empty));
        }

        /// <summary>
        /// Releases the unmanaged resources used by this instance and optionally releases the managed resources.
        /// </summary>
        /// <param name="aDisposing">If <c>aDisposing</c> is <see langword="true"/>, both managed and unmanaged resources can be disposed; if <see langword="false"/>, only unmanaged resources can be disposed.</param>
        protected virtual void Dispose(bool aDisposing)
        {
            // Subclasses unhook their events before calling this, because afterwards Control
            // throws. The finalizer path only sets the flag and touches no control.
            if (aDisposing)
            {
                controlItem = null;
                GC.SuppressFinalize(this);
            }
            disposed = true;
        }

        #endregion

        #region Protected Properties

        protected Action Action
        {
            get
            {
                CheckIfDisposed();
                return action;
            }
        }

        protected object Control
        {
            get
            {
                CheckIfDisposed();
                return controlItem;
            }
        }

        /// <summary>
        /// Gets the disposed state of this instance.
        /// </summary>
        /// <value><see langword="true"/> if disposed, <see langword="false"/> otherwise.</value>
        protected bool IsDisposed
        {
            get
            {
                return disposed;
            }
        }

        #endregion

        #region Public Properties

        public abstract bool Enabled
        {
            get;
            set;
        }

        /// <summary>
        /// Default for items without a pressed state: it reads false and ignores writes.
        /// </summary>
        public virtual bool Selected
        {
            get
            {
                return false;
            }
            set
            { }
        }

        public abstract bool Visible
        {
            get;
            set;
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Releases the unmanaged resources used by this instance and optionally releases the managed resources.
        /// </summary>
        void IDisposable.Dispose()
        {
            // The lock makes repeated or concurrent Dispose calls run the cleanup once.
            lock (mutex)
            {
                if (!disposed)
                    Dispose(true);
            }
        }

        #endregion
    }
}
