using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Server
{
    /// <summary>
    /// MachineServiceCollection is a collection of MachineService objects.
    /// </summary>
    [CollectionDataContract]
    public class MachineServiceCollection : BaseCollection<MachineService>
    {
    }
}
