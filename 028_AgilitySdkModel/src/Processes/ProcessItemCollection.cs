namespace Agility.Sdk.Model.Processes
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Processes.ProcessItemCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "ProcessItemCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessItemCollection : BaseCollection<Agility.Sdk.Model.Processes.ProcessItem, DalsaTix.Core.Model.Processes.ProcessItem>
    {
    }
}
