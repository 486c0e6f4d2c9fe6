namespace Agility.Sdk.Model.Processes
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Processes.AllowedProcessCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "AllowedProcessCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AllowedProcessCollection : BaseCollection<Agility.Sdk.Model.Processes.AllowedProcess, DalsaTix.Core.Model.Processes.AllowedProcess>
    {
    }
}
