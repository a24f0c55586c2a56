
namespace OlapFramework.Exceptions {
	/// <summary>
	/// Describes kind of error during page validation
	/// </summary>
	public enum PageValidationErrorKind {
		/// <summary>
		/// Specified effective user is not exists in AS2005Properties.AS2005GrantToUser
		/// (could not locate user "..." in the roles of database "...".)
		/// </summary>
		vkValidationFailed,
		/// <summary>
		/// Connection was lost and can not be restored by one route
		/// </summary>
		vkConnectionLost,
		/// <summary>
		/// OLAP server responds by something like: 
		/// Execution of the XML for Analysis request failed.
		/// </summary>
		vkOtherErrorResponse
	}
}
