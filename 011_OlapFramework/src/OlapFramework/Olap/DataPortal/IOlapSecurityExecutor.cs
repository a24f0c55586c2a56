using FrameworkBase.Business.DataPortal;
using FrameworkBase.Collections;
using FrameworkBase.Exceptions;
using OlapFramework.Olap.DataPortal.Parameters;
using OlapFramework.Olap.Security;

namespace OlapFramework.Olap.DataPortal {
	/// <summary>
	/// Interface for the security (roles) service methods
	/// </summary>
	public interface IOlapSecurityExecutor {
		/// <summary>
		/// Checks that a cube exists; aIsPerspective tells whether the name is a perspective.
		/// </summary>
		bool CubeExistCheck(ref DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapDataPortalParameterCubeCheck aParameter, out bool aIsPerspective, out ExceptionRemote aExceptionRemote);
		/// <summary>
		/// Returns the cubes of several databases that exist.
		/// </summary>
		CollectionInfo CubesExistCheck(ref DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapDataPortalParameterCubesCheck aParameter, out ExceptionRemote aExceptionRemote);
		/// <summary>
		/// Lists the cubes of a database.
		/// </summary>
		CollectionInfo CubesGet(ref DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapDataPortalParameterSecurityCubes aParameter, out ExceptionRemote aExceptionRemote);
		/// <summary>
		/// Lists the databases of a server.
		/// </summary>
		CollectionInfo DatabasesGet(ref DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapDataPortalParameterSecurityDatabases aParameter, out ExceptionRemote aExceptionRemote);
		/// <summary>
		/// Lists the dimensions of a cube.
		/// </summary>
		CollectionInfo DimensionsGet(ref DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapDataPortalParameterSecurityDimensions aParameter, out ExceptionRemote aExceptionRemote);
		/// <summary>
		/// Lists the hierarchies of a dimension.
		/// </summary>
		CollectionInfo HierarchiesGet(ref DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapDataPortalParameterSecurityHierarchies aParameter, out ExceptionRemote aExceptionRemote);
		/// <summary>
		/// Lists the levels of a hierarchy.
		/// </summary>
		string[] LevelsGet(ref DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapDataPortalParameterSecurityLevels aParameter, out ExceptionRemote aExceptionRemote);
		/// <summary>
		/// Closes the executors working for a connection.
		/// </summary>
		void ProcessesForConnectionClose(ref DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapDataPortalParameterBase aParameter, out ExceptionRemote aExceptionRemote);
		/// <summary>
		/// Deletes roles.
		/// </summary>
		void RoleInfoDelete(ref DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapDataPortalParameterSecurityRoles[] aParameters, out ExceptionRemote aExceptionRemote);
		/// <summary>
		/// Reads a role.
		/// </summary>
		RoleInfo RoleInfoGet(ref DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapDataPortalParameterSecurityRoleInfo aParameter, out ExceptionRemote aExceptionRemote);
		/// <summary>
		/// Writes a role.
		/// </summary>
		void RoleInfoSet(ref DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapDataPortalParameterSecurityRoleInfo aParameter, out ExceptionRemote aExceptionRemote);
		/// <summary>
		/// Lists the role names of one database that can be deleted.
		/// </summary>
		string[] RoleNameForDeleteGet(ref DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapDataPortalParameterSecurityRoles aParameter, out ExceptionRemote aExceptionRemote);
		/// <summary>
		/// Lists the role names of several databases that can be deleted.
		/// </summary>
		KeyValueCollectionEx RoleNamesForDeleteGet(ref DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapDataPortalParameterSecurityRoles[] aParameters, out ExceptionRemote aExceptionRemote);
		/// <summary>
		/// Backs up the roles of a database.
		/// </summary>
		RolesBackupInfo RolesBackupGet(ref DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapDataPortalParameterSecurityRolesBackup aParameter, out ExceptionRemote aExceptionRemote);
		/// <summary>
		/// Restores a roles backup.
		/// </summary>
		RolesRestoreInfo RolesBackupRestore(ref DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapDataPortalParameterSecurityRolesBackup aParameter, out ExceptionRemote aExceptionRemote);
		/// <summary>
		/// Tests the connection used by the security editor.
		/// </summary>
		bool SecurityTest(ref DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapDataPortalParameterSecurityTest aParameter, out ExceptionRemote aExceptionRemote);
		/// <summary>
		/// Tests the connection for a parameter marked IsForSingleMember.
		/// </summary>
		bool SecurityTestSingle(ref DataPortalTicket aTicket, OlapDataPortalBase aOlapDataPortal, OlapDataPortalParameterSecurityTest aParameter, out ExceptionRemote aExceptionRemote);
	}
}
