using System.Reflection;

namespace FormsFramework.Windows.Forms
{
    /// <summary>
    /// Application wide information.
    /// </summary>
    public class ApplicationBase
    {
        /// <summary>
        /// The entry assembly of the application.
        /// </summary>
        private static Assembly _EntryAssembly;

        /// <summary>
        /// Constructs an instance.
        /// </summary>
        public ApplicationBase()
        {
        }

        /// <summary>
        /// Gets or sets the entry assembly. The process entry assembly is used by default.
        /// </summary>
        public static Assembly EntryAssembly
        {
            get
            {
                // Cached on first read. GetEntryAssembly can return null, for example under an
                // unmanaged host; a null is then looked up again on each read.
                if (_EntryAssembly == null) _EntryAssembly = Assembly.GetEntryAssembly();
                return _EntryAssembly;
            }
            // Assigning null restores the default lookup on the next read.
            set { _EntryAssembly = value; }
        }
    }
}
