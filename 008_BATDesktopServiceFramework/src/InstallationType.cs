namespace BATDesktopServiceFramework
{
    /// <summary>
    /// Installation type
    /// </summary>
    public enum InstallationType
    {
        /// <summary>
        /// Full installation
        /// </summary>
        Full = 1,
        /// <summary>
        /// Light installation
        /// </summary>
        Light = 2
    }
}
