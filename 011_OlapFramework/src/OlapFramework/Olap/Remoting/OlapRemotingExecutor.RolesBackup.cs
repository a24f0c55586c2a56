/*
 * Runs on a worker thread under the caller's Windows identity and hands everything back through
 * the shared ThreadParameterSecurity. The result goes into the parameter object, an error goes
 * into Exception, and Event is set at the end so that a thread waiting on it can read either one.
 */
using System;
using System.Security.Principal;
using OlapFramework.Olap.DataPortal.Parameters;
using OlapFramework.Olap.Security;

namespace OlapFramework.Olap.Remoting
{
    public partial class OlapRemotingExecutor : MarshalByRefObject, IDisposable
    {
        /// <summary>
        /// Reads the settings of the roles in RoleNames on every cube of the database into a new
        /// BackupInfo, cube by cube through PerformCredentialsCubes and GetRoleInfoProcessThread. A
        /// role that fails on one cube is logged and marks HasErrors; the other entries are kept.
        /// </summary>
        private void ThreadRolesBackupGet(object aThreadParameter)
        {
            ThreadParameterSecurity threadParameter = (ThreadParameterSecurity)aThreadParameter;
            // The nested cube and role lookups below are called directly on this thread, so they
            // run under this identity as well.
            WindowsImpersonationContext impersonationContext = threadParameter.Identity.Impersonate();
            OlapDataPortalParameterSecurityRolesBackup parameter = (OlapDataPortalParameterSecurityRolesBackup)threadParameter.Parameter;
            try
            {
                RolesBackupInfo backupInfo = new RolesBackupInfo();
                OlapDataPortalParameterSecurityCubes cubesParameter = new OlapDataPortalParameterSecurityCubes(parameter.ConnectionInfo, parameter.Database, null, null);
                ThreadParameterSecurity cubesThreadParameter = new ThreadParameterSecurity(cubesParameter);
                // Errors from listing the cubes are read from cubesThreadParameter.Exception.
                // Rethrowing such an error fails the whole backup, because no cube could be
                // visited without the list.
                PerformCredentialsCubes(cubesThreadParameter);
                if (cubesThreadParameter.Exception != null)
                    throw cubesThreadParameter.Exception;
                // Every role is queried on every cube. For example, 3 cubes and 2 roles give 6
                // lookups, and Data gets one entry for each CubeRole pair that returned settings.
                foreach (string cubeName in cubesParameter.CollectionInfo.Items.Keys)
                {
                    foreach (string roleName in parameter.RoleNames)
                    {
                        OlapDataPortalParameterSecurityRoleInfo roleParameter = new OlapDataPortalParameterSecurityRoleInfo(parameter.ConnectionInfo, parameter.Database, cubeName, roleName, null);
                        ThreadParameterSecurity roleThreadParameter = new ThreadParameterSecurity(roleParameter);
                        GetRoleInfoProcessThread(roleThreadParameter);
                        // A failed lookup does not stop the loops, so Data can be partial. A
                        // lookup that succeeds but returns no RoleInfo is skipped without a log
                        // record.
                        if (roleThreadParameter.Exception != null)
                        {
                            backupInfo.HasErrors = true;
                            backupInfo.BackupLog.Add(CreateLogRecord("ThreadRolesBackupGet.catch.1", string.Format("Getting role '{0}' on cube '{1}'", roleName, cubeName), roleThreadParameter.Exception));
                        }
                        else if (roleParameter.RoleInfo != null)
                            backupInfo.Data.Add(new CubeRole(cubeName, roleName), roleParameter.RoleInfo);
                    }
                }
                // BackupInfo is assigned only when the cube listing succeeded; after a rethrown
                // error it keeps its previous value.
                parameter.BackupInfo = backupInfo;
            }
            catch (Exception ex)
            {
                // The error is passed back through the shared parameter instead of escaping the
                // thread method.
                threadParameter.Exception = RealTypeForException(ex);
            }
            finally
            {
                impersonationContext.Undo();
                // Signalled in finally so the waiter is released on success and failure alike,
                // after Exception or BackupInfo has been written.
                threadParameter.Event.Set();
            }
        }
    }
}
