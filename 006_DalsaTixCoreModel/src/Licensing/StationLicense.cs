/*
 * Describes one station license with 64-bit available and maximum counts.
 */
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Licensing
{
    [DataContract]
    public class StationLicense
    {
        [DataMember]
        public int LicenseId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public Int64 Available { get; set; }

        [DataMember]
        public Int64 Maximum { get; set; }

        /// <summary>
        /// Nullable, so an absent date stays null instead of becoming DateTime.MinValue; StartDate
        /// behaves the same way.
        /// </summary>
        [DataMember]
        public DateTime? ExpirationDate { get; set; }

        [DataMember]
        public DateTime? StartDate { get; set; }
    }
}
