namespace OlapFormsFramework.Windows.Forms.Grid
{
    /// <summary>
    /// Data type a value typed into a grid cell is checked against and converted to before it is
    /// written back.
    /// </summary>
    public enum GridEditStyle
    {
        geString = 0,
        geDouble = 1,
        geDateTime = 2
    }
}
