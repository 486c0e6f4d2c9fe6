using System.Runtime.Serialization;
using DalsaTix.Common.Serialization;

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
