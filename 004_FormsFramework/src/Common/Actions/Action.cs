/*
 * Models one keyed command whose enabled, selected and visible state is pushed to each UI item
 * wrapper attached to it. AddActionItem copies the current state into an item and links the item
 * back with SetAction. A click on that item comes back through ActionPerform, which hands the key
 * to the one listener that ActionCollection set. The Enabled and Visible getters also take the
 * listener's ReadOnly flag into account when the read-only options ask for it. Once disposed,
 * every member that calls CheckIfDisposed throws ExceptionFramework wrapping
 * ObjectDisposedException.
 */
using System;
using System.Collections.Generic;
using FormsFramework.Windows.Forms.DMC.Configuration.Description;
using FormsFramework.Windows.Forms.DMC;
using FrameworkBase.Exceptions;

namespace FormsFramework.Common.Actions
{
    /// <summary>
    /// Summary description for Action.
    /// </summary>
    public sealed class Action : IDisposable
    {
        #region Const Fields

        /// <summary>
        /// Only stored and exposed through DisableOnEdit; nothing in this class reads it when
        /// computing state.
        /// </summary>
        private readonly bool disableOnEdit;

        /// <summary>
        /// When true and a listener is attached, the Enabled getter returns the inverse of
        /// listener.ReadOnly once the stored flag is true.
        /// </summary>
        private readonly bool disableOnReadOnly;

        /// <summary>
        /// Identity of the action: ActionCollection uses it as the hashtable key, and ActionPerform
        /// passes it to the listener.
        /// </summary>
        private readonly object key;

        private readonly List<ActionItemBase> actionItems = new List<ActionItemBase>();

        /// <summary>
        /// Stays -1 for actions built from a key alone; only the description constructor overwrites
        /// it.
        /// </summary>
        private readonly int imageIndex = -1;

        private readonly string lookupField = string.Empty;

        /// <summary>
        /// When false and a listener is attached, Visible reads false while the listener is
        /// ReadOnly.
        /// </summary>
        private readonly bool visibleOnReadOnly = true;

        #endregion

        #region Fields

        private bool disposed = false;

        /// <summary>
        /// Taken only by the public Dispose, so that two concurrent calls run Dispose(true) once.
        /// </summary>
        private readonly object mutex = new object();

        /// <summary>
        /// Set at most once, through SetListener; a second call throws.
        /// </summary>
        private IActionListener listener;

        private bool selected = false;

        private bool enabled = true;

        private bool visible = true;

        #endregion

        #region Internal Constructors

        /// <summary>
        /// Creates a bare action with no items; ActionCollection uses it as a placeholder that
        /// holds state for a key not yet registered.
        /// </summary>
        internal Action(object key)
        {
            this.key = key;
        }
        
        /// <summary>
        /// The description fields are copied before AddActionItem, so the first item already
        /// receives the configured state.
        /// </summary>
        internal Action(ActionDescription description, ActionItemBase item) : this(description.Key)
        {
            lookupField = description.LookupField;
            enabled = description.Enabled;
            disableOnEdit = description.DisableOnEdit;
            disableOnReadOnly = description.DisableOnReadOnly;
            selected = description.Selected;
            visibleOnReadOnly = description.VisibleOnReadOnly;
            imageIndex = description.ImageIndex;
            AddActionItem(item);
        }

        #endregion

        #region Public Constructors

        /// <since>2.21</since>
        public Action(object aKey, ActionItemBase aActionItem) : this(aKey)
        {
            AddActionItem(aActionItem);
        }

        #endregion

        /// <summary>
        /// Pushes the computed getter values, not the raw fields, so the listener's read-only state
        /// reaches each item.
        /// </summary>
        private void ActionItemRefresh()
        {
            foreach (var item in actionItems)
            {
                item.Enabled = Enabled;
                item.Selected = Selected;
                item.Visible = Visible;
            }
        }

        /// <summary>
        /// The item is added, then given the computed state, then linked back, so that its clicks
        /// reach this action's ActionPerform.
        /// </summary>
        private void AddActionItem(ActionItemBase e)
        {
            actionItems.Add(e);
            e.Enabled = Enabled;
            e.Selected = Selected;
            e.Visible = Visible;
            e.SetAction(this);
        }

        private void CheckIfDisposed()
        {
            if (disposed)
                throw new ExceptionFramework("ObjectDisposed", new ObjectDisposedException(String.Empty));
        }

