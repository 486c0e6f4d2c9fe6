/*
 * Describes one volume license by its remaining, full and used counts, with optional dates.
 */
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Licensing
{
    [DataContract]
    public class VolumeLicense
    {
        [DataMember]
        public int LicenseId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public Int64 Remaining { get; set; }

        [DataMember]
        public Int64 FullCount { get; set; }

        /// <summary>
        /// The renewal, expiration and start dates are all nullable, so each one stays null when no
        /// value is supplied.
        /// </summary>
        [DataMember]
        public DateTime? RenewalDate { get; set; }

        [DataMember]
        public DateTime? ExpirationDate { get; set; }

        [DataMember]
        public Int64 Used { get; set; }

        [DataMember]
        public DateTime? StartDate { get; set; }
    }
}
