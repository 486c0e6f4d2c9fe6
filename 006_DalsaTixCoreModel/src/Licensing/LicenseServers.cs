/*
 * Holds references to a primary and a backup license server.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Licensing
{
    [DataContract]
    public class LicenseServers
    {
        /// <summary>
        /// Assigns nothing, so both servers stay null until set or deserialized.
        /// </summary>
        public LicenseServers()
        { }

        [DataMember]
        public LicenseServer PrimaryLicenseServer { get; set; }

        [DataMember]
        public LicenseServer BackupLicenseServer { get; set; }
    }
}