        /// <summary>
        /// Called with true from Dispose and with false from the finalizer; the false path only
        /// sets the flag and leaves the items alone.
        /// </summary>
        private void Dispose(bool aDisposing)
        {
            if (aDisposing)
            {
                // Disposing each item unhooks its control event handlers before the list is
                // cleared.
                foreach (var disposable in actionItems)
                    ((IDisposable) disposable).Dispose();
                actionItems.Clear();
                listener = null;
                GC.SuppressFinalize(this);
            }
            disposed = true;
        }

        /// <summary>
        /// Used by ActionCollection.Add when the key already exists. Every item of the given action
        /// is appended here and takes this action's state and back-link; the given action's own
        /// list is left as it is.
        /// </summary>
        internal void Refresh(Action action)
        {
            CheckIfDisposed();
            foreach (var item in action.actionItems)
                AddActionItem(item);
        }

        /// <summary>
        /// Ensures that only one collection owns the action; a second SetListener throws instead of
        /// replacing the first listener.
        /// </summary>
        internal void SetListener(IActionListener e)
        {
            CheckIfDisposed();
            if (listener != null) throw new ExceptionFramework("This Action was added into two collections");
            listener = e;
        }

        /// <summary>
        /// Forwards Key and the item's state to the listener; plain clicks pass null, and edit
        /// items pass their edit value.
        /// </summary>
        internal void ActionPerform(object e)
        {
            CheckIfDisposed();
            var listener = this.listener;
            listener.ActionPerform(Key, e);
        }

        ~Action()
        {
            Dispose(false);
        }

        #region Visible Properties

        public bool DisableOnEdit
        {
            get
            {
                return disableOnEdit;
            }
        }

        public bool DisableOnReadOnly
        {
            get
            {
                return disableOnReadOnly;
            }
        }

        /// <summary>
        /// Example: enabled is true, disableOnReadOnly is true and listener.ReadOnly is true, so
        /// the getter returns false; with no listener it returns true.
        /// </summary>
        public bool Enabled
        {
            get
            {
                CheckIfDisposed();
                if (!enabled)
                    return false;
                if (disableOnReadOnly && listener != null)
                    return !listener.ReadOnly;

                return true;
            }
            set
            {
                CheckIfDisposed();
                // The change check compares the stored field, not the computed getter, so setting
                // an unchanged value skips propagation.
                var oldEnable = enabled;
                if (oldEnable == value)
                    return;
                enabled = value;
                // Propagates the computed Enabled, so under a read-only listener the items get
                // false even after setting true.
                foreach (var actionItem in actionItems)
                    actionItem.Enabled = Enabled;
            }
        }

        public bool Selected
        {
            get
            {
                CheckIfDisposed();
                return selected;
            }
            set
            {
                CheckIfDisposed();
                // Unlike Enabled and Visible, there is no change check; every set pushes the value
                // to all items again.
                selected = value;
                foreach (var actionItemBase in actionItems)
                    actionItemBase.Selected = Selected;
            }
        }

        public int ImageIndex
        {
            get
            {
                return imageIndex;
            }
        }

        public object Key
        {
            get
            {
                return key;
            }
        }

        public string LookupField
        {
            get
            {
                return lookupField;
            }
        }

        /// <summary>
        /// Example: visible is true, visibleOnReadOnly is false and listener.ReadOnly is true, so
        /// the getter returns false; with no listener it returns true.
        /// </summary>
        public bool Visible
        {
            get
            {
                CheckIfDisposed();
                if (!visible)
                    return false;
                if (!visibleOnReadOnly && listener != null)
                    return !listener.ReadOnly;
                return true;
            }
            set
            {
                CheckIfDisposed();
                var oldVisible = visible;
                if (oldVisible == value)
                    return;
                visible = value;
                // Propagates the computed Visible, so the listener's read-only state can still
                // hide the items after setting true.
                foreach (var actionItem in actionItems)
                    actionItem.Visible = Visible;
            }
        }

        public bool VisibleOnReadOnly
        {
            get
            {
                return visibleOnReadOnly;
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Explicit interface implementation, so callers cast to IDisposable; the lock and the flag
        /// make repeated calls do nothing.
        /// </summary>
        void IDisposable.Dispose()
        {
            lock (mutex)
                if (!disposed)
                    Dispose(true);
        }

        #endregion
    }
}
