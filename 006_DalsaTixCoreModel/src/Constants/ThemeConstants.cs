namespace DalsaTix.Core.Model.Constants
{
    /// <summary>
    /// Theme css stylesheet contants 
    /// </summary>
    public static class ThemeConstants
    {
        /// <summary>
        /// CCM More Menu
        /// </summary>
        public const string CCMGeneral = "KCMGeneral";

        /// <summary>
        /// Group Header 
        /// </summary>
        public const string CCMGroupHeader = "KCMGroupHeader";

        /// <summary>
        /// SecondaryMenu
        /// </summary>
        public const string SecondaryNavigationMenuClassName = "SecondaryMenu";
    }
}
