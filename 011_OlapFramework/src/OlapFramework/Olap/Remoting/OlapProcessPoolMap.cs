/*
 * Holds the olapProcessPool configuration section: pool limits, timing and timeout values with
 * their validated ranges, optional account settings, and the two executable paths. After the
 * section is deserialized, PostDeserialize turns the configured command lines into full paths.
 * These are rooted at the web application's bin path or, failing that, at the entry assembly's
 * directory. Instance caches the loaded section unless AllowCachedInstance is false, and Clear
 * forces a reload.
 */
namespace OlapFramework.Olap.Remoting {
  using System;
  using System.Configuration;
  using System.IO;
  using System.Reflection;

  using FrameworkBase;
  using FrameworkBase.Exceptions;
  using FrameworkBase.Config;
  using FrameworkBase.Utils;

  public class OlapProcessPoolMap : ConfigMapBase {
    public const string SECTION_NAME = "olapProcessPool";

    private static OlapProcessPoolMap _Instance;

    /// <summary>
    /// Resolved full paths set by PostDeserialize; they stay null when post-deserialize actions are
    /// disabled.
    /// </summary>
    private string _CommandLine;
    private string _CommandLinex64;

    public OlapProcessPoolMap() {
    }

    protected override void PostDeserialize() {
      base.PostDeserialize();
      // Returning here leaves CommandLine and CommandLinex64 null, so only the raw
      // CommandLineConfig values are available.
      if (!AllowPostDeserializeActions) return;

      if (FrameworkBaseDefs.WebAppBinPath != null)
        _CommandLine = FrameworkBaseDefs.WebAppBinPath;
      else {
        // Used only when WebAppBinPath is null. A null entry assembly, which happens when the
        // process was not started from a managed executable, leaves no directory to use.
        Assembly assembly = Assembly.GetEntryAssembly();
        if (assembly != null) {
          _CommandLine = Path.GetDirectoryName(assembly.Location) + "\\";
        } else {
          // The inner configuration error names the config file with line -1 and is wrapped as an
          // ExceptionFramework of kind Configuration.
          ConfigurationErrorsException configurationErrorsException = new ConfigurationErrorsException("Cannot locate the directory where OlapExecutor must reside.", SystemUtils.ConfigFile, -1);
          throw new ExceptionFramework("Configuration error.", configurationErrorsException, ExceptionKind.Configuration);
        }
      }
      // The x64 path must be built first, while _CommandLine still holds the base directory,
      // because the next line overwrites it. For example, a base of "C:\app\bin\" and a
      // commandLine of "exec\run.exe" yield "C:\app\bin\exec\run.exe". Path.Combine returns an
      // absolute configured path unchanged.
      _CommandLinex64 = Path.Combine(_CommandLine, CommandLinex64Config);
      _CommandLine = Path.Combine(_CommandLine, CommandLineConfig);
    }

    /// <summary>
    /// Resets the shared static cache, not just this object, so the next Instance read reloads the
    /// section.
    /// </summary>
    public void Clear() {
      _Instance = null;
    }

    private const string P_busyWaitTime = "busyWaitTime";
    [ConfigurationProperty(P_busyWaitTime, DefaultValue=20)]
    [IntegerValidator(MinValue=0, MaxValue=Int32.MaxValue)]
    public int BusyWaitTime {
      get { return (int)this[P_busyWaitTime]; }
      set { this[P_busyWaitTime] = value; }
    }
    
    private const string P_cleanseInterval = "cleanseInterval";
    [ConfigurationProperty(P_cleanseInterval, DefaultValue=300)]
    [IntegerValidator(MinValue=0, MaxValue=Int32.MaxValue)]
    public int CleanseInterval {
      get { return (int)this[P_cleanseInterval]; }
      set { this[P_cleanseInterval] = value; }
    }
    
    private const string P_commandLine = "commandLine";
    /// <summary>
    /// Required, so loading fails when commandLine is absent; commandLinex64 is optional.
    /// </summary>
    [ConfigurationProperty(P_commandLine, IsRequired=true)]
    public string CommandLineConfig {
      get { return (string)this[P_commandLine]; }
      set { this[P_commandLine] = value; }
    }

    private const string P_commandLinex64 = "commandLinex64";
    [ConfigurationProperty(P_commandLinex64, IsRequired=false)]
    public string CommandLinex64Config {
      get { return (string)this[P_commandLinex64]; }
      set { this[P_commandLinex64] = value; }
    }

    private const string P_domain = "domain";
    [ConfigurationProperty(P_domain, IsRequired=false)]
    public string Domain {
      get { return (string)this[P_domain]; }
      set { this[P_domain] = value; }
    }
    
