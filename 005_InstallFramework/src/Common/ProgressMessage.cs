using System;

namespace InstallFramework.Common
{
    /// <summary>
    /// Class to contain a message and, optionally, a string argument to be included in the message, to be exchanged
    /// </summary>
    public class ProgressMessage
    {
        /// <summary>
        /// Stays null when the two-argument constructor is used, so readers of Argument must handle
        /// a missing value.
        /// </summary>
        private string _Argument;
        /// <summary>
        /// Decides how Message is read: when true it is a resource ID to localize, otherwise text
        /// to show as is.
        /// </summary>
        private Boolean _IsResourceID;
        private string _Message;

        /// <summary>
        /// Builds a progress message
        /// </summary>
        /// <param name="aIsResourceID">True if the message coded in the message is a resource ID that must be localized</param>
        /// <param name="aMessage">Message string or resource ID</param>
        public ProgressMessage(Boolean aIsResourceID, string aMessage) :  
            this(aIsResourceID, aMessage, null)
        {
        }

        /// <summary>
        /// Builds a progress message with a string argument to be included in the message
        /// </summary>
        /// <param name="aIsResourceID">True if the message coded in the message is a resource ID that must be localized</param>
        /// <param name="aMessage">Message string or resource ID</param>
        /// <param name="aArgument">String argument to be included to the message</param>
        public ProgressMessage(Boolean aIsResourceID, string aMessage, string aArgument)
        {
            // Fields are assigned only here and the properties have no setters, so a message never
            // changes after it is built.
            _Argument = aArgument;
            _Message = aMessage;
            _IsResourceID = aIsResourceID;
        }

        /// <summary>
        /// String argument to be included in the message
        /// </summary>
        public string Argument
        {
            get
            {
                return _Argument; 
            }
        }

        /// <summary>
        /// True if the message coded in the message is a resource ID that must be localized
        /// </summary>
        public Boolean IsResourceID
        {
            get
            {
                return _IsResourceID;
            }
        }

        /// <summary>
        /// Message string or resource ID
        /// </summary>
        public string Message
        {
            get
            {
                return _Message; 
            }
        }
    }
}
