/*
 * Represents one custom claim as a name and value string pair, and copies both strings to and from
 * the matching core model claim without checking either value.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

using CoreModelObject = DalsaTix.Core.Model.OAuthServer.OAuthClaim;

namespace Agility.Sdk.Model.OAuthServer
{
[DataContract(Name = "OAuthClaim", Namespace = "http://www.galtarix.com/agility/services/sdk")]
public class OAuthClaim
    : IExtensibleDataObject
    , ICoreModelConvertible<CoreModelObject>
{
    #region Properties
    [DataMember(Name = "Name", Order = 1, IsRequired = false)]
    public string Name { get; set; }

    [DataMember(Name = "Value", Order = 2, IsRequired = false)]
    public string Value { get; set; }

    public ExtensionDataObject ExtensionData { get; set; }
    #endregion

    #region Methods
    /// <summary>
    /// Null or empty names and values pass through unchanged; nothing here requires a claim to have
    /// a name.
    /// </summary>
    public CoreModelObject ConvertToCoreModel()
    {
        var coreModelObject = new CoreModelObject
        {
            Name = this.Name,
            Value = this.Value
        };
        
        return coreModelObject;
    }

    public void ConvertFromCoreModel(CoreModelObject coreModelObject)
    {
        ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

        this.Name = coreModelObject.Name;
        this.Value = coreModelObject.Value;
    }
    #endregion
}
}
