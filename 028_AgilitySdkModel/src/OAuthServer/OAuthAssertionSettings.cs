/*
 * Holds the values used to build an OAuth assertion token, including its expiry, certificate
 * material, key identifiers and custom claims, and converts them in both directions with the core
 * model object. Scalar values are copied directly. The custom claim collection is the only nested
 * member; it is converted through its own collection type, and a null collection stays null in the
 * target.
 */
using System;
using System.Runtime.Serialization;

using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;


using CoreModelObject = DalsaTix.Core.Model.OAuthServer.OAuthAssertionSettings;


namespace Agility.Sdk.Model.OAuthServer
{
[DataContract(Name = "OAuthAssertionSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
public class OAuthAssertionSettings
    : IExtensibleDataObject
    , ICoreModelConvertible<CoreModelObject>
{
    #region Properties
    [DataMember(Name = "Audience", Order = 1, IsRequired = false)]
    public string Audience { get; set; }

    [DataMember(Name = "Issuer", Order = 2, IsRequired = false)]
    public string Issuer { get; set; }

    [DataMember(Name = "Subject", Order = 3, IsRequired = false)]
    public string Subject { get; set; }

   /// <summary>
   /// Minutes are held as a 16-bit value, so the largest expiry that fits is 32767 minutes; the
   /// value is zero when it is absent from serialized data, because the property is a value type.
   /// </summary>
   [DataMember(Name = "TokenExpiryDurationInMin", Order = 4, IsRequired = false)]
    public Int16 TokenExpiryDurationInMin { get; set; }

    [DataMember(Name = "Base64CertificateRawData", Order = 5, IsRequired = false)]
    public string Base64CertificateRawData { get; set; }

    [DataMember(Name = "CertificatePassword", Order = 6, IsRequired = false)]
    public string CertificatePassword { get; set; }

    /// <summary>
    /// Null means no custom claims; conversion creates a target collection only when this is set.
    /// </summary>
    [DataMember(Name = "CustomOAuthClaims", Order = 7, IsRequired = false)]
    public OAuthClaimCollection CustomOAuthClaims { get; set; }

    [DataMember(Name = "Id", Order = 8, IsRequired = false)]
    public string Id { get; set; }

    [DataMember(Name = "Kid", Order = 9, IsRequired = false)]
    public string Kid { get; set; }

    public ExtensionDataObject ExtensionData { get; set; }

    #endregion

    #region Methods

    public CoreModelObject ConvertToCoreModel()
    {
        var coreModelObject = new CoreModelObject();
        coreModelObject.Audience = this.Audience;
        coreModelObject.Issuer = this.Issuer;
        coreModelObject.Subject = this.Subject;
        coreModelObject.TokenExpiryDurationInMin = this.TokenExpiryDurationInMin;
        coreModelObject.Base64CertificateRawData = this.Base64CertificateRawData;
        coreModelObject.CertificatePassword = this.CertificatePassword;
        coreModelObject.Id = this.Id;
        coreModelObject.Kid = this.Kid;

        // An empty but non-null collection still produces an empty core collection, so the core
        // object can tell "no claims given" apart from "zero claims".
        if (this.CustomOAuthClaims != null)
        {
            coreModelObject.CustomOAuthClaims = new DalsaTix.Core.Model.OAuthServer.OAuthClaimCollection();
            this.CustomOAuthClaims.ConvertCollectionToCoreModel(coreModelObject.CustomOAuthClaims);
        }

        return coreModelObject;
    }
    
    /// <summary>
    /// Overwrites every scalar property. CustomOAuthClaims is replaced only when the source has a
    /// collection, so an existing collection on this instance survives a null source.
    /// </summary>
    public void ConvertFromCoreModel(CoreModelObject coreModelObject)
    {
        ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

        this.Audience = coreModelObject.Audience;
        this.Issuer = coreModelObject.Issuer;
        this.Subject = coreModelObject.Subject;
        this.TokenExpiryDurationInMin = coreModelObject.TokenExpiryDurationInMin;
        this.Base64CertificateRawData = coreModelObject.Base64CertificateRawData;
        this.CertificatePassword = coreModelObject.CertificatePassword;
        this.Id = coreModelObject.Id;
        this.Kid = coreModelObject.Kid;
        
        if (coreModelObject.CustomOAuthClaims != null)
        {
            this.CustomOAuthClaims = new OAuthClaimCollection();
            this.CustomOAuthClaims.ConvertFromCoreModel(coreModelObject.CustomOAuthClaims);
        }
    }
    #endregion
}
}
