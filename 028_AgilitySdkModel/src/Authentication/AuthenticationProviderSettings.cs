namespace Agility.Sdk.Model.Authentication
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Authentication.AuthenticationProviderSettings"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "AuthenticationProviderSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AuthenticationProviderSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Authentication.AuthenticationProviderSettings>
    {
        /// <summary>
        /// Gets or sets the log off provider.
        /// </summary>
        [DataMember(Name = "LogOffProvider", Order = 1, IsRequired = false)]
        public bool LogOffProvider { get; set; }

        /// <summary>
        /// Gets or sets the relying party.
        /// </summary>
        [DataMember(Name = "RelyingParty", Order = 2, IsRequired = false)]
        public string RelyingParty { get; set; }

        /// <summary>
        /// Gets or sets the saml request signature settings.
        /// </summary>
        [DataMember(Name = "SamlRequestSignatureSettings", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Authentication.SignatureSettings SamlRequestSignatureSettings { get; set; }

        /// <summary>
        /// Gets or sets the binding type.
        /// </summary>
        [DataMember(Name = "BindingType", Order = 4, IsRequired = false)]
        public Int16 BindingType { get; set; }

        /// <summary>
        /// Gets or sets the authentication context type.
        /// </summary>
        [DataMember(Name = "AuthenticationContextType", Order = 5, IsRequired = false)]
        public Int16 AuthenticationContextType { get; set; }

        /// <summary>
        /// Gets or sets the use relay state only.
        /// </summary>
        [DataMember(Name = "UseRelayStateOnly", Order = 6, IsRequired = false)]
        public bool UseRelayStateOnly { get; set; }

        /// <summary>
        /// Gets or sets the refresh group membership on logon.
        /// </summary>
        [DataMember(Name = "RefreshGroupMembershipOnLogon", Order = 7, IsRequired = false)]
        public bool RefreshGroupMembershipOnLogon { get; set; }

        /// <summary>
        /// Gets or sets the response decryption.
        /// </summary>
        [DataMember(Name = "ResponseDecryption", Order = 8, IsRequired = false)]
        public Agility.Sdk.Model.Authentication.ResponseDecryption ResponseDecryption { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Authentication.AuthenticationProviderSettings ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Authentication.AuthenticationProviderSettings();
            coreModelObject.LogOffProvider = this.LogOffProvider;
            coreModelObject.RelyingParty = this.RelyingParty;
            if (this.SamlRequestSignatureSettings != null)
            {
                coreModelObject.SamlRequestSignatureSettings = this.SamlRequestSignatureSettings.ConvertToCoreModel();
            }
            coreModelObject.BindingType = (DalsaTix.Core.Model.Enumerations.SAMLBindingType)this.BindingType;
            coreModelObject.AuthenticationContextType = (DalsaTix.Core.Model.Enumerations.SAMLAuthContextType)this.AuthenticationContextType;
            coreModelObject.UseRelayStateOnly = this.UseRelayStateOnly;
            coreModelObject.RefreshGroupMembershipOnLogon = this.RefreshGroupMembershipOnLogon;
            if (this.ResponseDecryption != null)
            {
                coreModelObject.ResponseDecryption = this.ResponseDecryption.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Authentication.AuthenticationProviderSettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.LogOffProvider = coreModelObject.LogOffProvider;
            this.RelyingParty = coreModelObject.RelyingParty;
            if (coreModelObject.SamlRequestSignatureSettings != null)
            {
                this.SamlRequestSignatureSettings = new Agility.Sdk.Model.Authentication.SignatureSettings();
                this.SamlRequestSignatureSettings.ConvertFromCoreModel(coreModelObject.SamlRequestSignatureSettings);
            }
            this.BindingType = (Int16)coreModelObject.BindingType;
            this.AuthenticationContextType = (Int16)coreModelObject.AuthenticationContextType;
            this.UseRelayStateOnly = coreModelObject.UseRelayStateOnly;
            this.RefreshGroupMembershipOnLogon = coreModelObject.RefreshGroupMembershipOnLogon;
            if (coreModelObject.ResponseDecryption != null)
            {
                this.ResponseDecryption = new Agility.Sdk.Model.Authentication.ResponseDecryption();
                this.ResponseDecryption.ConvertFromCoreModel(coreModelObject.ResponseDecryption);
            }
        }
    }
}
