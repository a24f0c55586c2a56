/*
 * Reads, writes and lists Analysis Services security roles on worker methods that each take an
 * object state holding a ThreadParameterSecurity. Each method impersonates the state's identity,
 * casts its Parameter to a role-info or role-list parameter, then branches on the server version:
 * as2000 uses the shared DSO server object, as2005 the shared AMO server. Both connections are
 * opened lazily and reused across calls. Results are written back onto the parameter object, and
 * exceptions are stored on the state instead of thrown. The finally block undoes impersonation and
 * sets the state's Event, so a waiting caller wakes on success and on failure. Unknown versions do
 * nothing.
 */
using System;
using System.Collections;
using System.Security.Principal;
using Microsoft.AnalysisServices;
using OlapFramework.Olap.DataPortal.Parameters;
using OlapFramework.Olap.Security;

namespace OlapFramework.Olap.Remoting
{
    public partial class OlapRemotingExecutor : MarshalByRefObject, IDisposable
    {
        /// <summary>
        /// Fills parameter.RoleInfo with one role's permissions on one cube, and leaves it null
        /// when the role, or under AMO its cube permission, is not found.
        /// GrantPermissionProcessThread writes the same fields, so the two methods must agree on
        /// key formats and on how permission strings are encoded.
        /// </summary>
        private void GetRoleInfoProcessThread(object state)
        {
            ThreadParameterSecurity threadParameter = (ThreadParameterSecurity)state;
            // Impersonation starts before the try, so the finally always has a context to undo.
            // All server calls below run as that identity.
            WindowsImpersonationContext impersonation = threadParameter.Identity.Impersonate();
            OlapDataPortalParameterSecurityRoleInfo parameter = (OlapDataPortalParameterSecurityRoleInfo)threadParameter.Parameter;
            RoleInfo ri = null;
            try
            {
                switch (parameter.ConnectionInfo.ServerInfo.ServerVersion)
                {
                    case ASServerVersion.as2000:
                        {
                            // The DSO connection is shared across calls, so it is only opened when
                            // it is not already connected.
                            if (this._dsoServer.State != DSO.ServerStates.stateConnected)
                            {
                                this._dsoServer.Connect(parameter.ConnectionInfo.ServerInfo.Server);
                            }
                            DSO.MDStore dsoDatabase = GetDsoDatabase(parameter.Database);
                            DSO.MDStore dsoCube = GetCube(parameter.Cube, dsoDatabase);
                            // Under DSO the role is looked up in the cube's Roles, not the
                            // database's. The as cast yields null when the item is not a Role.
                            DSO.Role role = dsoCube.Roles.Item(parameter.RoleName) as DSO.Role;
                            if (role != null && role.IsValid)
                            {
                                // Drillthrough is parsed from the "AllowDrillThrough" string,
                                // which GrantPermission writes as "True" or "False"; any other
                                // text makes Boolean.Parse throw into the catch below. Write-back
                                // is on when "Access" contains "W", so "RW" gives true and "R"
                                // gives false.
                                ri = new RoleInfo(role.Name, Boolean.Parse(role.get_Permissions("AllowDrillThrough")), role.get_Permissions("Access").Contains("W"));
                                foreach (DSO.Dimension dimension in dsoCube.Dimensions)
                                {
                                    string dimensionName = dimension.Name;
                                    // Under DSO each key is the plain dimension name, whereas the
                                    // AMO branch uses "[dimension].[attribute]" keys.
                                    ri.Restrictions.Add(dimensionName, null);
                                    string permission = role.get_Permissions("Dimension:" + dimensionName);
                                    bool visualTotalsDisabled;
                                    // The raw "Dimension:<name>" permission string is turned into
                                    // allowed values, and the out flag reports whether visual
                                    // totals are disabled for that dimension.
                                    ri.Restrictions[dimensionName] = MemberSecurityToAllowedSetsValues(permission, out visualTotalsDisabled);
                                    if (!visualTotalsDisabled)
                                    {
                                        ri.VisualTotals.Add(dimensionName);
                                    }
                                    // Each dimension object is released as soon as it has been
                                    // read, inside the loop.
                                    ReleaseSafe(new object[] { dimension });
                                }
                            }
                            // These references are released after the loop. RoleInfo is assigned
                            // even when it is still null, which tells the caller the role was not
                            // found.
                            ReleaseSafe(new object[] { role, dsoCube, dsoDatabase });
                            parameter.RoleInfo = ri;
                        }
                        break;
                    case ASServerVersion.as2005:
                        {
                            if (!_amoServer.Connected)
                                _amoServer.Connect(parameter.ConnectionInfo.ServerInfo.Server);
                            Database amoDatabase = GetDatabase(parameter.Database);
                            Microsoft.AnalysisServices.Cube currentCube = GetCube(parameter.Cube, amoDatabase);
                            // AMO roles belong to the database, and the role's cube-level settings
                            // come from the cube permission found by role ID.
                            Role role = amoDatabase.Roles.FindByName(parameter.RoleName);
                            if (null != role)
                            {
                                Microsoft.AnalysisServices.CubePermission cp = currentCube.CubePermissions.FindByRole(role.ID);
                                if (null != cp)
                                {
                                    // Drillthrough is read from ReadSourceData and write-back from
                                    // Write. These are the same fields GrantPermission sets.
                                    ri = new RoleInfo(role.Name, (cp.ReadSourceData == Microsoft.AnalysisServices.ReadSourceDataAccess.Allowed), (cp.Write == Microsoft.AnalysisServices.WriteAccess.Allowed));
                                    // The enumerator is walked by hand so that it can be disposed
                                    // in the finally when it implements IDisposable.
                                    IEnumerator dimensionEnumerator = currentCube.Dimensions.GetEnumerator();
                                    try
                                    {

                                        while (dimensionEnumerator.MoveNext())
                                        {
                                            Microsoft.AnalysisServices.CubeDimension cd = (Microsoft.AnalysisServices.CubeDimension)dimensionEnumerator.Current;
                                            Microsoft.AnalysisServices.CubeDimensionPermission cdp = cp.DimensionPermissions.Find(cd.ID);
                                            foreach (Microsoft.AnalysisServices.DimensionAttribute attribute in cd.Dimension.Attributes)
                                            {
                                                // Only key attributes produce entries, so
                                                // restrictions on other attributes of the dimension
                                                // are not reported.
                                                if (!IsDimensionKeyAttribute(cd.Dimension, attribute))
                                                    continue;
                                                // ap is null when the cube has no permission for
                                                // this dimension or no permission for this
                                                // attribute. In both cases the entry becomes
                                                // unrestricted.
                                                Microsoft.AnalysisServices.AttributePermission ap = (null == cdp) ? null : cdp.AttributePermissions.Find(attribute.ID);
                                                // The key is built as "[dimension].[attribute]", for
                                                // example "[Product].[Id]", and GrantPermission
                                                // splits it back apart at the first dot.
                                                string fq = "[" + cd.Name + "].[" + attribute.Name + "]";
                                                string aq = (null == ap) ? null : ap.AllowedSet;
                                                // The outer braces are stripped before parsing, so
                                                // "{[a], [b]}" becomes "[a], [b]". A null value
                                                // means no allowed set exists, so the attribute is
                                                // unrestricted.
                                                ri.Restrictions.Add(fq, (null != aq) ? AllowedSetsValuesToStrings(aq.TrimEnd('}').TrimStart('{')) : null);
                                                // Any VisualTotals value other than "0" marks visual
                                                // totals as on, because GrantPermission writes only
                                                // "1" or "0".
                                                if (null != ap && "0" != ap.VisualTotals)
                                                {
                                                    ri.VisualTotals.Add(fq);
                                                }
                                            }
                                        }
                                    }
                                    finally
                                    {
                                        IDisposable disposableEnumerator = dimensionEnumerator as IDisposable;
                                        if (null != disposableEnumerator)
                                        {
                                            disposableEnumerator.Dispose();
                                        }
                                    }
                                }
                            }
                            parameter.RoleInfo = ri;
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception exc)
            {
                // The error is kept on the shared state so the thread that waits on Event can
                // rethrow or inspect it.
                threadParameter.Exception = RealTypeForException(exc);
            }
            finally
            {
                // Impersonation is undone before the event is signalled, so the thread's identity
                // is restored by the time the waiter resumes.
                impersonation.Undo();
                threadParameter.Event.Set();
            }
        }
        /// <summary>
        /// Creates the role if it is missing, then applies parameter.RoleInfo to the database, cube
        /// and dimensions. When ExistingAppend is false, the role's cube-level settings are rebuilt
        /// from scratch; when it is true, existing objects are updated in place.
        /// </summary>
        private void GrantPermissionProcessThread(object state)
        {
            ThreadParameterSecurity threadParameter = (ThreadParameterSecurity)state;
            WindowsImpersonationContext impersonation = threadParameter.Identity.Impersonate();
            OlapDataPortalParameterSecurityRoleInfo parameter = (OlapDataPortalParameterSecurityRoleInfo)threadParameter.Parameter;
            string roleName = parameter.RoleInfo.Name;
            try
            {
                switch (parameter.ConnectionInfo.ServerInfo.ServerVersion)
                {
                    case ASServerVersion.as2000:
                        {
                            if (this._dsoServer.State != DSO.ServerStates.stateConnected)
                            {
                                this._dsoServer.Connect(parameter.ConnectionInfo.ServerInfo.Server);
                            }
                            // The entry of role, server and database is recorded before any server
                            // object is touched, so it is present even if a later step throws.
                            parameter.InfoForConnectionRemoval.Add(new string[] { roleName, parameter.ConnectionInfo.ServerInfo.Server, parameter.Database });
                            DSO.MDStore dsoDatabase = GetDsoDatabase(parameter.Database);
                            DSO.MDStore dsoCube = GetCube(parameter.Cube, dsoDatabase);
                            DSO.Role role = dsoDatabase.Roles.Item(roleName) as DSO.Role;
                            if (null == role)
                            {
                                // A new database role gets the current Windows identity as its
                                // users list. Under impersonation that is the impersonated user,
                                // not the process account.
                                role = ((DSO.Role)(dsoDatabase.Roles.AddNew(roleName, DSO.SubClassTypes.sbclsRegular)));
                                role.UsersList = WindowsIdentity.GetCurrent().Name;
                                role.Update();
                            }
                            // The database-level role reference is released here because the
                            // variable is reused below for the cube role.
                            ReleaseSafe(new object[] { role });
                            // When ExistingAppend is false, or the cube has no role of this name,
                            // any cube role of that name is removed and a fresh one is added.
                            // Otherwise the Item lookup in the condition leaves role pointing at
                            // the existing cube role.
                            if (!parameter.ExistingAppend || null == (role = (DSO.Role)dsoCube.Roles.Item(roleName)))
                            {
                                if (dsoCube.Roles.Find(roleName))
                                {
                                    dsoCube.Roles.Remove(roleName);
                                }
                                role = ((DSO.Role)(dsoCube.Roles.AddNew(roleName, DSO.SubClassTypes.sbclsRegular)));
                            }
                            // "RW" or "R" is written here, and GetRoleInfo detects write-back by
                            // looking for "W".
                            role.SetPermissions("Access", parameter.RoleInfo.WriteBackEnabled ? "RW" : "R");
                            // bool.ToString produces "True" or "False", which Boolean.Parse in
                            // GetRoleInfo accepts.
                            role.SetPermissions("AllowDrillThrough", parameter.RoleInfo.DrillthroughEnabled.ToString());
                            role.SetPermissions("EnforcementLocation", "Server");
                            foreach (DictionaryEntry item in parameter.RoleInfo.Restrictions)
                            {
                                string key = (string)item.Key;
                                // For a key such as "X^Y", only "Y" is passed as the dimension
                                // name. The full key is still used for the permission name and for
                                // the VisualTotals lookup.
                                int separatorIndex = key.IndexOf('^');
                                string dimensionName = (separatorIndex < 0) ? key : key.Substring(separatorIndex + 1);//dimension without "^T", "^H" extensions
                                role.SetPermissions("Dimension:" + key, AllowedSetsValuesToMemberSecurity((string[])item.Value, parameter.RoleInfo.VisualTotals.Contains(key), dimensionName));
                            }
                            if (parameter.RoleInfo.WriteBackEnabled)
                            {
                                role.SetPermissions("CellWrite", "true");
                            }
                            // The permissions set above take effect on the server only with this
                            // single cube Update.
                            dsoCube.Update();
                            ReleaseSafe(new object[] { role, dsoCube, dsoDatabase });
                        }
                        break;
                    case ASServerVersion.as2005:
                        {
                            if (!_amoServer.Connected)
                                _amoServer.Connect(parameter.ConnectionInfo.ServerInfo.Server);
                            parameter.InfoForConnectionRemoval.Add(new string[] { roleName, parameter.ConnectionInfo.ServerInfo.Server, parameter.Database });
                            Database amoDatabase = GetDatabase(parameter.Database);
                            Microsoft.AnalysisServices.Cube currentCube = GetCube(parameter.Cube, amoDatabase);
                            // A new AMO role is updated at once so it exists on the server before
                            // permissions reference its ID.
                            Role role = amoDatabase.Roles.FindByName(roleName);
                            if (null == role)
                            {
                                role = amoDatabase.Roles.Add(roleName);
                                role.Update();
                            }
                            DatabasePermission dp = amoDatabase.DatabasePermissions.FindByRole(role.ID);
                            if (null == dp)
                            {
                                dp = amoDatabase.DatabasePermissions.Add(role.ID);
                            }
                            // Read and ReadDefinition are set whether the database permission was
                            // found or just added.
                            dp.Read = Microsoft.AnalysisServices.ReadAccess.Allowed;
                            dp.ReadDefinition = Microsoft.AnalysisServices.ReadDefinitionAccess.Allowed;
                            if (parameter.RoleInfo.WriteBackEnabled)
                            {
                                // Write-back also needs read access on the cube's data source,
                                // which is granted and saved here.
                                DataSourcePermission adp = currentCube.DataSource.DataSourcePermissions.FindByRole(role.ID);
                                if (null == adp)
                                {
                                    adp = currentCube.DataSource.DataSourcePermissions.Add(role.ID);
                                }
                                adp.Read = Microsoft.AnalysisServices.ReadAccess.Allowed;
                                adp.Update();
                            }
                            // The database permission is saved before the cube permission is
                            // built.
                            dp.Update();
                            Microsoft.AnalysisServices.CubePermission cp = currentCube.CubePermissions.FindByRole(role.ID);
                            // Without append, any old cube permission is dropped with its
                            // dependents and replaced by an empty one, so no earlier dimension or
                            // attribute rules remain. With append, the existing one is reused and
                            // only added when missing.
                            if (!parameter.ExistingAppend)
                            {
                                if (null != cp)
                                {
                                    cp.Drop(Microsoft.AnalysisServices.DropOptions.AlterOrDeleteDependents);
                                }
                                cp = currentCube.CubePermissions.Add(role.ID);
                            }
                            else if (null == cp)
                            {
                                cp = currentCube.CubePermissions.Add(role.ID);
                            }
                            cp.Read = Microsoft.AnalysisServices.ReadAccess.Allowed;
                            if (parameter.RoleInfo.WriteBackEnabled)
                            {
                                cp.Write = Microsoft.AnalysisServices.WriteAccess.Allowed;
                                // The ReadWrite cell permission, with expression "true", is added
                                // only once, so repeated grants do not duplicate it.
                                if (!cp.CellPermissions.Contains(Microsoft.AnalysisServices.CellPermissionAccess.ReadWrite))
                                {
                                    cp.CellPermissions.Add(new Microsoft.AnalysisServices.CellPermission(Microsoft.AnalysisServices.CellPermissionAccess.ReadWrite, "true"));
                                }
                                cp.Process = true;
                            }
                            // ReadSourceData carries the drillthrough flag, and GetRoleInfo reads
                            // it back from the same field.
                            cp.ReadSourceData = parameter.RoleInfo.DrillthroughEnabled ? Microsoft.AnalysisServices.ReadSourceDataAccess.Allowed : Microsoft.AnalysisServices.ReadSourceDataAccess.None;
                            foreach (DictionaryEntry item in parameter.RoleInfo.Restrictions)
                            {
                                string key = (string)item.Key;
                                string[] members = (string[])item.Value;
                                // Keys must have the "[dimension].[attribute]" form and must
                                // contain a dot. The split happens at the first dot, so
                                // "[Product].[Id]" gives "Product" and "Id", and a dimension name
                                // that contains a dot would be split in the wrong place.
                                int dotIndex = key.IndexOf('.');
                                string dimensionPart = key.Substring(0, dotIndex).TrimEnd(']');
                                string dimensionName = dimensionPart.TrimStart('[');
                                string attributePart = key.Substring(dotIndex + 1).TrimEnd(']');
                                string attributeName = attributePart.TrimStart('[');
                                Microsoft.AnalysisServices.CubeDimension cd = currentCube.Dimensions.GetByName(dimensionName);
                                Microsoft.AnalysisServices.DimensionAttribute attribute = cd.Dimension.Attributes.GetByName(attributeName);
                                Microsoft.AnalysisServices.CubeDimensionPermission cdp = cp.DimensionPermissions.Find(cd.ID);
                                if (null == cdp)
                                {
                                    cdp = cp.DimensionPermissions.Add(cd.ID);
                                }
                                // The dimension is made readable even when the member list is null
                                // or empty. In that case no attribute permission is written, and
                                // the attribute stays unrestricted.
                                cdp.Read = Microsoft.AnalysisServices.ReadAccess.Allowed;
                                if (null != members && members.Length > 0)
                                {
                                    Microsoft.AnalysisServices.AttributePermission ap;
                                    // Without append, the cube permission is new, so the attribute
                                    // permission can be added directly. With append, it is found
                                    // first and added only when absent.
                                    if (!parameter.ExistingAppend)
                                    {
                                        ap = cdp.AttributePermissions.Add(attribute.ID);
                                    }
                                    else if (null == (ap = cdp.AttributePermissions.Find(attribute.ID)))
                                    {
                                        ap = cdp.AttributePermissions.Add(attribute.ID);
                                    }
                                    // Members are joined back into braces, so ["a", "b"] becomes
                                    // "{a, b}", which is the reverse of the trimming done in
                                    // GetRoleInfo.
                                    ap.AllowedSet = "{" + string.Join(", ", members) + "}";
                                    // "1" or "0" is stored, which matches the check for "0" in
                                    // GetRoleInfo.
                                    ap.VisualTotals = parameter.RoleInfo.VisualTotals.Contains(key) ? "1" : "0";
                                }
                            }
                            // The dimension and attribute permissions are created and changed
                            // under cp, and they reach the server only through this final Update.
                            cp.Update();
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception exc)
            {
                threadParameter.Exception = RealTypeForException(exc);
            }
            finally
            {
                impersonation.Undo();
                threadParameter.Event.Set();
            }
        }
        /// <summary>
        /// Lists role names starting with InstanceName + "_user_" or InstanceName + "_role_",
        /// skipping any name already in parameter.RoleNames, and then replaces RoleNames with the
        /// result. RoleNames therefore serves as the exclusion input and as the output, and it must
        /// be non-null. For example, with InstanceName "s", RoleNames ["s_user_a"] and roles
        /// s_user_a, s_role_b and x, the result is ["s_role_b"].
        /// </summary>
        private void GetRoleListProcessThread(object state)
        {
            ThreadParameterSecurity threadParameter = (ThreadParameterSecurity)state;
            WindowsImpersonationContext impersonation = threadParameter.Identity.Impersonate();
            OlapDataPortalParameterSecurityRoles parameter = (OlapDataPortalParameterSecurityRoles)threadParameter.Parameter;
            ArrayList roleNames = new ArrayList();
            try
            {
                switch (parameter.ConnectionInfo.ServerInfo.ServerVersion)
                {
                    case ASServerVersion.as2000:
                        {
                            if (this._dsoServer.State != DSO.ServerStates.stateConnected)
                            {
                                this._dsoServer.Connect(parameter.ConnectionInfo.ServerInfo.Server);
                            }
                            DSO.MDStore dsoDatabase = GetDsoDatabase(parameter.Database);
                            // DSO roles are read from every cube in the database, so one name can
                            // appear once per cube. The Contains check below keeps each name only
                            // once.
                            foreach (DSO.MDStore store in dsoDatabase.MDStores)
                            {
                                foreach (DSO.Role role in store.Roles)
                                {
                                    string name = role.Name;
                                    if (name.StartsWith(parameter.InstanceName + "_user_") || name.StartsWith(parameter.InstanceName + "_role_"))
                                    {
                                        bool excluded = false;
                                        // This is a linear scan of the names passed in, so a name
                                        // the caller already holds is left out of the result.
                                        foreach (string existingName in parameter.RoleNames)
                                        {
                                            if (name == existingName)
                                            {
                                                excluded = true;
                                                break;
                                            }
                                        }
                                        if (!excluded && !roleNames.Contains(name))
                                        {
                                            roleNames.Add(name);
                                        }
                                    }
                                    // Each role and each cube object is released as soon as it has
                                    // been examined.
                                    ReleaseSafe(new object[] { role });
                                }
                                ReleaseSafe(new object[] { store });
                            }
                            // RoleNames is replaced only after the scan completes, so a failure
                            // part-way leaves the caller's original list untouched.
                            parameter.RoleNames = (string[])roleNames.ToArray(typeof(string));
                            ReleaseSafe(new object[] { dsoDatabase });
                        }
                        break;
                    case ASServerVersion.as2005:
                        {
                            if (!_amoServer.Connected)
                                _amoServer.Connect(parameter.ConnectionInfo.ServerInfo.Server);
                            Database amoDatabase = GetDatabase(parameter.Database);
                            // AMO roles are database-level, so each name appears once and no
                            // duplicate check is made.
                            foreach (Role role in amoDatabase.Roles)
                            {
                                string name = role.Name;
                                if (name.StartsWith(parameter.InstanceName + "_user_") || name.StartsWith(parameter.InstanceName + "_role_"))
                                {
                                    bool excluded = false;
                                    foreach (string existingName in parameter.RoleNames)
                                    {
                                        if (name == existingName)
                                        {
                                            excluded = true;
                                            break;
                                        }
                                    }
                                    if (!excluded)
                                    {
                                        roleNames.Add(name);
                                    }
                                }
                            }
                            // As in the DSO branch, RoleNames is overwritten with the filtered
                            // list only at the end.
                            parameter.RoleNames = (string[])roleNames.ToArray(typeof(string));
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception exc)
            {
                threadParameter.Exception = RealTypeForException(exc);
            }
            finally
            {
                impersonation.Undo();
                threadParameter.Event.Set();
            }
        }
    }
}
