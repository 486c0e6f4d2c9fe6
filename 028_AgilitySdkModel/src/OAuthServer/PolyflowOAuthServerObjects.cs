/*
 * Defines data-contract classes for OAuth client and OAuth server configuration, and converts each
 * one to and from a matching core-model type. Scalar properties are copied directly, and enum
 * values are carried as shorts and cast back. Each nested object or collection gets a fresh SDK or
 * core instance, and the work is handed to that object's own conversion method. OAuthServer is the
 * top-level shape, holding an OAuthServerIdentity, a CategoryIdentity and an OAuthServerSettings.
 * OAuthClientSettings is a separate client-side shape with assertion, process and certificate
 * data, and the two collection classes leave all element conversion to BaseCollection.
 */
using System.Runtime.Serialization;
using Agility.Common;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.OAuthServer;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.References.WebServices;

namespace Agility.Sdk.Model.OAuthServer
{
    /// <summary>
    /// The Name and Namespace on the contract, plus the Name and Order on each member, fix the
    /// serialized XML shape. Renaming a C# property that has an explicit Name leaves the wire
    /// format unchanged, but changing an Order value moves its element and can break existing
    /// peers.
    /// </summary>
    [DataContract(Name="OAuthClientSettings", Namespace="http://www.galtarix.com/agility/services/sdk")]
    public class OAuthClientSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.OAuthServer.OAuthClientSettings>
    {
        /// <summary>
        /// DataContractSerializer does not run constructors when it deserializes. This default
        /// AssertionSettings instance exists only for objects built in code, and a deserialized
        /// message with no AssertionSettings element leaves the property null.
        /// </summary>
        public OAuthClientSettings()
        {
            AssertionSettings = new OAuthClientAssertionSettings();
        }

        /// <summary>
        /// Holds the numeric value of the core OAuthClientAuthenticationMethodType enum, so the
        /// contract exposes a plain number rather than the core enum type.
        /// </summary>
        [DataMember(Name="AuthenticationMethodType", Order=1, IsRequired=false)]
        public short AuthenticationMethodType { get; set; }

        [DataMember(Name="ProviderType", Order=2, IsRequired=false)]
        public short ProviderType { get; set; }

        [DataMember(Name="AssertionSettings", Order=3, IsRequired=false)]
        public OAuthClientAssertionSettings AssertionSettings { get; set; }

        [DataMember(Name="AccessControlProcess", Order=4, IsRequired=false)]
        public ProcessIdentity AccessControlProcess { get; set; }

        [DataMember(Name="AccessControlType", Order=5, IsRequired=false)]
        public short AccessControlType { get; set; }

        /// <summary>
        /// This member has no explicit Name, so its element name comes from the property name, and
        /// renaming this property changes the wire contract.
        /// </summary>
        [DataMember(Order=6, IsRequired=false)]
        public bool IsExternalProviderActive { get; set; }

        [DataMember(Name="Certificates", Order=7, IsRequired=false)]
        public OAuthClientCertificateSettingsCollection Certificates { get; set; }

        /// <summary>
        /// Required by IExtensibleDataObject; it keeps elements the serializer does not recognise
        /// so they survive a deserialize and re-serialize round trip.
        /// </summary>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Overwrites the scalar and enum-derived properties unconditionally, but replaces a nested
        /// property only when the core side has one. When a core nested value is null, the current
        /// value here is kept, including the constructor's AssertionSettings instance.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.OAuthServer.OAuthClientSettings coreModelObject)
        {
            // The argument is validated before any property is assigned, so a rejected call leaves
            // this object unchanged.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Each enum is narrowed to short by its numeric value, so a value only survives
            // unchanged if it fits in the short range.
            AuthenticationMethodType = (short)coreModelObject.AuthenticationMethodType;
            ProviderType = (short)coreModelObject.ProviderType;
            if(coreModelObject.AssertionSettings != null)
            {
                // A new instance is always created rather than reusing the existing one, so no
                // values from an earlier conversion leak into the result.
                AssertionSettings = new OAuthClientAssertionSettings();
                AssertionSettings.ConvertFromCoreModel(coreModelObject.AssertionSettings);
            }

            if(coreModelObject.AccessControlProcess != null)
            {
                AccessControlProcess = new ProcessIdentity();
                AccessControlProcess.ConvertFromCoreModel(coreModelObject.AccessControlProcess);
            }
            AccessControlType = (short)coreModelObject.AccessControlType;
            IsExternalProviderActive = coreModelObject.IsExternalProviderActive;
            if(coreModelObject.Certificates != null)
            {
                Certificates = new OAuthClientCertificateSettingsCollection();
                Certificates.ConvertFromCoreModel(coreModelObject.Certificates);
            }
        }

