using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Processes
{
    /// <summary>
    /// A custom collection of <see cref="ProcessTemplate"/> objects. This enables the <see cref="ProcessTemplate"/> to be serializable.
    /// </summary>
    [CollectionDataContract]
    public class ProcessTemplateCollection : BaseCollection<ProcessTemplate>
    {
    }
}
