/*
 * Carries the arguments and results of a roles backup or restore call for one database across the
 * data portal. The constructor chosen sets the mode. The role-names constructor fills only
 * RoleNames. The backup-info constructor fills InstanceName, BackupInfo and RestoreKind. Fields
 * the chosen constructor does not fill keep their defaults.
 */
using System;
using System.Collections.Generic;
using OlapFramework.Olap.Security;

namespace OlapFramework.Olap.DataPortal.Parameters {
	/// <summary>
	/// Backup (RoleNames in, BackupInfo out) or restore (BackupInfo, InstanceName and RestoreKind in,
	/// RestoreInfo out) of the roles of one database.
	/// </summary>
	[Serializable]
	public class OlapDataPortalParameterSecurityRolesBackup : OlapDataPortalParameterSecurityBase {
		private RolesBackupInfo _BackupInfo;
		private string _InstanceName;
		/// <summary>
		/// Starts as an empty object and has no setter, so restore results are written into this
		/// instance.
		/// </summary>
		private RolesRestoreInfo _RestoreInfo = new RolesRestoreInfo();
		private RolesRestoreKind _RestoreKind;
		private List<string> _RoleNames;

		/// <summary>
		/// Leaves every field except RestoreInfo unset.
		/// </summary>
		public OlapDataPortalParameterSecurityRolesBackup() {
		}

		public OlapDataPortalParameterSecurityRolesBackup(OlapConnectionInfo aConnectionInfo, string aDatabase, List<string> aRoleNames) : base(aConnectionInfo, aDatabase, null) {
			this._RoleNames = aRoleNames;
		}

		public OlapDataPortalParameterSecurityRolesBackup(OlapConnectionInfo aConnectionInfo, string aDatabase, string aInstanceName, RolesBackupInfo aBackupInfo, RolesRestoreKind aRestoreKind) : base(aConnectionInfo, aDatabase, null) {
			this._InstanceName = aInstanceName;
			this._BackupInfo = aBackupInfo;
			this._RestoreKind = aRestoreKind;
		}

		/// <summary>
		/// BackupInfo is the only property with a setter, so a backup result can be stored on a
		/// parameter built from role names.
		/// </summary>
		public RolesBackupInfo BackupInfo {
			get {
				return this._BackupInfo;
			}
			set {
				this._BackupInfo = value;
			}
		}

		public string InstanceName {
			get {
				return this._InstanceName;
			}
		}

		public RolesRestoreInfo RestoreInfo {
			get {
				return this._RestoreInfo;
			}
		}

		public RolesRestoreKind RestoreKind {
			get {
				return this._RestoreKind;
			}
		}

		public List<string> RoleNames {
			get {
				return this._RoleNames;
			}
		}
	}
}
