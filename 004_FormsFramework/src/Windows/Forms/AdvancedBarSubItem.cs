/*
 * A DevExpress bar sub-item (a drop-down menu entry) whose caption is read from a string resource
 * by ID, using an assembly fixed at construction. A change to ResourceID or IsResourceIDCustom
 * triggers a lookup through ResourceUtils, with the custom variant chosen by the flag.
 * IMultiLanguage lets outside code read the assembly and re-run the lookup. Only Caption is set
 * here, so any hint is left untouched.
 */
using System.Reflection;
using DevExpress.XtraBars;
using FormsFramework.Common;
using FrameworkBase.Utils;

namespace FormsFramework.Windows.Forms
{
    public class AdvancedBarSubItem : BarSubItem, IMultiLanguage
    {
        #region Public Constructors

        public AdvancedBarSubItem(Assembly aResourceAssembly, BarManager aBarManager)
        {
            mResourceAssembly = aResourceAssembly;
            Manager = aBarManager;
        }
		
        #endregion Public Constructors

        #region Public Methods

        protected override void Dispose(bool aDisposing)
        {
            base.Dispose(aDisposing);

            // The event handler list is disposed after the base class finishes, and only on
            // explicit disposal.
            if (aDisposing && Events != null)
            {
                Events.Dispose();
            }
        }
        
        #endregion Public Methods

        #region Private Methods

        private void LanguageUpdate()
        {
            // Until an ID is assigned, the caption is left as it is.
            if (mResourceID != null)
            {
                // Only Caption is written. Unlike the button and edit items, no Hint is set.
                Caption = (mCustomResourceID) ? ResourceUtils.CustomStringGet(mResourceID, mResourceAssembly) : ResourceUtils.StringGet(mResourceID, mResourceAssembly);
            }
        }
		
        #endregion Private Methods

        #region Public Properties

        public bool IsResourceIDCustom
		{
			get { return mCustomResourceID; }
            set
            {
                if (mCustomResourceID != value)
                {
                    mCustomResourceID = value;
                    LanguageUpdate();
                }
            }
		}

        public string ResourceID
		{
            get { return mResourceID; }
            set
            {
                // An unchanged ID skips the lookup. A new ID, including one set back to null, is
                // stored, but a null ID changes no text.
                if (mResourceID != value)
                {
                    mResourceID = value;
                    LanguageUpdate();
                }
            }
		}
        
        #endregion Public Properties

        #region Fields

        private bool mCustomResourceID;
        /// <summary>
        /// Readonly: the assembly passed to the constructor is used for every lookup and cannot be
        /// replaced.
        /// </summary>
        private readonly Assembly mResourceAssembly;
        private string mResourceID;
		
        #endregion Fields

        #region IMultiLanguage interface

        Assembly IMultiLanguage.ResourceAssembly
        {
            get { return mResourceAssembly; }
        }
        void IMultiLanguage.LanguageUpdate()
        {
            LanguageUpdate();
        }
        #endregion IMultiLanguage interface
    }
}
