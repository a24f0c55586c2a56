/*
 * Serializable parameter objects that carry the details of an OLAP security or test request to the
 * data portal. Each class passes connection info, database and often cube to its base constructor,
 * then stores its own request fields. Values fixed at construction have getters only, such as
 * Dimension, Hierarchy, InstanceName, Cube and UpdateCubeQuery. Others, such as Levels, RoleNames,
 * RoleInfo and Success, have setters so a caller can fill them in after construction. The two role
 * parameter classes inherit one InfoForConnectionRemoval list per instance from their shared base.
 */
using System;
using OlapFramework.Olap;
using OlapFramework.Olap.DataPortal.Results;
using OlapFramework.Olap.Security;

namespace OlapFramework.Olap.DataPortal.Parameters {
	[Serializable]
	public class OlapDataPortalParameterSecurityLevels : OlapDataPortalParameterSecurityBase {
		private string _Dimension;
		private string _Hierarchy;
		/// <summary>
		/// No constructor sets _Levels, so it stays null until the Levels setter is called.
		/// </summary>
		private string[] _Levels;

		public OlapDataPortalParameterSecurityLevels() {
		}

		/// <summary>
		/// Dimension and Hierarchy have no setters, so this constructor is the only place they are
		/// given values; the parameterless constructor leaves both null.
		/// </summary>
		public OlapDataPortalParameterSecurityLevels(OlapConnectionInfo aConnectionInfo, string aDatabase, string aCube, string aDimension, string aHierarchy) : base(aConnectionInfo, aDatabase, aCube) {
			this._Dimension = aDimension;
			this._Hierarchy = aHierarchy;
		}

		public string Dimension {
			get {
				return this._Dimension;
			}
		}

		public string Hierarchy {
			get {
				return this._Hierarchy;
			}
		}

		public string[] Levels {
			get {
				return this._Levels;
			}
			set {
				this._Levels = value;
			}
		}
	}
}

namespace OlapFramework.Olap.DataPortal.Parameters {
	[Serializable]
	public abstract class OlapDataPortalParameterSecurityRoleBase : OlapDataPortalParameterSecurityBase {
		/// <summary>
		/// Created with each instance, so InfoForConnectionRemoval is never null on a constructed
		/// object; there is no setter, and callers change the list itself.
		/// </summary>
		private System.Collections.ArrayList _InfoForConnectionRemoval = new System.Collections.ArrayList();

		public OlapDataPortalParameterSecurityRoleBase() {
		}

		public OlapDataPortalParameterSecurityRoleBase(OlapConnectionInfo aConnectionInfo, string aDatabase, string aCube) : base(aConnectionInfo, aDatabase, aCube) {
		}
		/// <summary>
		/// Returns the same list object on every call, so entries a caller adds are seen by every
		/// later reader.
		/// </summary>
		public System.Collections.ArrayList InfoForConnectionRemoval {
			get {
				return this._InfoForConnectionRemoval;
			}
		}
	}
}

namespace OlapFramework.Olap.DataPortal.Parameters {
	[Serializable]
	public class OlapDataPortalParameterSecurityRoleInfo : OlapDataPortalParameterSecurityRoleBase {
		/// <summary>
		/// Stays false unless the six-argument constructor or the setter changes it.
		/// </summary>
		private bool _ExistingAppend;
		private RoleInfo _RoleInfo;
		private string _RoleName;

		public OlapDataPortalParameterSecurityRoleInfo() {
		}

		public OlapDataPortalParameterSecurityRoleInfo(OlapConnectionInfo aConnectionInfo, string aDatabase, string aCube, string aRoleName, RoleInfo aRoleInfo) : base(aConnectionInfo, aDatabase, aCube) {
			this._RoleInfo = aRoleInfo;
			this._RoleName = aRoleName;
		}

		/// <summary>
		/// Chains to the five-argument constructor so role name and role info are stored first,
		/// then adds the append flag.
		/// </summary>
		public OlapDataPortalParameterSecurityRoleInfo(OlapConnectionInfo aConnectionInfo, string aDatabase, string aCube, string aRoleName, RoleInfo aRoleInfo, bool aExistingAppend) : this(aConnectionInfo, aDatabase, aCube, aRoleName, aRoleInfo) {
			this._ExistingAppend = aExistingAppend;
		}

		public bool ExistingAppend {
			get {
				return this._ExistingAppend;
			}
			set {
				this._ExistingAppend = value;
			}
		}

		public RoleInfo RoleInfo {
			get {
				return this._RoleInfo;
			}
			set {
				this._RoleInfo = value;
			}
		}

		public string RoleName {
			get {
				return this._RoleName;
			}
			set {
				this._RoleName = value;
			}
		}
	}
}

namespace OlapFramework.Olap.DataPortal.Parameters {
	[Serializable]
	public class OlapDataPortalParameterSecurityRoles : OlapDataPortalParameterSecurityRoleBase {
		private string _InstanceName;
		private string[] _RoleNames;

		public OlapDataPortalParameterSecurityRoles() {
		}

