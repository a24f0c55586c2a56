/*
 * Wraps one pooled OLAP executor, which runs either in this process or in a separate child process
 * reached over IPC remoting. For a child process, the constructor starts the executable named in
 * the OlapProcessPoolMap settings and waits until the child creates a global mutex named with its
 * process ID. It then registers a channel and gets a proxy at an ipc URL built from that ID. The
 * public constructors initialize the executor for MD or security work and unregister the channel
 * if that throws. The item also records creation, last-use and state-change times, an error flag
 * and performance state, and on disposal kills the executor and deletes its active file.
 */
using System;

using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.InteropServices;
using System.Diagnostics;

using Microsoft.Win32;

using FrameworkBase.Utils;
using FrameworkBase.Log;

using OlapFramework.Olap.Remoting;
using FrameworkBase.Exceptions;

using System.ComponentModel;
using System.Security;
using System.IO;
using System.Threading;

namespace OlapFramework.Olap.Server
{
    //---------------------------------

    class OlapProcessPoolItem : IDisposable
    {
        #region Fields
        /// <summary>
        /// Remains null for an in-process executor.
        /// </summary>
        IChannel _Channel;
        OlapConnectionInfo _OlapConnectionInfo;
        OlapRemotingExecutor _Executor;
        Guid _Id;
        bool _IsDisposed;
        bool _IsSecurity;
        public bool _IsErrorous;
        /// <summary>
        /// Reset by UsingDateMake; IdleTimeSec measures from it.
        /// </summary>
        DateTime _UsingDate = DateTime.Now;
        DateTime _CreationDate = DateTime.Now;
        /// <summary>
        /// Remains 0 for an in-process executor.
        /// </summary>
        int _ProcessId;
        OlapRemotingExecutorPerfomanceState _OlapRemotingExecutorPerfomanceState;
        /// <summary>
        /// Cache for IsCheckHighLoad, filled on the first read.
        /// </summary>
        bool? _CheckHighLoad;
        ExecutorEntityState _State;
        DateTime _StateDate = DateTime.Now;
        #endregion

        #region Constructors
        /// <summary>
        /// Shared by both public constructors. For a child process the order matters: the process
        /// and its mutex must exist before the channel and proxy are created, because both names
        /// contain its process ID.
        /// </summary>
        private OlapProcessPoolItem(OlapConnectionInfo OlapConnectionInfo, bool IsLocalCubeProcess)
        {
            // Must be assigned before _NewProcessIdGet, because IsCheckHighLoad reads the
            // connection type and version.
            this._OlapConnectionInfo = OlapConnectionInfo;
            if (IsLocalCubeProcess)
            {
                this._ProcessId = this._NewProcessIdGet();
                this._Channel = RemotingUtils.ChannelGet(this._ProcessId, 0, "OlapExecutor");
                ChannelServices.RegisterChannel(this._Channel, false);
                this._Executor = (OlapRemotingExecutor)Activator.GetObject(typeof(OlapRemotingExecutor), "ipc://" + ("OlapExecutor" + this._ProcessId + ":" + this._ProcessId) + "/RemotingServer");
            }
            else
            {
                this._Executor = new OlapRemotingExecutor();
            }
        }
        public OlapProcessPoolItem(OlapConnectionInfo OlapConnectionInfo, ConnectionString ConnectionString, string localPath, int timeOut, int generationCheckTimeout, int generationProcessingTimeout, int generationSynchTimeout, bool IsLocalCubeProcess)
            : this(OlapConnectionInfo, IsLocalCubeProcess)
        {
            this._IsSecurity = false;
            try
            {
                this._Executor.InitializeMD(ConnectionString, OlapConnectionInfo, localPath, timeOut, generationCheckTimeout, generationProcessingTimeout, generationSynchTimeout, IsLocalCubeProcess);
            }
            catch
            {
                // Only child-process items have a channel to unregister; rethrowing means the
                // caller never receives a half-initialized item.
                if (this._Channel != null)
                    ChannelServices.UnregisterChannel(this._Channel);
                throw;
            }
        }
        public OlapProcessPoolItem(OlapConnectionInfo OlapConnectionInfo, ConnectionString ConnectionString, int timeOut, int generationCheckTimeout, int generationProcessingTimeout, int generationSynchTimeout, bool IsLocalCubeProcess)
            : this(OlapConnectionInfo, IsLocalCubeProcess)
        {
            // Marks this item as a security executor rather than an MD one.
            this._IsSecurity = true;
            try
            {
                this._Executor.InitializeSecurity(ConnectionString, OlapConnectionInfo, timeOut, generationCheckTimeout, generationProcessingTimeout, generationSynchTimeout, IsLocalCubeProcess);
            }
            catch
            {
                if (this._Channel != null)
                    ChannelServices.UnregisterChannel(this._Channel);
                throw;
            }
        }
        #endregion

