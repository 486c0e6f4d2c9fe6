using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Processes
{
    /// <summary>
    /// A custom collection of <see cref="DalsaTix.Core.Model.Processes.ProcessDataFieldEntity"/> objects. This enables the <see cref="DalsaTix.Core.Model.Processes.ProcessDataFieldEntity"/> to be serializable.
    /// </summary>
    [CollectionDataContract]
    public class ProcessDataFieldEntityCollection : BaseCollection<ProcessDataFieldEntity>
    {
    }
}
