/*
 * Holds the install target chosen in the wizard: the directory, the install type and the default
 * directories for administrators and users. Validation first refuses an object that already has
 * errors. It then runs the base checks and proves the directory is writable by creating it and a
 * temporary file. A failure is stored under the "Directory" key, which the directory page shows
 * beside its input.
 */
namespace BATClientSetupWizard.Wizard.State
{
    #region Using Derectives

    using System;
    using FrameworkBase.Business;
    using FrameworkBase.Business.Attributes;
    using FrameworkBase.Log;
    using FrameworkBase.Utils;
    using InstallFramework;
    using InstallFramework.Common;
    using InstallFramework.Business;
    using System.IO;
    using System.Reflection;

    #endregion

    /// <summary>
    /// BO (Business Object) class for representing the destination info of the OE
    /// </summary>
    [Serializable]
    [DBTable("", "")]
    public class Destination : InstallFrameworkBOBase
    {
        #region Fields & Properties

        private string _Directory;
        private readonly string _DefaultAdminsDirectory;
        private readonly string _DefaultUsersDirectory;
        private InstallType _InstallationType;


        /// <summary>
        /// Default directories are fixed here; only Directory and InstallationType change
        /// afterwards.
        /// </summary>
        public Destination(string aDefaultAdminsDirectory, string aDefaultUsersDirectory, InstallType aDefaultInstallType): base(-1)
        {
            _DefaultAdminsDirectory = aDefaultAdminsDirectory;
            _DefaultUsersDirectory = aDefaultUsersDirectory;
            _InstallationType = aDefaultInstallType;
        }

        /// <summary>
        /// The attributes describe a drive-letter path such as "C:\Apps", at most 255 characters
        /// and not null.
        /// </summary>
        [ValidationInfo(ValadationType.RegEx, @"[a-zA-Z]:\\.*")]
        [MaxLength(255)]
        [AllowNull(false)]
        
        /// <summary>
        /// Gets or sets the installation directory.
        /// </summary>
        public String Directory
        {
            get { return _Directory; }

            set
            {
                _Directory = value;
                // Trims surrounding whitespace, so " C:\Apps " is stored as "C:\Apps"; null stays
                // null.
                if (_Directory != null) _Directory = _Directory.Trim();
            }
        }

        /// <summary>
        /// Gets the default administrator's installation directory.
        /// </summary>
        public String DefaultAdminsDirectory
        {
            get { return _DefaultAdminsDirectory; }
        }

        /// <summary>
        /// Gets the default user's installation directory.
        /// </summary>
        public String DefaultUsersDirectory
        {
            get { return _DefaultUsersDirectory; }
        }

        public InstallType InstallationType
        {
            get { return _InstallationType; }
            set { _InstallationType = value; }
        }

        #endregion

        /// <summary>
        /// Performs validation on the destination BO.
        /// </summary>
        /// <returns>Returns true if the destination BO is valid, otherwise returns false.</returns>
        protected override bool ValidationCheck()
        {
            // Errors already recorded make the object invalid without further checks; the
            // directory page clears them before validating.
            if (HasErrors)
            {
                return false;
            }

            // Short-circuit: the directory is created only after the base checks pass.
            return base.ValidationCheck() && CreateTry();
        }

        #region Public Methods

        /// <summary>
        /// Creates destination directoy and its parent directories recursively.
        /// </summary>
        protected internal Boolean CreateTry()
        {
            #region Create installation directory and try to create empty file

            try
            {
                // Missing parent folders are created as well. A probe file is then created with
                // DeleteOnClose and closed at once, which tests write access and leaves no file
                // behind.
                if (!System.IO.Directory.Exists(_Directory))
                {
                    System.IO.Directory.CreateDirectory(_Directory);
                }

                (File.Create(Path.Combine(_Directory, "emptyfile.txt"), 4096, FileOptions.DeleteOnClose)).Close();
            }
            catch (Exception ex)
            {
                // Any failure, such as a null directory or denied access, becomes the "Directory"
                // error plus a traced warning, and the method returns false instead of throwing.
                ErrorMessageAdd(@"Directory", 
                                ResourceUtils.StringGet(
                                    @"InvalidInstallDirectory", 
                                    Assembly.GetExecutingAssembly())
                                );
                Tracer.Write(System.Diagnostics.TraceLevel.Warning, @"Destination.CreateTry", @"File creation failed", ex);
                return false;
            }
            #endregion
            return true;
        }

        #endregion

        #region IInstallationDestination Members


        /// <summary>
        /// Runs CreateTry as well, so validating also creates the directory.
        /// </summary>
        public Boolean Validate()
        {
            return ValidationCheck();
        }

        #endregion

    }
}