        #region Misc functions
        /// <summary>
        /// With no login, calls CreateProcess with empty security attributes, no handle inheritance
        /// and creationFlags ORed with 32. Otherwise calls CreateProcessWithLogonW with the given
        /// credentials. The window style and directory are passed only on the logon path.
        /// </summary>
        private static bool _CreateProcess(string login, string domain, string password,
                                           int logonFlags, string applicationName, string commandLine,
                                           int creationFlags, int windowStyle, string directory,
                                           ref ProcessUtils.STARTUPINFO startupInfo, out ProcessUtils.PROCESS_INFORMATION processInformation)
        {
            TraceLevel msgLev = TraceLevel.Info;
            string msgOwn = "OlapProcessPoolItem.CreateProcess";
            // Logs user, application and command line, but not the password.
            Tracer.Write(msgLev, msgOwn, string.Format("User={1}\\{0} Application={2} CommandLine={3}", login, domain, applicationName, commandLine));
            if (string.IsNullOrEmpty(login))
            {
                ProcessUtils.SECURITY_ATTRIBUTES processAttributes = new ProcessUtils.SECURITY_ATTRIBUTES();
                ProcessUtils.SECURITY_ATTRIBUTES threadAttributes = new ProcessUtils.SECURITY_ATTRIBUTES();
                return ProcessUtils.CreateProcess(applicationName, commandLine, ref processAttributes, ref threadAttributes, false, 32 | creationFlags, IntPtr.Zero, null, ref startupInfo, out processInformation);
            }
            else
            {
                return ProcessUtils.CreateProcessWithLogonW(login, domain, password, logonFlags, applicationName, commandLine, creationFlags, windowStyle, directory, ref startupInfo, out processInformation);
            }
        }

        /// <summary>
        /// Copies each character into a new SecureString; an empty password gives an empty
        /// SecureString, and a null one throws when enumerated.
        /// </summary>
        private static SecureString _PasswordMake(string password)
        {
            SecureString ss = new SecureString();
            foreach (char c in password)
            {
                ss.AppendChar(c);
            }
            return ss;
        }

        private int _NewProcessIdGet()
        {
            // Process start always goes through the CreateProcess path below.
            return this._NewProcessIdReflection();
        }

