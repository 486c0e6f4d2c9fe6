namespace Agility.Sdk.Model.Processes
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Processes.ProcessIdentityCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "ProcessIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessIdentityCollection : BaseCollection<Agility.Sdk.Model.Processes.ProcessIdentity, DalsaTix.Core.Model.Processes.ProcessIdentity>
    {
    }
}
