using System;
using System.Collections.Generic;
using System.Reflection;
using DevExpress.XtraBars;

using FormsFramework.Common;
using FrameworkBase.Exceptions;

namespace FormsFramework.Windows.Forms
{
    /// <summary>
    /// <see cref="BarManagerHolder"/> status object is used to be able to manipulate the bar status.
    /// <seealso cref="BarManagerHolder.StatusSave"/>
    /// <seealso cref="BarManagerHolder.StatusRestore"/>
    /// </summary>
    public class BarManagerHolder : IMultiLanguage, IBarManagerHolder, IDisposable
    {
        /// <summary>
        /// Locks the disposing operation. Avoids double disposing.
        /// </summary>
        private readonly Object _mlock = new Object();
        /// <summary>
        /// A list with the bar items which are attached to the holder.
        /// </summary>
        private List<BarItem> _BarItems;
        /// <summary>
        /// <see cref="IBarManagerHolder.BarManager"/>
        /// </summary>
        private BarManager _BarManager;
        /// <summary>
        /// Detects the object has been disposed.
        /// </summary>
        private Boolean _IsDisposed;
        /// <summary>
        /// A resource assembly to resolve strings.
        /// </summary>
        private readonly Assembly _ResourceAssembly;

        /// <summary>
        /// Constructs a new instance.
        /// </summary>
        /// <param name="aBarManager">A bar manager.</param>
        /// <param name="aResourceAssembly">A resource assembly</param>
        public BarManagerHolder(BarManager aBarManager, Assembly aResourceAssembly)
            : this(aBarManager, aResourceAssembly, true)
        {
        }

        /// <summary>
        /// Constructs a new instance.
        /// </summary>
        /// <param name="aBarManager">A bar manager.</param>
        /// <param name="aResourceAssembly">A resource assembly</param>
        /// <param name="aCheckBarManager">If the bar manager must be nonnull.</param>
        public BarManagerHolder(BarManager aBarManager, Assembly aResourceAssembly, Boolean aCheckBarManager)
        {
            // Only the three-argument constructor can pass false. In that case items are created
            // with a null BarManager.
            if (aCheckBarManager && aBarManager == null) throw new ExceptionFramework("Creating BarManagerHolder with null in BarManager");

            this._BarManager = aBarManager;
            this._ResourceAssembly = aResourceAssembly;
        }

        /// <summary>
        /// Gets or creates a list with the bar item added to the holder.
        /// All bar item are added at <see cref="BarManager"/>.
        /// </summary>
        private IList<BarItem> BarItems
        {
            // Created on first use. Dispose and LanguageUpdate read the field directly, so they
            // never allocate the list.
            get { return this._BarItems ?? (this._BarItems = new List<BarItem>()); }
        }

        /// <summary>
        /// Checks if the object is disposed and throws an exception.
        /// </summary>
        protected void CheckIfDisposed()
        {
            // Guards the item creators and the IMultiLanguage members. BarItemDispose and
            // BarItemsDispose do not call it.
            if (this._IsDisposed) throw new ObjectDisposedException("BaseResource");
        }

        /// <summary>
        /// Releases the unmanaged resources and optionally release the managed resources.
        /// </summary>
        /// <param name="aDisposing">If true, disposes both managed and unmanaged resources.</param>
        protected virtual void Dispose(Boolean aDisposing)
        {
            if (aDisposing)
            {
                // The holder owns every item it created, so disposing the holder disposes them
                // all.
                if (this._BarItems != null)
                    foreach (BarItem barItem in this._BarItems)
                        barItem.Dispose();
                // Only drops the reference. The BarManager itself is not disposed here.
                this._BarManager = null;
                GC.SuppressFinalize(this);
            }
            //perform final cleanup
            this._IsDisposed = true;
        }

        /// <summary>
        /// A check if the object has been disposed.
        /// </summary>
        protected Boolean IsDisposed
        {
            get { return this._IsDisposed; }
        }

        /// <summary>
        /// Releases the managed resources for the garbage collector.
        /// </summary>
        ~BarManagerHolder()
        {
            // Passes false so no bar items are touched. They may already have been finalized by
            // then.
            this.Dispose(false);
        }

