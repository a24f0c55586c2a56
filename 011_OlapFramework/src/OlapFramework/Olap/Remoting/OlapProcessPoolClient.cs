/*
 * Supplies one shared client whose OlapProcessPool is either a plain in-process pool or a remoting
 * proxy reached over IPC. The private constructor copies the channel name and the remoting switch
 * from OlapProcessPoolClientMap. Instance and OlapProcessPool each build their object on first
 * access and reuse it afterwards.
 */
namespace OlapFramework.Olap.Remoting {
  using System;
  using System.Diagnostics;
  using System.Runtime.Remoting.Channels;


  public class OlapProcessPoolClient {
    private static OlapProcessPoolClient _Instance;

    private OlapProcessPool _OlapProcessPool;
    private OlapProcessPool OlapProcessPool_Get() {
      // With remoting off, no channel is registered and a local pool is returned.
      if (!UseRemoting) return new OlapProcessPool() { UseRemoting = false };

      int idprocess = Process.GetCurrentProcess().Id;
      IChannel channel = FrameworkBase.Utils.RemotingUtils.ChannelGet(idprocess, idprocess, "w3wp");

      ChannelServices.RegisterChannel(channel, false);

      return (OlapProcessPool)Activator.GetObject(
                                  typeof(OlapProcessPool),
                                  string.Format(
                                    "ipc://{0}{2}:{3}/{1}", 
                                    IPChannel, 
                                    OlapProcessPool.REMOTING_NAME, 
                                    0, 
                                    0)
                                    ); 
     
    }

    private OlapProcessPoolClient() {
      OlapProcessPoolClientMap map = OlapProcessPoolClientMap.Instance;
      IPChannel = map.IPChannel;
      ParametersSet(map.UseRemoting);
    }

    public OlapProcessPool OlapProcessPool {
      get { return _OlapProcessPool ?? (_OlapProcessPool = OlapProcessPool_Get()); }
    }
    public static OlapProcessPoolClient Instance {
      get { return _Instance ?? (_Instance = new OlapProcessPoolClient());  }
    }
    public string IPChannel {
      get;
      set;
    }
    public bool UseRemoting {
      get;
      private set;
    }

    private void ParametersSet(bool useRemoting) {
      UseRemoting = useRemoting;      
    }

  }

}
