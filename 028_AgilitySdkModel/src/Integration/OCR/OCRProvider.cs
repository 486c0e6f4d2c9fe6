/*
 * Carries OCR provider configuration across the service boundary and converts it to and from
 * core-model objects. OCRProvider is the root and nests an OCRProviderIdentity, an
 * OCRProviderSettings and a ResourceIdentity for the last editor. Its two conversion methods
 * delegate to each nested type's matching method. Numeric codes travel as short on the wire; they
 * are cast to core enumerations on the way in and back to short on the way out.
 * ConvertFromCoreModel fills an existing instance and reuses the nested objects it already holds.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

using Agility.Sdk.Model.Resources;

using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Integration.OCR
{
    public class OCRProvider : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.OCR.OCRProvider>
    {
        [DataMember(Name = "Identity", Order = 0, IsRequired = false)]
        public OCRProviderIdentity Identity { get; set; }

        [DataMember(Name = "DisplayName", Order = 1, IsRequired = false)]
        public string DisplayName { get; set; }

        /// <summary>
        /// Stored as a short for the contract; ConvertToCoreModel casts it to the core
        /// provider-type enumeration.
        /// </summary>
        [DataMember(Name = "ProviderType", Order = 2, IsRequired = false)]
        public short ProviderType { get; set; }

        [DataMember(Name = "Settings", Order = 1, IsRequired = false)]
        public OCRProviderSettings Settings { get; set; }

        [DataMember(Name = "LastModifiedBy", Order = 4, IsRequired = false)]
        public ResourceIdentity LastModifiedBy { get; set; }

        [DataMember(Name = "LastModified", Order = 5, IsRequired = false)]
        public DateTime LastModified { get; set; }

        [DataMember(Name = "AccessToken", Order = 6, IsRequired = false)]
        public string AccessToken { get; set; }

        /// <summary>
        /// Holds members of the incoming message that this type does not declare, so a round trip
        /// through DataContractSerializer keeps them.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #region IConvertible

        public DalsaTix.Core.Model.Integration.OCR.OCRProvider ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Integration.OCR.OCRProvider();

            // Identity and Settings are dereferenced without a null check, so both must be set
            // before this call. Only LastModifiedBy is treated as optional.
            coreModelObject.Identity = Identity.ConvertToCoreModel();
            coreModelObject.DisplayName = DisplayName;
            // A C# cast from short to an enumeration does not validate, so a value such as 9
            // becomes (OCRProviderType)9 even when no member has that value.
            coreModelObject.ProviderType = ( DalsaTix.Core.Model.Enumerations.OCRProviderType )ProviderType;
            coreModelObject.Settings = Settings.ConvertToCoreModel();
            if (LastModifiedBy != null)
                coreModelObject.LastModifiedBy = LastModifiedBy.ConvertToCoreModel();
            // LastModified is a non-nullable DateTime, so an object that never had it set passes
            // DateTime.MinValue through.
            coreModelObject.LastModified = LastModified;
            coreModelObject.AccessToken = AccessToken;
            return coreModelObject;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.OCR.OCRProvider coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Nested objects are created only when missing. An existing Identity, LastModifiedBy
            // or Settings is updated in place, so any other holder of that reference sees the new
            // values.
            if (this.Identity == null)
                this.Identity = new OCRProviderIdentity();
            Identity.ConvertFromCoreModel(coreModelObject.Identity);
            this.DisplayName = coreModelObject.DisplayName;
            // Reverses the enumeration cast by taking the enumeration's numeric value as a short.
            this.ProviderType = (short)coreModelObject.ProviderType;

            if (this.LastModifiedBy == null)
                this.LastModifiedBy = new ResourceIdentity();
            // LastModifiedBy is always created here, although ConvertToCoreModel treats it as
            // optional. The core LastModifiedBy is therefore handed to
            // ResourceIdentity.ConvertFromCoreModel whether or not it is null.
            this.LastModifiedBy.ConvertFromCoreModel(coreModelObject.LastModifiedBy);

            if (this.Settings == null)
                this.Settings = new OCRProviderSettings();
            Settings.ConvertFromCoreModel(coreModelObject.Settings);

            this.LastModified = coreModelObject.LastModified;
            this.AccessToken = coreModelObject.AccessToken;
        }
        #endregion
    }

    [CollectionDataContract(Name = "OCRProviderCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class OCRProviderCollection : BaseCollection<OCRProvider, DalsaTix.Core.Model.Integration.OCR.OCRProvider> {}

    [DataContract(Name = "OCRProviderIdentity", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class OCRProviderIdentity
    {
        [DataMember(Name = "Id", Order = 0, IsRequired = false)]
        public string Id { get; set; }

        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        #region IConvertible

        public DalsaTix.Core.Model.Integration.OCR.OCRProviderIdentity ConvertToCoreModel()
        {
            // Builds a new core identity from the two strings on each call; OCRProvider calls this
            // directly for its Identity.
            return new DalsaTix.Core.Model.Integration.OCR.OCRProviderIdentity()
            {
                Id = this.Id,
                Name= this.Name,
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.OCR.OCRProviderIdentity coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
        }
        #endregion
    }


    /// <summary>
    /// Holds a provider's connection and authentication settings. The two short codes map to core
    /// enumerations through the same unvalidated casts as in OCRProvider. The OAuth server identity
    /// is optional in both directions.
    /// </summary>
    [DataContract(Name = "OCRProviderSettings", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class OCRProviderSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.OCR.OCRProviderSettings>
    {
        [DataMember(Name = "Endpoint", Order = 0, IsRequired = false)]
        public string Endpoint { get; set; }

        [DataMember(Name = "APIKey", Order = 1, IsRequired = false)]
        public string APIKey { get; set; }

        [DataMember(Name = "UseSystemVolume", Order = 2, IsRequired = false)]
        public bool UseSystemVolume { get; set; }

        [DataMember(Name = "AuthenticationType", Order = 3, IsRequired = false)]
        public short AuthenticationType { get; set; }

        [DataMember(Name = "OAuthServerIdentity", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.OAuthServer.OAuthServerIdentity OAuthServerIdentity { get; set; }

        [DataMember(Name = "Model", Order = 5, IsRequired = false)]
        public short Model { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        #region IConvertible

        public DalsaTix.Core.Model.Integration.OCR.OCRProviderSettings ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Integration.OCR.OCRProviderSettings();

            coreModelObject.Endpoint = Endpoint;
            coreModelObject.APIKey = APIKey;
            coreModelObject.UseSystemVolume = UseSystemVolume;
            coreModelObject.AuthenticationType = ( DalsaTix.Core.Model.Enumerations.OCRProviderAuthenticationType )AuthenticationType;
            coreModelObject.Model = ( DalsaTix.Core.Model.Enumerations.OCRProviderModelType )Model;

            // The OAuth server is converted only when present, so the core object's
            // OAuthServerIdentity stays at its default when this one is null.
            if (OAuthServerIdentity != null)
                coreModelObject.OAuthServerIdentity = OAuthServerIdentity.ConvertToCoreModel();

            return coreModelObject;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.OCR.OCRProviderSettings coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            Endpoint = coreModelObject.Endpoint;
            APIKey = coreModelObject.APIKey;
            UseSystemVolume = coreModelObject.UseSystemVolume;
            AuthenticationType = (short)coreModelObject.AuthenticationType;
            Model = ( short )coreModelObject.Model;

            // When the core object has no OAuth server, the current OAuthServerIdentity is kept
            // rather than cleared, so a reused instance can keep an earlier value. When the core
            // object has one, a fresh SDK object replaces any earlier one.
            if (coreModelObject.OAuthServerIdentity != null)
            {
                OAuthServerIdentity = new Agility.Sdk.Model.OAuthServer.OAuthServerIdentity();
                OAuthServerIdentity.ConvertFromCoreModel(coreModelObject.OAuthServerIdentity);
            }
        }
        #endregion
    }
}
