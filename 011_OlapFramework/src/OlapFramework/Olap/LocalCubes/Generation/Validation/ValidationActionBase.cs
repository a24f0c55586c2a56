namespace OlapFramework.Olap.LocalCubes.Generation.Validation
{
    /// <summary>
    /// One fix a change can offer. Execute applies the fix and reports the outcome as a result.
    /// </summary>
    public abstract class ValidationActionBase
    {
        public abstract ActionExecutionResultBase Execute();

        /// <summary>
        /// Get caption of the action
        /// </summary>
        public abstract string Caption { get; }
    }
}