		/// <summary>
		/// The role name array is stored as passed, so later changes to that array by the caller
		/// show through RoleNames.
		/// </summary>
		public OlapDataPortalParameterSecurityRoles(OlapConnectionInfo aConnectionInfo, string aDatabase, string aCube, string[] aRoleNames, string aInstanceName) : base(aConnectionInfo, aDatabase, aCube) {
			this._InstanceName = aInstanceName;
			this._RoleNames = aRoleNames;
		}

		public string InstanceName {
			get {
				return this._InstanceName;
			}
		}

		public string[] RoleNames {
			get {
				return this._RoleNames;
			}
			set {
				this._RoleNames = value;
			}
		}

	}
}

namespace OlapFramework.Olap.DataPortal.Parameters {
	[Serializable]
	public class OlapDataPortalParameterSecurityTest : OlapDataPortalParameterBase {
		private bool _Success;
		private string _Cube;
		private bool _IsDataTest;
		private bool _IsNotPerspective;
		/// <summary>
		/// No member of this class assigns _IsForSingleMember, so IsForSingleMember reads false
		/// here.
		/// </summary>
		private bool _IsForSingleMember;

		public OlapDataPortalParameterSecurityTest() {
		}

		/// <summary>
		/// Passes a null database to the two-argument constructor.
		/// </summary>
		public OlapDataPortalParameterSecurityTest(OlapConnectionInfo aConnectionInfo) : this(aConnectionInfo, null) {
		}

		public OlapDataPortalParameterSecurityTest(OlapConnectionInfo aConnectionInfo, string aDatabase) : base(aConnectionInfo, aDatabase) {
		}

		/// <summary>
		/// The base constructor stores connection and database first; then the cube is set and
		/// IsDataTest and IsNotPerspective become true, while the other constructors leave both
		/// flags false.
		/// </summary>
		public OlapDataPortalParameterSecurityTest(OlapConnectionInfo aConnectionInfo, string aDatabase, string aCube) : this(aConnectionInfo, aDatabase) {
			this.Cube_Set(aCube);
			this.IsDataTest_Set(true);
			this.IsNotPerspective_Set(true);
		}

		public string Cube {
			get {
				return this._Cube;
			}
		}
		private void Cube_Set(string value) {
			this._Cube = value;
		}
		public bool IsDataTest {
			get {
				return this._IsDataTest;
			}
		}
		private void IsDataTest_Set(bool value) {
			this._IsDataTest = value;
		}
		public bool IsNotPerspective {
			get {
				return this._IsNotPerspective;
			}
		}
		private void IsNotPerspective_Set(bool value) {
			this._IsNotPerspective = value;
		}
		public bool IsForSingleMember {
			get {
				return this._IsForSingleMember;
			}
		}
		/// <summary>
		/// Returns true for every instance, whatever its fields hold.
		/// </summary>
		public override bool IsSecurity {
			get {
				return true;
			}
		}
		/// <summary>
		/// False until set through this property, as no constructor assigns it.
		/// </summary>
		public bool Success {
			get {
				return this._Success;
			}
			set {
				this._Success = value;
			}
		}
	}
}

namespace OlapFramework.Olap.DataPortal.Parameters {
	[Serializable]
	public class OlapDataPortalParameterTest : OlapDataPortalParameterBase {
		private string _Cube;
		private bool _ChildrenFetch;
		public OlapDataPortalParameterTest() {
		}

		public OlapDataPortalParameterTest(OlapConnectionInfo aConnectionInfo, bool aChildrenFetch, string aDatabase, string aCube) : base(aConnectionInfo, aDatabase) {
			this._Cube = aCube;
			this._ChildrenFetch =  aChildrenFetch;
		}

		/// <summary>
		/// Runs after the four-argument constructor has stored cube and ChildrenFetch, then sets
		/// the inherited ResetExecutor.
		/// </summary>
		public OlapDataPortalParameterTest(OlapConnectionInfo aConnectionInfo, bool aChildrenFetch, string aDatabase, string aCube, bool aResetExecutor) : this(aConnectionInfo, aChildrenFetch, aDatabase, aCube) {
			this.ResetExecutor = aResetExecutor;
		}

		public string Cube {
			get {
				return this._Cube;
			}
		}

		public bool ChildrenFetch {
			get {
				return this._ChildrenFetch;
			}
		}
	}
}

namespace OlapFramework.Olap.DataPortal.Parameters {
	[Serializable]
	public class OlapDataPortalParameterUpdateCube : OlapDataPortalParameterBase {
		private string _UpdateCubeQuery;
		public OlapDataPortalParameterUpdateCube() {
		}

		/// <summary>
		/// The query text is kept as given and can only be read back afterwards.
		/// </summary>
		public OlapDataPortalParameterUpdateCube(OlapConnectionInfo aConnectionInfo, string aDatabase, string aUpdateCubeQuery) : base(aConnectionInfo, aDatabase) {
			this._UpdateCubeQuery = aUpdateCubeQuery;
		}

		public string UpdateCubeQuery {
			get {
				return this._UpdateCubeQuery;
			}
		}
	}
}