        /// <summary>
        /// Builds a new core object on every call and never touches the core side's existing
        /// instances. A nested SDK property that is null becomes null on the core side, except
        /// Certificates, which is simply not assigned.
        /// </summary>
        public DalsaTix.Core.Model.OAuthServer.OAuthClientSettings ConvertToCoreModel()
        {
            DalsaTix.Core.Model.OAuthServer.OAuthClientSettings coreModelObject = new DalsaTix.Core.Model.OAuthServer.OAuthClientSettings();
            // Casting a short to an enum does not check membership, so a stored 7 becomes the enum
            // value 7 whether or not a member with that number exists.
            coreModelObject.AuthenticationMethodType = (OAuthClientAuthenticationMethodType)AuthenticationMethodType;
            coreModelObject.ProviderType = (OAuthClientProviderType)ProviderType;
            coreModelObject.AssertionSettings = AssertionSettings != null ? AssertionSettings.ConvertToCoreModel() : null;
            coreModelObject.AccessControlProcess = AccessControlProcess != null ? AccessControlProcess.ConvertToCoreModel() : null;
            coreModelObject.AccessControlType = (OAuthClientAccessControlType)AccessControlType;
            coreModelObject.IsExternalProviderActive = IsExternalProviderActive;
            // Certificates is assigned only when the SDK collection is present. Otherwise the core
            // property keeps whatever the core constructor gave it.
            if(Certificates != null)
            {
                // The target collection must exist before the call, because
                // ConvertCollectionToCoreModel is given a collection to fill rather than returning
                // one.
                coreModelObject.Certificates = new DalsaTix.Core.Model.OAuthServer.OAuthClientCertificateSettingsCollection();
                Certificates.ConvertCollectionToCoreModel(coreModelObject.Certificates);
            }
            return coreModelObject;
        }
    }

    /// <summary>
    /// Top-level OAuth server contract. Its identity, category and settings are each converted
    /// through their own classes, while the authorization code, code verifier and disabled state
    /// are held here.
    /// </summary>
    [DataContract(Name="OAuthServer", Namespace="http://www.galtarix.com/agility/services/sdk")]
    public class OAuthServer : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.OAuthServer.OAuthServer>
    {
        [DataMember(Name="Identity", Order=1, IsRequired=false)]
        public OAuthServerIdentity Identity { get; set; }

        [DataMember(Name="Category", Order=2, IsRequired=false)]
        public CategoryIdentity Category { get; set; }

        [DataMember(Name="Settings", Order=3, IsRequired=false)]
        public OAuthServerSettings Settings { get; set; }

        /// <summary>
        /// Copied verbatim in both directions, with no transformation or validation.
        /// </summary>
        [DataMember(Name="AuthorizationCode", Order=4, IsRequired=false)]
        public string AuthorizationCode { get; set; }

        [DataMember(Name="CodeVerifier", Order=5, IsRequired=false)]
        public string CodeVerifier { get; set; }

        /// <summary>
        /// Filled only by ConvertFromCoreModel, and only when the core object carries
        /// AccessTokenInfo.
        /// </summary>
        [DataMember(Name="IsDisabled", Order=6, IsRequired=false)]
        public bool IsDisabled { get; set; }

