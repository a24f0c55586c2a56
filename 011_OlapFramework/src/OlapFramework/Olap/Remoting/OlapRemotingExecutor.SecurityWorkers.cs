/*
 * Runs security and metadata queries against an Analysis Services server, with two code paths in
 * each worker: DSO objects for as2000 servers and AMO objects for as2005 servers.
 * PerformConnectionTest creates the shared _dsoServer or _amoServer connection. The thread workers
 * that take an object parameter reuse that connection and only reconnect it when it has dropped,
 * so they expect the field to hold an instance already. Each worker impersonates the caller's
 * Windows identity and writes its result back onto the parameter object. It stores any exception
 * on the thread parameter and finally undoes impersonation and signals the event the caller waits
 * on.
 */
using System;
using System.Collections;
using System.Security.Principal;
using System.Collections.Generic;

using AMO = Microsoft.AnalysisServices;


using OlapFramework.Exceptions;
using OlapFramework.Olap.Security;
using OlapFramework.Olap.DataPortal;
using OlapFramework.Olap.DataPortal.Parameters;

namespace OlapFramework.Olap.Remoting
{
    /// <summary>
    /// Executes the remote executions.
    /// </summary>
    public partial class OlapRemotingExecutor : MarshalByRefObject, IDisposable
    {
        #region Connection

        /// <summary>
        /// Performs the connection test.
        /// </summary>
        private void PerformConnectionTest(OlapDataPortalParameterSecurityTest parameter)
        {
            // Chooses the object model by server version; every version other than as2000 takes
            // the AMO path.
            if (parameter.ConnectionInfo.ServerInfo.ServerVersion == ASServerVersion.as2000)
            {
                // Any previous DSO connection is closed and dropped, so every test starts from a
                // fresh server object instead of reusing a stale one.
                if (this._dsoServer != null)
                {
                    if (this._dsoServer.State == DSO.ServerStates.stateConnected)
                    {
                        this._dsoServer.CloseServer();
                    }

                    this._dsoServer = null;
                }

                this._dsoServer = new DSO.ServerClass();
                this._dsoServer.Connect(parameter.ConnectionInfo.ServerInfo.Server);

                // The returned database object is not kept; the lookup runs only when a database
                // name is given, so a test without a database checks the server connection alone.
                if (!string.IsNullOrEmpty(parameter.Database))
                {
                    this.GetDsoDatabase(parameter.Database);
                }
            }
            else
            {
                // The server name is the default connection string, but if an AMO server already
                // exists its full connection string is reused for the new connection.
                string connectionString = parameter.ConnectionInfo.ServerInfo.Server;

                // The old server is disconnected and disposed before it is replaced, so the field
                // never holds two live connections.
                if (this._amoServer != null)
                {
                    connectionString = this._amoServer.ConnectionString;
                    this._amoServer.Disconnect(true);
                    this._amoServer.Dispose();
                    this._amoServer = null;
                }

                this._amoServer = new AMO.Server();
                this._amoServer.Connect(connectionString);

                // Publishes the new connection on the current execution context, so other code
                // that reads OlapExecutionContext.Current.AMOServer uses this same server.
                OlapExecutionContext.Current.AMOServer = this._amoServer;

                if (!string.IsNullOrEmpty(parameter.Database))
                {
                    this.GetDatabase(parameter.Database);
                }

                // The data test runs only when requested: first the cube name is resolved, then a
                // query runs against it.
                if (parameter.IsDataTest)
                {
                    // If no cube has this name, a perspective with the name is accepted unless
                    // IsNotPerspective forbids it; a name that is neither cube nor perspective
                    // fails at once.
                    if (!this.IsCubeInDatabaseExists(parameter.Cube, parameter.Database))
                    {
                        if (this.IsPerspectiveExist(parameter.Cube, parameter.Database))
                        {
                            if (parameter.IsNotPerspective)
                            {
                                throw new ExceptionAMODSO(string.Format(
                                    "'{0}' is perspective. Perspectives are not supported.", parameter.Cube));
                            }
                        }
                        else
                        {
                            throw new ExceptionAMODSO(string.Format(
                                "Cube '{0}' is not found in database '{1}'.", parameter.Cube, parameter.Database));
                        }
                    }

                    // Doubled braces are string.Format escapes, so for cube Sales the statement
                    // reads Select {} on rows, {} on columns from [Sales]. The query has empty
                    // axes, so it checks that the cube can be queried without returning data.
                    AMO.XmlaResultCollection resultCol = this._amoServer.Execute(string.Format(
                        "<Statement>Select {{}} on rows, {{}} on columns from [{0}]</Statement>", parameter.Cube));

                    AMO.XmlaResult result;
                    // Execute can report failures as XmlaError messages inside its result
                    // collection; HasError finds the first such result, whose text is put into the
                    // exception.
                    if (HasError(resultCol, out result))
                    {
                        throw new ExceptionAMODSO(string.Format("Error occurs during connection test : {0}{1}",
                                                                Environment.NewLine, result.MessagesText));
                    }
                }
            }
        }

