/*
 * Carries a product license's user count, validity period, installation type, start date,
 * identifying strings and activation options as a data contract. Initialize is empty, so after
 * construction or deserialization every member holds its type default: zero, false, null or the
 * first enum value.
 */
using System;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Licensing
{
    [DataContract]
    public class ProductLicenseSettings
    {
        public ProductLicenseSettings()
        {
            Initialize();
        }

        [DataMember]
        public int NumberOfUsers { get; set; }

        [DataMember]
        public bool DevelopmentLicense { get; set; }

        [DataMember]
        public int ValidityPeriodInMonths { get; set; }

        [DataMember]
        public InstallationType InstallationType { get; set; }

        /// <summary>
        /// Unlike the other date members in this model, StartDate is nullable, so an unset start
        /// reads as null rather than DateTime.MinValue.
        /// </summary>
        [DataMember]
        public DateTime? StartDate { get; set; }

        [DataMember]
        public string SerialNumber { get; set; }

        [DataMember]
        public string ProductCode { get; set; }

        [DataMember]
        public string MachineId { get; set; }

        [DataMember]
        public string ServerVersion { get; set; }

        [DataMember]
        public string ServerBootGuid { get; set; }

        [DataMember]
        public string ActivationCode { get; set; }

        [DataMember]
        public bool AutomaticActivation { get; set; }

        private void Initialize()
        {
        }

        /// <summary>
        /// This runs before members are read because the serializer bypasses the constructor, so
        /// any default later added to Initialize applies to deserialized licenses too.
        /// </summary>
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
