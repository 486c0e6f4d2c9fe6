using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Processes
{
    /// <summary>
    /// A custom collection of <see cref="ProcessData"/> objects. This enables the <see cref="ProcessData"/> to be serializable.
    /// </summary>
    [CollectionDataContract]
    public class ProcessDataCollection : BaseCollection<ProcessData>
    {
    }
}
