/*
 * Collects validation errors keyed by field name, with messages read from the subclass's
 * ResourceAssembly; keys matching control Names let WizardPage.ControlsValidate mark those
 * controls.
 */
namespace FormsFramework.Windows.Forms.Wizards
{
    using FrameworkBase.Collections;
    using FrameworkBase.Utils;
    using System.Reflection;

    public abstract class WizardStateBO
    {
        private NameValueCollectionEx _errors = new NameValueCollectionEx();

        protected WizardStateBO()
        {
        }

        protected void ErrorAdd(string aKey, string aResourceID)
        {
            this._errors.Add(aKey, ResourceUtils.StringGet(aResourceID, this.ResourceAssembly));
        }

        /// <summary>
        /// Formats the resource string with aParams before storing it.
        /// </summary>
        protected void ErrorAdd(string aKey, string aResourceID, params object[] aParams)
        {
            this._errors.Add(aKey, ResourceUtils.StringFormat(this.ResourceAssembly, aResourceID, aParams));
        }

        public NameValueCollectionEx Errors
        {
            get
            {
                return this._errors;
            }
        }

        protected abstract Assembly ResourceAssembly { get; }
    }
}
