/*
 * Gives callers one shared object for querying and changing security on an OLAP server: existence
 * checks, listings of databases, cubes, dimensions, hierarchies and levels, role reads, writes and
 * deletes, role backup and restore, and connection tests. Most public methods follow the same
 * path: wrap the server info, and the access info where given, in a new OlapConnectionInfo, build
 * the matching portal parameter object, and forward it to the data portal from OlapDataPortalGet.
 * The portal is made once by OlapDataPortalFactory and reused. Results are passed back unchanged,
 * with no caching here.
 */
using System;
using System.Web.UI;
using OlapFramework.Olap.Attributes;
using OlapFramework.Olap.DataPortal;
using OlapFramework.Olap.DataPortal.Parameters;


namespace OlapFramework.Olap.Security
{
	[OlapDataPortal("Default")]
	public class SecurityManager
	{
		/// <summary>
		/// Null until the first operation; after that the same portal serves every call on this
		/// instance.
		/// </summary>
		private OlapDataPortalBase _OlapDataPortal;
		
		/// <summary>
		/// Protected, so outside code cannot create instances; it reaches the shared one through
		/// Instance. Derived classes can still construct their own.
		/// </summary>
		protected SecurityManager()
		{
		}
		/// <summary>
		/// Created when the type initializes, so Instance never returns null.
		/// </summary>
		static SecurityManager _Instance = new SecurityManager();
		
