/*
 * Describes one expiring license: its id, name and expiration date, plus its data center, tenant
 * and environment identities. The constructor and the OnDeserializing hook both create fresh
 * identity objects, so those three references are non-null even when a payload omits them.
 * LicenseId, LicenseName and ExpirationDate get no default.
 */
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Tenants
{
    [DataContract]
    public class TenantLicenseExpiring
    {
        public TenantLicenseExpiring()
        {
            Initialize();
        }

        [DataMember]
        public DataCenterIdentity DataCenterIdentity { get; set; }

        [DataMember]
        public TenantIdentity TenantIdentity { get; set; }

        [DataMember]
        public EnvironmentIdentity EnvironmentIdentity { get; set; }

        [DataMember]
        public int LicenseId { get; set; }

        [DataMember]
        public string LicenseName { get; set; }

        [DataMember]
        public DateTime ExpirationDate { get; set; }

        private void Initialize()
        {
            this.TenantIdentity = new TenantIdentity();
            this.EnvironmentIdentity = new EnvironmentIdentity();
            this.DataCenterIdentity = new DataCenterIdentity();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
