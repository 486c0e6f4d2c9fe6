namespace Agility.Sdk.Model.Server
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Server.CertificateSummary"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "CertificateSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CertificateSummary : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.CertificateSummary>
    {
        /// <summary>
        /// Gets or sets the issued on.
        /// </summary>
        [DataMember(Name = "IssuedOn", Order = 1, IsRequired = false)]
        public System.DateTime IssuedOn { get; set; }

        /// <summary>
        /// Gets or sets the expires on.
        /// </summary>
        [DataMember(Name = "ExpiresOn", Order = 2, IsRequired = false)]
        public System.DateTime ExpiresOn { get; set; }

        /// <summary>
        /// Gets or sets the certificate SHA256 fingerprint.
        /// </summary>
        [DataMember(Name = "CertificateSHA256Fingerprint", Order = 3, IsRequired = false)]
        public string CertificateSHA256Fingerprint { get; set; }

        /// <summary>
        /// Gets or sets the public key SHA256 fingerprint.
        /// </summary>
        [DataMember(Name = "PublicKeySHA256Fingerprint", Order = 4, IsRequired = false)]
        public string PublicKeySHA256Fingerprint { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Server.CertificateSummary ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Server.CertificateSummary();
            coreModelObject.IssuedOn = this.IssuedOn;
            coreModelObject.ExpiresOn = this.ExpiresOn;
            coreModelObject.CertificateSHA256Fingerprint = this.CertificateSHA256Fingerprint;
            coreModelObject.PublicKeySHA256Fingerprint = this.PublicKeySHA256Fingerprint;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.CertificateSummary coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.IssuedOn = coreModelObject.IssuedOn;
            this.ExpiresOn = coreModelObject.ExpiresOn;
            this.CertificateSHA256Fingerprint = coreModelObject.CertificateSHA256Fingerprint;
            this.PublicKeySHA256Fingerprint = coreModelObject.PublicKeySHA256Fingerprint;
        }
    }
}
