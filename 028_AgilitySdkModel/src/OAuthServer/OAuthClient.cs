/*
 * Describes a registered OAuth client with its credentials, access token lifetime, access control
 * resource and nested client settings, and converts it in both directions with the core model
 * client. Scalar values are copied directly. The resource identity and the settings are converted
 * by their own types and are skipped when null.
 */
using System.Runtime.Serialization;

using Agility.Sdk.Model.Interfaces.CoreModelConversion;

using CoreModelObject = DalsaTix.Core.Model.OAuthServer.OAuthClient;

namespace Agility.Sdk.Model.OAuthServer
{
[DataContract(Name = "OAuthClient", Namespace = "http://www.galtarix.com/agility/services/sdk")]
public class OAuthClient
    : IExtensibleDataObject
    , ICoreModelConvertible<CoreModelObject>
{

    #region Constructors
    /// <summary>
    /// DataContractSerializer does not run constructors, so an instance created by deserialization
    /// has a null Settings if the Settings element is missing; only instances built with new get
    /// this empty settings object.
    /// </summary>
    public OAuthClient()
    {
        this.Settings = new OAuthClientSettings();
    }
    #endregion

    #region Properties
    [DataMember(Name = "Name", Order = 1, IsRequired = false)]
    public string Name { get; set; }

    [DataMember(Name = "Description", Order = 2, IsRequired = false)]
    public string Description { get; set; }

    [DataMember(Name = "ClientId", Order = 3, IsRequired = false)]
    public string ClientId { get; set; }

    [DataMember(Name = "ClientSecret", Order = 4, IsRequired = false)]
    public string ClientSecret { get; set; }

    [DataMember(Name = "AccessTokenValidityDurationInMin", Order = 5, IsRequired = false)]
    public long AccessTokenValidityDurationInMin { get; set; }

    [DataMember(Name = "AccessControlResource", Order = 6, IsRequired = false)]
    public Agility.Sdk.Model.Resources.ResourceIdentity AccessControlResource { get; set; }

    [DataMember(Name = "Settings", Order = 7, IsRequired = false)]
    public OAuthClientSettings Settings { get; set; }

    public ExtensionDataObject ExtensionData { get; set; }

    #endregion

    #region Methods
    /// <summary>
    /// Settings is replaced only when the source has settings; otherwise the empty object from the
    /// constructor, or any earlier value, is kept. AccessControlResource follows the same rule.
    /// </summary>
    public void ConvertFromCoreModel(CoreModelObject coreModelObject)
    {
        Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

        this.Name = coreModelObject.Name;
        this.Description = coreModelObject.Description;
        this.ClientId = coreModelObject.ClientId;
        this.ClientSecret = coreModelObject.ClientSecret;
        this.AccessTokenValidityDurationInMin = coreModelObject.AccessTokenValidityDurationInMin;

        if (coreModelObject.AccessControlResource != null)
        {
            this.AccessControlResource = new Agility.Sdk.Model.Resources.ResourceIdentity();
            this.AccessControlResource.ConvertFromCoreModel(coreModelObject.AccessControlResource);
        }

        if (coreModelObject.Settings != null)
        {
            this.Settings = new OAuthClientSettings();
            this.Settings.ConvertFromCoreModel(coreModelObject.Settings);
        }
    }

    public CoreModelObject ConvertToCoreModel()
    {
        // Null nested members map to null in the core object rather than to empty objects.
        CoreModelObject coreModelObject = new CoreModelObject()
        {
            Name = this.Name,
            Description = this.Description,
            ClientId = this.ClientId,
            ClientSecret = this.ClientSecret,
            AccessTokenValidityDurationInMin = this.AccessTokenValidityDurationInMin,
            AccessControlResource = this.AccessControlResource != null ? this.AccessControlResource.ConvertToCoreModel() : null,
            Settings = this.Settings != null ? this.Settings.ConvertToCoreModel() : null
        };
        
        return coreModelObject;
    }
    #endregion
}
}
