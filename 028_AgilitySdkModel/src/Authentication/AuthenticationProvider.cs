namespace Agility.Sdk.Model.Authentication
{
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using System.Linq;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Enumerations;
    using Core_Authn = DalsaTix.Core.Model.Authentication;

    /// <summary>
    /// Carries one sign-in provider with its SAML binding, sent as a short so the contract does not
    /// depend on the server enumeration.
    /// </summary>
    [DataContract(Name = "AuthenticationProviderSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AuthenticationProviderSummary : ICoreModelConvertible<Core_Authn.AuthenticationProviderSummary>
    {
        public AuthenticationProviderSummary()
        {
            Identity = new AuthenticationProviderIdentity();
            // Zero is the numeric code sent when no binding type is chosen; its meaning comes from
            // SAMLBindingType.
            BindingType = 0;
        }
        
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public AuthenticationProviderIdentity Identity { get; set; }

        [DataMember(Name = "BindingType", Order = 2, IsRequired = false)]
        public short BindingType { get; set; }

        public Core_Authn.AuthenticationProviderSummary ConvertToCoreModel()
        {
            Core_Authn.AuthenticationProviderSummary authenticationProviderSummary = new Core_Authn.AuthenticationProviderSummary
            {
                Identity = Identity.ConvertToCoreModel(),
                BindingType = (SAMLBindingType)BindingType
            };
            return authenticationProviderSummary;
        }

        public void ConvertFromCoreModel(Core_Authn.AuthenticationProviderSummary coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Identity is created in the constructor and filled in place here; a null Identity set
            // by a caller would make this call throw.
            Identity.ConvertFromCoreModel(coreModelObject.Identity);
            BindingType = (short)coreModelObject.BindingType;
        }
    }

    [DataContract(Name = "AuthenticationProviderIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AuthenticationProviderIdentity : ICoreModelConvertible<Core_Authn.AuthenticationProviderIdentity>
    {
        public AuthenticationProviderIdentity()
        {
        }
        
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }
        
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name { get; set; }
        
        public Core_Authn.AuthenticationProviderIdentity ConvertToCoreModel()
        {
            Core_Authn.AuthenticationProviderIdentity authenticationProviderIdentity = new Core_Authn.AuthenticationProviderIdentity
            {
                Id = Id,
                Name = Name
            };

            return authenticationProviderIdentity;
        }

        public void ConvertFromCoreModel(Core_Authn.AuthenticationProviderIdentity coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            Id = coreModelObject.Id;
            Name = coreModelObject.Name;
        }
    }

    [CollectionDataContract(Name = "AuthenticationProviderCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AuthenticationProviderCollection : BaseCollection<AuthenticationProvider, Core_Authn.AuthenticationProvider>
    {
        public AuthenticationProviderCollection()
        {
        }
    }

    /// <summary>
    /// Extends the older sign-in list with each provider's binding type and a default binding type
    /// for the default URL.
    /// </summary>
    [DataContract(Name = "AuthenticationProvidersForSignIn2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AuthenticationProvidersForSignIn2 : ICoreModelConvertible<Core_Authn.AuthenticationProvidersForSignIn2>
    {
        public AuthenticationProvidersForSignIn2()
        {
            AuthenticationProviderSummaryCollection = new AuthenticationProviderSummaryCollection();
            DefaultSignInUrl = null;
            DefaultSignInBindingType = 0;
        }

        [DataMember(Name = "AuthenticationProviderSummaryCollection", Order = 1, IsRequired = false)]
        public AuthenticationProviderSummaryCollection AuthenticationProviderSummaryCollection { get; set; }

        [DataMember(Name = "DefaultSignInUrl", Order = 2, IsRequired = false)]
        public string DefaultSignInUrl { get; set; }

        [DataMember(Name = "DefaultSignInBindingType", Order = 3, IsRequired = false)]
        public short DefaultSignInBindingType { get; set; }

        public Core_Authn.AuthenticationProvidersForSignIn2 ConvertToCoreModel()
        {
            Core_Authn.AuthenticationProvidersForSignIn2 authenticationProvidersForSignIn2 = new Core_Authn.AuthenticationProvidersForSignIn2();
            // Iterating throws if a caller has set the collection property to null; the
            // constructor is the only place that guarantees it is non-null.
            foreach (var aps in AuthenticationProviderSummaryCollection)
            {
                var coreModelObject = aps.ConvertToCoreModel();

                authenticationProvidersForSignIn2.AuthenticationProviderSummaryCollection.Add(coreModelObject);
            }
            // A SignInUrl is always created, even when DefaultSignInUrl is null, so the core
            // object never has a null DefaultSignInUrl after this conversion.
            authenticationProvidersForSignIn2.DefaultSignInUrl = new Core_Authn.SignInUrl();
            authenticationProvidersForSignIn2.DefaultSignInUrl.Url = DefaultSignInUrl;
            authenticationProvidersForSignIn2.DefaultSignInBindingType = (SAMLBindingType)DefaultSignInBindingType;
            
            return authenticationProvidersForSignIn2;
        }

        public void ConvertFromCoreModel(Core_Authn.AuthenticationProvidersForSignIn2 coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // When the core collection is null the empty collection from the constructor is kept,
            // so callers never see a null collection after this conversion.
            if (coreModelObject.AuthenticationProviderSummaryCollection != null)
            {
                AuthenticationProviderSummaryCollection = new AuthenticationProviderSummaryCollection();
                AuthenticationProviderSummaryCollection.ConvertFromCoreModel(coreModelObject.AuthenticationProviderSummaryCollection);
            }

            // A missing core URL leaves DefaultSignInUrl as it was, null from the constructor,
            // rather than clearing it explicitly.
            if (coreModelObject.DefaultSignInUrl != null)
            {
                DefaultSignInUrl = coreModelObject.DefaultSignInUrl.Url;
                // The binding type is read only when the core object has a sign-in URL; otherwise
                // the value from the constructor, zero, is kept.
                DefaultSignInBindingType = (short)coreModelObject.DefaultSignInBindingType;
            }
        }
    }

    /// <summary>
    /// Older sign-in list that carries only provider identities and a default URL, with no binding
    /// types.
    /// </summary>
    [DataContract(Name = "AuthenticationProvidersForSignIn", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AuthenticationProvidersForSignIn : ICoreModelConvertible<Core_Authn.AuthenticationProvidersForSignIn>
    {
        public AuthenticationProvidersForSignIn()
        {
            AuthenticationProviderIdentityCollection = new AuthenticationProviderIdentityCollection();
            DefaultSignInUrl = null;
        }

        [DataMember(Name = "AuthenticationProviderIdentityCollection", Order = 1, IsRequired = false)]
        public AuthenticationProviderIdentityCollection AuthenticationProviderIdentityCollection { get; set; }

        [DataMember(Name = "DefaultSignInUrl", Order = 2, IsRequired = false)]
        public string DefaultSignInUrl { get; set; }

        public Core_Authn.AuthenticationProvidersForSignIn ConvertToCoreModel()
        {
            Core_Authn.AuthenticationProvidersForSignIn authenticationProvidersForSignIn = new Core_Authn.AuthenticationProvidersForSignIn();
            foreach (var aps in AuthenticationProviderIdentityCollection)
            {
                var coreModelObject = aps.ConvertToCoreModel();

                authenticationProvidersForSignIn.AuthenticationProviderIdentityCollection.Add(coreModelObject);
            }
            // As in the newer sign-in type, a SignInUrl wrapper is created even for a null URL.
            authenticationProvidersForSignIn.DefaultSignInUrl = new Core_Authn.SignInUrl();
            authenticationProvidersForSignIn.DefaultSignInUrl.Url = DefaultSignInUrl;

            return authenticationProvidersForSignIn;
        }

        public void ConvertFromCoreModel(Core_Authn.AuthenticationProvidersForSignIn coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // A null core collection leaves the constructor's empty collection in place.
            if (coreModelObject.AuthenticationProviderIdentityCollection != null)
            {
                AuthenticationProviderIdentityCollection = new AuthenticationProviderIdentityCollection();
                AuthenticationProviderIdentityCollection.ConvertFromCoreModel(coreModelObject.AuthenticationProviderIdentityCollection);
            }

            if (coreModelObject.DefaultSignInUrl != null)
            {
                DefaultSignInUrl = coreModelObject.DefaultSignInUrl.Url;
            }
        }
    }

    /// <summary>
    /// The Changed flags tell the server which of the certificate and password were edited, since
    /// unchanged ones may arrive empty.
    /// </summary>
    [DataContract(Name = "CertificateSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CertificateSettings : ICoreModelConvertible<Core_Authn.CertificateSettings>
    {
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "needed")]
        [DataMember(Name = "Certificate", Order = 0, IsRequired = false)]
        public byte[] Certificate { get; set; }

        [DataMember(Name = "CertificateChanged", Order = 1, IsRequired = false)]
        public bool CertificateChanged { get; set; }

        [DataMember(Name = "CertificatePassword", Order = 2, IsRequired = false)]
        public string CertificatePassword { get; set; }

        [DataMember(Name = "PasswordChanged", Order = 3, IsRequired = false)]
        public bool PasswordChanged { get; set; }

        [DataMember(Name = "Base64CertificateString", Order = 4, IsRequired = false)]
        public string Base64CertificateString { get; set; }

        public void ConvertFromCoreModel(Core_Authn.CertificateSettings coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Certificate = coreModelObject.Certificate;
            this.Base64CertificateString = coreModelObject.Base64CertificateString;
            this.CertificateChanged = coreModelObject.CertificateChanged;
            this.CertificatePassword = coreModelObject.CertificatePassword;
            this.PasswordChanged = coreModelObject.PasswordChanged;
        }

        /// <summary>
        /// Base64CertificateString is filled in by ConvertFromCoreModel but is not passed back
        /// here, so it travels only from the core model outward.
        /// </summary>
        public Core_Authn.CertificateSettings ConvertToCoreModel()
        {
            return new Core_Authn.CertificateSettings
            {
                Certificate = this.Certificate,
                CertificateChanged = this.CertificateChanged,
                CertificatePassword = this.CertificatePassword,
                PasswordChanged = this.PasswordChanged,
            };
        }
    }

    [DataContract(Name = "LogOnSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LogOnSettings : ICoreModelConvertible<Core_Authn.LogOnSettings>
    {
        public LogOnSettings()
        {
        }

        /// <summary>
        /// Sent as a raw numeric code; no enumeration is applied in either direction.
        /// </summary>
        [DataMember(Name = "Protocol", Order = 1, IsRequired = false)]
        public short Protocol { get; set; }
        
        [DataMember(Name = "Unconditional", Order = 2, IsRequired = false)]
        public bool Unconditional { get; set; }
        
        [DataMember(Name = "UserName", Order = 3, IsRequired = false)]
        public string UserName { get; set; }
        
        [DataMember(Name = "Name", Order = 4, IsRequired = false)]
        public string Name { get; set; }
        
        [DataMember(Name = "EmailAddress", Order = 5, IsRequired = false)]
        public string EmailAddress { get; set; }

        public Core_Authn.LogOnSettings ConvertToCoreModel()
        {
            return new Core_Authn.LogOnSettings
            {
                Protocol = this.Protocol,
                Unconditional = this.Unconditional,
                UserName = this.UserName,
                Name = this.Name,
                EmailAddress = this.EmailAddress
            };
        }

        public void ConvertFromCoreModel(Core_Authn.LogOnSettings coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Protocol is a short on both sides, so it is copied without any enum mapping.
            this.Protocol = coreModelObject.Protocol;
            this.Unconditional = coreModelObject.Unconditional;
            this.UserName = coreModelObject.UserName;
            this.Name = coreModelObject.Name;
            this.EmailAddress = coreModelObject.EmailAddress;
        }
    }

    /// <summary>
    /// Declared without a Name or Namespace, so the contract uses the default ones derived from the
    /// type, unlike most types in this file.
    /// </summary>
    [DataContract]
    public class ResponseDecryption : ICoreModelConvertible<Core_Authn.ResponseDecryption>
    {
        public ResponseDecryption()
        {
            this.AssertionDecryptionSettings = new ResponseDecryptionSettingsCollection();
        }

        [DataMember(Name = "AssertionDecryptionSettings", Order = 0, IsRequired = false)]
        public ResponseDecryptionSettingsCollection AssertionDecryptionSettings { get; set; }

        public void ConvertFromCoreModel(Core_Authn.ResponseDecryption coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // A null core collection keeps the empty collection from the constructor.
            if (coreModelObject.AssertionDecryptionSettings != null)
            {
                this.AssertionDecryptionSettings = new ResponseDecryptionSettingsCollection();
                this.AssertionDecryptionSettings.ConvertFromCoreModel(coreModelObject.AssertionDecryptionSettings);
            }
        }

        public Core_Authn.ResponseDecryption ConvertToCoreModel()
        {
            Core_Authn.ResponseDecryption rdSettings = new Core_Authn.ResponseDecryption();
            // A caller may set the collection to null; then the core object is left with whatever
            // its own constructor provides.
            if (this.AssertionDecryptionSettings != null)
            {
                rdSettings.AssertionDecryptionSettings = new Core_Authn.ResponseDecryptionSettingsCollection();
                foreach (var pds in AssertionDecryptionSettings)
                {
                    rdSettings.AssertionDecryptionSettings.Add(pds.ConvertToCoreModel());
                }
            }
            return rdSettings;
        }
    }

    [DataContract]
    public class ResponseDecryptionSettings : ICoreModelConvertible<Core_Authn.ResponseDecryptionSettings>
    {
        [DataMember(Name = "CertificateAsset", Order = 0, IsRequired = false)]
        public Assets.AssetIdentity CertificateAsset { get; set; }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "needed")]
        [DataMember(Name = "Certificate", Order = 1, IsRequired = false)]
        public byte[] Certificate { get; set; }

        [DataMember(Name = "CertificateChanged", Order = 2, IsRequired = false)]
        public bool CertificateChanged { get; set; }

        [DataMember(Name = "CertificatePassword", Order = 3, IsRequired = false)]
        public string CertificatePassword { get; set; }

        [DataMember(Name = "PasswordChanged", Order = 4, IsRequired = false)]
        public bool PasswordChanged { get; set; }

        public void ConvertFromCoreModel(Core_Authn.ResponseDecryptionSettings coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // CertificateAsset stays null when the core object has none, so ConvertToCoreModel
            // must check it before converting.
            if (coreModelObject.CertificateAsset != null)
            {
                this.CertificateAsset = new Assets.AssetIdentity();
                this.CertificateAsset.ConvertFromCoreModel(coreModelObject.CertificateAsset);
            }
            this.Certificate = coreModelObject.Certificate;
            this.CertificateChanged = coreModelObject.CertificateChanged;
            this.CertificatePassword = coreModelObject.CertificatePassword;
            this.PasswordChanged = coreModelObject.PasswordChanged;
        }

        public Core_Authn.ResponseDecryptionSettings ConvertToCoreModel()
        {
            Core_Authn.ResponseDecryptionSettings rdSettings = new Core_Authn.ResponseDecryptionSettings();
            // Skipped when null, so the core CertificateAsset is left at its default rather than
            // receiving an empty identity.
            if (this.CertificateAsset != null)
            {
                rdSettings.CertificateAsset = this.CertificateAsset.ConvertToCoreModel();
            }
            rdSettings.Certificate = this.Certificate;
            rdSettings.CertificateChanged = this.CertificateChanged;
            rdSettings.CertificatePassword = this.CertificatePassword;
            rdSettings.PasswordChanged = this.PasswordChanged;
            return rdSettings;
        }
    }

    /// <summary>
    /// Also uses the default contract name and namespace, so renaming the type changes its wire
    /// name.
    /// </summary>
    [CollectionDataContract]
    public class ResponseDecryptionSettingsCollection : BaseCollection<ResponseDecryptionSettings, Core_Authn.ResponseDecryptionSettings>
    {
        public ResponseDecryptionSettingsCollection()
        {
        }
    }

    [DataContract(Name = "SignatureSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SignatureSettings : ICoreModelConvertible<Core_Authn.SignatureSettings>
    {
        [DataMember(Name = "CertificateAsset", Order = 0, IsRequired = false)]
        public Assets.AssetIdentity CertificateAsset { get; set; }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "needed")]
        [DataMember(Name = "Certificate", Order = 1, IsRequired = false)]
        public byte[] Certificate { get; set; }

        [DataMember(Name = "CertificateChanged", Order = 2, IsRequired = false)]
        public bool CertificateChanged { get; set; }

        [DataMember(Name = "CertificatePassword", Order = 3, IsRequired = false)]
        public string CertificatePassword { get; set; }

        [DataMember(Name = "PasswordChanged", Order = 4, IsRequired = false)]
        public bool PasswordChanged { get; set; }

        [DataMember(Name = "SigningAlgorithm", Order = 5, IsRequired = false)]
        public short SigningAlgorithm { get; set; }

        public void ConvertFromCoreModel(Core_Authn.SignatureSettings coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The algorithm travels as a short; the reverse cast in ConvertToCoreModel does no
            // range check either.
            SigningAlgorithm = (short)coreModelObject.SigningAlgorithm;
            if (coreModelObject.CertificateAsset != null)
            {
                this.CertificateAsset = new Assets.AssetIdentity();
                this.CertificateAsset.ConvertFromCoreModel(coreModelObject.CertificateAsset);
            }
            this.Certificate = coreModelObject.Certificate;
            this.CertificateChanged = coreModelObject.CertificateChanged;
            this.CertificatePassword = coreModelObject.CertificatePassword;
            this.PasswordChanged = coreModelObject.PasswordChanged;
        }

        public Core_Authn.SignatureSettings ConvertToCoreModel()
        {
            Core_Authn.SignatureSettings rdSettings = new Core_Authn.SignatureSettings();
            // Any short value is accepted here, including numbers with no defined
            // DigitalSignatureAlgorithm member.
            rdSettings.SigningAlgorithm = (Enumerations.DigitalSignatureAlgorithm)this.SigningAlgorithm;
            if (this.CertificateAsset != null)
            {
                rdSettings.CertificateAsset = this.CertificateAsset.ConvertToCoreModel();
            }
            rdSettings.Certificate = this.Certificate;
            rdSettings.CertificateChanged = this.CertificateChanged;
            rdSettings.CertificatePassword = this.CertificatePassword;
            rdSettings.PasswordChanged = this.PasswordChanged;
            return rdSettings;
        }
    }

    [DataContract(Name = "UserClaim", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class UserClaim : ICoreModelConvertible<Core_Authn.UserClaim>
    {
        public UserClaim()
        {
        }

        [DataMember(Name = "ClaimType", Order = 1, IsRequired = false)]
        public string ClaimType { get; set; }

        [DataMember(Name = "ClaimValue", Order = 2, IsRequired = false)]
        public string ClaimValue { get; set; }

        public Core_Authn.UserClaim ConvertToCoreModel()
        {
            Core_Authn.UserClaim userClaim = new Core_Authn.UserClaim
            {
                ClaimType = ClaimType
            };
            // A core claim can hold many values but this contract carries one, so the single
            // ClaimValue becomes a one-item list; a null ClaimValue is still added as a null
            // entry.
            userClaim.ClaimValues.Add(ClaimValue);
            
            return userClaim;
        }

        public void ConvertFromCoreModel(Core_Authn.UserClaim coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            ClaimType = coreModelObject.ClaimType;
            // Only the first core value survives the trip back; any further values are dropped,
            // and an empty list yields a null ClaimValue.
            ClaimValue = coreModelObject.ClaimValues.FirstOrDefault();
        }
    }

    /// <summary>
    /// Each element carries a single claim value; see UserClaim for how multi-valued claims are
    /// reduced.
    /// </summary>
    [CollectionDataContract(Name = "UserClaimCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class UserClaimCollection : BaseCollection<UserClaim, Core_Authn.UserClaim>
    {
        public UserClaimCollection()
        {
        }
    }

    [CollectionDataContract(Name = "UserClaimRuleCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class UserClaimRuleCollection : BaseCollection<UserClaimRule, Core_Authn.UserClaimRule>
    {
        public UserClaimRuleCollection()
        {
        }
    }

    [CollectionDataContract(Name = "AuthenticationProviderIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AuthenticationProviderIdentityCollection : BaseCollection<AuthenticationProviderIdentity, Core_Authn.AuthenticationProviderIdentity>
    {
        public AuthenticationProviderIdentityCollection()
        {
        }
    }
}
