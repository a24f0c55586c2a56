/*
 * Holds a ClrAssembly's files and permission set; the constructor creates the file collection.
 */
namespace Microsoft.AnalysisServices
{
	internal class ClrAssemblyBody : AssemblyBody
	{
		public ClrAssemblyFileCollection files;
		public PermissionSet permissionSet;

		public ClrAssemblyBody(ClrAssembly parent)
			: base(parent)
		{
			files = new ClrAssemblyFileCollection();
		}
	}
}
