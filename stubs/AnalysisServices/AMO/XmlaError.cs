// Stand-in for the AMO core (Microsoft.AnalysisServices): XmlaError, an error the server returned.
namespace Microsoft.AnalysisServices
{
    using System;

    /// <summary>An error the server returned.</summary>
    public sealed class XmlaError : XmlaMessage
    {
        #region Fields
        private readonly int code;
        #endregion

        /// <summary>Creates the message with its code, text and source.</summary>
        public XmlaError(int code, string description, string source) : base(description, source)
        {
            this.code = code;
        }

        /// <summary>The code (an HRESULT).</summary>
        public int ErrorCode
        {
            get { return code; }
        }
    }
}
