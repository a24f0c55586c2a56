/*
 * Names three font modes, numbered 0 through 2; fmFont, 0, is the default value.
 */
namespace OlapFormsFramework.Business
{
    public enum FontMode
    {
        fmFont = 0,
        fmFontTextColor = 1,
        fmFull = 2
    }
}
