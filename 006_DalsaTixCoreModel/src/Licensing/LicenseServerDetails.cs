using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Licensing
{
    /// <summary>
    /// The license server details
    /// </summary>
    [DataContract]
    public class LicenseServerDetails
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public LicenseServerDetails() { }

        /// <summary>
        /// The challenge
        /// </summary>
        [DataMember]
        public int Challenge { get; set; }

        /// <summary>
        /// The server key
        /// </summary>
        [DataMember]
        public Int64 LicenseServerKey { get; set; }
    }

    /// <summary>
    /// The license server information
    /// </summary>
    [DataContract]
    public class LicenseServerInfo
    {
        /// <summary>
        /// Constructor to set the default version value
        /// </summary>
        public LicenseServerInfo()
        {
            // Set here so a newly built instance reports this version until a sender overwrites
            // it; deserialization does not call this constructor, so a payload without the member
            // leaves it null.
            ActivationCodeVersion = "11.0";
        }

        /// <summary>
        /// The license date
        /// </summary>
        [DataMember]
        public DateTime ServerDate { get; set; }

        /// <summary>
        /// Server date exceptions 
        /// </summary>
        [DataMember]
        public System.Exception ServerDateException { get; set; }

        /// <summary>
        /// The license version
        /// </summary>
        [DataMember]
        public int Version { get; set; }

        /// <summary>
        /// Version exceptions 
        /// </summary>
        [DataMember]
        public System.Exception VersionException { get; set; }

        /// <summary>
        /// Is evaluation mode flag
        /// </summary>
        [DataMember]
        public bool IsEvaluationMode { get; set; }

        /// <summary>
        /// Exceptions regarding evaluation mode
        /// </summary>
        [DataMember]
        public System.Exception IsEvaluationModeException { get; set; }

        /// <summary>
        /// The serial number
        /// </summary>
        [DataMember]
        public int SerialNumber { get; set; }

        /// <summary>
        /// Exceptions regarding the serial number
        /// </summary>
        [DataMember]
        public System.Exception SerialNumberException { get; set; }

        /// <summary>
        /// The display serial number
        /// </summary>
        [DataMember]
        public string DisplaySerialNumber { get; set; }

        /// <summary>
        /// Exceptions regarding the display serial number
        /// </summary>
        [DataMember]
        public System.Exception DisplaySerialNumberException { get; set; }

        /// <summary>
        /// The real display serial number
        /// </summary>
        [DataMember]
        public string RealDisplaySerialNumber { get; set; }

        /// <summary>
        /// Exceptions regarding the real display serial number
        /// </summary>
        [DataMember]
        public System.Exception RealDisplaySerialNumberException { get; set; }

        /// <summary>
        /// The machine id
        /// </summary>
        [DataMember]
        public string MachineId { get; set; }

        /// <summary>
        /// Exceptions regarding the machine id
        /// </summary>
        [DataMember]
        public System.Exception MachineIdException { get; set; }

        /// <summary>
        /// The product code
        /// </summary>
        [DataMember]
        public string ProductCode { get; set; }

        /// <summary>
        /// Exceptions regarding the product code
        /// </summary>
        [DataMember]
        public System.Exception ProductCodeException { get; set; }

        /// <summary>
        /// The activation checksum
        /// </summary>
        [DataMember]
        public int ActivationChecksum { get; set; }

        /// <summary>
        /// Exceptions regarding the activation checksum
        /// </summary>
        [DataMember]
        public System.Exception ActivationChecksumException { get; set; }

        /// <summary>
        /// The list of licenses
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "ok")]
        [DataMember]
        public List<LicenseClientInfo> LicensesInformation { get; set; }

        /// <summary>
        /// Exceptions regarding the license infomation
        /// </summary>
        [DataMember]
        public System.Exception LicensesInformationException { get; set; }

        /// <summary>
        /// The license names
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "ok")]
        [DataMember]
        public Dictionary<int, string> LicenseNames { get; set; }

        /// <summary>
        /// Exceptions regarding the license names
        /// </summary>
        [DataMember]
        public System.Exception LicenseNamesException { get; set; }

        /// <summary>
        /// The expire soon warning
        /// </summary>
        [DataMember]
        public string ExpireSoonWarning { get; set; }

        /// <summary>
        /// Exceptions regarding the expire soon warning
        /// </summary>
        [DataMember]
        public System.Exception ExpireSoonWarningException { get; set; }

        /// <summary>
        /// The last unlock code
        /// </summary>
        [DataMember]
        public int LastUnlockCode { get; set; }

        /// <summary>
        /// Exceptions regarding the last unlock code
        /// </summary>
        [DataMember]
        public System.Exception LastUnlockCodeException { get; set; }

        /// <summary>
        /// The hosts, this is the server, hosts and background names.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "ok")]
        [DataMember]
        public List<string> Hosts { get; set; }
        /// <summary>
        /// Exceptions regarding the license hosts
        /// </summary>
        [DataMember]
        public System.Exception HostsException { get; set; }

        /// <summary>
        /// Any background exceptions
        /// </summary>
        [DataMember]
        public System.Exception BackgroundException { get; set; }


        /// <summary>
        /// Every value in this class is paired with an Exception member, letting a reader see which
        /// single value failed to load while the others still arrive.
        /// </summary>
        [DataMember]
        public string ActivationCodeVersion { get; set; }
        /// <summary>
        /// Serializing an Exception through DataContract needs the exception type to be known to
        /// the serializer, or the whole message can fail.
        /// </summary>
        [DataMember]
        public System.Exception ActivationCodeVersionException { get; set; }
    }

}
