using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Management
{
    /// <summary>
    /// A collection of machine service profile objects.
    /// </summary>
    [CollectionDataContractAttribute]
    public class MachineServiceProfileCollection : BaseCollection<MachineServiceProfile>
    {
    }
}
