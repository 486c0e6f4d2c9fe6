/*
 * Describes one external sign-in provider as a data contract: its identity, active flag, endpoint
 * type and URLs, issuer, primary certificate, nested settings and last-change stamp. Two members
 * derive answers from the settings. HasRequestSignature checks whether a signing certificate asset
 * is configured, and CertificatesToBeUsedForResponseValidation merges the primary certificate with
 * the alternatives. Initialize runs both on construction and before deserialization, so Identity,
 * Settings and LastModifiedResource start as fresh objects instead of null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Enumerations;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Authentication
{
    [DataContract]
    public class AuthenticationProvider
    {
        #region === [ Constructors/Destructors ] =========================================
        public AuthenticationProvider()
        {
            Initialize();
        }

        #endregion

        #region === [ Publics / Protected/ Private ] =========================================

        [DataMember]
        public AuthenticationProviderIdentity Identity { get; set; }

        [DataMember]
        public bool IsActive { get; set; }

        [DataMember]
        public AuthProviderEndpointType EndpointType { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "This is by design")]
        public string EndpointUrl { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "This is by design")]
        public string SignOutUrl { get; set; }

        [DataMember]
        public string Issuer { get; set; }

        [DataMember]
        public string Certificate { get; set; }

        [DataMember]
        public AuthenticationProviderSettings Settings { get; set; }

        [DataMember]
        public DateTime LastModifiedDate { get; set; }

        [DataMember]
        public ResourceIdentity LastModifiedResource { get; set; }

        /// <summary>
        /// Returns true when the signing settings name a certificate asset with a non-empty Id. It
        /// reads Settings, SamlRequestSignatureSettings and CertificateAsset without checks, so
        /// each must be non-null when this is called.
        /// </summary>
        public bool HasRequestSignature()
        {
            return !string.IsNullOrEmpty(this.Settings.SamlRequestSignatureSettings.CertificateAsset.Id);
        }

        /// <summary>
        /// Builds a fresh collection on every read: the primary Certificate first if it is
        /// non-empty, then each non-empty alternative in its stored order. For example, Certificate
        /// "A" with alternatives {"", "B"} yields {"A", "B"}; duplicates are kept as they are.
        /// </summary>
        public StringCollection CertificatesToBeUsedForResponseValidation
        {
            get
            {
                StringCollection certificates = new StringCollection();
                
                if (!string.IsNullOrEmpty(this.Certificate))
                {
                    certificates.Add(this.Certificate);
                }

                // These null checks let the property work even when Settings or its alternative
                // list has been replaced with null.
                if (this.Settings != null && this.Settings.AlternativeResponseCertificates != null)
                {
                    certificates.AddRange(
                        this.Settings.AlternativeResponseCertificates.Where(x => !string.IsNullOrEmpty(x)));
                }

                return certificates;
            }
        }

        private void Initialize()
        {
            Identity = new AuthenticationProviderIdentity();
            Settings = new AuthenticationProviderSettings();
            LastModifiedResource = new ResourceIdentity();
        }

        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {

        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer skips the constructor, so this hook supplies the nested
            // default objects before members are read.
            Initialize();
        }

        #endregion


    }
}
