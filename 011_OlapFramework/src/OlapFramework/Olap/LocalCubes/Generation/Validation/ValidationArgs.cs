/*
 * Pairs the delegate used to ask about changes with a new, empty report for collecting validation
 * messages.
 */
namespace OlapFramework.Olap.LocalCubes.Generation.Validation
{
    public class ValidationArgs
    {
        #region Constructors

        public ValidationArgs(ChangeRequestDelegate aChangeRequestDelegate)
        {
            ChangeRequestDelegate = aChangeRequestDelegate;
            // A new report is created for each instance, and it starts empty.
            Report = new ValidationReport();
        }

        #endregion

        #region Properties

        public ChangeRequestDelegate ChangeRequestDelegate
        {
            get; private set;
        }
        public ValidationReport Report
        {
            get; private set;
        }
        #endregion
    }
}
