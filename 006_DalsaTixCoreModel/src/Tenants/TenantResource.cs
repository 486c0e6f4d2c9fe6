/*
 * Data contract of a tenant resource's logon account: its identity, user name, passwords, resource
 * type and lockout state, all plain settable properties.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Tenants
{
    [DataContract]
    public class TenantResource
    {
        [DataMember]
        public TenantResourceIdentity Identity { get; set; }

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string Password { get; set; }

        [DataMember]
        public TenantResourceType ResourceType { get; set; }

        [DataMember]
        public bool IsLockedOut { get; set; }

        /// <summary>
        /// Nullable, so a resource can be sent without any lockout time.
        /// </summary>
        [DataMember]
        public DateTime? LockedOutDateTime { get; set; }

        /// <summary>
        /// A short, so the count can hold at most 32767.
        /// </summary>
        [DataMember]
        public short FailedLogonAttempts { get; set; }

        [DataMember]
        public string CurrentUserPassword { get; set; }
    }
}
