using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Web.Services;
using System.Web.Services.Protocols;
using FrameworkBase.Utils;

namespace FrameworkBase.Business.DataPortal
{
	/// <summary>
	/// SOAP proxy of DataPortalWebServiceBase. Requests and answers travel binary-serialized, so parameters,
	/// results and exceptions keep their types; the ticket travels by ref.
	/// </summary>
	[WebServiceBinding(Name = "DataPortalServiceSoap", Namespace = DataPortalRemoteProxy.NAMESPACE)]
	public class DataPortalRemoteProxy : SoapHttpClientProtocolEx
	{
		public const string NAMESPACE = "DataPortalRemote";

		/// <summary>
		/// aTimeout in seconds.
		/// </summary>
		public DataPortalRemoteProxy(string aURL, int aTimeout)
		{
			Url = aURL;
			Timeout = aTimeout * 1000;
		}

		#region Methods
		internal static byte[] Serialize(object aObject)
		{
			using (MemoryStream tStream = new MemoryStream())
			{
				new BinaryFormatter().Serialize(tStream, aObject);
				return tStream.ToArray();
			}
		}

		internal static object Deserialize(byte[] aData)
		{
			using (MemoryStream tStream = new MemoryStream(aData)) return new BinaryFormatter().Deserialize(tStream);
		}

		/// <summary>
		/// aRequest: DataPortalParameter[] or object[] { action, parameters }; the answer is object[] { result, exception }.
		/// </summary>
		[SoapDocumentMethod(NAMESPACE + "/Execute", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public byte[] Execute(ref DataPortalTicket aTicket, string aDataPortalID, byte[] aRequest)
		{
			object[] tResults = Invoke("Execute", new object[] { aTicket, aDataPortalID, aRequest });
			aTicket = (DataPortalTicket)tResults[1];
			return (byte[])tResults[0];
		}
		#endregion
	}
}
