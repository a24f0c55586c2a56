/*
 * Three hierarchy selection kinds, skMDX, skTree and skKeyRange, numbered 0 through 2.
 */
namespace OlapFormsFramework.Modules.Wizards.LCGeneration.Forms
{
    public enum HierarchySelectionKindEnum
    {
        skMDX = 0,
        skTree = 1,
        skKeyRange = 2
    }
}
