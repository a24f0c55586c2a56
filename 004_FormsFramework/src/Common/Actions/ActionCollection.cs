/*
 * Hashtable of Actions keyed by Action.Key, all sharing the one listener passed to the
 * constructor. Add either merges a new action's items into the entry already stored for that key,
 * or stores the action and gives it the listener. Enable, Selected and Visible create bare
 * placeholder actions for unknown keys, so state set before any control is registered is kept and
 * later pushed to items merged in by Add. IsAllowed treats unknown keys as allowed. Disposing the
 * collection disposes every stored action.
 */
using System;
using System.Collections;
using FormsFramework.Common.Actions;
using FrameworkBase.Exceptions;

namespace FormsFramework.Common.Actions
{
    /// <summary>
    /// Summary description for ActionCollection.
    /// </summary>
    public sealed class ActionCollection : Hashtable, IDisposable
    {
        #region Fields

        private bool disposed;

        private readonly object mutex = new object();

        private IActionListener listener;

        #endregion

        #region Public Constructors

        /// <summary>
        /// The listener is handed to each action stored by Add, and it is what their Enabled,
        /// Visible and ActionPerform consult.
        /// </summary>
        public ActionCollection(IActionListener aListener)
        {
            listener = aListener;
        }

        #endregion

        private void CheckIfDisposed()
        {
            if (disposed)
                throw new ExceptionFramework("ObjectDisposed", new ObjectDisposedException(String.Empty));
        }

        private void Dispose(bool aDisposing)
        {
            if (aDisposing)
            {
                // Each stored action is disposed, which in turn disposes its items and unhooks
                // their controls.
                foreach (var disposable in Values)
                    ((IDisposable) disposable).Dispose();
                listener = null;
                GC.SuppressFinalize(this);
            }
            disposed = true;
        }

        ~ActionCollection()
        {
            Dispose(false);
        }

        /// <since>2.21</since>
        public void Add(Action aAction)
        {
            CheckIfDisposed();
            if (Contains(aAction.Key))
            {
                // The incoming action is neither stored nor given the listener; only its items
                // move under the existing entry and take that entry's state.
                this[aAction.Key].Refresh(aAction);
            }
            else
            {
                // Calls Hashtable.Add(key, value) first; SetListener then throws if this action
                // already belongs to another collection.
                Add(aAction.Key, (aAction));
                aAction.SetListener(listener);
            }
        }

        /// <since>2.21</since>
        public void Enable(object aKey)
        {
            Enable(aKey, true);
        }

        /// <since>2.21</since>
        public void Enable(object aKey, bool aEnable)
        {
            Action item;
            if (!Contains(aKey))
            {
                // Placeholder with no items, so the state is remembered until a real action with
                // the same key is added.
                item = new Action(aKey);
                Add(item);
            }
            else
                item = this[aKey];
            item.Enabled = aEnable;
        }

        /// <since>2.21</since>
        public bool IsAllowed(object aKey)
        {
            CheckIfDisposed();

            if (Contains(aKey))
            {
                // Uses both computed getters, so a read-only listener can make a key disallowed
                // even when its stored flags are true.
                return this[aKey].Enabled && this[aKey].Visible;
            }

            // Keys that were never registered are allowed by default.
            return true;
        }

        /// <since>2.21</since>
        public void Remove(object aKey)
        {
            // Disposing before removal unhooks the event handlers of the action's items from their
            // controls.
            if (Contains(aKey))
            {
                ((IDisposable) this[aKey]).Dispose();
                base.Remove(aKey);
            }
        }

        /// <since>2.21</since>
        public void Selected(object aKey)
        {
            Selected(aKey, true);
        }

        /// <since>2.21</since>
        public void Selected(object aKey, bool aSelected)
        {
            Action item;
            if (!Contains(aKey))
            {
                // Same placeholder approach as Enable: the selection is kept for a key that has no
                // controls yet.
                item = new Action(aKey);
                Add(item);
            }
            else
                item = this[aKey];
            item.Selected = aSelected;
        }

        /// <since>2.21</since>
        public void Visible(object aKey)
        {
            Visible(aKey, true);
        }

        /// <since>2.21</since>
        public void Visible(object aKey, bool aVisible)
        {
            Action item;
            if (!Contains(aKey))
            {
                // Same placeholder approach as Enable: the visibility is kept for a key that has
                // no controls yet.
                item = new Action(aKey);
                Add(item);
            }
            else
                item = this[aKey];
            item.Visible = aVisible;
        }

        #region Public Properties

        /// <summary>
        /// Typed indexer over the Hashtable; a missing key yields null, because Hashtable returns
        /// null and the cast passes null through.
        /// </summary>
        public Action this[object aKey]
        {
            get
            {
                CheckIfDisposed();
                return (Action) base[aKey];
            }
        }

        /// <since>2.21</since>
        public IActionListener Listener
        {
            get
            {
                CheckIfDisposed();
                return listener;
            }
        }

        #endregion

        #region IDisposable Members

        void IDisposable.Dispose()
        {
            lock (mutex)
            {
                if (!disposed)
                    Dispose(true);
            }
        }

        #endregion
    }
}