        #endregion

        #region Cube Existence, Cube Retrieving

        /// <summary>
        /// Performs the check of several cubes per database.
        /// </summary>
        private void PerformCubesCheck(object parameter)
        {
            // Runs as a thread start: the object is always a ThreadParameterSecurity, and the
            // impersonation context must be undone in the finally block below.
            ThreadParameterSecurity threadParameter = (ThreadParameterSecurity)parameter;
            WindowsImpersonationContext context = threadParameter.Identity.Impersonate();

            OlapDataPortalParameterCubesCheck realParam = (OlapDataPortalParameterCubesCheck)threadParameter.Parameter;

            // The result is built in a new collection keyed by database, each value a List<string>
            // of the cubes that exist. A database with none of its cubes found gets no entry.
            CollectionInfo cInfo = new CollectionInfo();

            try
            {
                switch (realParam.ConnectionInfo.ServerInfo.ServerVersion)
                {
                    case ASServerVersion.as2000:
                        // On as2000 the check passes true to ExistsCube, so a failed lookup counts
                        // as a missing cube instead of aborting the whole batch.
                        if (this._dsoServer.State != DSO.ServerStates.stateConnected)
                        {
                            this._dsoServer.Connect(realParam.ConnectionInfo.ServerInfo.Server);
                        }

                        foreach (DictionaryEntry entry in realParam.DatabaseCubes.Items)
                        {
                            string database = (string)entry.Key;

                            foreach (string cube in (IEnumerable)entry.Value)
                            {
                                if (this.ExistsCube(cube, database, true))
                                {
                                    // A database's list is created on its first existing cube; for
                                    // example, input {Db1: [A, B]} with only A present yields
                                    // {Db1: [A]}.
                                    if (!cInfo.Items.Contains(database))
                                    {
                                        cInfo.Items.Add(database, new List<string>());
                                    }

                                    ((List<string>)cInfo.Items[database]).Add(cube);
                                }
                            }
                        }

                        break;
                    case ASServerVersion.as2005:
                        if (!this._amoServer.Connected)
                        {
                            this._amoServer.Connect(realParam.ConnectionInfo.ServerInfo.Server);
                        }

                        foreach (DictionaryEntry entry in realParam.DatabaseCubes.Items)
                        {
                            string database = (string)entry.Key;

                            foreach (string cube in (IEnumerable)entry.Value)
                            {
                                if (this.IsCubeInDatabaseExists(cube, database))
                                {
                                    if (!cInfo.Items.Contains(database))
                                    {
                                        cInfo.Items.Add(database, new List<string>());
                                    }

                                    ((List<string>)cInfo.Items[database]).Add(cube);
                                }
                            }
                        }

                        break;
                }

                // The request's DatabaseCubes is replaced only after every lookup has finished; if
                // an exception occurs, the input collection stays as it was. A server version that
                // no case handles leaves an empty collection here.
                realParam.DatabaseCubes = cInfo;
            }
            catch (Exception ex)
            {
                threadParameter.Exception = RealTypeForException(ex);
            }
            finally
            {
                context.Undo();
                // Undo comes before Set so that impersonation has ended on this thread by the time
                // the waiting caller resumes.
                threadParameter.Event.Set();
            }
        }

