/*
 * Holds how assertions sent by an OAuth client are verified: the expected issuer, subject and
 * audience, the signature method, the public key kind, and key material as certificates, a JSON
 * Web Key Set or a shared secret. It converts in both directions with the core model object. The
 * two Int16 fields are mapped to and from core enumerations by numeric cast, and certificate
 * strings are copied into a new list of the target type.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using Agility.Sdk.Model.Interfaces.CoreModelConversion;

using CoreModelObject = DalsaTix.Core.Model.OAuthServer.OAuthClientAssertionSettings;


namespace Agility.Sdk.Model.OAuthServer
{
[DataContract(Name = "OAuthClientAssertionSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
public class OAuthClientAssertionSettings
    : IExtensibleDataObject
    , ICoreModelConvertible<CoreModelObject>
{

    #region Constructors
    public OAuthClientAssertionSettings()
    {
        this.Certificates = new Agility.Sdk.Model.Server.StringCollection();
    }
    #endregion

    #region Properties
    [DataMember(Name = "Issuer", Order = 1, IsRequired = false)]
    public string Issuer { get; set; }

    [DataMember(Name = "Subject", Order = 2, IsRequired = false)]
    public string Subject { get; set; }

    [DataMember(Name = "Audience", Order = 3, IsRequired = false)]
    public string Audience { get; set; }

    /// <summary>
    /// Stored as the numeric value of the core AssertionSignatureMethodType enumeration; the cast
    /// in ConvertToCoreModel does not check that the number names a defined member.
    /// </summary>
    [DataMember(Name = "SignatureVerificationMethodType", Order = 4, IsRequired = false)]
    public Int16 SignatureVerificationMethodType { get; set; }

    [DataMember(Name = "PublicKeyType", Order = 5, IsRequired = false)]
    public Int16 PublicKeyType { get; set; }

    [DataMember(Name = "Certificates", Order = 6, IsRequired = false)]
    public Agility.Sdk.Model.Server.StringCollection Certificates { get; set; }

    [DataMember(Name = "JSONWebKeySet", Order = 7, IsRequired = false)]
    public string JSONWebKeySet { get; set; }

    [DataMember(Name = "SharedSecret", Order = 8, IsRequired = false)]
    public string SharedSecret { get; set; }

    /// <summary>
    /// With no Name given, the property name becomes the contract name. XmlIgnore affects only
    /// XmlSerializer, so this member still takes part in the data contract; ConvertToCoreModel
    /// passes it to the core object.
    /// </summary>
    [DataMember(Order = 9, IsRequired = false)]
    [XmlIgnore]
    public bool SharedSecretChanged { get; set; }

    [DataMember(Order = 10, IsRequired = false)]
    public string SharedSecretSecret { get; set; }

    public ExtensionDataObject ExtensionData { get; set; }

    #endregion

    #region Methods
    /// <summary>
    /// Certificates is replaced with a fresh copy only when the source list is non-null; otherwise
    /// the list from the constructor, or an earlier value, stays.
    /// </summary>
    public void ConvertFromCoreModel(CoreModelObject coreModelObject)
    {
        Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

        this.Issuer = coreModelObject.Issuer;
        this.Subject = coreModelObject.Subject;
        this.Audience = coreModelObject.Audience;
        // The core enumeration values are stored by their underlying number, so the SDK field and
        // the core enum keep the same numeric code.
        this.SignatureVerificationMethodType = ((Int16)coreModelObject.SignatureVerificationMethodType);
        this.PublicKeyType = ((Int16)coreModelObject.PublicKeyType);

        if (coreModelObject.Certificates != null)
        {
            this.Certificates = new Sdk.Model.Server.StringCollection();
            this.Certificates.AddRange(coreModelObject.Certificates);
        }

        this.JSONWebKeySet = coreModelObject.JSONWebKeySet;
        
        this.SharedSecret = coreModelObject.SharedSecret;
        this.SharedSecretSecret = coreModelObject.SharedSecretSecret;
    }

    /// <summary>
    /// Certificates are copied into a new core list rather than shared, so later changes to either
    /// list do not show up in the other.
    /// </summary>
    public CoreModelObject ConvertToCoreModel()
    {
        CoreModelObject coreModelObject = new CoreModelObject();
        coreModelObject.Issuer = this.Issuer;
        coreModelObject.Subject = this.Subject;
        coreModelObject.Audience = this.Audience;
        coreModelObject.SignatureVerificationMethodType = ((DalsaTix.Core.Model.Enumerations.AssertionSignatureMethodType)this.SignatureVerificationMethodType);
        coreModelObject.PublicKeyType = ((DalsaTix.Core.Model.Enumerations.AssertionPublicKeyType)this.PublicKeyType);

        if (this.Certificates != null)
        {
            coreModelObject.Certificates = new DalsaTix.Core.Model.StringCollection();
            coreModelObject.Certificates.AddRange(this.Certificates);
        }

        coreModelObject.JSONWebKeySet = this.JSONWebKeySet;
        coreModelObject.SharedSecret = this.SharedSecret;
        coreModelObject.SharedSecretChanged = this.SharedSecretChanged;
        coreModelObject.SharedSecretSecret = this.SharedSecretSecret;

        return coreModelObject;
    }
    #endregion
}
}
