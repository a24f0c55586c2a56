// Stand-in for the AMO core (Microsoft.AnalysisServices): XmlaResult, the result of one command of an XMLA request: its value and the server's messages.
namespace Microsoft.AnalysisServices
{
    using System;
    using System.Text;

    /// <summary>The result of one command of an XMLA request: its value and the server's messages.</summary>
    public sealed class XmlaResult
    {
        #region Fields
        private readonly XmlaMessageCollection messages = new XmlaMessageCollection();
        private string value;
        #endregion

        /// <summary>Creates an empty result.</summary>
        public XmlaResult()
        {
        }

        /// <summary>The returned XML (the content of the root element), or an empty string.</summary>
        public string Value
        {
            get { return value ?? string.Empty; }
            internal set { this.value = value; }
        }

        /// <summary>The errors and warnings.</summary>
        public XmlaMessageCollection Messages
        {
            get { return messages; }
        }

        /// <summary>The texts of the messages, one a line.</summary>
        internal string MessagesText
        {
            get
            {
                StringBuilder text = new StringBuilder();
                foreach (XmlaMessage message in messages)
                {
                    if (text.Length > 0)
                    {
                        text.Append(Environment.NewLine);
                    }
                    text.Append(message.Description);
                }
                return text.ToString();
            }
        }
    }
}
