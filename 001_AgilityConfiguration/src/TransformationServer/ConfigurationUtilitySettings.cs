namespace Agility.Configuration.TransformationServer
{
    using Agility.Configuration.DataModel;

    /// <summary>
    /// Common settings for all configuration.
    /// </summary>
    public class ConfigurationUtilitySettings
    {
        /// <summary>
        /// Initializes a new instance of the ConfigurationUtilitySettings class.
        /// </summary>
        public ConfigurationUtilitySettings()
        {
            // Both sections are created up front so the repository can populate their properties
            // without null checks.
            this.CommonSettings = new CommonSettings();
            this.TSSettings = new TSSettings();
        }

        /// <summary>
        /// Gets or sets the common settings.
        /// </summary>
        /// <value>
        /// The common settings.
        /// </value>
        public CommonSettings CommonSettings { get; set; }

        /// <summary>
        /// Gets or sets the Transformation Server settings.
        /// </summary>
        /// <value>
        /// The Transformation Server settings.
        /// </value>
        public TSSettings TSSettings { get; set; }
    }
}
