/*
 * Event data holding a command key of any type, with CommandName giving the key as a string.
 */
using System;

namespace FormsFramework.Common.EventArguments
{
    /// <summary>
    /// Summary description for EventArgsCustomButtonClick.
    /// </summary>
    public class EventArgsCustomButtonClick : EventArgs
    {
        private readonly object mCommandKey;

        public EventArgsCustomButtonClick(object aCommandKey)
        {
            mCommandKey = aCommandKey;
            return;
        }

        public object CommandKey
        {
            get
            {
                return mCommandKey;
            }
        }

        public string CommandName
        {
            get
            {
                // A null key gives an empty string, never null. Otherwise the key's ToString
                // result is returned, so an enum key gives its member name.
                if (CommandKey != null)
                {
                    return CommandKey.ToString();
                }

                return string.Empty;
            }
        }
    }
}
