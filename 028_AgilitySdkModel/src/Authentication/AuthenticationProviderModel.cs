#pragma warning disable 1591

using System;
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;

using System.Runtime.Serialization;

using Agility.Sdk.Model.Integration;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Authentication
{
    [DataContract(Name = "AuthenticationProvider", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AuthenticationProvider : ICoreModelConvertible<DalsaTix.Core.Model.Authentication.AuthenticationProvider>
    {
        /// <summary>
        /// Creates the three nested objects because ConvertToCoreModel calls a conversion on each
        /// of them with no null check. Issuer, EndpointUrl and SignOutUrl start as empty strings,
        /// while Certificate stays null.
        /// </summary>
        public AuthenticationProvider()        
        {
            this.Identity = new AuthenticationProviderIdentity();
            this.LastModifiedResource = new Resources.ResourceIdentity();
            this.Settings = new AuthenticationProviderSettings();
            this.Issuer = string.Empty;
            this.EndpointUrl = string.Empty;
            this.SignOutUrl = string.Empty;
        }

        /// <summary>
        /// Order fixes where each member sits in the serialized output, and IsRequired false lets a
        /// message leave any member out.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public AuthenticationProviderIdentity Identity { get; set; }
        [DataMember(Name = "IsActive", Order = 2, IsRequired = false)]
        public bool IsActive { get; set; }
        /// <summary>
        /// The endpoint type travels as a short and is cast to and from the core enum by its
        /// number. For example, 2 becomes the enum value whose underlying number is 2.
        /// </summary>
        [DataMember(Name = "EndpointType", Order = 3, IsRequired = false)]
        public short EndpointType { get; set; }
        [DataMember(Name = "EndpointUrl", Order = 4, IsRequired = false)]        
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "This is by design")]
        public string EndpointUrl { get; set; }
        [DataMember(Name = "SignOutUrl", Order = 5, IsRequired = false)]        
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "This is by design")]
        public string SignOutUrl { get; set; }
        [DataMember(Name = "Issuer", Order = 6, IsRequired = false)]
        public string Issuer { get; set; }
        [DataMember(Name = "Certificate", Order = 7, IsRequired = false)]
        public string Certificate { get; set; }
        [DataMember(Name = "Settings", Order = 8, IsRequired = false)]
        public AuthenticationProviderSettings Settings { get; set; }
        [DataMember(Name = "LastModifiedDate", Order = 9, IsRequired = false)]
        public DateTime LastModifiedDate { get; set; }
        [DataMember(Name = "LastModifiedResource", Order = 10, IsRequired = false)]
        public Resources.ResourceIdentity LastModifiedResource { get; set; }

        #region ICoreModelConvertible Members

        /// <summary>
        /// Each nested conversion returns a new core object, so the result shares no nested
        /// instance with this object.
        /// </summary>
        public DalsaTix.Core.Model.Authentication.AuthenticationProvider ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Authentication.AuthenticationProvider coreObject = new DalsaTix.Core.Model.Authentication.AuthenticationProvider()
            {
                Certificate = this.Certificate,
                EndpointType = (DalsaTix.Core.Model.Enumerations.AuthProviderEndpointType)this.EndpointType,
                EndpointUrl = this.EndpointUrl,
                Identity = this.Identity.ConvertToCoreModel(),
                IsActive = this.IsActive,
                Issuer = this.Issuer,
                LastModifiedDate = this.LastModifiedDate,
                LastModifiedResource = this.LastModifiedResource.ConvertToCoreModel(),
                Settings = this.Settings.ConvertToCoreModel(),
                SignOutUrl = this.SignOutUrl
            };
            return coreObject;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Authentication.AuthenticationProvider coreModelObject)
        {
            // The argument is checked before any field is assigned.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);            

            this.Certificate =   coreModelObject.Certificate;
            this.EndpointType = (short)coreModelObject.EndpointType;
            this.EndpointUrl = coreModelObject.EndpointUrl;
            // A null core Identity keeps the current Identity rather than clearing it. The same
            // holds below for LastModifiedResource and Settings.
            if(coreModelObject.Identity != null)
            {
                this.Identity = new AuthenticationProviderIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            this.IsActive = coreModelObject.IsActive;
            // Strings are copied as they are, so a null from the core model replaces the
            // empty-string defaults from the constructor.
            this.Issuer = coreModelObject.Issuer;
            this.LastModifiedDate = coreModelObject.LastModifiedDate;
            if(coreModelObject.LastModifiedResource != null)
            {
                this.LastModifiedResource = new Resources.ResourceIdentity();
                this.LastModifiedResource.ConvertFromCoreModel(coreModelObject.LastModifiedResource);
            }
            if(coreModelObject.Settings != null)
            {
                this.Settings = new AuthenticationProviderSettings();
                this.Settings.ConvertFromCoreModel(coreModelObject.Settings);
            }
            this.SignOutUrl = coreModelObject.SignOutUrl;
        }

        #endregion
    }

    /// <summary>
    /// Lists of provider summaries serialize under this name, with item and core conversion taken
    /// from the BaseCollection base class.
    /// </summary>
    [CollectionDataContract(Name = "AuthenticationProviderSummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AuthenticationProviderSummaryCollection : BaseCollection<AuthenticationProviderSummary, DalsaTix.Core.Model.Authentication.AuthenticationProviderSummary>
    {
    }    
}

#pragma warning restore 1591
