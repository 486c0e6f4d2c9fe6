using System;

namespace Galtarix.TaldeRo.AutoUpgrader.DataModel
{
    /// <summary>
    /// Configuration data
    /// </summary>
    public static class ConfigurationData
    {
        /// <summary>
        /// Defaults give an interactive Integration Server run with empty strings rather than null
        /// for the silent path and the TD values. TargetFilePath, TargetDirectory and ZipFileName
        /// stay null until they are set.
        /// </summary>
        static ConfigurationData()
        {
            UtilityMode = Constants.UtilityMode.Interactive;
            ProductType = Constants.ProductType.IntegrationServer;
            SilentConfigPath = String.Empty;
            TenantUrlOfTD = String.Empty;
            // SilentConfigPathEmpty tests with IsNullOrEmpty, so it treats this default and null
            // the same way.
            SessionIdOfTD = String.Empty;
        }

        /// <summary>
        /// Utility mode
        /// </summary>
        public static Constants.UtilityMode UtilityMode { get; set; }

        /// <summary>
        /// Product type
        /// </summary>
        public static Constants.ProductType ProductType { get; set; }

        /// <summary>
        /// /Target file path where package is saved.
        /// </summary>
        public static string TargetFilePath { get; set; }

        /// <summary>
        /// Target directory where package is downloaded.
        /// </summary>
        public static string TargetDirectory { get; set; }

        /// <summary>
        /// Source where to generate silent install xml output.
        /// </summary>
        public static string SilentConfigPath { get; set; }

        public static string TenantUrlOfTD { get; set; }

        public static string SessionIdOfTD { get; set; }

        public static string ZipFileName { get; set; }

        public static bool IsHotfix { get; set; }
    }
}
