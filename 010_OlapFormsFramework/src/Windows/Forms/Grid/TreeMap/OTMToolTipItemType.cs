/*
 * Item kinds with distinct single-bit values: 1, 2, 4 and 8.
 */
namespace OlapFormsFramework.Windows.Forms.Grid.TreeMap
{
    public enum OTMToolTipItemType
    {
        itGroup = 1,
        itItem = 2,
        itLineVertical = 4,
        itLineHorizontal = 8
    }
}
