/*
 * Holds role definitions gathered by a backup, keyed by CubeRole (a cube and role name pair), plus
 * a backup log and an error flag. The query and removal methods scan every key and match cube or
 * role names case-insensitively. While the dictionary has not been created they return empty
 * results or do nothing, without creating it. Only the Data and BackupLog getters create their
 * collections, on first read.
 */
using System;
using System.Collections.Generic;
using FrameworkBase.Data;
using FrameworkBase.Log;


namespace OlapFramework.Olap.Security
{
	[Serializable]
	public class RolesBackupInfo : XmlSerializableBase
	{
		private List<LogRecord> _BackupLog;
		/// <summary>
		/// One entry per cube and role pair, so a role defined on three cubes occupies three keys.
		/// </summary>
		private Dictionary<CubeRole, RoleInfo> _Data;
		private bool _HasErrors;
		
		public RolesBackupInfo() : base()
		{
		}
		/// <summary>
		/// Collects every entry for the role, across all cubes, into a new RoleBackupInfo, adding
		/// each under its cube name; with no match the result has no RoleInfos.
		/// </summary>
		public RoleBackupInfo RoleBackupInfoGet(String aRole)
		{
			RoleBackupInfo roleBackupInfo = new RoleBackupInfo(aRole);
			if (_Data != null)
				{
					foreach (KeyValuePair<CubeRole, RoleInfo> roleInfoItem in _Data)
						{
							if (String.Compare(roleInfoItem.Key.Role, aRole, StringComparison.OrdinalIgnoreCase) == 0)
								{
									roleBackupInfo.RoleInfos.Add(roleInfoItem.Key.Cube, roleInfoItem.Value);
								}
						}
				}
			return roleBackupInfo;
		}
		/// <summary>
		/// Removes every entry whose role matches, on every cube. Keys are gathered first and
		/// removed afterwards, because removing from a Dictionary while enumerating its keys throws.
		/// </summary>
		public void RoleInfoByRoleRemove(String aRole)
		{
			if (_Data == null)
				{
					return;
				}
			CubeRole cubeRole;
			List<CubeRole> cubeRolesToRemove = new List<CubeRole>();
			foreach (CubeRole cubeRoleItem in _Data.Keys)
				{
					cubeRole = cubeRoleItem;
					if (String.Compare(cubeRole.Role, aRole, StringComparison.OrdinalIgnoreCase) == 0)
						{
							cubeRolesToRemove.Add(cubeRoleItem);
						}
				}
			foreach (CubeRole cubeRoleItem in cubeRolesToRemove)
				{
					_Data.Remove(cubeRoleItem);
				}
		}
		/// <summary>
		/// Same gather-then-remove pattern as the role variant, matching on the cube name instead.
		/// </summary>
		public void RoleInfoByCubeRemove(String aCube)
		{
			if (_Data == null)
				{
					return;
				}
			CubeRole cubeRole;
			List<CubeRole> cubeRolesToRemove = new List<CubeRole>();
			foreach (CubeRole cubeRoleItem in _Data.Keys)
				{
					cubeRole = cubeRoleItem;
					if (String.Compare(cubeRole.Cube, aCube, StringComparison.OrdinalIgnoreCase) == 0)
						{
							cubeRolesToRemove.Add(cubeRoleItem);
						}
				}
			foreach (CubeRole cubeRoleItem in cubeRolesToRemove)
				{
					_Data.Remove(cubeRoleItem);
				}
		}
		/// <summary>
		/// Returns the RoleInfo of each role defined on the cube, in a new list; an unknown cube
		/// gives an empty list.
		/// </summary>
		public List<RoleInfo> RoleInfosGet(String aCube)
		{
			List<RoleInfo> roleInfos = new List<RoleInfo>();
			if (_Data != null)
				{
					foreach (KeyValuePair<CubeRole, RoleInfo> roleInfoItem in _Data)
						{
							if (String.Compare(roleInfoItem.Key.Cube, aCube, StringComparison.OrdinalIgnoreCase) == 0)
								{
									roleInfos.Add(roleInfoItem.Value);
								}
						}
				}
			return roleInfos;
		}
		public List<String> RoleNamesGet()
		{
			List<String> roleNames = new List<string>();
			if (_Data != null)
				{
					foreach (KeyValuePair<CubeRole, RoleInfo> roleInfoItem in _Data)
						{
							// List.Contains compares exactly, so names that differ only in case,
							// such as Sales and sales, are both returned, unlike the
							// case-insensitive matching in the other methods.
							if (!roleNames.Contains(roleInfoItem.Key.Role))
								{
									roleNames.Add(roleInfoItem.Key.Role);
								}
						}
				}
			return roleNames;
		}
		
		public List<LogRecord> BackupLog
		{
			get
				{
					return _BackupLog ?? (_BackupLog = new List<LogRecord>());
				}
		}
		public Dictionary<CubeRole, RoleInfo> Data
		{
			get
				{
					return _Data ?? (_Data = new Dictionary<CubeRole, RoleInfo>());
				}
		}
		public Boolean HasErrors
		{
			get
				{
					return this._HasErrors;
				}
			set
				{
					this._HasErrors = value;
				}
		}
	}
}
