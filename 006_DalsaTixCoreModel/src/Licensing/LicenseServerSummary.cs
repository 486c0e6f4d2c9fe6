using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Licensing
{
    /// <summary>
    /// The license server summary
    /// </summary>
    [DataContract]
    public class LicenseServerSummary
    {
        /// <summary>
        /// The server name
        /// </summary>
        [DataMember]
        public string ServerName { get; set; }

        /// <summary>
        /// The port
        /// </summary>
        [DataMember]
        public int Port { get; set; }

        /// <summary>
        /// The boot guid
        /// </summary>
        [DataMember]
        public string BootGuid { get; set; }

        /// <summary>
        /// The serial number
        /// </summary>
        [DataMember]
        public string SerialNumber { get; set; }

        /// <summary>
        /// The product code
        /// </summary>
        [DataMember]
        public string ProductCode { get; set; }

        /// <summary>
        /// The version
        /// </summary>
        [DataMember]
        public int Version { get; set; }

        /// <summary>
        /// The activation checksum.
        /// </summary>
        [DataMember]
        public int ActivationChecksum { get; set; }

        /// <summary>
        /// The final unlock code
        /// </summary>
        [DataMember]
        public int LastUnlockCode { get; set; }

        /// <summary>
        /// The evaluation mode flag
        /// </summary>
        [DataMember]
        public bool IsEvaluationMode { get; set; }

        /// <summary>
        /// The expiration warnings
        /// </summary>
        [DataMember]
        public string ExpireSoonWarning { get; set; }

        /// <summary>
        /// The list of licenses
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "ok")]
        [DataMember]
        public List<LicenseClientInfo> Licenses { get; set; }
    }
}