        /// <summary>
        /// _NewProcessIdReflection
        /// </summary>
        private int _NewProcessIdReflection()
        {
            // Starts the executor process and returns its ID only once the child signals that it
            // is ready; throws if the start fails or the child does not signal in time.
            OlapProcessPoolMap map = OlapProcessPoolMap.Instance;

            ProcessUtils.STARTUPINFO si = new ProcessUtils.STARTUPINFO();

            // Нужно для запуска процессов пула с учетом DCOM
            // Если этой строчки нет, синхронизация процессов в листе не работает и появляются процессы - зомби
            si.lpDesktop = @"winsta0\default";


            string commandLine;
            // The x64 command line is used only when IsCheckHighLoad is true for an AS connection;
            // the working directory below always comes from CommandLine.
            if (OlapConnectionInfo.Type == OlapConnectionType.octAS)
            {
                if (IsCheckHighLoad)
                {
                    commandLine = map.CommandLinex64;
                }
                else
                {
                    commandLine = map.CommandLine;
                }
            }
            else
            {
                commandLine = map.CommandLine;
            }

            ProcessUtils.PROCESS_INFORMATION pi;
            // The application name is null, so the command line alone names the program to start.
            if (_CreateProcess(map.Login, map.Domain, map.Password, ProcessUtils.LOGON_NETCREDENTIALS_ONLY, null,
                               commandLine, 0, 0,
                                Path.GetDirectoryName(map.CommandLine), ref si, out pi))
            {
                // Readiness check: the child creates the mutex Global\OlapExecutor<pid>. Polling
                // runs every 100 ms and gives up after more than 1000 failed opens, about 100
                // seconds.
                bool mutexOpened = false;
                int errors = 0;
                do
                {
                    try
                    {
                        Mutex mt = Mutex.OpenExisting("Global\\" + ("OlapExecutor" + pi.dwProcessID));
                        mutexOpened = true;
                    }
                    catch
                    {
                        Thread.Sleep(100);
                        if ((++errors) > 1000)
                        {
                            string msgZeroError = string.Format("The process {0} started, but it is hanging (it cannot create mutex in 100 seconds).", map.CommandLine);
                            throw new ExceptionFramework(msgZeroError, new RemotingException(msgZeroError));
                        }

                    }
                } while (!mutexOpened);
            }
            else
            {
                // The error code is read right after the failed start and turned into readable
                // text; the password is left out of the message.
                int errCode = Marshal.GetLastWin32Error();
                Win32Exception w32ex = new Win32Exception(errCode);
                throw new ExceptionWin32(string.Format("Cannot run process {0}, directory {1}; Login={2};password=(hidden);domain={3}. Win32 error message: {4}", commandLine, Path.GetDirectoryName(map.CommandLine), map.Login, map.Domain, w32ex.Message));
            }
            // The returned ID fixes the channel name and remoting URL for this item.
            return pi.dwProcessID;
        }

        /// <summary>
        /// _NewProcessIdSystem
        /// </summary>
        private int _NewProcessIdSystem()
        {
            // Does the same job as _NewProcessIdReflection through Process.Start. Credentials are
            // applied only when login, domain and password are all non-empty, and UseShellExecute
            // must be false when a user name is set.
            OlapProcessPoolMap map = OlapProcessPoolMap.Instance;

            string commandLine;
            if (OlapConnectionInfo.Type == OlapConnectionType.octAS)
            {
                if (IsCheckHighLoad)
                {
                    commandLine = map.CommandLinex64;
                }
                else
                {
                    commandLine = map.CommandLine;
                }
            }
            else
            {
                commandLine = map.CommandLine;
            }

            try
            {
                ProcessStartInfo st = new ProcessStartInfo(commandLine);

                st.CreateNoWindow = true;
                // Here the working directory comes from the chosen command line itself.
                st.WorkingDirectory = Path.GetDirectoryName(commandLine);

                if (!string.IsNullOrEmpty(map.Login) && !string.IsNullOrEmpty(map.Domain) && !string.IsNullOrEmpty(map.Password))
                {
                    st.LoadUserProfile = false;
                    st.Password = OlapProcessPoolItem._PasswordMake(map.Password);
                    st.UserName = map.Login;
                    st.Domain = map.Domain;
                    st.UseShellExecute = false;
                }

                Process p2 = Process.Start(st);

                bool mutexOpened = false;
                int i = 0;
                do
                {
                    try
                    {
                        Mutex mt = Mutex.OpenExisting("Global\\" + ("OlapExecutor" + p2.Id));
                        mutexOpened = true;
                    }
                    catch
                    {
                        Thread.Sleep(100);
                        if ((++i) > 1000)
                        {
                            string msg = string.Format("The process {0} started, but it is hanging (it cannot create mutex in 100 seconds).", map.CommandLine);
                            throw new ExceptionFramework(msg, new RemotingException(msg));
                        }

                    }
                } while (!mutexOpened);

                return p2.Id;
            }
            catch (Win32Exception e)
            {
                throw new ExceptionWin32(string.Format("Cannot run process {0}, directory {1}; Login={2};password=(hidden);domain={3}. Win32 error message: {4}", commandLine, Path.GetDirectoryName(commandLine), map.Login, map.Domain, e.Message));
            }
        }

