/*
 * Carries six database connection strings as a data contract. The constructor and the
 * deserializing hook both run Initialize, so every string starts as empty rather than null.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Server
{
    [DataContract]
    public class DatabaseSettings
    {
        public DatabaseSettings()
        {
            Initialize();
        }

        [DataMember]
        public string MainDBConnectionString { get; set; }

        [DataMember]
        public string ArchiveDBConnectionString { get; set; }

        [DataMember]
        public string AuditDBConnectionString { get; set; }

        [DataMember]
        public string ProcessIntelligenceDBConnectionString { get; set; }

        [DataMember]
        public string ReportingMainDBConnectionString { get; set; }

        [DataMember]
        public string ReportingStagingDBConnectionString { get; set; }

        /// <summary>
        /// DataContractSerializer does not run constructors, so OnDeserializing calls this before
        /// members are read; a string missing from the payload stays empty, while one sent
        /// explicitly as null still overwrites it.
        /// </summary>
        private void Initialize()
        {
            this.MainDBConnectionString = string.Empty;
            this.ArchiveDBConnectionString = string.Empty;
            this.AuditDBConnectionString = string.Empty;
            this.ProcessIntelligenceDBConnectionString = string.Empty;
            this.ReportingMainDBConnectionString = string.Empty;
            this.ReportingStagingDBConnectionString = string.Empty;
        }

        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
