namespace DalsaTix.Common.Configuration
{
    /// <summary>
    /// Provides access to machine names.
    /// </summary>
    public class MachineNames
    {
        /// <summary>
        /// Gets or sets DnsHostName
        /// </summary>
        public string DnsHostName { get; set; }

        /// <summary>
        /// Gets or sets EnvironmentMachineName
        /// </summary>
        public string EnvironmentMachineName { get; set; }
    }
}
