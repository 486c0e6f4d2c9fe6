using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Licensing
{
    /// <summary>
    /// The local license statistics.
    /// </summary>
    [DataContract]
    public class LicenseStatistics
    {
        /// <summary>
        /// The total timeout for the request.
        /// </summary>
        [DataMember]
        public int TotalTimeoutSeconds { get; set; }

        /// <summary>
        /// The delay between successive retry attempts.
        /// </summary>
        [DataMember]
        public int DelaySeconds { get; set; }

        /// <summary>
        /// Flag to indicate if the default web proxy should be used.
        /// </summary>
        [DataMember]
        public bool UseDefaultWebProxy { get; set; }

        /// <summary>
        /// The primary license server.
        /// </summary>
        [DataMember]
        public string PrimaryServer { get; set; }

        /// <summary>
        /// The backup license server.
        /// </summary>
        [DataMember]
        public string BackupServer { get; set; }

        /// <summary>
        /// The list of servers.
        /// </summary>
        [DataMember]
        public LicenseServerSummaryCollection Servers { get; set; }
    }
}