        [DataMember(Name="DisabledReason", Order=7, IsRequired=false)]
        public string DisabledReason { get; set; }

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Sets exactly five core properties. IsDisabled and DisabledReason are not written to the
        /// core object by this method, and a null nested SDK property maps to null.
        /// </summary>
        public DalsaTix.Core.Model.OAuthServer.OAuthServer ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.OAuthServer.OAuthServer
            {
                AuthorizationCode = this.AuthorizationCode,
                CodeVerifier = this.CodeVerifier,
                Identity = Identity != null ? Identity.ConvertToCoreModel() : null,
                Settings = Settings != null ? Settings.ConvertToCoreModel() : null,
                Category = Category != null ? Category.ConvertToCoreModel() : null
            };
        }

        /// <summary>
        /// Strings are always overwritten, but Settings, Category and Identity are replaced only
        /// when present on the core side. The disabled fields are updated only when AccessTokenInfo
        /// exists.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.OAuthServer.OAuthServer coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.AuthorizationCode = coreModelObject.AuthorizationCode;
            this.CodeVerifier = coreModelObject.CodeVerifier;
            if(coreModelObject.Settings != null)
            {
                Settings = new OAuthServerSettings();
                Settings.ConvertFromCoreModel(coreModelObject.Settings);
            }
            if(coreModelObject.Category != null)
            {
                Category = new Agility.Sdk.Model.Categories.CategoryIdentity();
                Category.ConvertFromCoreModel(coreModelObject.Category);
            }
            if(coreModelObject.Identity != null)
            {
                Identity = new OAuthServerIdentity();
                Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            // With no AccessTokenInfo, IsDisabled and DisabledReason keep their current values,
            // which are false and null on a fresh object.
            if (coreModelObject.AccessTokenInfo != null)
            {
                // The flag is inverted here, so IsServerEnabled true gives IsDisabled false, and
                // false gives true.
                IsDisabled = !coreModelObject.AccessTokenInfo.IsServerEnabled;
                DisabledReason = coreModelObject.AccessTokenInfo.DisabledReason;
            }
        }
    }

    /// <summary>
    /// A flat identity record with three strings. Both conversion directions copy every property
    /// with no nesting.
    /// </summary>
    [DataContract(Name="OAuthServerIdentity", Namespace="http://www.galtarix.com/agility/services/sdk")]
    public class OAuthServerIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.OAuthServer.OAuthServerIdentity>
    {
        [DataMember(Name="Id", Order=1, IsRequired=false)]
        public string Id { get; set; }

        [DataMember(Name="Name", Order=2, IsRequired=false)]
        public string Name { get; set; }

        [DataMember(Name="AccessTokenUrl", Order=3, IsRequired=false)]
        public string AccessTokenUrl { get; set; }

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Unlike the reverse direction, this performs no validation, since it reads only this
        /// object's own properties.
        /// </summary>
        public DalsaTix.Core.Model.OAuthServer.OAuthServerIdentity ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.OAuthServer.OAuthServerIdentity{
                Id = this.Id,
                Name=this.Name,
                AccessTokenUrl=this.AccessTokenUrl
            };
        }

        /// <summary>
        /// After validation, all three strings are overwritten, so a null core value clears the
        /// matching property here.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.OAuthServer.OAuthServerIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
            this.AccessTokenUrl = coreModelObject.AccessTokenUrl;
        }
    }

    /// <summary>
    /// A serializable collection whose element conversion to and from core settings is inherited
    /// from BaseCollection; it adds no members of its own.
    /// </summary>
    [CollectionDataContract(Name="OAuthClientCertificateSettingsCollection", Namespace="http://www.galtarix.com/agility/services/sdk")]
    public class OAuthClientCertificateSettingsCollection : BaseCollection<OAuthClientCertificateSettings, DalsaTix.Core.Model.OAuthServer.OAuthClientCertificateSettings>
    {
    }

    /// <summary>
    /// Same pattern as the certificate collection, specialised for server identities.
    /// </summary>
    [CollectionDataContract(Name="OAuthServerIdentityCollection", Namespace="http://www.galtarix.com/agility/services/sdk")]
    public class OAuthServerIdentityCollection : BaseCollection<OAuthServerIdentity, DalsaTix.Core.Model.OAuthServer.OAuthServerIdentity>
    {
    }

    /// <summary>
    /// Full configuration used by OAuthServer. Its two conversion methods map the same set of
    /// properties, with enums carried as shorts and collections and nested objects rebuilt on each
    /// conversion.
    /// </summary>
    [DataContract(Name="OAuthServerSettings", Namespace="http://www.galtarix.com/agility/services/sdk")]
    public class OAuthServerSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.OAuthServer.OAuthServerSettings>
    {
        /// <summary>
        /// Both flags default to true for objects built in code. Because DataContractSerializer
        /// skips constructors, a deserialized message that omits either element gives false
        /// instead.
        /// </summary>
        public OAuthServerSettings()
        {
            IncludeRedirectUrlInTokenRequest = true;
            IncludeScopeInTokenRequest=true;
        }

        [DataMember(Name="ClientId", Order=1, IsRequired=false)]
        public string ClientId { get; set; }

        [DataMember(Name="ClientSecret", Order=2, IsRequired=false)]
        public string ClientSecret { get; set; }

        /// <summary>
        /// Numeric value of the core OAuthGrantType enum, cast in both conversion directions
        /// without any range or membership check.
        /// </summary>
        [DataMember(Name="GrantType", Order=3, IsRequired=false)]
        public short GrantType { get; set; }

        [DataMember(Name="QueryParameters", Order=4, IsRequired=false)]
        public NameValuePairCollection QueryParameters { get; set; }

        [DataMember(Name="PostParameters", Order=5, IsRequired=false)]
        public NameValuePairCollection PostParameters { get; set; }

        [DataMember(Name="SupportsRefreshToken", Order=6, IsRequired=false)]
        public bool SupportsRefreshToken { get; set; }

        [DataMember(Name="AuthenticationMethodType", Order=7, IsRequired=false)]
        public short AuthenticationMethodType { get; set; }

        [DataMember(Name="AssertionSettings", Order=8, IsRequired=false)]
        public OAuthAssertionSettings AssertionSettings { get; set; }

        [DataMember(Name="TokenProcess", Order=9, IsRequired=false)]
        public ProcessIdentity TokenProcess { get; set; }

        [DataMember(Name="AuthorizationCodeUrl", Order=10, IsRequired=false)]
        public string AuthorizationCodeUrl { get; set; }

        [DataMember(Name="RedirectUrl", Order=11, IsRequired=false)]
        public string RedirectUrl { get; set; }

        [DataMember(Name="UseState", Order=12, IsRequired=false)]
        public bool UseState { get; set; }

        [DataMember(Name="UsePKCE", Order=13, IsRequired=false)]
        public bool UsePKCE { get; set; }

        [DataMember(Name="RefreshTokenValidityDurationInMin", Order=14, IsRequired=false)]
        public long RefreshTokenValidityDurationInMin { get; set; }

        [DataMember(Name="MaxRetryAttempts", Order=15, IsRequired=false)]
        public short MaxRetryAttempts { get; set; }

        [DataMember(Name="TimeoutPeriodInMin", Order=16, IsRequired=false)]
        public short TimeoutPeriodInMin { get; set; }

        [DataMember(Name="ResourceOwnerName", Order=17, IsRequired=false)]
        public string ResourceOwnerName { get; set; }

        [DataMember(Name="ResourceOwnerPassword", Order=18, IsRequired=false)]
        public string ResourceOwnerPassword { get; set; }

        [DataMember(Name="AccessScope", Order=19, IsRequired=false)]
        public string AccessScope { get; set; }

        /// <summary>
        /// Travels with ClientSecret in both conversions, so the two stay paired on the core side.
        /// </summary>
        [DataMember(Name="ClientSecretChanged", Order=20, IsRequired=false)]
        public bool ClientSecretChanged { get; set; }

        [DataMember(Name="IncludeScopeInTokenRequest", Order=21, IsRequired=false)]
        public bool IncludeScopeInTokenRequest { get; set; }

        [DataMember(Name="IncludeRedirectUrlInTokenRequest", Order=22, IsRequired=false)]
        public bool IncludeRedirectUrlInTokenRequest { get; set; }

        /// <summary>
        /// This and the two ResourceOwner properties below are plain strings copied both ways,
        /// alongside the non-suffixed ClientSecret, ResourceOwnerName and ResourceOwnerPassword
        /// properties.
        /// </summary>
        [DataMember(Name="ClientSecretSecret", Order=23, IsRequired=false)]
        public string ClientSecretSecret { get; set; }

        [DataMember(Name="ResourceOwnerNameSecret", Order=24, IsRequired=false)]
        public string ResourceOwnerNameSecret { get; set; }

        [DataMember(Name="ResourceOwnerPasswordSecret", Order=25, IsRequired=false)]
        public string ResourceOwnerPasswordSecret { get; set; }

        [DataMember(Name="UseUrlSafeBase64Encoding", Order=26, IsRequired=false)]
        public bool UseUrlSafeBase64Encoding { get; set; }

        /// <summary>
        /// Rebuilt as a new core HttpHeaderCollection on each conversion when present.
        /// </summary>
        [DataMember(Name="CustomHeaders", Order=27, IsRequired=false)]
        public HttpHeaderCollection CustomHeaders { get; set; }

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Creates a new core object and copies every scalar. Each nested object maps through its
        /// own ConvertToCoreModel, or to null when absent, and each collection is assigned only
        /// when the SDK side has one.
        /// </summary>
        public DalsaTix.Core.Model.OAuthServer.OAuthServerSettings ConvertToCoreModel()
        {
            DalsaTix.Core.Model.OAuthServer.OAuthServerSettings coreModelObject = new DalsaTix.Core.Model.OAuthServer.OAuthServerSettings();
            coreModelObject.ClientId = this.ClientId;
            coreModelObject.ClientSecret = this.ClientSecret;
            coreModelObject.ClientSecretChanged = this.ClientSecretChanged;
            // A short with no matching enum member still casts, producing an undefined enum value
            // rather than an error.
            coreModelObject.GrantType = (OAuthGrantType)this.GrantType;
            coreModelObject.SupportsRefreshToken = this.SupportsRefreshToken;
            coreModelObject.AuthenticationMethodType = (OAuthAuthenticationMethodType)this.AuthenticationMethodType;
            coreModelObject.RedirectUrl = this.RedirectUrl;
            coreModelObject.UseState = this.UseState;
            coreModelObject.UsePKCE = this.UsePKCE;
            coreModelObject.RefreshTokenValidityDurationInMin = this.RefreshTokenValidityDurationInMin;
            coreModelObject.MaxRetryAttempts = this.MaxRetryAttempts;
            coreModelObject.TimeoutPeriodInMin = this.TimeoutPeriodInMin;
            coreModelObject.ResourceOwnerName = this.ResourceOwnerName;
            coreModelObject.ResourceOwnerPassword = this.ResourceOwnerPassword;
            coreModelObject.AuthorizationCodeUrl = this.AuthorizationCodeUrl;
            coreModelObject.TokenProcess = TokenProcess != null ? TokenProcess.ConvertToCoreModel() : null;
            coreModelObject.AssertionSettings = AssertionSettings != null ? AssertionSettings.ConvertToCoreModel() : null;
            // The core collection is created first and then filled, because
            // ConvertCollectionToCoreModel writes into the instance it is given. When
            // PostParameters is null, the core property is left at its constructor value.
            if(PostParameters != null)
            {
                coreModelObject.PostParameters = new DalsaTix.Core.Model.NameValuePairCollection();
                PostParameters.ConvertCollectionToCoreModel(coreModelObject.PostParameters);
            }
            if(QueryParameters != null)
            {
                coreModelObject.QueryParameters = new DalsaTix.Core.Model.NameValuePairCollection();
                QueryParameters.ConvertCollectionToCoreModel(coreModelObject.QueryParameters);
            }
            coreModelObject.AccessScope = this.AccessScope;
            coreModelObject.IncludeRedirectUrlInTokenRequest = IncludeRedirectUrlInTokenRequest;
            coreModelObject.IncludeScopeInTokenRequest = IncludeScopeInTokenRequest;
            coreModelObject.ClientSecretSecret = ClientSecretSecret;
            coreModelObject.ResourceOwnerNameSecret = ResourceOwnerNameSecret;
            coreModelObject.ResourceOwnerPasswordSecret = ResourceOwnerPasswordSecret;
            coreModelObject.UseUrlSafeBase64Encoding = UseUrlSafeBase64Encoding;
            // Follows the same create-then-fill order as the parameter collections above.
            if(CustomHeaders != null)
            {
                coreModelObject.CustomHeaders = new DalsaTix.Core.Model.References.WebServices.HttpHeaderCollection();
                CustomHeaders.ConvertCollectionToCoreModel(coreModelObject.CustomHeaders);
            }
            return coreModelObject;
        }

        /// <summary>
        /// Overwrites every scalar and flag from the core object. TokenProcess, AssertionSettings,
        /// both parameter collections and CustomHeaders are replaced only when the core value is
        /// non-null, and otherwise keep their current values.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.OAuthServer.OAuthServerSettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.ClientId = coreModelObject.ClientId;
            this.ClientSecret = coreModelObject.ClientSecret;
            this.ClientSecretChanged = coreModelObject.ClientSecretChanged;
            // Enum to short narrowing, the mirror of the cast in ConvertToCoreModel, so numeric
            // values round-trip as long as they fit in a short.
            this.GrantType = (short)coreModelObject.GrantType;
            this.SupportsRefreshToken = coreModelObject.SupportsRefreshToken;
            this.AuthenticationMethodType = (short)coreModelObject.AuthenticationMethodType;
            this.RedirectUrl = coreModelObject.RedirectUrl;
            this.UseState = coreModelObject.UseState;
            this.UsePKCE = coreModelObject.UsePKCE;
            this.RefreshTokenValidityDurationInMin = coreModelObject.RefreshTokenValidityDurationInMin;
            this.MaxRetryAttempts = coreModelObject.MaxRetryAttempts;
            this.TimeoutPeriodInMin = coreModelObject.TimeoutPeriodInMin;
            this.ResourceOwnerName = coreModelObject.ResourceOwnerName;
            this.ResourceOwnerPassword = coreModelObject.ResourceOwnerPassword;
            this.AuthorizationCodeUrl = coreModelObject.AuthorizationCodeUrl;
            if(coreModelObject.TokenProcess != null)
            {
                TokenProcess = new ProcessIdentity();
                TokenProcess.ConvertFromCoreModel(coreModelObject.TokenProcess);
            }
            if(coreModelObject.AssertionSettings != null)
            {
                AssertionSettings = new OAuthAssertionSettings();
                AssertionSettings.ConvertFromCoreModel(coreModelObject.AssertionSettings);
            }
            if(coreModelObject.PostParameters != null)
            {
                // A fresh collection is created each time, so entries from an earlier conversion
                // are not merged with the new ones.
                PostParameters = new NameValuePairCollection();
                PostParameters.ConvertFromCoreModel(coreModelObject.PostParameters);
            }
            if(coreModelObject.QueryParameters != null)
            {
                QueryParameters = new NameValuePairCollection();
                QueryParameters.ConvertFromCoreModel(coreModelObject.QueryParameters);
            }
            this.AccessScope = coreModelObject.AccessScope;
            // These assignments override the constructor's true defaults with the core values, so
            // a core false always wins.
            IncludeRedirectUrlInTokenRequest= coreModelObject.IncludeRedirectUrlInTokenRequest;
            IncludeScopeInTokenRequest = coreModelObject.IncludeScopeInTokenRequest;
            ClientSecretSecret = coreModelObject.ClientSecretSecret;
            ResourceOwnerNameSecret = coreModelObject.ResourceOwnerNameSecret;
            ResourceOwnerPasswordSecret = coreModelObject.ResourceOwnerPasswordSecret;
            UseUrlSafeBase64Encoding = coreModelObject.UseUrlSafeBase64Encoding;
            if(coreModelObject.CustomHeaders != null)
            {
                // A new collection replaces any previous one before being filled from the core
                // headers.
                CustomHeaders = new HttpHeaderCollection();
                CustomHeaders.ConvertFromCoreModel(coreModelObject.CustomHeaders);
            }
        }
    }
}
