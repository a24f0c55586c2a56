/*
 * Scatter item selection: none, as a group, or as an item.
 */
namespace OlapFormsFramework.Windows.Forms.Grid.Scatter
{
    public enum ScatterItemSelectionType
    {
        sistNone = 0,
        sistAsGroup = 1,
        sistAsItem = 2
    }
}
