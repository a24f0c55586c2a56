/*
 * Distinguishes a dynamic-set folder, 0, from a set, 1.
 */
namespace OlapFormsFramework.Common
{
    public enum DynamicSetType
    {
        dstFolder = 0,
        dstSet = 1
    }
}
