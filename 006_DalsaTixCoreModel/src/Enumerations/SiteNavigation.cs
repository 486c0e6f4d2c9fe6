namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Site navigation enumerator
    /// </summary>
    public enum SiteNavigation
    {
        /// <summary>
        /// Site horizontal navigation
        /// </summary>
        SiteHorizontal = 0,

        /// <summary>
        ///  Site vertical navigation
        /// </summary>
        SiteVertical = 1,
    }
}
