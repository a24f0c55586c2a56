using System;

namespace OlapFormsFramework.Windows.Forms.Grid.Scatter
{
    /// <summary>
    /// Flags of one scatter item: checked in the item list and/or member of a selected group.
    /// </summary>
    [Flags]
    public enum ItemSelectionState
    {
        None = 0,
        Selected = 1,
        InGroup = 2
    }
}