		private OlapDataPortalBase OlapDataPortalGet()
		{
			// GetType() gives the factory the runtime type, so a derived manager passes its own
			// type rather than SecurityManager.
			return _OlapDataPortal ?? (_OlapDataPortal = OlapDataPortalFactory.OlapDataPortalCreate(GetType()));
		}
		/// <summary>
		/// The perspective flag is not computed here; the portal sets it through the out parameter.
		/// </summary>
		public Boolean CubeExistCheck(ASServerInfo aServerInfo, String aDatabase, String aCube, out Boolean aIsPerspective)
		{
			OlapDataPortalBase olapDataPortal = OlapDataPortalGet();
			OlapDataPortalParameterCubeCheck cubeCheckParameter;
			cubeCheckParameter = new OlapDataPortalParameterCubeCheck(new OlapConnectionInfo(aServerInfo), aDatabase, aCube);
			return olapDataPortal.CubeExistCheck(cubeCheckParameter, out aIsPerspective);
		}
		/// <summary>
		/// Batch form: the whole database-to-cubes collection goes to the portal in one parameter
		/// rather than one call per cube.
		/// </summary>
		public CollectionInfo CubesExistCheck(ASServerInfo aServerInfo, CollectionInfo aDatabaseCubes)
		{
			OlapDataPortalBase olapDataPortal = OlapDataPortalGet();
			OlapDataPortalParameterCubesCheck cubeCheckParameter;
			cubeCheckParameter = new OlapDataPortalParameterCubesCheck(new OlapConnectionInfo(aServerInfo), aDatabaseCubes);
			return olapDataPortal.CubesExistCheck(cubeCheckParameter);
		}
		public CollectionInfo CubesGet(ASServerInfo aServerInfo, String aDatabase, String aContainedSharedDimension)
		{
			OlapDataPortalBase olapDataPortal = OlapDataPortalGet();
			OlapDataPortalParameterSecurityCubes cubesGetParameter;
			// The cube slot is null; the request carries only the database and the
			// shared-dimension name.
			cubesGetParameter = new OlapDataPortalParameterSecurityCubes(new OlapConnectionInfo(aServerInfo), aDatabase, null, aContainedSharedDimension);
			return olapDataPortal.CubesGet(cubesGetParameter);
		}
		public CollectionInfo DatabasesGet(ASServerInfo aServerInfo)
		{
			OlapDataPortalBase olapDataPortal = OlapDataPortalGet();
			OlapDataPortalParameterSecurityDatabases databasesGetParameter;
			databasesGetParameter = new OlapDataPortalParameterSecurityDatabases(new OlapConnectionInfo(aServerInfo));
			return olapDataPortal.DatabasesGet(databasesGetParameter);
		}
		public CollectionInfo DimensionsGet(ASServerInfo aServerInfo, String aDatabase, String aCube, SecurityDimensionKind aSecurityDimensionKind)
		{
			OlapDataPortalBase olapDataPortal = OlapDataPortalGet();
			OlapDataPortalParameterSecurityDimensions dimensionGetParameter;
			dimensionGetParameter = new OlapDataPortalParameterSecurityDimensions(new OlapConnectionInfo(aServerInfo), aDatabase, aCube, aSecurityDimensionKind);
			return olapDataPortal.DimensionsGet(dimensionGetParameter);
		}
		public CollectionInfo HierarchiesGet(ASServerInfo aServerInfo, String aDatabase, String aCube, String aDimension, SecurityHierarchyKind aSecurityHierarchyKind)
		{
			OlapDataPortalBase olapDataPortal = OlapDataPortalGet();
			OlapDataPortalParameterSecurityHierarchies hierarchyGetParameter;
			hierarchyGetParameter = new OlapDataPortalParameterSecurityHierarchies(new OlapConnectionInfo(aServerInfo), aDatabase, aCube, aDimension, aSecurityHierarchyKind);
			return olapDataPortal.HierarchiesGet(hierarchyGetParameter);
		}
		public String[] LevelsGet(ASServerInfo aServerInfo, String aDatabase, String aCube, String aDimension, String aHierarchy)
		{
			OlapDataPortalBase olapDataPortal = OlapDataPortalGet();
			OlapDataPortalParameterSecurityLevels levelsGetParameter;
			levelsGetParameter = new OlapDataPortalParameterSecurityLevels(new OlapConnectionInfo(aServerInfo), aDatabase, aCube, aDimension, aHierarchy);
			return olapDataPortal.LevelsGet(levelsGetParameter);
		}
		/// <summary>
		/// Takes a ready OlapConnectionInfo instead of building one from ASServerInfo, and uses the
		/// base parameter type with only a database.
		/// </summary>
		public void ProcessesForConnectionClose(OlapConnectionInfo aConnectionInfo, String aDatabase)
		{
			OlapDataPortalBase olapDataPortal = OlapDataPortalGet();
			OlapDataPortalParameterBase parameter = new OlapDataPortalParameterBase(aConnectionInfo, aDatabase);
			olapDataPortal.ProcessesForConnectionClose(parameter);
		}
		/// <summary>
		/// The four RoleInfoDelete overloads differ only in what fills the parameter: a single name
		/// is wrapped into a one-element array, the cube slot is null when no cube is given, and
		/// the last slot is always null.
		/// </summary>
		public void RoleInfoDelete(ASServerInfo aServerInfo, String aDatabase, String aRoleName)
		{
			OlapDataPortalBase olapDataPortal = OlapDataPortalGet();
			OlapDataPortalParameterSecurityRoles roleInfoSetParameter;
			roleInfoSetParameter = new OlapDataPortalParameterSecurityRoles(new OlapConnectionInfo(aServerInfo), aDatabase, null, new[] {aRoleName}, null);
			olapDataPortal.RoleInfoDelete(roleInfoSetParameter);
		}
		public void RoleInfoDelete(ASServerInfo aServerInfo, String aDatabase, String[] aRoleNames)
		{
			OlapDataPortalBase olapDataPortal = OlapDataPortalGet();
			OlapDataPortalParameterSecurityRoles roleInfoSetParameter;
			roleInfoSetParameter = new OlapDataPortalParameterSecurityRoles(new OlapConnectionInfo(aServerInfo), aDatabase, null, aRoleNames, null);
			olapDataPortal.RoleInfoDelete(roleInfoSetParameter);
		}
		/// <summary>
		/// Cube-scoped delete of one role: same as the database-level overload but with aCube in
		/// the cube slot.
		/// </summary>
		public void RoleInfoDelete(ASServerInfo aServerInfo, String aDatabase, String aCube, String aRoleName)
		{
			OlapDataPortalBase olapDataPortal = OlapDataPortalGet();
			OlapDataPortalParameterSecurityRoles roleInfoSetParameter;
			roleInfoSetParameter = new OlapDataPortalParameterSecurityRoles(new OlapConnectionInfo(aServerInfo), aDatabase, aCube, new[] {aRoleName}, null);
			olapDataPortal.RoleInfoDelete(roleInfoSetParameter);
		}
		public void RoleInfoDelete(ASServerInfo aServerInfo, String aDatabase, String aCube, String[] aRoleNames)
		{
			OlapDataPortalBase olapDataPortal = OlapDataPortalGet();
			OlapDataPortalParameterSecurityRoles roleInfoSetParameter;
			roleInfoSetParameter = new OlapDataPortalParameterSecurityRoles(new OlapConnectionInfo(aServerInfo), aDatabase, aCube, aRoleNames, null);
			olapDataPortal.RoleInfoDelete(roleInfoSetParameter);
		}
		/// <summary>
		/// Read and write use the same parameter type with opposite slots filled: a read passes the
		/// role name and a null RoleInfo.
		/// </summary>
		public RoleInfo RoleInfoGet(ASServerInfo aServerInfo, String aDatabase, String aCube, String aRoleName)
		{
			OlapDataPortalBase olapDataPortal = OlapDataPortalGet();
			OlapDataPortalParameterSecurityRoleInfo roleInfoGetParameter;
			roleInfoGetParameter = new OlapDataPortalParameterSecurityRoleInfo(new OlapConnectionInfo(aServerInfo), aDatabase, aCube, aRoleName, null);
			return olapDataPortal.RoleInfoGet(roleInfoGetParameter);
		}
		/// <summary>
		/// Shorthand that passes false for aExistingAppend.
		/// </summary>
		public void RoleInfoSet(ASServerInfo aServerInfo, String aDatabase, String aCube, RoleInfo aRoleInfo)
		{
			RoleInfoSet(aServerInfo, aDatabase, aCube, aRoleInfo, false);
		}

