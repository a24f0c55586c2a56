/*
 * Holds one IsInstaller flag; the public parameterless constructor sets it true, subclasses may
 * pass false, and it stays writable.
 */
namespace FormsFramework.Windows.Forms.Wizards
{

    public abstract class WizardStateBase
    {
        private bool _isInstaller;

        protected WizardStateBase(bool aIsInstaller)
        {
            this._isInstaller = aIsInstaller;
        }

        public WizardStateBase() : this(true)
        {
        }

        public bool IsInstaller
        {
            get
            {
                return this._isInstaller;
            }
            set
            {
                this._isInstaller = value;
            }
        }
    }
}
