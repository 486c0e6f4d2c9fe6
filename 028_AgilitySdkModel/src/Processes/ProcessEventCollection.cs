namespace Agility.Sdk.Model.Processes
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Processes.ProcessEventCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "ProcessEventCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessEventCollection : BaseCollection<Agility.Sdk.Model.Processes.ProcessEvent, DalsaTix.Core.Model.Processes.ProcessEvent>
    {
    }
}