        #endregion
        #region Dispose
        /// <summary>
        /// Runs its body once, guarded by _IsDisposed. With disposing true, the executor is
        /// disposed and the channel unregistered, each in its own try so one failure does not block
        /// the other; _Kill runs in every case.
        /// </summary>
        internal void _Dispose(bool disposing)
        {
            if (!this._IsDisposed)
            {
                if (disposing)
                {
                    try
                    {
                        this._Executor.Dispose();
                    }
                    catch { }
                    try
                    {
                        // In-process items have no channel; any exception raised here is ignored.
                        ChannelServices.UnregisterChannel(this._Channel);
                    }
                    catch
                    { }
                    GC.SuppressFinalize(this);
                }
                this._Kill();
                this._IsDisposed = true;
            }
        }


        /// <summary>
        /// Asks for the executor's active file before killing it, since the executor cannot be
        /// asked afterwards, then deletes that file if it exists. Each step ignores its own errors.
        /// </summary>
        internal void _Kill()
        {
            string fileName = null;
            try
            {
                fileName = this._Executor.ActiveFileGet();
            }
            catch { }
            try
            {
                this._Executor.Kill();
            }
            catch
            { }
            try
            {
                if (fileName != null && File.Exists(fileName))
                    File.Delete(fileName);
            }
            catch
            { }
        }

        /// <summary>
        /// MarkAsErrorous
        /// </summary>
        internal void MarkAsErrorous()
        {
            // The flag is one-way; nothing in this class clears it.
            this._IsErrorous = true;
        }
        #endregion
        ~OlapProcessPoolItem() {this._Dispose(true); }

        #region IDisposable Members
        public void Dispose() {this._Dispose(true);}
        #endregion

        #region Properties
        public void UsingDateMake()
        {
            this._UsingDate = DateTime.Now;
        }


        public OlapConnectionInfo OlapConnectionInfo { get { return _OlapConnectionInfo; } set { _OlapConnectionInfo = value; } }

        /// <summary>
        /// Each read writes a trace entry saying whether the executor is null.
        /// </summary>
        public OlapRemotingExecutor Executor { get {

            TraceLevel msgLev = TraceLevel.Info;
            string msgOwn = "OlapProcessPoolItem._Executor.Get";
            Tracer.Write(msgLev, msgOwn, this._Executor == null ? "Excutor == null" : "Executor != null");

            return _Executor;
        } }
        public Guid Id { get { return _Id; } set { _Id = value; } }
        public bool IsSecurity { get { return _IsSecurity; } }
        public DateTime CreationDate { get { return _CreationDate; } set { _CreationDate = value; } }
        public bool IsErrorous { get { return _IsErrorous; } }
        public int ProcessId { get { return _ProcessId; } }

        /// <summary>
        /// Seconds since _CreationDate, which the CreationDate setter can move.
        /// </summary>
        public double LifeTimeSec()
        {
            var dateTimeNow = DateTime.Now;
            return (dateTimeNow - this._CreationDate).TotalSeconds;
        }

        public double IdleTimeSec()
        {
            var dateTimeNow = DateTime.Now;
            return (dateTimeNow - this._UsingDate).TotalSeconds;
        }

        public ExecutorEntityState StateGet() { return _State; }

        /// <summary>
        /// Also restarts the time StateTimeSec counts, so a Busy executor's working time starts at checkout.
        /// </summary>
        public void StateSet(ExecutorEntityState state)
        {
            this._State = state;
            this._StateDate = DateTime.Now;
        }

        /// <summary>
        /// Seconds since the last StateSet call, or since construction if it was never called.
        /// </summary>
        public double StateTimeSec()
        {
            return (DateTime.Now - this._StateDate).TotalSeconds;
        }

        public OlapRemotingExecutorPerfomanceState PerfomanceState { get { return _OlapRemotingExecutorPerfomanceState; } set { _OlapRemotingExecutorPerfomanceState = value; } }


        /// <summary>
        /// True only for an AS connection to an as2005 server when EnvironmentEx.IsWin32 is false.
        /// The value is computed once and cached, so later changes to OlapConnectionInfo do not
        /// change it.
        /// </summary>
        public bool IsCheckHighLoad
        {
            get
            {
                if (!_CheckHighLoad.HasValue)
                {
                    _CheckHighLoad = (this.OlapConnectionInfo.Type == OlapConnectionType.octAS && this.OlapConnectionInfo.ServerVersion == ASServerVersion.as2005 && (!EnvironmentEx.IsWin32));
                }

                return _CheckHighLoad.Value;
            }
        }
        #endregion
    }
    //---------------------------------
}
