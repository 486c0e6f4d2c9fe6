using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.CloudExtract
{
    using System.ServiceModel;

    /// <summary>
    /// CustomerLicenseData.
    /// </summary>
    [DataContract]
    public class CustomerLicenseData
    {
        /// <summary>
        /// SerialNumber.
        /// </summary>
        [DataMember]
        public string SerialNumber { get; set; }
        /// <summary>
        /// ProductCode.
        /// </summary>
        [DataMember]
        public string ProductCode { get; set; }
        /// <summary>
        /// ClientSecret.
        /// </summary>
        [DataMember]
        public string ClientSecret { get; set; }
        /// <summary>
        /// MachineId.
        /// </summary>
        [DataMember]
        public string MachineId { get; set; }
        /// <summary>
        /// UtcTimestamp.
        /// </summary>
        [DataMember]
        public DateTime UtcTimestamp { get; set; }
        /// <summary>
        /// LastAccessedTime.
        /// </summary>
        [DataMember]
        public DateTime LastAccessedTime { get; set; }
        /// <summary>
        /// ServerVersion.
        /// </summary>
        [DataMember]
        public string ServerVersion { get; set; }
    }
}
