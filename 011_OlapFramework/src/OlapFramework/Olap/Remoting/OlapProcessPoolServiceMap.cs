/*
 * Exposes the olapProcessPoolService configuration section, which supplies only the IPC channel
 * name, with the same cached Instance and Clear pattern as the other section maps.
 */
namespace OlapFramework.Olap.Remoting {
  using System.Configuration;

  using FrameworkBase.Config;

  public class OlapProcessPoolServiceMap : ConfigMapBase {
    public const string SECTION_NAME = "olapProcessPoolService";

    private static OlapProcessPoolServiceMap _Instance;

    public OlapProcessPoolServiceMap() {
    }

    public void Clear() {
      _Instance = null;
    }

    private const string P_ipChannel = "ipChannel";
    /// <summary>
    /// The attribute is marked required, so loading fails if ipChannel is missing even though an
    /// empty default is declared.
    /// </summary>
    [ConfigurationProperty(P_ipChannel, IsRequired=true, DefaultValue="")]
    public string IPChannel {
      get { return (string)this[P_ipChannel]; }
      set { this[P_ipChannel] = value; }
    }

    public static OlapProcessPoolServiceMap Instance {
      get {
        if (_Instance == null || ! AllowCachedInstance) {
          _Instance = (OlapProcessPoolServiceMap)InstanceGet(SECTION_NAME);       
        } 
        return _Instance;
      }
    }
  }

}
