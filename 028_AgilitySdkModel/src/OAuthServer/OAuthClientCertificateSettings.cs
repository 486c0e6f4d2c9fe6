/*
 * Carries the certificate thumbprint for an OAuth client and copies it to and from the core model
 * settings object, passing the string through without any format check.
 */
using System.Runtime.Serialization;
using CoreModelObject = DalsaTix.Core.Model.OAuthServer.OAuthClientCertificateSettings;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.OAuthServer
{
[DataContract(Name = "OAuthClientCertificateSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
public class OAuthClientCertificateSettings
    : IExtensibleDataObject
    , ICoreModelConvertible<CoreModelObject>
{

    #region Constructors
    public OAuthClientCertificateSettings()
    {
    }
    #endregion

    #region Properties
    /// <summary>
    /// The thumbprint is copied exactly as given in both directions, so its case and any spacing
    /// are not normalised.
    /// </summary>
    [DataMember(Name = "Thumbprint", Order = 0, IsRequired = false)]
    public string Thumbprint { get; set; }

    public ExtensionDataObject ExtensionData { get; set; }
    #endregion

    #region Methods
    public void ConvertFromCoreModel(CoreModelObject coreModelObject)
    {
        ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
        this.Thumbprint = coreModelObject.Thumbprint;
    }

    public CoreModelObject ConvertToCoreModel()
    {
        CoreModelObject coreModelObject = new CoreModelObject()
        {
            Thumbprint = this.Thumbprint
        };

        return coreModelObject;
    }
    #endregion
}
}