        /// <summary>
        /// Performs the cube check.
        /// </summary>
        private void PerformCubeCheck(object parameter)
        {
            ThreadParameterSecurity threadParameter = (ThreadParameterSecurity)parameter;
            WindowsImpersonationContext context = threadParameter.Identity.Impersonate();

            OlapDataPortalParameterCubeCheck realParam = (OlapDataPortalParameterCubeCheck)threadParameter.Parameter;
            // Success is reset before the try block, so it reads false whenever the check throws
            // or the version matches no case.
            realParam.Success = false;

            try
            {
                switch (realParam.ConnectionInfo.ServerInfo.ServerVersion)
                {
                    case ASServerVersion.as2000:
                        if (this._dsoServer.State != DSO.ServerStates.stateConnected)
                        {
                            this._dsoServer.Connect(realParam.ConnectionInfo.ServerInfo.Server);
                        }

                        // Passing false makes ExistsCube rethrow lookup failures; the catch below
                        // stores them on the thread parameter.
                        realParam.Success = this.ExistsCube(realParam.Cube, realParam.Database, false);
                        break;
                    case ASServerVersion.as2005:
                        if (!this._amoServer.Connected)
                        {
                            this._amoServer.Connect(realParam.ConnectionInfo.ServerInfo.Server);
                        }

                        // The assignment inside the condition stores the cube check result;
                        // IsPerspective is evaluated only when no cube has this name, and
                        // otherwise keeps its previous value.
                        if (!(realParam.Success = this.IsCubeInDatabaseExists(realParam.Cube, realParam.Database)))
                        {
                            realParam.IsPerspective = this.IsPerspectiveExist(realParam.Cube, realParam.Database);
                        }

                        break;
                }
            }
            catch (Exception ex)
            {
                threadParameter.Exception = RealTypeForException(ex);
            }
            finally
            {
                context.Undo();
                threadParameter.Event.Set();
            }
        }

