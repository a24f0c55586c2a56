/*
 * A DevExpress SimpleButton whose Text is read from a string resource by ID. The resource assembly
 * is captured once, when the button is constructed. Changing ResourceID or IsResourceIDCustom
 * re-reads the text, and the public LanguageUpdate re-reads it on demand. The lookup is skipped
 * while either the ID or the assembly is null.
 */
using System.ComponentModel;
using System.Reflection;
using FormsFramework.Common;
using DevExpress.XtraEditors;
using FrameworkBase.Utils;

namespace FormsFramework.Windows.Forms
{
    [ToolboxItem(true)]
    public class AdvancedButton : SimpleButton, IMultiLanguage
    {
        #region Public Constructors

        public AdvancedButton()
        {
            // GetCallingAssembly returns the assembly of the method that called this constructor,
            // such as the code that builds the form. Resources are therefore looked up there, not
            // in this library.
            mResourceAssembly = Assembly.GetCallingAssembly();
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// Public entry point, used through IMultiLanguage, that re-reads the text with the current
        /// ID and flag.
        /// </summary>
        public void LanguageUpdate()
        {
            TextUpdate();
        }

        #endregion Public Methods
        
        #region Private Methods

        private void TextUpdate()
        {
            if (mResourceID != null && ResourceAssembly != null)
            {
                // Only Text is set, and the custom or standard lookup is chosen by the flag.
                Text = (mCustomResourceID) ? ResourceUtils.CustomStringGet(mResourceID, ResourceAssembly) : ResourceUtils.StringGet(mResourceID, ResourceAssembly);
            }
        }

        #endregion Private Methods

        #region Public Properties

        public bool IsResourceIDCustom
        {
            get { return mCustomResourceID; }
            set
            {
                // Toggling to the same value does nothing. A real change with an ID already set
                // fetches the text again from the other resource source.
                if (mCustomResourceID != value)
                {
                    mCustomResourceID = value;
                    TextUpdate();
                }
            }
        }

        public Assembly ResourceAssembly
        {
            get { return mResourceAssembly; }
        }

        public string ResourceID
        {
            get { return mResourceID; }
            set
            {
                if (mResourceID != value)
                {
                    mResourceID = value;
                    TextUpdate();
                }
            }
        }

        #endregion Public Properties

        #region Fields

        private bool mCustomResourceID;
        private readonly Assembly mResourceAssembly;
        private string mResourceID;

        #endregion Fields
    }
}
