using System.Collections;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;

namespace FrameworkBase.Utils
{
	/// <summary>
	/// .NET remoting helpers of the OLAP process pool (IPC channels between the web process and its executor processes).
	/// </summary>
	public static class RemotingUtils
	{
		/// <summary>
		/// An IPC channel named aName + aID with binary formatting (full type filter). With aPort other than 0 it also
		/// listens, on port name "aName + aID:aPort" (URLs ipc://aName+aID:aPort/...); with 0 it only calls out.
		/// </summary>
		public static IChannel ChannelGet(int aID, int aPort, string aName)
		{
			Hashtable tProperties = new Hashtable();
			tProperties["name"] = aName + aID;
			BinaryServerFormatterSinkProvider tServerProvider = null;
			if (aPort != 0)
			{
				tProperties["portName"] = aName + aID + ":" + aPort;
				tServerProvider = new BinaryServerFormatterSinkProvider();
				tServerProvider.TypeFilterLevel = TypeFilterLevel.Full;
			}
			return new IpcChannel(tProperties, new BinaryClientFormatterSinkProvider(), tServerProvider);
		}
	}
}
