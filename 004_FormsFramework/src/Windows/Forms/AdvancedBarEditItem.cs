/*
 * A DevExpress bar edit item whose caption and hint come from a string resource, looked up by ID
 * in an assembly fixed at construction. Setting ResourceID or IsResourceIDCustom to a different
 * value re-reads the string through ResourceUtils. The custom lookup is used when the flag is set.
 * IMultiLanguage exposes the assembly and a refresh hook that runs the same lookup. Unlike the
 * button item, there is no public property to read or replace the assembly.
 */
using System.Reflection;
using DevExpress.XtraBars;
using FormsFramework.Common;
using FrameworkBase.Utils;

namespace FormsFramework.Windows.Forms
{
    public class AdvancedBarEditItem : BarEditItem, IMultiLanguage
    {
        #region Public Constructors
	
        public AdvancedBarEditItem(Assembly aResourceAssembly, BarManager aBarManager)
        {
            mResourceAssembly = aResourceAssembly;
            Manager = aBarManager;
        }
        
        #endregion Public Constructors

        #region Public Methods
		
        protected override void Dispose(bool aDisposing)
        {
            base.Dispose(aDisposing);

            // Runs after base disposal and only when disposing explicitly, releasing the
            // component's event handler list.
            if (aDisposing && Events != null)
            {
                Events.Dispose();
            }
        }
        
        #endregion Public Methods

        #region Private Methods

        private void LanguageUpdate()
        {
            // A null ID means nothing is looked up and the current caption and hint stay.
            if (mResourceID != null)
            {
                // Hint and Caption receive the same looked-up string.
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
                // An unchanged value returns without a lookup. Setting the flag before the ID
                // costs nothing, because the lookup waits for a non-null ID.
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
        
        #endregion Public Properties

        #region Fields

        private bool mCustomResourceID;
        /// <summary>
        /// Readonly: the assembly given to the constructor is the only one ever used. It is
        /// reachable from outside only through IMultiLanguage.ResourceAssembly.
        /// </summary>
        private readonly Assembly mResourceAssembly;
        private string mResourceID;
		
        #endregion Fields

        #region IMultiLanguage Implementation

        Assembly IMultiLanguage.ResourceAssembly
        {
            get { return mResourceAssembly; }
        }
        void IMultiLanguage.LanguageUpdate()
        {
            LanguageUpdate();
        }
        #endregion IMultiLanguage Implementation
    }
}
