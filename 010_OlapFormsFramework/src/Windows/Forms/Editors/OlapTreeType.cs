/*
 * Three tree types, default, measures and sets, numbered 0 through 2.
 */
namespace OlapFormsFramework.Windows.Forms.Editors
{
    public enum OlapTreeType
    {
        ottDefault = 0,
        ottMeasures = 1,
        ottSets = 2
    }
}
