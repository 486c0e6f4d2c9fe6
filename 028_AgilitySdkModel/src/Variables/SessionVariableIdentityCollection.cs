namespace Agility.Sdk.Model.Variables
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Variables.SessionVariableIdentityCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "SessionVariableIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SessionVariableIdentityCollection : BaseCollection<Agility.Sdk.Model.Variables.SessionVariableIdentity, DalsaTix.Core.Model.Variables.SessionVariableIdentity>
    {
    }
}
