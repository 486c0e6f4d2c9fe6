/*
 * Holds a tenant's status and upgrade-script option for its live and dev environments, plus a
 * collection of statuses for any further environments, all sent as data members.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Tenants
{
    [DataContract]
    public class TenantStatuses
    {
        public TenantStatuses()
        {
            // Created here so a newly constructed instance starts with an empty collection rather
            // than null, and callers can add to it at once.
            this.AdditionalEnvironmentStatuses = new AdditionalEnvironmentStatusCollection();
        }

        [DataMember]
        public TenantStatus LiveStatus { get; set; }

        [DataMember]
        public TenantStatus DevStatus { get; set; }

        [DataMember]
        public UpgradeScriptOption LiveUpgradeStatus { get; set; }

        [DataMember]
        public UpgradeScriptOption DevUpgradeStatus { get; set; }

        [DataMember]
        public AdditionalEnvironmentStatusCollection AdditionalEnvironmentStatuses { get; set; }

        /// <summary>
        /// MemberwiseClone copies references, so the copy shares the same
        /// AdditionalEnvironmentStatuses collection.
        /// </summary>
        public TenantStatuses ShallowCopy()
        {
            return (TenantStatuses)this.MemberwiseClone();
        }
    }
}