		public void RoleInfoSet(ASServerInfo aServerInfo, String aDatabase, String aCube, RoleInfo aRoleInfo, Boolean aExistingAppend)
		{
			OlapDataPortalBase olapDataPortal = OlapDataPortalGet();
			OlapDataPortalParameterSecurityRoleInfo roleInfoSetParameter;
			// The role name slot is null; the role travels inside aRoleInfo, together with the
			// append flag.
			roleInfoSetParameter = new OlapDataPortalParameterSecurityRoleInfo(new OlapConnectionInfo(aServerInfo), aDatabase, aCube, null, aRoleInfo, aExistingAppend);
			olapDataPortal.RoleInfoSet(roleInfoSetParameter);
		}
		/// <summary>
		/// The Pair must hold an ASServerInfo in First and a database name in Second; other types
		/// throw InvalidCastException at the casts. The cube is always null, so the request spans
		/// the database.
		/// </summary>
		public String[] RoleNameForDeleteGet(Pair aParameter, String[] aRoleNames, String aInstanceName)
		{
			OlapConnectionInfo connectionInfo = new OlapConnectionInfo((ASServerInfo) aParameter.First);
			String database = (String) aParameter.Second;
			String cube = null;
			OlapDataPortalParameterSecurityRoles parameter;
			parameter = new OlapDataPortalParameterSecurityRoles(connectionInfo, database, cube, aRoleNames, aInstanceName);
			return OlapDataPortalGet().RoleNameForDeleteGet(parameter);
		}
		public RolesBackupInfo RolesBackupGet(ASServerInfo aServerInfo, String aDatabase, System.Collections.Generic.List<String> aRoleNames)
		{
			OlapDataPortalBase olapDataPortal = OlapDataPortalGet();
			OlapDataPortalParameterSecurityRolesBackup parameter;
			// Backup and restore share one parameter type but use different constructors: a backup
			// needs only the role names to save.
			parameter = new OlapDataPortalParameterSecurityRolesBackup(new OlapConnectionInfo(aServerInfo), aDatabase, aRoleNames);
			return olapDataPortal.RolesBackupGet(parameter);
		}
		public RolesRestoreInfo RolesBackupRestore(ASServerInfo aServerInfo, String aDatabase, String aInstanceName, RolesBackupInfo aBackupInfo, RolesRestoreKind aRestoreKind)
		{
			OlapDataPortalBase olapDataPortal = OlapDataPortalGet();
			OlapDataPortalParameterSecurityRolesBackup parameter;
			// A restore carries the instance name, the previously taken backup and the restore
			// kind; what each kind does is decided by the portal.
			parameter = new OlapDataPortalParameterSecurityRolesBackup(new OlapConnectionInfo(aServerInfo), aDatabase, aInstanceName, aBackupInfo, aRestoreKind);
			return olapDataPortal.RolesBackupRestore(parameter);
		}
		/// <summary>
		/// The test overloads narrow the scope step by step: server only, then a database, then a
		/// database with explicit access info, and TestData adds a cube. All of them go through the
		/// portal's SecurityTest.
		/// </summary>
		public Boolean Test(ASServerInfo aServerInfo)
		{
			OlapDataPortalBase olapDataPortal = OlapDataPortalGet();
			OlapDataPortalParameterSecurityTest testParameter = new OlapDataPortalParameterSecurityTest(new OlapConnectionInfo(aServerInfo));
			return olapDataPortal.SecurityTest(testParameter);
		}

		public Boolean Test(ASServerInfo aServerInfo, String aDatabase)
		{
			OlapDataPortalBase olapDataPortal = OlapDataPortalGet();
			OlapDataPortalParameterSecurityTest testParameter;
			testParameter = new OlapDataPortalParameterSecurityTest(new OlapConnectionInfo(aServerInfo), aDatabase);
			return olapDataPortal.SecurityTest(testParameter);
		}
		public Boolean Test(ASServerInfo aServerInfo, ASAccessInfo aAccessInfo, String aDatabase)
		{
			OlapDataPortalBase olapDataPortal = OlapDataPortalGet();
			OlapDataPortalParameterSecurityTest testParameter;
			// Here the connection is built from both the server and the access info, so the test
			// runs with those credentials rather than the server info alone.
			testParameter = new OlapDataPortalParameterSecurityTest(new OlapConnectionInfo(aServerInfo, aAccessInfo), aDatabase);
			return olapDataPortal.SecurityTest(testParameter);
		}
		public Boolean TestData(ASServerInfo aServerInfo, ASAccessInfo aAccessInfo, String aDatabase, String aCube)
		{
			OlapDataPortalBase olapDataPortal = OlapDataPortalGet();
			OlapDataPortalParameterSecurityTest testParameter;
			testParameter = new OlapDataPortalParameterSecurityTest(new OlapConnectionInfo(aServerInfo, aAccessInfo), aDatabase, aCube);
			return olapDataPortal.SecurityTest(testParameter);
		}
		
		/// <summary>
		/// The single shared instance; callers reach the manager only through this property.
		/// </summary>
		public static SecurityManager Instance
		{
			get
				{
					return _Instance;
				}
		}
	}
}
