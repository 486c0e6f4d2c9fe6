namespace Agility.Sdk.Model.Activities
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Activities.ProcessActivityIdentityCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "ProcessActivityIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessActivityIdentityCollection : BaseCollection<Agility.Sdk.Model.Activities.ProcessActivityIdentity, DalsaTix.Core.Model.Activities.ProcessActivityIdentity>
    {
    }
}