        /// <summary>
        /// Performs the credentials cubes.
        /// </summary>
        private void PerformCredentialsCubes(object parameter)
        {
            ThreadParameterSecurity threadParameter = (ThreadParameterSecurity)parameter;
            WindowsImpersonationContext context = threadParameter.Identity.Impersonate();

            OlapDataPortalParameterSecurityCubes realParam =
                (OlapDataPortalParameterSecurityCubes)threadParameter.Parameter;

            // A null ContainedSharedDimension lists every cube; otherwise only cubes that use the
            // named shared dimension are listed.
            string containedSharedDimension = realParam.ContainedSharedDimension;

            CollectionInfo cInfo = new CollectionInfo();

            try
            {
                switch (realParam.ConnectionInfo.ServerInfo.ServerVersion)
                {
                    case ASServerVersion.as2000:
                        if (this._dsoServer.State != DSO.ServerStates.stateConnected)
                        {
                            this._dsoServer.Connect(realParam.ConnectionInfo.ServerInfo.Server);
                        }

                        // On as2000 the database is itself an MDStore, and its MDStores collection
                        // holds the cubes.
                        DSO.MDStore db = this.GetDsoDatabase(realParam.Database);

                        foreach (DSO.MDStore mdStore in db.MDStores)
                        {
                            string name = mdStore.Name;

                            if (containedSharedDimension == null)
                            {
                                cInfo.Items.Add(name, name);
                            }
                            else
                            {
                                foreach (DSO.Dimension dim in mdStore.Dimensions)
                                {
                                    string dimName = dim.Name;

                                    // Only a shared dimension with the exact name qualifies; the
                                    // first match adds the cube once and stops scanning that
                                    // cube's dimensions.
                                    if (dim.IsShared && dimName == containedSharedDimension)
                                    {
                                        cInfo.Items.Add(name, name);

                                        break;
                                    }

                                    // COM objects from the enumeration are released one by one as
                                    // the loop moves on, then the cube and the database after it.
                                    ReleaseSafe(new object[] { dim });
                                }
                            }

                            ReleaseSafe(new object[] { mdStore });
                        }

                        ReleaseSafe(new object[] { db });

                        realParam.CollectionInfo = cInfo;
                        break;
                    case ASServerVersion.as2005:
                        if (!this._amoServer.Connected)
                        {
                            this._amoServer.Connect(realParam.ConnectionInfo.ServerInfo.Server);
                        }

                        AMO.Database amoDb = this.GetDatabase(realParam.Database);

                        foreach (AMO.Cube cube in amoDb.Cubes)
                        {
                            string cubeName = cube.Name;

                            if (containedSharedDimension == null)
                            {
                                cInfo.Items.Add(cubeName, cubeName);
                            }
                            else
                            {
                                foreach (AMO.CubeDimension dim in cube.Dimensions)
                                {
                                    // Matches on the database dimension behind each cube
                                    // dimension. The key is cube name plus cube dimension name, so
                                    // cube Sales using it as Ship Date gives Sales.Ship Date, and
                                    // a cube that uses the dimension twice gives two entries.
                                    if (dim.Dimension.Name == containedSharedDimension)
                                    {
                                        string cfName = cubeName + "." + dim.Name;
                                        cInfo.Items.Add(cfName, cfName);
                                    }
                                }
                            }
                        }

                        realParam.CollectionInfo = cInfo;
                        break;
                }
            }
            catch (Exception ex)
            {
                threadParameter.Exception = RealTypeForException(ex);
            }
            finally
            {
                context.Undo();
                threadParameter.Event.Set();
            }
        }

        /// <summary>
        /// Determines whether the specified cube name is exists (DSO).
        /// </summary>
        private bool ExistsCube(string cubeName, string databaseName, bool evaluateIsPerspective)
        {
            // Both are declared outside the try block so that the finally block can release
            // whatever was fetched, including a null when a lookup failed.
            DSO.MDStore mdStore = null;
            DSO.MDStore database = null;

            try
            {
                database = this.GetDsoDatabase(databaseName);
                // A missing cube name is expected to surface as an exception from Item rather than
                // as null, which is why the catch decides the result.
                mdStore = (DSO.MDStore)database.MDStores.Item(cubeName);
                return mdStore != null;
            }
            catch (Exception)
            {
                // With evaluateIsPerspective true any failure, including a missing database,
                // becomes false; with false the original exception is rethrown unchanged.
                if (evaluateIsPerspective)
                {
                    return false;
                }

                throw;
            }
            finally
            {
                ReleaseSafe(new object[] { mdStore, database });
            }
        }

        #endregion

        #region Database

