/*
 * Carries the state, code verifier and code challenge of an authorization request as a data
 * contract, and copies those three strings to and from the core model object of the same shape.
 * The two conversion methods are independent of each other, and any serialized members this class
 * does not declare are kept in ExtensionData.
 */
using System.Runtime.Serialization;

using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

using CoreModelObject = DalsaTix.Core.Model.OAuthServer.AuthorizationParams;


namespace Agility.Sdk.Model.OAuthServer
{
[DataContract(Name = "AuthorizationParams", Namespace = "http://www.galtarix.com/agility/services/sdk")]
public class AuthorizationParams
    : IExtensibleDataObject
    , ICoreModelConvertible<CoreModelObject>
{

    #region Properties
    [DataMember(Name = "State", Order = 1, IsRequired = false)]
    public string State { get; set; }

    [DataMember(Name = "CodeVerifier", Order = 2, IsRequired = false)]
    public string CodeVerifier { get; set; }

    [DataMember(Name = "CodeChallange", Order = 3, IsRequired = false)]
    public string CodeChallange { get; set; }

    public ExtensionDataObject ExtensionData { get; set; }
    #endregion

    #region Methods
    /// <summary>
    /// Builds a new core object on each call, so the result is not tied to this instance after it
    /// is returned.
    /// </summary>
    public CoreModelObject ConvertToCoreModel()
    {
        var coreModelObject = new CoreModelObject()
        {
            State = this.State,
            CodeVerifier = this.CodeVerifier,
            CodeChallange = this.CodeChallange
        };
        
        return coreModelObject;
    }

    public void ConvertFromCoreModel(CoreModelObject coreModelObject)
    {
        // The argument is checked before any of its properties are read.
        ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

        this.State = coreModelObject.State;
        this.CodeVerifier = coreModelObject.CodeVerifier;
        this.CodeChallange = coreModelObject.CodeChallange;
    }
    #endregion

}
}
