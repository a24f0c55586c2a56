/*
 * Mutable holder for the outcome of running an action: a status, a message and an exception. All
 * three can be set, and each starts as null or as the enum's default value.
 */
using System;

namespace OlapFramework.Olap.LocalCubes.Generation.Validation
{
    public class ActionExecutionResultBase
    {
        private Exception _Exception;

        private string _Message;

        private ActionExecutionStatus _Status;

        public ActionExecutionResultBase()
        {
            
        }

        public Exception Exception
        {
            get { return _Exception; }
            set { _Exception = value; }
        }

        public string Message
        {
            get { return _Message; }
            set { _Message = value; }
        }

        public ActionExecutionStatus Status
        {
            get { return _Status; }
            set { _Status = value; }
        }
    }
}
