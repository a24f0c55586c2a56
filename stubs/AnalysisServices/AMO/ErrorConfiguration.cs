// Stand-in for the AMO core (Microsoft.AnalysisServices): ErrorConfiguration, what processing does with key and null errors.
namespace Microsoft.AnalysisServices
{
    using System;

    /// <summary>What processing does with key and null errors.</summary>
    public sealed class ErrorConfiguration : ICloneable
    {
        #region Fields
        private long keyErrorLimit;
        private ErrorOption keyErrorLimitAction = ErrorOption.StopProcessing;
        private string keyErrorLogFile;
        private ErrorOption keyNotFound = ErrorOption.ReportAndContinue;
        private ErrorOption keyDuplicate = ErrorOption.IgnoreError;
        private ErrorOption nullKeyNotAllowed = ErrorOption.ReportAndContinue;
        private ErrorOption nullKeyConvertedToUnknown = ErrorOption.IgnoreError;
        private ErrorPriority keyErrorAction = ErrorPriority.High;
        internal object owner;
        #endregion

        /// <summary>Creates the default configuration.</summary>
        public ErrorConfiguration()
        {
        }

        /// <summary>How many key errors are allowed; 0 for none, -1 for any.</summary>
        public long KeyErrorLimit { get { return keyErrorLimit; } set { keyErrorLimit = value; } }
        /// <summary>What happens when the limit is reached.</summary>
        public ErrorOption KeyErrorLimitAction { get { return keyErrorLimitAction; } set { keyErrorLimitAction = value; } }
        /// <summary>The file key errors are written to.</summary>
        public string KeyErrorLogFile { get { return keyErrorLogFile; } set { keyErrorLogFile = value; } }
        /// <summary>What happens with a key that is not found.</summary>
        public ErrorOption KeyNotFound { get { return keyNotFound; } set { keyNotFound = value; } }
        /// <summary>What happens with a duplicate key.</summary>
        public ErrorOption KeyDuplicate { get { return keyDuplicate; } set { keyDuplicate = value; } }
        /// <summary>What happens with a null key that is not allowed.</summary>
        public ErrorOption NullKeyNotAllowed { get { return nullKeyNotAllowed; } set { nullKeyNotAllowed = value; } }
        /// <summary>What happens with a null key converted to the unknown member.</summary>
        public ErrorOption NullKeyConvertedToUnknown { get { return nullKeyConvertedToUnknown; } set { nullKeyConvertedToUnknown = value; } }
        /// <summary>Which of two errors on a row wins.</summary>
        public ErrorPriority KeyErrorAction { get { return keyErrorAction; } set { keyErrorAction = value; } }

        /// <summary>Makes a copy without an owner.</summary>
        public ErrorConfiguration Clone()
        {
            ErrorConfiguration copy = (ErrorConfiguration)MemberwiseClone();
            copy.owner = null;
            return copy;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>Hands the configuration from the old value to the new owner.</summary>
        internal static ErrorConfiguration ChangeValue(object owner, ErrorConfiguration oldValue, ErrorConfiguration newValue)
        {
            if (oldValue != newValue)
            {
                if (newValue != null && newValue.owner != null && newValue.owner != owner)
                {
                    throw new InvalidOperationException(SR.Collections_ItemIsAlreadyInAnotherCollection(typeof(ErrorConfiguration).Name, owner.GetType().Name));
                }
                if (oldValue != null)
                {
                    oldValue.owner = null;
                }
                if (newValue != null)
                {
                    newValue.owner = owner;
                }
            }
            return newValue;
        }
    }
}
