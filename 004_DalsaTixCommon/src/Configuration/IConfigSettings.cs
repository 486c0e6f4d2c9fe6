namespace DalsaTix.Common.Configuration
{
    /// <summary>
    /// Represents configuration settings.
    /// </summary>
    public interface IConfigSettings
    {
        /// <summary>
        /// Gets value indicating whether environment is Azure.
        /// </summary>
        /// <returns>True, is Azure deployment; otherwise false.</returns>
        bool IsAzure();

        /// <summary>
        /// Gets the application setting.
        /// </summary>
        /// <param name="setting">The setting.</param>
        /// <returns>The setting value.</returns>
        string GetAppSetting(ConfigSetting setting);
    }
}