        /// <summary>
        /// Performs the credentials databases.
        /// </summary>
        private void PerformCredentialsDatabases(object parameter)
        {
            ThreadParameterSecurity threadParameter = (ThreadParameterSecurity)parameter;
            WindowsImpersonationContext context = threadParameter.Identity.Impersonate();

            OlapDataPortalParameterSecurityDatabases realParam =
                (OlapDataPortalParameterSecurityDatabases)threadParameter.Parameter;

            // Lists every database on the server; each name is used as both key and value.
            CollectionInfo cInfo = new CollectionInfo();

            try
            {
                switch (realParam.ConnectionInfo.ServerInfo.ServerVersion)
                {
                    case ASServerVersion.as2000:
                        if (this._dsoServer.State != DSO.ServerStates.stateConnected)
                        {
                            this._dsoServer.Connect(realParam.ConnectionInfo.ServerInfo.Server);
                        }

                        foreach (DSO.MDStore db in this._dsoServer.MDStores)
                        {
                            string name = db.Name;
                            // Only the name is copied out before the COM object is released, so
                            // the collection holds no references to DSO objects.
                            cInfo.Items.Add(name, name);

                            ReleaseSafe(new object[] { db });
                        }

                        realParam.CollectionInfo = cInfo;
                        break;
                    case ASServerVersion.as2005:
                        if (!this._amoServer.Connected)
                        {
                            this._amoServer.Connect(realParam.ConnectionInfo.ServerInfo.Server);
                        }

                        foreach (AMO.Database db in this._amoServer.Databases)
                        {
                            string name = db.Name;
                            cInfo.Items.Add(name, name);
                        }

                        realParam.CollectionInfo = cInfo;
                        break;
                }
            }
            catch (Exception ex)
            {
                threadParameter.Exception = RealTypeForException(ex);
            }
            finally
            {
                context.Undo();
                threadParameter.Event.Set();
            }
        }

        #endregion

        #region Dimension

