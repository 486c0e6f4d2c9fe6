namespace Agility.Sdk.Model.BusinessEvents
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.BusinessEvents.TargetDefinitionIdentityCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "TargetDefinitionIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TargetDefinitionIdentityCollection : BaseCollection<Agility.Sdk.Model.BusinessEvents.TargetDefinitionIdentity, DalsaTix.Core.Model.BusinessEvents.TargetDefinitionIdentity>
    {
    }
}
