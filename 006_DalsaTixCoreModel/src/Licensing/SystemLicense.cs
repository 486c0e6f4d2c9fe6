/*
 * Names a system license by id, with start and expiration dates that stay null when not supplied.
 */
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Licensing
{
    [DataContract]
    public class SystemLicense
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public DateTime? ExpirationDate { get; set; }

        [DataMember]
        public DateTime? StartDate { get; set; }

        [DataMember]
        public int LicenseId { get; set; }
    }
}
