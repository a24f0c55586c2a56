using System;

using OlapFormsFramework.Common;
using OlapFormsFramework.Common.EventArguments;

namespace OlapFormsFramework.Windows.Forms
{
    /// <summary>
    /// A base class for olap related controls
    /// </summary>
    public class OlapControlBase : UserControlBase
    {
        #region Events

        public event EventHandler<EventArgsControlRequired> EventControlRequired
        {
            // Handlers are kept in the component's Events list under a static key, so instances
            // without subscribers store nothing for this event.
            add { Events.AddHandler(s_EventControlRequiredEventKey, value); }
            remove { Events.RemoveHandler(s_EventControlRequiredEventKey, value); }
        }

        #endregion

        #region Private fields

        private static readonly object s_EventControlRequiredEventKey = new object();

        #endregion

        #region Event raisings


        /// <summary>
        /// Event is raised when list of columns and rows for a olap control/data source pair was not
        /// recognized. 
        /// The control that will hold the Olap members
        /// is chosen by the control holding the data source.
        /// </summary>
        /// <returns>The chosen control</returns>
        protected ControlType EventControlRequiredRaise(string aHierarchy, bool aIsColumns)
        {
            // With no subscriber, the hierarchy control is chosen. All handlers share one argument
            // object, so the ControlType set last wins.
            if (Events[s_EventControlRequiredEventKey] != null)
            {
                var vEventArgsControlRequired = new EventArgsControlRequired(aHierarchy)
                                                    {
                                                        IsColumns = aIsColumns
                                                    };
                ((EventHandler<EventArgsControlRequired>)Events[s_EventControlRequiredEventKey])(this, vEventArgsControlRequired);
                return vEventArgsControlRequired.ControlType;
            }
            return ControlType.ctHierarchy;
        }

        /// <summary>
        /// Event is raised when the control cathaches member content change
        /// and is not known source line chain containing this member
        /// </summary>
        /// <returns>Type of the chosen olap control storing this member</returns>
        protected ControlType EventControlRequiredRaise(string aHierarchy, string aLevel)
        {
            // This overload asks where a member of the given level belongs, and it falls back to
            // the same default.
            if (Events[s_EventControlRequiredEventKey] == null)
                return ControlType.ctHierarchy;
            var vEventArgsControlRequired = new EventArgsControlRequired(aHierarchy, aLevel);
            ((EventHandler<EventArgsControlRequired>)Events[s_EventControlRequiredEventKey])(this, vEventArgsControlRequired);
            return vEventArgsControlRequired.ControlType;
        }

        #endregion
    }
}
