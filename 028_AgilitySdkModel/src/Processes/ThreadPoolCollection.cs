namespace Agility.Sdk.Model.Processes
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Processes.ThreadPoolCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "ThreadPoolCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ThreadPoolCollection : BaseCollection<Agility.Sdk.Model.Processes.ThreadPool, DalsaTix.Core.Model.Processes.ThreadPool>
    {
    }
}