    public static OlapProcessPoolMap Instance {
      get {
        // Same caching rule as the other section maps: the section is reread on every access when
        // AllowCachedInstance is false.
        if (_Instance == null || ! AllowCachedInstance) {
          _Instance = (OlapProcessPoolMap)InstanceGet(SECTION_NAME);       
        } 
        return _Instance;
      }
    }      

    /// <summary>
    /// Login, Password and Domain are all optional and have no default value in this section.
    /// </summary>
    private const string P_login = "login";
    [ConfigurationProperty(P_login, IsRequired=false)]
    public string Login {
      get { return (string)this[P_login]; }
      set { this[P_login] = value; }
    }
        
    /// <summary>
    /// Defaults to the validator's upper bound, Int32.MaxValue.
    /// </summary>
    private const string P_maxCount = "maxCount";
    [ConfigurationProperty(P_maxCount, DefaultValue=Int32.MaxValue)]
    [IntegerValidator(MinValue=0, MaxValue=Int32.MaxValue)]
    public int MaxCount {
      get { return (int)this[P_maxCount]; }
      set { this[P_maxCount] = value; }
    }
    
    /// <summary>
    /// Accepted range is 32 to 2048 with a default of 256; MaxSizeSecurity below has the same
    /// bounds.
    /// </summary>
    private const string P_maxSizeMD = "maxSizeMD";
    [ConfigurationProperty(P_maxSizeMD, DefaultValue=256)]
    [IntegerValidator(MinValue=32, MaxValue=2048)]
    public int MaxSizeMD {
      get { return (int)this[P_maxSizeMD]; }
      set { this[P_maxSizeMD] = value; }
    }
    
    private const string P_maxSizeSecurity = "maxSizeSecurity";
    [ConfigurationProperty(P_maxSizeSecurity, DefaultValue=256)]
    [IntegerValidator(MinValue=32, MaxValue=2048)]
    public int MaxSizeSecurity {
      get { return (int)this[P_maxSizeSecurity]; }
      set { this[P_maxSizeSecurity] = value; }
    }
    
    private const string P_password = "password";
    [ConfigurationProperty(P_password, IsRequired=false)]
    public string Password {
      get { return (string)this[P_password]; }
      set { this[P_password] = value; }
    }

    private const string P_pingDelta = "pingDelta";
    [ConfigurationProperty(P_pingDelta, DefaultValue=30)]
    [IntegerValidator(MinValue=0, MaxValue=Int32.MaxValue)]
    public int PingDelta {
      get { return (int)this[P_pingDelta]; }
      set { this[P_pingDelta] = value; }
    }

    private const string P_pingInterval = "pingInterval";
    [ConfigurationProperty(P_pingInterval, DefaultValue=120)]
    [IntegerValidator(MinValue=0, MaxValue=Int32.MaxValue)]
    public int PingInterval {
      get { return (int)this[P_pingInterval]; }
      set { this[P_pingInterval] = value; }
    }
    
    private const string P_timeoutDrillthrough = "timeoutDrillthrough";
    [ConfigurationProperty(P_timeoutDrillthrough, DefaultValue=300)]
    [IntegerValidator(MinValue=0, MaxValue=3600)]
    public int TimeoutDrillthrough {
      get { return (int)this[P_timeoutDrillthrough]; }
      set { this[P_timeoutDrillthrough] = value; }
    }
    
    private const string P_timeoutIdle = "timeoutIdle";
    [ConfigurationProperty(P_timeoutIdle, DefaultValue=1200)] // default = 20 minutes
    [IntegerValidator(MinValue=0, MaxValue=21600)] // max=6 hours
    public int TimeoutIdle {
      get { return (int)this[P_timeoutIdle]; }
      set { this[P_timeoutIdle] = value; }
    }
       
    private const string P_timeoutWorking = "timeoutWorking";
    [ConfigurationProperty(P_timeoutWorking, DefaultValue=3600)] // default = 60 minutes
    [IntegerValidator(MinValue=0, MaxValue=12*3600)] // max=12 hours
    public int TimeoutWorking {
      get { return (int)this[P_timeoutWorking]; }
      set { this[P_timeoutWorking] = value; }
    }

    /// <summary>
    /// Returns the resolved path from PostDeserialize, unlike CommandLineConfig, which returns the
    /// raw configured text.
    /// </summary>
    public string CommandLine {
      get { return _CommandLine; }
    }

    public string CommandLinex64 {
      get { return _CommandLinex64; }
    }
  }

}
