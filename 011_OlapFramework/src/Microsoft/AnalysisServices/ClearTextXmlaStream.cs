using System.Resources;
using Microsoft.AnalysisServices;
using Microsoft.AnalysisServices.XmlaClient;

namespace Microsoft.AnalysisServices
{
	/// <summary>
	/// Common processing for message streams that work with SOAP wrapped XMLA with the message in clear text.
	/// </summary>
	internal abstract class ClearTextXmlaStream : XmlaStream
	{
		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		protected ClearTextXmlaStream()
		{
		}

		/// <summary>
		/// Gets the request data type for the SOAP Body.
		/// </summary>
		public override DataType GetRequestDataType()
		{
			// Requests are written as text XML in the SOAP body, as this clear-text base requires.
			return DataType.TextXml;
		}

		/// <summary>
		/// Gets the response data type in the SOAP Body.
		/// </summary>
		public override DataType GetResponseDataType()
		{
			// Responses are read as text XML too, so both directions share one encoding.
			return DataType.TextXml;
		}
	}
}