        /// <summary>
        /// Creates an main item like a menu button.
        /// </summary>
        /// <returns>The new instance.</returns>
        public AdvancedBarButtonItem AdvancedBarButtonItemCreate()
        {
            this.CheckIfDisposed();
            // The item receives this holder's resource assembly and bar manager. Reading them
            // through the interfaces repeats the disposed check.
            AdvancedBarButtonItem barLangableItem = new AdvancedBarButtonItem(((IMultiLanguage)this).ResourceAssembly, ((IBarManagerHolder)this).BarManager);
            this.BarItems.Add(barLangableItem);
            return barLangableItem;
        }

        /// <summary>
        /// Creates a sub item of the main item which has a ACTION visual.
        /// </summary>
        /// <returns>The new instance.</returns>
        public AdvancedBarEditItem AdvancedBarEditItemCreate()
        {
            this.CheckIfDisposed();
            AdvancedBarEditItem barLangableItem = new AdvancedBarEditItem(((IMultiLanguage)this).ResourceAssembly, ((IBarManagerHolder)this).BarManager);
            this.BarItems.Add(barLangableItem);
            return barLangableItem;
        }

        /// <summary>
        /// Creates a sub item of the main item.
        /// </summary>
        /// <returns>The new instance.</returns>
        public AdvancedBarSubItem AdvancedBarSubItemCreate()
        {
            this.CheckIfDisposed();
            AdvancedBarSubItem barLangableItem = new AdvancedBarSubItem(((IMultiLanguage)this).ResourceAssembly, ((IBarManagerHolder)this).BarManager);
            this.BarItems.Add(barLangableItem);
            return barLangableItem;
        }

        /// <summary>
        /// Disposes a BarItem and removes it from the list of added BarItem..
        /// </summary>
        /// <param name="aBarItem">The BarItem to dispose.</param>
        public void BarItemDispose(BarItem aBarItem)
        {
            // Removing the item first keeps the holder's Dispose from disposing it a second time.
            // An item not in the list is still disposed.
            this.BarItems.Remove(aBarItem);
            aBarItem.Dispose();
        }

        /// <summary>
        /// Disposes the list of BarItem and removes them from the list of added BarItem.
        /// The strong reference is also cleared.
        /// </summary>
        /// <param name="aBarItems">The list of BarItem to dispose.</param>
        public void BarItemsDispose(IList<BarItem> aBarItems)
        {
            // Each item is also removed from the holder's own list. The caller's list is emptied
            // only after all items are disposed.
            foreach (BarItem barItem in aBarItems)
                this.BarItemDispose(barItem);
            aBarItems.Clear();
        }

        #region IBarManagerHolder Members

        AdvancedBarButtonItem IBarManagerHolder.AdvancedBarButtonItemCreate()
        {
            return this.AdvancedBarButtonItemCreate();
        }

        AdvancedBarEditItem IBarManagerHolder.AdvancedBarEditItemCreate()
        {
            return this.AdvancedBarEditItemCreate();
        }

        AdvancedBarSubItem IBarManagerHolder.AdvancedBarSubItemCreate()
        {
            return this.AdvancedBarSubItemCreate();
        }

        BarManager IBarManagerHolder.BarManager
        {
            get { return this._BarManager; }
        }

        #endregion

        #region IMultiLanguage Members

        void IMultiLanguage.LanguageUpdate()
        {
            this.CheckIfDisposed();
            if (this._BarItems != null)
            {
                // BeginUpdate and EndUpdate batch the redraw, and the finally block keeps them
                // paired if an item throws. The cast throws for an item that does not implement
                // IMultiLanguage.
                if (this._BarManager != null) this._BarManager.BeginUpdate();
                try
                {
                    foreach (BarItem barItem in this._BarItems)
                        ((IMultiLanguage)barItem).LanguageUpdate();
                }
                finally
                {
                    if (this._BarManager != null) this._BarManager.EndUpdate();
                }
            }
        }

        Assembly IMultiLanguage.ResourceAssembly
        {
            get
            {
                this.CheckIfDisposed();
                return this._ResourceAssembly;
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Releases the managed resources. The object will be no longer useful.
        /// </summary>
        void IDisposable.Dispose()
        {
            // The lock and flag make repeated or concurrent Dispose calls run the cleanup only
            // once.
            lock (this._mlock)
                if (!this._IsDisposed) this.Dispose(true);
        }

        #endregion
    }
}
