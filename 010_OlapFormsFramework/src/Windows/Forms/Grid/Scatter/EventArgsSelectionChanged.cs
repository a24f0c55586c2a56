using System;

namespace OlapFormsFramework.Windows.Forms.Grid.Scatter
{
    /// <summary>
    /// Tells whether the group selection (true) or the item selection (false) has changed.
    /// </summary>
    public class EventArgsSelectionChanged : EventArgs
    {
        private readonly bool _groupSelectionChanged;

        public EventArgsSelectionChanged(bool aGroupSelectionChanged)
        {
            _groupSelectionChanged = aGroupSelectionChanged;
        }

        public bool GroupSelectionChanged
        {
            get { return _groupSelectionChanged; }
        }
    }
}
