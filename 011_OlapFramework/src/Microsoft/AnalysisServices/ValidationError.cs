using System.Runtime.InteropServices;

namespace Microsoft.AnalysisServices
{
    /// <summary>
    /// This class captures a single validation error.
    /// </summary>
    [GuidAttribute("6A4FEEEC-977B-4f3a-9694-E65969EAD568")]
    public sealed class ValidationError 
    {
        /// <summary>
        /// Zero when no constructor sets a code; nothing here tells that apart from an explicit
        /// code of zero.
        /// </summary>
        int                errorCode;                   //An optional error code to associate with the error...
        string             errorText;                   //Error text
        ErrorPriority      priority;                    //Priority of the error...
        IModelComponent    source;                      //Model component that triggered the error
        /// <summary>
        /// Priority keeps the default value of ErrorPriority here, unlike
        /// ValidationErrorCollection.Add(source, error), which passes High.
        /// </summary>
        public ValidationError(IModelComponent source, string error) 
        {
            Source = source;
            ErrorText = error;
        }

        public ValidationError(IModelComponent source, string error, ErrorPriority priority) 
        {
            Source = source;
            ErrorText = error;
            Priority = priority;
        }

        public ValidationError(IModelComponent source, string error, int errorCode) 
        {
            Source      = source;
            ErrorText   = error;
            ErrorCode   = errorCode;          
        }

        /// <summary>
        /// The setters run no checks, so a null error text or any code value is stored as given.
        /// </summary>
        public ValidationError(IModelComponent source, string error, ErrorPriority priority, int errorCode) 
        {
            Source      = source;
            ErrorText   = error;
            Priority    = priority;
            ErrorCode   = errorCode;  
        }

        /// <summary>
        /// Initializes or sets the current error code.
        /// </summary>
        public int ErrorCode 
        {
            get { return errorCode; }
            set { errorCode = value; }
        }

        /// <summary>
        /// Provides access to the human readable error text from the server
        /// </summary>
        public string ErrorText 
        {
            get { return errorText; }
            set { errorText = value; }
        }

        /// <summary>
        /// creates the full error text from the error description and the source
        /// contatenation
        /// </summary>
        public string FullErrorText 
        {
            get 
            {
                // A null Source gives the bare ErrorText, which may itself be null, so callers
                // cannot count on the path prefix.
                if (Source != null)
                {
                    // FriendlyPath is read on every access rather than stored, so the text
                    // reflects the source's current path.
                    string prefix = Source.FriendlyPath;
                    return ValidationSR.FullErrorText(prefix, ErrorText);
                }
                else
                {
                    return ErrorText;
                }
            }
        }

        /// <summary>
        /// Priority for the validation error
        /// </summary>
        public ErrorPriority Priority 
        {
            get { return priority; }
            set { priority = value; }
        }

        /// <summary>
        /// Indicates the modelling object that generated the error. This attribute can return null if the
        /// error message was returned from the server but could not be mapped to a modelling object.
        /// </summary>
        public IModelComponent Source 
        {
            get { return source; }
            set { source = value; }
        }
    }
}
