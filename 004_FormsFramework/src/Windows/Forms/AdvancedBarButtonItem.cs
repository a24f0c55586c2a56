/*
 * A DevExpress bar button whose caption and hint are both filled from a string resource looked up
 * by ID in a chosen assembly. Setting ResourceID or IsResourceIDCustom re-reads the string only
 * when the value actually changes. The explicit IMultiLanguage members let outside code read the
 * assembly and trigger the same refresh, for example after the language changes.
 * ResourceUtils.CustomStringGet is used when the custom flag is set, and StringGet otherwise.
 */
using System.Reflection;
using DevExpress.XtraBars;
using FormsFramework.Common;
using FrameworkBase.Utils;

namespace FormsFramework.Windows.Forms
{
    public class AdvancedBarButtonItem : BarButtonItem, IMultiLanguage
    {
        #region Public Constructors

        public AdvancedBarButtonItem(Assembly aResourceAssembly, BarManager aBarManager)
        {
            mResourceAssembly = aResourceAssembly;
            Manager = aBarManager;
        }

        #endregion Public Constructors

        #region Public Methods

        protected override void Dispose(bool aDisposing)
        {
            base.Dispose(aDisposing);

            // The base disposal runs first. The component's event handler list is then disposed
            // only on explicit disposal, not from a finalizer.
            if (aDisposing && Events != null)
            {
                Events.Dispose();
            }
        }
        
        #endregion Public Methods

        #region Private Methods

        private void LanguageUpdate()
        {
            // With no ResourceID yet, Caption and Hint keep whatever they hold and no lookup
            // happens.
            if (mResourceID != null)
            {
                // Both properties get the same string, so the hint repeats the caption.
                Hint = Caption = (mCustomResourceID) ? ResourceUtils.CustomStringGet(mResourceID, mResourceAssembly) : ResourceUtils.StringGet(mResourceID, mResourceAssembly);
            }
        }

        #endregion Private Methods

        #region Public Properties

        public bool IsResourceIDCustom
		{
			get { return mCustomResourceID; }
            set
            {
                // If the flag is set before ResourceID, LanguageUpdate returns early on the null
                // ID, so the string is fetched only once, when the ID arrives.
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
                if (mResourceID != value)
                {
                    mResourceID = value;
                    LanguageUpdate();
                }
            }
		}

        public Assembly ResourceAssembly
		{
            get { return mResourceAssembly; }
            // Changing the assembly does not refresh the caption. The new assembly is used on the
            // next ID change, flag change or IMultiLanguage.LanguageUpdate call.
            set { mResourceAssembly = value; }
		}

        #endregion Public Properties

        #region Fields

        private bool mCustomResourceID;
        private Assembly mResourceAssembly;
        private string mResourceID;

        #endregion Fields

        #region IMultiLanguage Implementation

        Assembly IMultiLanguage.ResourceAssembly
        {
            get { return ResourceAssembly; }
        }
        void IMultiLanguage.LanguageUpdate()
        {
            LanguageUpdate();
        }
        #endregion IMultiLanguage Implementation
    }
}
