using System;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

namespace Microsoft.AnalysisServices
{
    /// <summary>
    /// RestoreFolder represents a mapping of a folder in the backup server name to a folder in the restore server name.
    /// This is used by RestoreCommand to restore data to a folder different than the one backed up. For example,
    /// it may be used to restore data from C:\folder into D:\folder.
    /// </summary>
    [Guid("F12A463D-AC10-4a56-8FB7-2F4498EA24F3")]
    public sealed class RestoreFolder
    {
        // Private members
        private string newFolder;
        /// <summary>
        /// Original is the folder as recorded in the backup. New is where that folder's data goes
        /// on restore.
        /// </summary>
        private string original;

        /// <summary>
        /// Constructs an empty, uninitialized RestoreFolder object.
        /// </summary>
        public RestoreFolder()
        {
        }

        /// <summary>
        /// Constructs a RestoreFolder object initializing its properties with the provided
        /// arguments.
        /// </summary>
        public RestoreFolder(string originalFolder, string newFolder)
        {
            // Both values go through the setters, so each path is validated and trimmed, and an
            // invalid path throws from the constructor.
            Original = originalFolder;
            New = newFolder;
        }

        /// <summary>
        /// Gets or sets the path of the folder when restored.
        /// </summary>
        [XmlElement(IsNullable=false)]
		public string New
		{
			get { return newFolder; }
			set
			{
                // Validation runs on the untrimmed value first. A rejected value leaves the
                // previous path in place.
                Utils.CheckValidPath(value);
                newFolder = Utils.Trim(value);
			}
		}

        /// <summary>
        /// Gets or sets the path of the folder to replace, when backed up.
        /// </summary>
        [XmlElement(IsNullable=false)]
		public string Original
		{
			get { return original; }
			set
			{
                Utils.CheckValidPath(value);
                original = Utils.Trim(value);
			}
		}
    }
}
