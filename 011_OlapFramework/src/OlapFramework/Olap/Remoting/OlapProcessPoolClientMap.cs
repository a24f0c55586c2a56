/*
 * Exposes the olapProcessPoolClient configuration section, which gives the IPC channel name and
 * the remoting switch that OlapProcessPoolClient reads.
 */
namespace OlapFramework.Olap.Remoting {
  using System.Configuration;

  using FrameworkBase.Config;

  public class OlapProcessPoolClientMap : ConfigMapBase {
    public const string SECTION_NAME = "olapProcessPoolClient";

    private static OlapProcessPoolClientMap _Instance;

    public OlapProcessPoolClientMap() {
    }

    /// <summary>
    /// Drops the cached section so the next Instance read loads it again.
    /// </summary>
    public void Clear() {
      _Instance = null;
    }

    private const string P_ipChannel = "ipChannel";
    [ConfigurationProperty(P_ipChannel, DefaultValue="")]
    public string IPChannel {
      get { return (string)this[P_ipChannel]; }
      set { this[P_ipChannel] = value; }
    }

    private const string P_useRemoting = "useRemoting";
    [ConfigurationProperty(P_useRemoting, IsRequired=false)]
    public bool UseRemoting {
      get { return (bool)this[P_useRemoting]; }
      set { this[P_useRemoting] = value; }
    }

    public static OlapProcessPoolClientMap Instance {
      get {
        // The section is reloaded on every read when AllowCachedInstance is false, and otherwise
        // only on the first read or after Clear.
        if (_Instance == null || ! AllowCachedInstance) {
          _Instance = (OlapProcessPoolClientMap)InstanceGet(SECTION_NAME);       
        } 
        return _Instance;
      }
    }      
  }

}
