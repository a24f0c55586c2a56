/*
 * Event data carrying pasted text and a Buble flag that handlers can change.
 */
using System;

namespace FormsFramework.Common.EventArguments
{
    /// <summary>
    /// Summary description for EventArgsPaste.
    /// </summary>
    public class EventArgsPaste : EventArgs
    {
        private readonly string mText;
        /// <summary>
        /// Starts true. A handler may set it false, and later handlers see the same instance.
        /// </summary>
        private bool mBuble = true;

        public EventArgsPaste(string aText)
        {
            mText = aText;
            return;
        }

        public string Text
        {
            get
            {
                return mText;
            }
        }

        public bool Buble
        {
            get
            {
                return mBuble;
            }
            set
            {
                mBuble = value;
            }
        }
    }
}