        /// <summary>
        /// Performs the credentials dimensions.
        /// </summary>
        private void PerformCredentialsDimensions(object parameter)
        {
            ThreadParameterSecurity threadParameter = (ThreadParameterSecurity)parameter;
            WindowsImpersonationContext context = threadParameter.Identity.Impersonate();

            OlapDataPortalParameterSecurityDimensions realParam =
                (OlapDataPortalParameterSecurityDimensions)threadParameter.Parameter;

            CollectionInfo cInfo = new CollectionInfo();

            try
            {
                switch (realParam.ConnectionInfo.ServerInfo.ServerVersion)
                {
                    case ASServerVersion.as2000:
                        if (this._dsoServer.State != DSO.ServerStates.stateConnected)
                        {
                            this._dsoServer.Connect(realParam.ConnectionInfo.ServerInfo.Server);
                        }

                        // The database MDStore is replaced by the cube MDStore when a cube is
                        // named, so dimensions come from the cube; otherwise they come from the
                        // database.
                        DSO.MDStore mdStore = this.GetDsoDatabase(realParam.Database);

                        if (realParam.Cube != null)
                        {
                            mdStore = this.GetCube(realParam.Cube, mdStore);
                        }

                        SecurityDimensionKind kind = realParam.SecurityDimensionKind;

                        foreach (DSO.Dimension dim in mdStore.Dimensions)
                        {
                            // sdkAny takes every dimension, sdkShared only shared ones, and
                            // sdkPrivate only those not shared; any other kind takes none.
                            if (kind == SecurityDimensionKind.sdkAny ||
                                (kind == SecurityDimensionKind.sdkShared && dim.IsShared) ||
                                (kind == SecurityDimensionKind.sdkPrivate && !dim.IsShared))
                            {
                                string name = dim.Name;
                                // The key keeps the full name and the value drops everything up to
                                // the first caret, so Sales^Store shows as Store. A name without a
                                // caret gives IndexOf -1, so the start index is 0 and the whole
                                // name is kept.
                                string items = dim.IsShared ? name : name.Substring(name.IndexOf('^') + 1);
                                cInfo.Items.Add(name, items);
                            }

                            ReleaseSafe(new object[] { dim });
                        }

                        // Releases whichever MDStore the variable holds at this point, the cube
                        // when one was named and the database otherwise.
                        ReleaseSafe(new object[] { mdStore });
                        realParam.CollectionInfo = cInfo;

                        break;
                    case ASServerVersion.as2005:
                        // On as2005 a request for private dimensions always returns an empty
                        // collection without contacting the server.
                        if (realParam.SecurityDimensionKind == SecurityDimensionKind.sdkPrivate)
                        {
                            realParam.CollectionInfo = cInfo;
                        }
                        else
                        {
                            if (!this._amoServer.Connected)
                            {
                                this._amoServer.Connect(realParam.ConnectionInfo.ServerInfo.Server);
                            }

                            AMO.Database amoDb = this.GetDatabase(realParam.Database);

                            if (realParam.Cube != null)
                            {
                                AMO.Cube amoCube = this.GetCube(realParam.Cube, amoDb);

                                // With a cube, only cube dimensions marked Visible are listed;
                                // without one, every database dimension is listed with no
                                // visibility filter.
                                foreach (AMO.CubeDimension dim in amoCube.Dimensions)
                                {
                                    if (dim.Visible)
                                    {
                                        string name = dim.Name;
                                        cInfo.Items.Add(name, name);
                                    }
                                }
                            }
                            else
                            {
                                foreach (AMO.Dimension dim in amoDb.Dimensions)
                                {
                                    string name = dim.Name;
                                    cInfo.Items.Add(name, name);
                                }
                            }

                            realParam.CollectionInfo = cInfo;
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                threadParameter.Exception = RealTypeForException(ex);
            }
            finally
            {
                context.Undo();
                threadParameter.Event.Set();
            }
        }

        /// <summary>
        /// Performs the credentials hierarchies.
        /// </summary>
        private void PerformCredentialsHierarchies(object parameter)
        {
            ThreadParameterSecurity threadParameter = (ThreadParameterSecurity)parameter;
            WindowsImpersonationContext context = threadParameter.Identity.Impersonate();

            OlapDataPortalParameterSecurityHierarchies realParam =
                (OlapDataPortalParameterSecurityHierarchies)threadParameter.Parameter;

            CollectionInfo cInfo = new CollectionInfo();

            try
            {
                switch (realParam.ConnectionInfo.ServerInfo.ServerVersion)
                {
                    // On as2000 no hierarchies are read; the result is an empty collection.
                    case ASServerVersion.as2000:
                        realParam.CollectionInfo = cInfo;
                        break;
                    case ASServerVersion.as2005:
                        if (!this._amoServer.Connected)
                        {
                            this._amoServer.Connect(realParam.ConnectionInfo.ServerInfo.Server);
                        }

                        AMO.Database amoDb = this.GetDatabase(realParam.Database);
                        AMO.Cube amoCube = null;

                        if (realParam.Cube != null)
                        {
                            amoCube = this.GetCube(realParam.Cube, amoDb);
                        }

                        // A named cube resolves the dimension through its cube dimension;
                        // otherwise the dimension is looked up by name in the database.
                        AMO.Dimension amoDim = amoCube == null ? amoDb.Dimensions.GetByName(realParam.Dimension) : amoCube.Dimensions.GetByName(realParam.Dimension).Dimension;

                        // The two kind checks combine as follows: shkAttributeAndHierarchy lists
                        // attributes only, shkCustom lists hierarchies only, and any other kind
                        // lists both, hierarchies first.
                        if (realParam.SecurityHierarchyKind != SecurityHierarchyKind.shkAttributeAndHierarchy)
                        {
                            foreach (AMO.Hierarchy hier in amoDim.Hierarchies)
                            {
                                string name = hier.Name;
                                cInfo.Items.Add(name, name);
                            }
                        }

                        if (realParam.SecurityHierarchyKind != SecurityHierarchyKind.shkCustom)
                        {
                            foreach (AMO.DimensionAttribute attr in amoDim.Attributes)
                            {
                                // Attributes are filtered by IsEditableAttribute, so only
                                // attributes it accepts for this dimension appear.
                                if (IsEditableAttribute(amoDim, attr))
                                {
                                    string name = attr.Name;
                                    cInfo.Items.Add(name, name);
                                }
                            }
                        }

                        realParam.CollectionInfo = cInfo;
                        break;
                }
            }
            catch (Exception ex)
            {
                threadParameter.Exception = RealTypeForException(ex);
            }
            finally
            {
                context.Undo();
                threadParameter.Event.Set();
            }
        }

        /// <summary>
        /// Performs the credentials levels.
        /// </summary>
        private void PerformCredentialsLevels(object parameter)
        {
            ThreadParameterSecurity threadParameter = (ThreadParameterSecurity)parameter;
            WindowsImpersonationContext context = threadParameter.Identity.Impersonate();

            OlapDataPortalParameterSecurityLevels realParam =
                (OlapDataPortalParameterSecurityLevels)threadParameter.Parameter;

            // Level names collect in a list that becomes the Levels array. A version that no case
            // handles yields an empty array, and an exception leaves Levels unchanged.
            List<string> arChannel = new List<string>();

            try
            {
                switch (realParam.ConnectionInfo.ServerInfo.ServerVersion)
                {
                    case ASServerVersion.as2000:
                        if (this._dsoServer.State != DSO.ServerStates.stateConnected)
                        {
                            this._dsoServer.Connect(realParam.ConnectionInfo.ServerInfo.Server);
                        }

                        DSO.MDStore db = this.GetDsoDatabase(realParam.Database);
                        DSO.Dimension dimension = this.GetDimension(realParam.Dimension, db);

                        // On as2000 every level of the named database dimension is listed in
                        // collection order.
                        foreach (DSO.Level lvl in dimension.Levels)
                        {
                            arChannel.Add(lvl.Name);

                            ReleaseSafe(new object[] { lvl });
                        }

                        ReleaseSafe(new object[] { dimension, db });
                        break;
                    case ASServerVersion.as2005:
                        // On as2005 no server call is made; the last dotted part of the hierarchy
                        // name becomes the single level. For [Date].[Calendar], LastIndexOf gives
                        // the last dot, Substring gives [Calendar], and the two trims give
                        // Calendar. A name without a dot gives -1, so the whole string is trimmed.
                        arChannel.Add(realParam.Hierarchy.Substring(realParam.Hierarchy.LastIndexOf(".") + 1).Trim(']').Trim('['));
                        break;
                }

                realParam.Levels = arChannel.ToArray();
            }
            catch (Exception ex)
            {
                threadParameter.Exception = RealTypeForException(ex);
            }
            finally
            {
                context.Undo();
                threadParameter.Event.Set();
            }
        }

        #endregion

        #region Role

        /// <summary>
        /// Performs the drop roles.
        /// </summary>
        private void PerformDropRoles(object parameter)
        {
            ThreadParameterSecurity threadParameter = (ThreadParameterSecurity)parameter;
            WindowsImpersonationContext context = threadParameter.Identity.Impersonate();

            OlapDataPortalParameterSecurityRoles realParam =
                (OlapDataPortalParameterSecurityRoles)threadParameter.Parameter;

            try
            {
                switch (realParam.ConnectionInfo.ServerInfo.ServerVersion)
                {
                    case ASServerVersion.as2000:
                        if (this._dsoServer.State != DSO.ServerStates.stateConnected)
                        {
                            this._dsoServer.Connect(realParam.ConnectionInfo.ServerInfo.Server);
                        }

                        DSO.MDStore asDb = this.GetDsoDatabase(realParam.Database);
                        // asTgt stays null when no cube is named; the removal logic then works on
                        // the database roles alone.
                        DSO.MDStore asTgt = null;

                        if (!string.IsNullOrEmpty(realParam.Cube))
                        {
                            asTgt = this.GetCube(realParam.Cube, asDb);
                        }

                        foreach (string role in realParam.RoleNames)
                        {
                            // Every requested role is recorded with its server and database,
                            // whether or not it exists, so the caller gets one entry per role.
                            realParam.InfoForConnectionRemoval.Add(new string[] { role,
                                realParam.ConnectionInfo.ServerInfo.Server, realParam.Database });

                            // The role is removed from the target cube first, so the scan below no
                            // longer finds it there.
                            if (asTgt != null && asTgt.Roles.Find(role))
                            {
                                asTgt.Roles.Remove(role);
                            }

                            // When a cube was named, the database-level role is kept if any cube
                            // in the database still has the role. Without a cube the flag stays
                            // true and the role is removed from the database outright.
                            bool isServerRole = true;

                            if (asTgt != null)
                            {
                                foreach (DSO.MDStore mdStore in asDb.MDStores)
                                {
                                    if (mdStore.Roles.Find(role))
                                    {
                                        isServerRole = false;

                                        break;
                                    }
                                }
                            }

                            if (isServerRole && asDb.Roles.Find(role))
                            {
                                asDb.Roles.Remove(role);
                            }
                        }

                        // Changes are committed with Update, cube before database, and only after
                        // all roles have been processed.
                        if (asTgt != null)
                        {
                            asTgt.Update();
                        }

                        asDb.Update();
                        ReleaseSafe(new object[] { asTgt, asDb });
                        break;
                    case ASServerVersion.as2005:
                        if (!this._amoServer.Connected)
                        {
                            this._amoServer.Connect(realParam.ConnectionInfo.ServerInfo.Server);
                        }

                        AMO.Database amoDb = this.GetDatabase(realParam.Database);
                        AMO.Cube amoCube = null;

                        if (realParam.Cube != null)
                        {
                            amoCube = this.GetCube(realParam.Cube, amoDb);
                        }

                        foreach (string role in realParam.RoleNames)
                        {
                            realParam.InfoForConnectionRemoval.Add(new string[] { role,
                                realParam.ConnectionInfo.ServerInfo.Server, realParam.Database });

                            // Roles are looked up by name; a name that is not found is skipped
                            // without error.
                            AMO.Role amoRole = amoDb.Roles.FindByName(role);

                            if (amoRole != null)
                            {
                                // With a cube named, only that role's cube permission and its data
                                // source permission are dropped and the role itself remains.
                                // Without a cube, the whole role is dropped from the database.
                                if (amoCube != null)
                                {
                                    AMO.CubePermission amoCubePerm = amoCube.CubePermissions.FindByRole(amoRole.ID);

                                    if (amoCubePerm != null)
                                    {
                                        amoCubePerm.Drop(AMO.DropOptions.AlterOrDeleteDependents);
                                    }

                                    // The data source permission is looked up on the cube's data
                                    // source, so removing the role's cube access also removes its
                                    // data source permission for that role.
                                    AMO.DataSourcePermission amoDSPerm =
                                        amoCube.DataSource.DataSourcePermissions.FindByRole(amoRole.ID);

                                    if (amoDSPerm != null)
                                    {
                                        amoDSPerm.Drop(AMO.DropOptions.AlterOrDeleteDependents);
                                    }
                                }
                                else
                                {
                                    amoRole.Drop(AMO.DropOptions.AlterOrDeleteDependents);
                                }
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                threadParameter.Exception = RealTypeForException(ex);
            }
            finally
            {
                context.Undo();
                threadParameter.Event.Set();
            }
        }

        #endregion

        #region Utility Methods

        /// <summary>
        /// Scans results in order and returns true at the first result with any XmlaError message,
        /// handing that whole result back. A null collection, or one with only non-error messages
        /// such as warnings, returns false with errorResult null.
        /// </summary>
        private static bool HasError(AMO.XmlaResultCollection collection, out AMO.XmlaResult errorResult)
        {
            errorResult = null;

            if (collection != null)
            {
                foreach (AMO.XmlaResult result in collection)
                {
                    foreach (AMO.XmlaMessage msg in result.Messages)
                    {
                        if (msg is AMO.XmlaError)
                        {
                            errorResult = result;
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        #endregion
    }
}
