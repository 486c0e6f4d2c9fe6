namespace Galtarix.TaldeRo.AutoUpgrader.DataModel
{
    /// <summary>
    /// Configuration values from UI.
    /// </summary>
    public static class UpgradeConfiguration
    {
        /// <summary>
        /// Gets or sets SetupFileName
        /// </summary>
        public static string SetupFileName { get; set; }

        /// <summary>
        /// Gets or sets IsUpgradeRequired
        /// </summary>
        public static bool IsUpgradeRequired { get; set; }
        
        /// <summary>
        /// Gets or sets UserName
        /// </summary>
        public static string UserName { get; set; }
        
        /// <summary>
        /// Gets or sets Password
        /// </summary>
        public static string Password { get; set; }
        
        /// <summary>
        /// Gets or sets SetupPath
        /// </summary>
        public static string SetupPath { get; set; }
        
        /// <summary>
        /// Value to check server type secured or not.
        /// </summary>
        public static bool IsSecuredConnection { get; set; }
        
        /// <summary>
        /// Gets or sets AvailableVersion
        /// </summary>
        public static string AvailableVersion { get; set; }

        /// <summary>
        /// Gets or sets ProductVersion
        /// </summary>
        public static string ProductVersion { get; set; }
    }
}
