/*
 * Exception type for the PagePrint component. Only the message goes to the base constructor. An
 * exception passed to the second constructor is kept in a field of this class and read back
 * through BaseException.
 */
using System;
using FrameworkBase.Exceptions;

namespace OlapFormsFramework.Exceptions
{
    /// <summary>Exception of the PagePrint component.</summary>
    [Serializable()]
    public class ExceptionPagePrint : ExceptionFramework
    {
        /// <summary>
        /// This constructor leaves BaseException null.
        /// </summary>
        public ExceptionPagePrint(string aMessage) : base(aMessage)
        {

        }
        public ExceptionPagePrint(string aMessage, System.Exception aBaseException) : base(aMessage)
        {
            mBaseException = aBaseException;
        }

        // private member
        private Exception mBaseException; 

        #region Properties

        /// <summary>
        /// Represents base exception, what has been encapsulated
        /// </summary>
        public Exception BaseException
        {
            get
            {
                return this.mBaseException;
            }
        }

        #endregion Properties


    }
}
