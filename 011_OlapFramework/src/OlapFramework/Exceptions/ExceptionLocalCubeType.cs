using OlapFramework.Olap;

namespace OlapFramework.Exceptions {
	/// <summary>
	/// Specifies the possible cause of ExceptionLocalCube
	/// </summary>
	public enum ExceptionLocalCubeType {
		/// <summary>
		/// no particular cause
		/// </summary>
		elcUnknown,
		/// <summary>
		/// the file can't be opened because is locked
		/// </summary>
		elcLockedFile
	}
}
