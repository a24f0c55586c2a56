/*
 * Base for a validation check. Subclasses implement _Execute, and callers run it through Validate.
 * A check that finds a problem can raise a change request so that subscribed handlers pick an
 * action for it.
 */
using System;

namespace OlapFramework.Olap.LocalCubes.Generation.Validation
{
    public abstract class ValidationCaseBase
    {
        #region Fields

        ChangeRequestDelegate changeRequested;

        #endregion

        #region Properties

        /// <summary>
        /// The accessors are synchronized on the instance, so concurrent subscribe and unsubscribe
        /// calls do not lose handlers while the delegates are combined.
        /// </summary>
        public event ChangeRequestDelegate OnChangeRequested
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                changeRequested = (ChangeRequestDelegate)System.Delegate.Combine(changeRequested, value);
            }
            
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                changeRequested = (ChangeRequestDelegate)System.Delegate.Remove(changeRequested, value);
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Runs the case's checks; the case reports its own failures in the result.
        /// </summary>
        internal abstract ValidationCaseResult _Execute();

        /// <summary>
        /// Validates the case and returns its messages, exception and state.
        /// </summary>
        internal ValidationCaseResult Validate()
        {
            return this._Execute();
        }

        protected ChangeRequestResult ChangeRequestedRaise(ChangeBase aChange)
        {
            // With no subscriber, the change's own DefaultAction is chosen with a chSuccess
            // status.
            if (changeRequested == null)
                return new ChangeRequestResult(aChange.DefaultAction);

           // If several handlers are subscribed, every one of them runs, and only the last
           // handler's result is returned.
           return changeRequested(aChange);
        }
        #endregion
    }
}
