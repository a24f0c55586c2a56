/*
 * Declares the grid's size-parsing and hierarchy-notification delegates, plus its selection-mode
 * and visualization enums.
 */
namespace OlapFormsFramework.Windows.Forms.Grid
{
    public delegate ColRowSize ColRowSizeParser(string aString);
    public delegate bool EventHandlerHierarchySelectionNotify(string aHierarchyName);

    public enum GridSelectionMode
    {
        gsmSelect = 0,
        gsmDrag = 1,
        gsmWrite = 2
    }

    public enum OlapVisualizationLayout
    {
        ovlVertical = 0,
        ovlHorizontal = 1
    }

    /// <summary>
    /// ovmPanelAndChart, 3, equals ovmPanel | ovmChart, and no member is 0.
    /// </summary>
    public enum OlapVisualizationMode
    {
        ovmPanel = 1,
        ovmChart = 2,
        ovmPanelAndChart = 3
    }
}
