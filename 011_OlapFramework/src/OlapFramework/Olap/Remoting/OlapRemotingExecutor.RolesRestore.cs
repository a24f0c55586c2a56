/*
 * Restores backed-up security roles into an Analysis Services database, and answers cube-existence
 * and cube-listing requests from remote callers. ThreadRolesBackupRestore runs under the Windows
 * identity carried in its thread parameter. It first clears or filters existing roles according to
 * the requested restore kind, then recreates database roles and per-cube permissions from the
 * backup. It uses the COM DSO object model for as2000 servers and AMO for as2005 servers. A
 * failure on a single role or cube is written to the restore log and flagged through HasErrors
 * rather than stopping the run. The public check and get methods bracket their work with MarkUsed
 * and MarkUnused, and return errors through an ExceptionRemote out parameter; the as2000 checks
 * run on a dedicated STA thread that the caller joins.
 */
#pragma warning disable 1591

namespace OlapFramework.Olap.Remoting
{
	using OlapFramework.Exceptions;
	using FrameworkBase.Exceptions;

	using DataTypeCode = System.TypeCode;
    using MethodInfo = System.Reflection.MethodInfo;
    using Thread = System.Threading.Thread;

	/// <summary>
	/// Summary description for OlapRemotingExecutor.
	/// </summary>
	public partial class OlapRemotingExecutor : System.MarshalByRefObject, System.IDisposable
	{
        // ------------------------------------------------------------------
        // Restores the roles of a database, running impersonated
        // ------------------------------------------------------------------
        private void ThreadRolesBackupRestore(object aThreadParameter)
        {
            // The object signature fits ParameterizedThreadStart. The argument must be a
            // ThreadParameterSecurity whose Parameter is an
            // OlapDataPortalParameterSecurityRolesBackup, otherwise these casts throw.
            ThreadParameterSecurity threadParameter = (ThreadParameterSecurity)aThreadParameter;
            // Impersonation is undone in the outer finally. Everything after this line runs as
            // threadParameter.Identity, including every DSO and AMO call and the
            // WindowsIdentity.GetCurrent lookup used for DSO role members.
            System.Security.Principal.WindowsImpersonationContext impersonationContext = threadParameter.Identity.Impersonate();
            OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterSecurityRolesBackup parameter = (OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterSecurityRolesBackup)threadParameter.Parameter;
            try
            {
                // This inner try turns any exception not handled by the finer handlers below into
                // threadParameter.Exception. The outer try/finally then still undoes impersonation
                // and signals the event.
                try
                {
                    // Only roles whose names start with one of these two prefixes count as
                    // belonging to this instance in the clean and append steps. For InstanceName
                    // "Sales", "Sales_user_Ana" and "Sales_role_Managers" match, while
                    // "Other_role_X" or a plain "Sales" do not.
                    string userPrefix = parameter.InstanceName + "_user_";
                    string rolePrefix = parameter.InstanceName + "_role_";

                    // Only as2000 and as2005 are handled. For any other server version nothing is
                    // done and nothing is logged, and the finally block still signals completion.
                    switch (parameter.ConnectionInfo.ServerInfo.ServerVersion)
                    {
                        case ASServerVersion.as2000:
                            // The shared _dsoServer connection is reused when already connected,
                            // so repeated restores on one executor connect only once.
                            if (_dsoServer.State != DSO.ServerStates.stateConnected)
                            {
                                _dsoServer.Connect(parameter.ConnectionInfo.ServerInfo.Server);
                            }
                            // GetDsoDatabase looks the database up by name. This branch uses both
                            // its cube collection (MDStores) and its own Roles collection, and
                            // releases the object near its end.
                            DSO.MDStore dsoDatabase = this.GetDsoDatabase(parameter.Database);
                            // Collects each distinct role name deleted in any restore kind, from
                            // any cube or from the database, so that connection cleanup is queued
                            // once per name.
                            System.Collections.Generic.List<string> dsoRemovedRoles = new System.Collections.Generic.List<string>();

                            // The restore kind decides what happens to existing roles before the
                            // backup is written back. CleanAll deletes every instance-prefixed
                            // role. Append deletes nothing but drops matching entries from the
                            // backup info. Overwrite deletes only roles named in the backup. Any
                            // other value goes straight to creation.
                            switch (parameter.RestoreKind)
                            {
                                case OlapFramework.Olap.DataPortal.Parameters.RolesRestoreKind.rrkCleanAllBeforeRestore:
                                    try
                                    {
                                        // Cubes are cleaned first and the database roles
                                        // afterwards, so cube-level roles are removed before the
                                        // database-level roles of the same name.
                                        foreach (DSO.MDStore dsoCube in (DSO._OlapCollection)((DSO._MDStore)dsoDatabase).MDStores)
                                        {
                                            try
                                            {
                                                // Limits Update calls to cubes that actually had a
                                                // prefixed role; a cube with no such role is not
                                                // written back to the server.
                                                bool cubeChanged = false;
                                                foreach (DSO.Role dsoRole in (DSO._OlapCollection)((DSO._MDStore)dsoCube).Roles)
                                                {
                                                    string roleName = ((DSO._Role)dsoRole).Name;
                                                    if (roleName.StartsWith(userPrefix) || roleName.StartsWith(rolePrefix))
                                                    {
                                                        try
                                                        {
                                                            // The flag is set before Remove, so the cube is
                                                            // still updated even if Remove then throws for this
                                                            // role.
                                                            cubeChanged = true;
                                                            ((DSO._OlapCollection)((DSO._MDStore)dsoCube).Roles).Remove(roleName);
                                                            parameter.RestoreInfo.RestoreLog.Add(CreateLogRecord("ThreadRolesBackupRestore.1", string.Format("Deleting role '{0}' on cube '{1}'", roleName, ((DSO._MDStore)dsoCube).Name)));
                                                            // The Contains check keeps the list distinct. A role
                                                            // present on three cubes and in the database is
                                                            // recorded once.
                                                            if (!dsoRemovedRoles.Contains(roleName))
                                                            {
                                                                dsoRemovedRoles.Add(roleName);
                                                            }
                                                        }
                                                        catch (System.Exception ex)
                                                        {
                                                            parameter.RestoreInfo.RestoreLog.Add(CreateLogRecord("ThreadRolesBackupRestore.catch.1", string.Format("Deleting role '{0}' on cube '{1}'", roleName, ((DSO._MDStore)dsoCube).Name), ex));
                                                            parameter.RestoreInfo.HasErrors = true;
                                                        }
                                                    }
                                                    // Released for matching and non-matching roles
                                                    // alike, so every role object yielded by this
                                                    // enumeration is handed to ReleaseSafe.
                                                    ReleaseSafe(dsoRole);
                                                }
                                                if (cubeChanged)
                                                {
                                                    ((DSO._MDStore)dsoCube).Update();
                                                    parameter.RestoreInfo.RestoreLog.Add(CreateLogRecord("ThreadRolesBackupRestore.2", string.Format("Updating cube '{0}'", ((DSO._MDStore)dsoCube).Name)));
                                                }
                                            }
                                            catch (System.Exception ex)
                                            {
                                                // A failure on one cube, including its Update, is
                                                // logged and flagged, and the loop continues with
                                                // the next cube.
                                                parameter.RestoreInfo.RestoreLog.Add(CreateLogRecord("ThreadRolesBackupRestore.catch.2", string.Format("Deleting roles on cube '{0}'", ((DSO._MDStore)dsoCube).Name), ex));
                                                parameter.RestoreInfo.HasErrors = true;
                                            }
                                            // Outside the per-cube try, so the cube is released
                                            // whether or not its clean-up succeeded.
                                            ReleaseSafe(dsoCube);
                                        }

                                        // Plays the same role as cubeChanged, for the database's
                                        // own Roles collection: Update runs only if at least one
                                        // prefixed role was found.
                                        bool databaseChanged = false;
                                        foreach (DSO.Role dsoRole in (DSO._OlapCollection)((DSO._MDStore)dsoDatabase).Roles)
                                        {
                                            string roleName = ((DSO._Role)dsoRole).Name;
                                            if (roleName.StartsWith(userPrefix) || roleName.StartsWith(rolePrefix))
                                            {
                                                try
                                                {
                                                    databaseChanged = true;
                                                    ((DSO._OlapCollection)((DSO._MDStore)dsoDatabase).Roles).Remove(roleName);
                                                    parameter.RestoreInfo.RestoreLog.Add(CreateLogRecord("ThreadRolesBackupRestore.3", string.Format("Deleting role '{0}' from database", roleName)));
                                                    if (!dsoRemovedRoles.Contains(roleName))
                                                    {
                                                        dsoRemovedRoles.Add(roleName);
                                                    }
                                                }
                                                catch (System.Exception ex)
                                                {
                                                    parameter.RestoreInfo.RestoreLog.Add(CreateLogRecord("ThreadRolesBackupRestore.catch.3", string.Format("Deleting role '{0}' from database", roleName), ex));
                                                    parameter.RestoreInfo.HasErrors = true;
                                                }
                                            }
                                            ReleaseSafe(dsoRole);
                                        }
                                        if (databaseChanged)
                                        {
                                            ((DSO._MDStore)dsoDatabase).Update();
                                            parameter.RestoreInfo.RestoreLog.Add(CreateLogRecord("ThreadRolesBackupRestore.4", "Updating database"));
                                        }
                                    }
                                    catch (System.Exception ex)
                                    {
                                        // Reached when enumerating cubes or database roles, or the
                                        // database Update, throws. This ends the clean step, but
                                        // the restore continues with connection queuing and role
                                        // creation below.
                                        parameter.RestoreInfo.RestoreLog.Add(CreateLogRecord("ThreadRolesBackupRestore.catch.4", "Deleting roles from database", ex));
                                        parameter.RestoreInfo.HasErrors = true;
                                    }
                                    break;
                                // Append removes nothing on the server. Each instance-prefixed
                                // role found on a cube is passed to RoleInfoByRoleRemove on the
                                // backup info before the creation steps read that info.
                                case OlapFramework.Olap.DataPortal.Parameters.RolesRestoreKind.rrkAppend:
                                    try
                                    {
                                        foreach (DSO.MDStore dsoCube in (DSO._OlapCollection)((DSO._MDStore)dsoDatabase).MDStores)
                                        {
                                            foreach (DSO.Role dsoRole in (DSO._OlapCollection)((DSO._MDStore)dsoCube).Roles)
                                            {
                                                string roleName = ((DSO._Role)dsoRole).Name;
                                                if (roleName.StartsWith(userPrefix) || roleName.StartsWith(rolePrefix))
                                                {
                                                    // A role present on several cubes triggers this call
                                                    // once per cube. Only cube roles are examined here;
                                                    // database-level roles are not looked at in this
                                                    // mode.
                                                    parameter.BackupInfo.RoleInfoByRoleRemove(roleName);
                                                }
                                                ReleaseSafe(dsoRole);
                                            }
                                            // Each cube is released after its roles have been
                                            // scanned, inside the single try that covers the whole
                                            // Append scan.
                                            ReleaseSafe(dsoCube);
                                        }
                                    }
                                    catch (System.Exception ex)
                                    {
                                        parameter.RestoreInfo.RestoreLog.Add(CreateLogRecord("ThreadRolesBackupRestore.catch.5", "Getting information about roles on cubes", ex));
                                        parameter.RestoreInfo.HasErrors = true;
                                    }
                                    break;
                                case OlapFramework.Olap.DataPortal.Parameters.RolesRestoreKind.rrkOverwrite:
                                    // Overwrite looks only at names in the backup, so prefixed
                                    // roles absent from the backup stay in place. For each name,
                                    // every cube is cleaned first and then the database.
                                    foreach (string roleName in parameter.BackupInfo.RoleNamesGet())
                                    {
                                        try
                                        {
                                            foreach (DSO.MDStore dsoCube in (DSO._OlapCollection)((DSO._MDStore)dsoDatabase).MDStores)
                                            {
                                                try
                                                {
                                                    // Find guards Remove, so cubes without this role are
                                                    // neither changed nor updated. Each cube that loses
                                                    // the role is updated immediately, so a cube can be
                                                    // updated once per backup role name.
                                                    if (((DSO._OlapCollection)((DSO._MDStore)dsoCube).Roles).Find(roleName))
                                                    {
                                                        ((DSO._OlapCollection)((DSO._MDStore)dsoCube).Roles).Remove(roleName);
                                                        parameter.RestoreInfo.RestoreLog.Add(CreateLogRecord("ThreadRolesBackupRestore.6", string.Format("Deleting role '{0}' on cube '{1}'", roleName, ((DSO._MDStore)dsoCube).Name)));
                                                        if (!dsoRemovedRoles.Contains(roleName))
                                                        {
                                                            dsoRemovedRoles.Add(roleName);
                                                        }
                                                        ((DSO._MDStore)dsoCube).Update();
                                                        parameter.RestoreInfo.RestoreLog.Add(CreateLogRecord("ThreadRolesBackupRestore.7", string.Format("Updating cube '{0}'", ((DSO._MDStore)dsoCube).Name)));
                                                    }
                                                }
                                                catch (System.Exception ex)
                                                {
                                                    parameter.RestoreInfo.RestoreLog.Add(CreateLogRecord("ThreadRolesBackupRestore.catch.67", string.Format("Deleting role '{0}' on cube '{1}'", roleName, dsoCube), ex));
                                                    parameter.RestoreInfo.HasErrors = true;
                                                }
                                                // The cube collection is enumerated again for every
                                                // backup role name, so cube objects are fetched and
                                                // released once per name.
                                                ReleaseSafe(dsoCube);
                                            }
                                            // Database-level removal follows the cube loop for the
                                            // same name. A failure here is caught by the per-name
                                            // handler, and the next name is still processed.
                                            if (((DSO._OlapCollection)((DSO._MDStore)dsoDatabase).Roles).Find(roleName))
                                            {
                                                ((DSO._OlapCollection)((DSO._MDStore)dsoDatabase).Roles).Remove(roleName);
                                                parameter.RestoreInfo.RestoreLog.Add(CreateLogRecord("ThreadRolesBackupRestore.8", string.Format("Deleting role '{0}' from database", roleName)));
                                                if (!dsoRemovedRoles.Contains(roleName))
                                                {
                                                    dsoRemovedRoles.Add(roleName);
                                                }
                                                ((DSO._MDStore)dsoDatabase).Update();
                                                parameter.RestoreInfo.RestoreLog.Add(CreateLogRecord("ThreadRolesBackupRestore.8", "Updating database"));
                                            }
                                        }
                                        catch (System.Exception ex)
                                        {
                                            parameter.RestoreInfo.RestoreLog.Add(CreateLogRecord("ThreadRolesBackupRestore.catch.8", string.Format("Deleting role '{0}' from database", roleName), ex));
                                            parameter.RestoreInfo.HasErrors = true;
                                        }
                                    }
                                    break;
                            }

                            // Removed roles have their connections removed later
                            foreach (string roleName in dsoRemovedRoles)
                            {
                                // Each entry is a three-element array of role name, server and
                                // database name. Roles deleted in any restore kind end up here,
                                // once per distinct name.
                                parameter.RestoreInfo.InfoForConnectionRemoval.Add(new string[] { roleName, parameter.ConnectionInfo.ServerInfo.Server, parameter.Database });
                            }

                            // Create roles in database
                            foreach (string roleName in parameter.BackupInfo.RoleNamesGet())
                            {
                                try
                                {
                                    // A database role is added for every name from RoleNamesGet,
                                    // whatever restore kind ran. A failure for one name is logged
                                    // and flagged, and the next name is tried.
                                    DSO.Role dsoRole = (DSO.Role)((DSO._OlapCollection)((DSO._MDStore)dsoDatabase).Roles).AddNew(roleName, DSO.SubClassTypes.sbclsRegular);
                                    ((DSO._Role)dsoRole).UsersList = System.Security.Principal.WindowsIdentity.GetCurrent().Name;
                                    ((DSO._Role)dsoRole).Update();
                                    parameter.RestoreInfo.RestoreLog.Add(CreateLogRecord("ThreadRolesBackupRestore.9", string.Format("Creating role '{0}' in database", roleName)));
                                    // Release happens only after a successful Update. The cube
                                    // step below adds cube roles by name and does not reuse this
                                    // object.
                                    ReleaseSafe(dsoRole);
                                }
                                catch (System.Exception ex)
                                {
                                    parameter.RestoreInfo.RestoreLog.Add(CreateLogRecord("ThreadRolesBackupRestore.catch.9", string.Format("Creating role '{0}' in database", roleName), ex));
                                    parameter.RestoreInfo.HasErrors = true;
                                }
                            }

                            // Create roles on cubes
                            try
                            {
                                // Cubes form the outer loop and the backup's RoleInfo entries for
                                // that cube the inner loop. Each RoleInfo returned for a cube gets
                                // one AddNew and one cube Update. Elements of MDStores are cast to
                                // DSO.Cube here, while the clean steps use DSO.MDStore.
                                foreach (DSO.Cube dsoCube in (DSO._OlapCollection)((DSO._MDStore)dsoDatabase).MDStores)
                                {
                                    string cubeName = ((DSO._Cube)dsoCube).Name;
                                    foreach (OlapFramework.Olap.Security.RoleInfo roleInfo in parameter.BackupInfo.RoleInfosGet(cubeName))
                                    {
                                        try
                                        {
                                            DSO.Role dsoCubeRole = (DSO.Role)((DSO._OlapCollection)((DSO._Cube)dsoCube).Roles).AddNew(roleInfo.Name, DSO.SubClassTypes.sbclsRegular);
                                            parameter.RestoreInfo.RestoreLog.Add(CreateLogRecord("ThreadRolesBackupRestore.10", string.Format("Creating role '{0}' on cube '{1}'", roleInfo.Name, cubeName)));
                                            ((DSO._Role)dsoCubeRole).SetPermissions("Access", roleInfo.WriteBackEnabled ? "RW" : "R");
                                            ((DSO._Role)dsoCubeRole).SetPermissions("AllowDrillThrough", roleInfo.DrillthroughEnabled.ToString());
                                            ((DSO._Role)dsoCubeRole).SetPermissions("EnforcementLocation", "Server");
                                            // Only write-back roles get a CellWrite entry, with
                                            // value "true"; read-only roles get none.
                                            if (roleInfo.WriteBackEnabled)
                                            {
                                                ((DSO._Role)dsoCubeRole).SetPermissions("CellWrite", "true");
                                            }
                                            foreach (System.Collections.DictionaryEntry restriction in roleInfo.Restrictions)
                                            {
                                                string restrictionKey = (string)restriction.Key;
                                                // A restriction key may carry a part before a '^'
                                                // separator. The dimension name passed to member
                                                // security and used in log messages is whatever
                                                // follows the first '^', or the whole key when there
                                                // is no '^'. For example, "abc^Time" and "Time" both
                                                // give "Time". The permission itself is stored under
                                                // "Dimension:" plus the full key.
                                                int separatorIndex = restrictionKey.IndexOf('^');
                                                string dimensionName = separatorIndex < 0 ? restrictionKey : restrictionKey.Substring(separatorIndex + 1);
                                                try
                                                {
                                                    // AllowedSetsValuesToMemberSecurity builds the
                                                    // permission value from the allowed member array,
                                                    // the visual-totals flag for this exact key and the
                                                    // dimension name. A false return from SetPermissions
                                                    // is logged with no exception attached and flagged
                                                    // like a thrown error. The remaining restrictions
                                                    // are still applied.
                                                    if (!((DSO._Role)dsoCubeRole).SetPermissions("Dimension:" + restrictionKey, AllowedSetsValuesToMemberSecurity((string[])restriction.Value, roleInfo.VisualTotals.Contains(restrictionKey), dimensionName)))
                                                    {
                                                        parameter.RestoreInfo.RestoreLog.Add(CreateLogRecord("ThreadRolesBackupRestore.10-1", string.Format("Setting permisions on dimension {0} on cube {1} for role {2}", dimensionName, cubeName, ((DSO._Role)dsoCubeRole).Name), null));
                                                        parameter.RestoreInfo.HasErrors = true;
                                                    }
                                                }
                                                catch (System.Exception ex)
                                                {
                                                    parameter.RestoreInfo.RestoreLog.Add(CreateLogRecord("ThreadRolesBackupRestore.10-1", string.Format("Setting permisions on dimension {0} on cube {1} for role {2}", dimensionName, cubeName, ((DSO._Role)dsoCubeRole).Name), ex));
                                                    parameter.RestoreInfo.HasErrors = true;
                                                }
                                            }
                                            ((DSO._Cube)dsoCube).Update();
                                            parameter.RestoreInfo.RestoreLog.Add(CreateLogRecord("ThreadRolesBackupRestore.10", string.Format("Updating cube '{0}'", cubeName)));
                                            ReleaseSafe(dsoCubeRole);
                                        }
                                        catch (System.Exception ex)
                                        {
                                            // A failure in AddNew, the base permissions or the
                                            // cube Update skips the rest of this role on this cube
                                            // only; the next RoleInfo for the same cube is still
                                            // processed.
                                            parameter.RestoreInfo.RestoreLog.Add(CreateLogRecord("ThreadRolesBackupRestore.catch.9-10", string.Format("Creating role '{0}' on cube '{1}' or updating cube", roleInfo.Name, cubeName), ex));
                                            parameter.RestoreInfo.HasErrors = true;
                                        }
                                    }
                                    // The cube is released after all of its backup roles have been
                                    // handled, whether they succeeded or not.
                                    ReleaseSafe(dsoCube);
                                }
                            }
                            catch (System.Exception ex)
                            {
                                // Reached when enumerating the cubes or calling RoleInfosGet
                                // throws. The remaining cubes are then skipped, and the method
                                // goes on to release the database.
                                parameter.RestoreInfo.RestoreLog.Add(CreateLogRecord("ThreadRolesBackupRestore.catch.11", "Creating roles on cubes", ex));
                                parameter.RestoreInfo.HasErrors = true;
                            }
                            // The database object obtained at the start of the as2000 path is
                            // released here, after both creation steps.
                            ReleaseSafe(dsoDatabase);
                            break;

                        case ASServerVersion.as2005:
                            // The shared AMO server connection is likewise reused when already
                            // connected.
                            if (!_amoServer.Connected)
                            {
                                _amoServer.Connect(parameter.ConnectionInfo.ServerInfo.Server);
                            }
                            // GetDatabase returns the AMO database whose Roles, Cubes and
                            // DatabasePermissions collections the rest of this branch reads and
                            // changes.
                            Microsoft.AnalysisServices.Database amoDatabase = this.GetDatabase(parameter.Database);
                            System.Collections.Generic.List<string> amoRemovedRoles = new System.Collections.Generic.List<string>();

                            switch (parameter.RestoreKind)
                            {
                                case OlapFramework.Olap.DataPortal.Parameters.RolesRestoreKind.rrkCleanAllBeforeRestore:
                                    // Dropping a role removes it from amoDatabase.Roles, so the
                                    // loop walks indices from Count-1 down to 0. With roles A, B,
                                    // C, a drop at index 2 leaves indices 0 and 1 still pointing
                                    // at B and A. Walking upward would skip the role that shifts
                                    // into a dropped slot.
                                    for (int roleIndex = amoDatabase.Roles.Count - 1; roleIndex >= 0; roleIndex--)
                                    {
                                        Microsoft.AnalysisServices.Role amoRole = amoDatabase.Roles[roleIndex];
                                        try
                                        {
                                            // AMO keeps cube access in CubePermission objects tied
                                            // to the role ID. Each cube's permission for this role
                                            // is therefore dropped before the role itself.
                                            if (amoRole.Name.StartsWith(userPrefix) || amoRole.Name.StartsWith(rolePrefix))
                                            {
                                                foreach (Microsoft.AnalysisServices.Cube amoCube in amoDatabase.Cubes)
                                                {
                                                    try
                                                    {
                                                        // FindByRole looks up the permission by role ID, not
                                                        // by name. Null means this cube grants the role
                                                        // nothing, and the cube is skipped.
                                                        Microsoft.AnalysisServices.CubePermission cubePermission = amoCube.CubePermissions.FindByRole(amoRole.ID);
                                                        if (cubePermission != null)
                                                        {
                                                            // AlterOrDeleteDependents lets the server alter or
                                                            // delete objects that depend on the dropped object,
                                                            // instead of refusing the drop.
                                                            cubePermission.Drop(Microsoft.AnalysisServices.DropOptions.AlterOrDeleteDependents);
                                                            parameter.RestoreInfo.RestoreLog.Add(CreateLogRecord("ThreadRolesBackupRestore.12", string.Format("Deleting role '{0}' on cube '{1}'", amoRole.Name, amoCube.Name)));
                                                        }
                                                    }
                                                    catch (System.Exception ex)
                                                    {
                                                        parameter.RestoreInfo.RestoreLog.Add(CreateLogRecord("ThreadRolesBackupRestore.catch.12", string.Format("Deleting role '{0}' on cube '{1}'", amoRole.Name, amoCube.Name), ex));
                                                        parameter.RestoreInfo.HasErrors = true;
                                                    }
                                                }
                                                // The name is recorded before the role's Drop, so a
                                                // role whose Drop then throws is still queued for
                                                // connection removal.
                                                if (!amoRemovedRoles.Contains(amoRole.Name))
                                                {
                                                    amoRemovedRoles.Add(amoRole.Name);
                                                }
                                                amoRole.Drop(Microsoft.AnalysisServices.DropOptions.AlterOrDeleteDependents);
                                                parameter.RestoreInfo.RestoreLog.Add(CreateLogRecord("ThreadRolesBackupRestore.13", string.Format("Deleting role '{0}' from database", amoRole.Name)));
                                            }
                                        }
                                        catch (System.Exception ex)
                                        {
                                            // A failure on one role, including its Drop, is logged
                                            // and flagged, and the loop moves to the next lower
                                            // index.
                                            parameter.RestoreInfo.RestoreLog.Add(CreateLogRecord("ThreadRolesBackupRestore.catch.13", string.Format("Deleting role '{0}' from database", amoRole.Name), ex));
                                            parameter.RestoreInfo.HasErrors = true;
                                        }
                                    }
                                    break;
                                // Append drops nothing. For each prefixed role with a permission
                                // on a cube, the name is passed to RoleInfoByRoleRemove, once per
                                // such cube. A failure anywhere ends the whole scan with a single
                                // log entry, unlike the per-role handling in the other restore
                                // kinds.
                                case OlapFramework.Olap.DataPortal.Parameters.RolesRestoreKind.rrkAppend:
                                    try
                                    {
                                        foreach (Microsoft.AnalysisServices.Role amoRole in amoDatabase.Roles)
                                        {
                                            if (amoRole.Name.StartsWith(userPrefix) || amoRole.Name.StartsWith(rolePrefix))
                                            {
                                                foreach (Microsoft.AnalysisServices.Cube amoCube in amoDatabase.Cubes)
                                                {
                                                    Microsoft.AnalysisServices.CubePermission cubePermission = amoCube.CubePermissions.FindByRole(amoRole.ID);
                                                    if (cubePermission != null)
                                                    {
                                                        parameter.BackupInfo.RoleInfoByRoleRemove(amoRole.Name);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    catch (System.Exception ex)
                                    {
                                        parameter.RestoreInfo.RestoreLog.Add(CreateLogRecord("ThreadRolesBackupRestore.catch.14", "Getting information about roles on cubes", ex));
                                        parameter.RestoreInfo.HasErrors = true;
                                    }
                                    break;
                                case OlapFramework.Olap.DataPortal.Parameters.RolesRestoreKind.rrkOverwrite:
                                    // Each backup role is looked up by name. Names missing from
                                    // the database are skipped without a log entry. A present role
                                    // loses its cube permissions and is then dropped, as in the
                                    // clean mode.
                                    foreach (string roleName in parameter.BackupInfo.RoleNamesGet())
                                    {
                                        try
                                        {
                                            Microsoft.AnalysisServices.Role amoRole = amoDatabase.Roles.FindByName(roleName);
                                            if (amoRole != null)
                                            {
                                                foreach (Microsoft.AnalysisServices.Cube amoCube in amoDatabase.Cubes)
                                                {
                                                    try
                                                    {
                                                        Microsoft.AnalysisServices.CubePermission cubePermission = amoCube.CubePermissions.FindByRole(amoRole.ID);
                                                        if (cubePermission != null)
                                                        {
                                                            cubePermission.Drop(Microsoft.AnalysisServices.DropOptions.AlterOrDeleteDependents);
                                                            parameter.RestoreInfo.RestoreLog.Add(CreateLogRecord("ThreadRolesBackupRestore.15", string.Format("Deleting role '{0}' on cube '{1}'", amoRole.Name, amoCube.Name)));
                                                        }
                                                    }
                                                    catch (System.Exception ex)
                                                    {
                                                        parameter.RestoreInfo.RestoreLog.Add(CreateLogRecord("ThreadRolesBackupRestore.catch.15", string.Format("Deleting role '{0}' on cube '{1}'", amoRole.Name, amoCube.Name), ex));
                                                        parameter.RestoreInfo.HasErrors = true;
                                                    }
                                                }
                                                if (!amoRemovedRoles.Contains(amoRole.Name))
                                                {
                                                    amoRemovedRoles.Add(amoRole.Name);
                                                }
                                                amoRole.Drop(Microsoft.AnalysisServices.DropOptions.AlterOrDeleteDependents);
                                                parameter.RestoreInfo.RestoreLog.Add(CreateLogRecord("ThreadRolesBackupRestore.16", string.Format("Deleting role '{0}' from database", amoRole.Name)));
                                            }
                                        }
                                        catch (System.Exception ex)
                                        {
                                            // A failure for one backup name is logged and flagged,
                                            // and the loop continues with the next name.
                                            parameter.RestoreInfo.RestoreLog.Add(CreateLogRecord("ThreadRolesBackupRestore.catch.16", string.Format("Deleting role '{0}' from database", roleName), ex));
                                            parameter.RestoreInfo.HasErrors = true;
                                        }
                                    }
                                    break;
                            }

                            // Removed roles have their connections removed later
                            foreach (string roleName in amoRemovedRoles)
                            {
                                // Same three-element entries as the DSO path: role name, server
                                // and database name, once per distinct dropped role.
                                parameter.RestoreInfo.InfoForConnectionRemoval.Add(new string[] { roleName, parameter.ConnectionInfo.ServerInfo.Server, parameter.Database });
                            }

                            // Create roles in database
                            System.Collections.Generic.SortedDictionary<string, string> roleIdByName = new System.Collections.Generic.SortedDictionary<string, string>();
                            // roleIdByName maps each role name that gets through this step to its
                            // AMO ID. The cube step needs the ID because CubePermissions and
                            // DataSourcePermissions are keyed by role ID.
                            foreach (string roleName in parameter.BackupInfo.RoleNamesGet())
                            {
                                try
                                {
                                    // An existing role is reused rather than recreated, which
                                    // matters in Append mode where prefixed roles were not
                                    // dropped. A new role is updated at once so that it exists on
                                    // the server before permissions reference its ID.
                                    Microsoft.AnalysisServices.Role amoRole = amoDatabase.Roles.FindByName(roleName);
                                    if (amoRole == null)
                                    {
                                        amoRole = amoDatabase.Roles.Add(roleName);
                                        amoRole.Update();
                                    }
                                    // Dictionary.Add throws for a name already present, for
                                    // example a name returned twice by RoleNamesGet. The catch
                                    // logs it, and that repetition skips the database permission
                                    // step.
                                    roleIdByName.Add(amoRole.Name, amoRole.ID);
                                    // An existing database permission for the role is reused,
                                    // otherwise one is added. Either way it gets Read Allowed and
                                    // is sent with its own Update. Role membership is not touched
                                    // on this path.
                                    Microsoft.AnalysisServices.DatabasePermission databasePermission = amoDatabase.DatabasePermissions.FindByRole(amoRole.ID);
                                    if (databasePermission == null)
                                    {
                                        databasePermission = amoDatabase.DatabasePermissions.Add(amoRole.ID);
                                    }
                                    databasePermission.Read = Microsoft.AnalysisServices.ReadAccess.Allowed;
                                    databasePermission.Update();
                                    parameter.RestoreInfo.RestoreLog.Add(CreateLogRecord("ThreadRolesBackupRestore.17", string.Format("Creating role '{0}' in database", roleName)));
                                }
                                catch (System.Exception ex)
                                {
                                    parameter.RestoreInfo.RestoreLog.Add(CreateLogRecord("ThreadRolesBackupRestore.catch.17", string.Format("Creating role '{0}' in database", roleName), ex));
                                    parameter.RestoreInfo.HasErrors = true;
                                }
                            }

                            // Create roles on cubes
                            try
                            {
                                // Every cube in the database is visited, and RoleInfosGet supplies
                                // the backup roles recorded for that cube's name.
                                foreach (Microsoft.AnalysisServices.Cube amoCube in amoDatabase.Cubes)
                                {
                                    foreach (OlapFramework.Olap.Security.RoleInfo roleInfo in parameter.BackupInfo.RoleInfosGet(amoCube.Name))
                                    {
                                        try
                                        {
                                            // The indexer throws KeyNotFoundException when this
                                            // role failed in the database step. The catch below
                                            // logs that, and the next role is processed.
                                            Microsoft.AnalysisServices.CubePermission cubePermission = amoCube.CubePermissions.Add(roleIdByName[roleInfo.Name]);
                                            cubePermission.Read = Microsoft.AnalysisServices.ReadAccess.Allowed;
                                            // Read on the cube is granted unconditionally.
                                            // Drill-through in the backup maps to ReadSourceData:
                                            // Allowed when enabled, None otherwise.
                                            cubePermission.ReadSourceData = roleInfo.DrillthroughEnabled ? Microsoft.AnalysisServices.ReadSourceDataAccess.Allowed : Microsoft.AnalysisServices.ReadSourceDataAccess.None;
                                            foreach (System.Collections.DictionaryEntry restriction in roleInfo.Restrictions)
                                            {
                                                string restrictionKey = (string)restriction.Key;
                                                string[] allowedMembers = (string[])restriction.Value;
                                                // Keys are taken as "[Dimension].[Attribute]", split
                                                // at the first '.' and stripped of outer brackets.
                                                // For example, "[Customer].[Country]" has its '.' at
                                                // index 10, giving dimensionName "Customer" and
                                                // attributeName "Country".
                                                int separatorIndex = restrictionKey.IndexOf('.');
                                                string dimensionName = restrictionKey.Substring(0, separatorIndex).TrimEnd(']').TrimStart('[');
                                                string attributeName = restrictionKey.Substring(separatorIndex + 1).TrimEnd(']').TrimStart('[');
                                                // A dimension not found on this cube, or an
                                                // attribute not found on that dimension, is skipped
                                                // without any log entry.
                                                Microsoft.AnalysisServices.CubeDimension cubeDimension = amoCube.Dimensions.FindByName(dimensionName);
                                                if (cubeDimension != null)
                                                {
                                                    Microsoft.AnalysisServices.DimensionAttribute dimensionAttribute = cubeDimension.Dimension.Attributes.FindByName(attributeName);
                                                    if (dimensionAttribute != null)
                                                    {
                                                        // One CubeDimensionPermission per dimension is
                                                        // reused for all restricted attributes of that
                                                        // dimension. A new one is added only the first time
                                                        // the dimension is met for this cube permission.
                                                        Microsoft.AnalysisServices.CubeDimensionPermission dimensionPermission = cubePermission.DimensionPermissions.Find(cubeDimension.ID);
                                                        if (dimensionPermission == null)
                                                        {
                                                            dimensionPermission = cubePermission.DimensionPermissions.Add(cubeDimension.ID);
                                                        }
                                                        dimensionPermission.Read = Microsoft.AnalysisServices.ReadAccess.Allowed;
                                                        // With a null or empty member array, the dimension
                                                        // still gets Read but no AttributePermission, so
                                                        // that attribute is left unrestricted. Otherwise
                                                        // AllowedSet is a set literal: members "[C].&[PT]"
                                                        // and "[C].&[ES]" give "{[C].&[PT], [C].&[ES]}".
                                                        // VisualTotals is "1" when this key is listed in
                                                        // roleInfo.VisualTotals, else "0".
                                                        if (allowedMembers != null && allowedMembers.Length > 0)
                                                        {
                                                            Microsoft.AnalysisServices.AttributePermission attributePermission = dimensionPermission.AttributePermissions.Add(dimensionAttribute.ID);
                                                            attributePermission.AllowedSet = "{" + string.Join(", ", allowedMembers) + "}";
                                                            attributePermission.VisualTotals = roleInfo.VisualTotals.Contains(restrictionKey) ? "1" : "0";
                                                        }
                                                    }
                                                }
                                            }
                                            // Write-back grants read on the cube's data source,
                                            // reusing or adding its permission and updating that
                                            // permission separately. It also sets Process, Write
                                            // and a ReadWrite cell permission with expression
                                            // "true" on the cube permission, which the Update
                                            // below sends.
                                            if (roleInfo.WriteBackEnabled)
                                            {
                                                Microsoft.AnalysisServices.DataSourcePermission dataSourcePermission = amoCube.DataSource.DataSourcePermissions.FindByRole(roleIdByName[roleInfo.Name]);
                                                if (dataSourcePermission == null)
                                                {
                                                    dataSourcePermission = amoCube.DataSource.DataSourcePermissions.Add(roleIdByName[roleInfo.Name]);
                                                }
                                                dataSourcePermission.Read = Microsoft.AnalysisServices.ReadAccess.Allowed;
                                                dataSourcePermission.Update();
                                                cubePermission.Process = true;
                                                cubePermission.Write = Microsoft.AnalysisServices.WriteAccess.Allowed;
                                                cubePermission.CellPermissions.Add(new Microsoft.AnalysisServices.CellPermission(Microsoft.AnalysisServices.CellPermissionAccess.ReadWrite, "true"));
                                            }
                                            // A single Update sends the cube permission together
                                            // with its dimension, attribute and cell permissions.
                                            cubePermission.Update();
                                            parameter.RestoreInfo.RestoreLog.Add(CreateLogRecord("ThreadRolesBackupRestore.17", string.Format("Creating role '{0}' on cube '{1}'", roleInfo.Name, amoCube.Name)));
                                        }
                                        catch (System.Exception ex)
                                        {
                                            parameter.RestoreInfo.RestoreLog.Add(CreateLogRecord("ThreadRolesBackupRestore.catch.17", string.Format("Creating role '{0}' on cube '{1}'", roleInfo.Name, amoCube.Name), ex));
                                            parameter.RestoreInfo.HasErrors = true;
                                        }
                                    }
                                }
                            }
                            catch (System.Exception ex)
                            {
                                // Reached when enumerating cubes or calling RoleInfosGet throws.
                                // The remaining cubes are skipped, and the method ends normally
                                // with HasErrors set.
                                parameter.RestoreInfo.RestoreLog.Add(CreateLogRecord("ThreadRolesBackupRestore.catch.17", "Creating roles on cubes", ex));
                                parameter.RestoreInfo.HasErrors = true;
                            }
                            break;
                    }
                }
                catch (System.Exception ex)
                {
                    // Only exceptions that escape the handlers above end up here, such as a failed
                    // connect or database lookup. They pass through RealTypeForException and are
                    // stored on the thread parameter rather than rethrown.
                    threadParameter.Exception = RealTypeForException(ex);
                }
            }
            finally
            {
                // Identity is restored before the event is signalled, so anything released by the
                // signal sees the thread already back on its own identity.
                impersonationContext.Undo();
                // Signals the event on success and on failure alike, releasing whatever waits on
                // this thread parameter.
                threadParameter.Event.Set();
            }
        }

        /// <summary>
        /// Returns a two-element array: whether the cube was found, then aParameter.IsPerspective
        /// read after the check. On an exception the first element stays false, and the error is
        /// returned in aExceptionRemote instead of being thrown to the remote caller.
        /// </summary>
        public bool[] CubeExistCheck(
            OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterCubeCheck aParameter, 
            out FrameworkBase.Exceptions.ExceptionRemote aExceptionRemote)
        {
            bool result = false;
            aExceptionRemote = null;
            try
            {
                // MarkUsed comes before any work and MarkUnused sits in the finally, so the usage
                // mark is cleared even when the check throws.
                this.MarkUsed();
                result = CubeExistCheckStaPrepare(aParameter);
            }
            catch (System.Exception ex)
            {
                aExceptionRemote = new ExceptionRemote(ex);
            }
            finally
            {
                this.MarkUnused();
            }

            return new bool[] {result,aParameter.IsPerspective};
        }

        /// <summary>
        /// Funcao que Verifica a existencia de um cubo para verificar a existencia do cubo devem ser passados o Database ser passado por referencia
        /// </summary>
        private bool CubeExistCheckStaPrepare(OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterCubeCheck aParameter)
        {
            // Stays false unless aParameter.Success is read at the end, after the check has run
            // with aParameter wrapped in the thread parameter.
            bool result = false;

            // Create thread...
            ThreadParameterSecurity threadParameter = new ThreadParameterSecurity(aParameter);
            // For as2000 servers the check runs on a new thread set to the single-threaded
            // apartment. Join keeps this call synchronous. Other versions run PerformCubeCheck
            // directly on the current thread.
            if (aParameter.ConnectionInfo.ServerInfo.ServerVersion == ASServerVersion.as2000)
            {
                // Thread class
                Thread thread = new Thread(new System.Threading.ParameterizedThreadStart(PerformCubeCheck));
                thread.SetApartmentState(System.Threading.ApartmentState.STA);
                // Start thread
                thread.Start(threadParameter);
                // Waiting thread to finish this operation
                thread.Join();
            }
            else
            {
                PerformCubeCheck(threadParameter);
            }
            // Checking for exception
            if (threadParameter.Exception != null)
            {
                // An exception recorded in threadParameter.Exception is rethrown wrapped in
                // ExceptionOlapDataPortalExecutor. CubeExistCheck then turns it into its
                // ExceptionRemote.
                throw new OlapFramework.Exceptions.ExceptionOlapDataPortalExecutor("Error in the thread 'ThreadCubesGet'.", threadParameter.Exception);
            }

            // Process finished successfully...
            result = aParameter.Success;

            // The answer comes from aParameter.Success, read after PerformCubeCheck has run.
            return result;
        }

        /// <summary>
        /// Follows the same pattern as CubeExistCheck but returns a CollectionInfo. The result
        /// stays null when an exception is caught, and the error is returned in aExceptionRemote.
        /// </summary>
        public OlapFramework.Olap.Security.CollectionInfo CubesExistCheck(OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterCubesCheck aParameter, out FrameworkBase.Exceptions.ExceptionRemote aExceptionRemote)
        {
            OlapFramework.Olap.Security.CollectionInfo result = null;
            aExceptionRemote = null;

            try
            {
                this.MarkUsed();
                // MarkUsed and MarkUnused bracket the call as in CubeExistCheck, with MarkUnused
                // in the finally.
                result = this.CubesExistCheckStaPrepare(aParameter);
            }
            catch (System.Exception ex)
            {
                aExceptionRemote = new ExceptionRemote(ex);
            }
            finally
            {
                this.MarkUnused();
            }

            return result;
        }

        /// <summary>
        /// Runs PerformCubesCheck either on a joined STA thread for as2000 or inline for other
        /// versions, then returns the cube collection from aParameter.
        /// </summary>
        private OlapFramework.Olap.Security.CollectionInfo CubesExistCheckStaPrepare(OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterCubesCheck aParameter)
        {
            OlapFramework.Olap.Security.CollectionInfo result;

            // Create thread...
            ThreadParameterSecurity threadParameter = new ThreadParameterSecurity(aParameter);
            if (aParameter.ConnectionInfo.ServerInfo.ServerVersion == ASServerVersion.as2000)
            {
                // Thread class
                Thread thread = new Thread(new System.Threading.ParameterizedThreadStart(PerformCubesCheck));
                thread.SetApartmentState(System.Threading.ApartmentState.STA);
                // Start thread
                thread.Start(threadParameter);
                // Waiting thread to finish this operation
                thread.Join();
            }
            else
            {
                PerformCubesCheck(threadParameter);
            }
            // Checking for exception
            if (threadParameter.Exception != null)
            {
                // A recorded exception is rethrown wrapped, so CubesExistCheck returns null
                // together with an ExceptionRemote.
                throw new OlapFramework.Exceptions.ExceptionOlapDataPortalExecutor("Error in the thread 'ThreadCubesGet'.", threadParameter.Exception);
            }

            // Process finished successfully...
            result = aParameter.DatabaseCubes;

            // The result is aParameter.DatabaseCubes, read only after PerformCubesCheck has
            // finished and no exception was recorded.
            return result;
        }

        /// <summary>
        /// Calls CubesGetExecute directly, with no thread set-up in this method. The result is null
        /// when an exception is caught, and the error is returned in aExceptionRemote.
        /// </summary>
        public OlapFramework.Olap.Security.CollectionInfo CubesGet(OlapFramework.Olap.DataPortal.Parameters.OlapDataPortalParameterSecurityCubes aParameter, out FrameworkBase.Exceptions.ExceptionRemote aExceptionRemote)
        {
            OlapFramework.Olap.Security.CollectionInfo result = null;
            aExceptionRemote = null;

            try
            {
                this.MarkUsed();
                // Runs between MarkUsed and the MarkUnused in the finally, like the other remote
                // entry points.
                result = this.CubesGetExecute(aParameter);
            }
            catch (System.Exception ex)
            {
                aExceptionRemote = new ExceptionRemote(ex);
            }
            finally
            {
                this.MarkUnused();
            }

            return result;
        }
	}
}
