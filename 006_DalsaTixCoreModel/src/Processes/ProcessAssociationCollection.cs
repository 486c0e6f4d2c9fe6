using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Processes
{
    /// <summary>
    /// A custom collection of <see cref="ProcessAssociation"/> objects. This enables the <see cref="ProcessAssociation"/> to be serializable.
    /// </summary>
    [CollectionDataContract]
    public class ProcessAssociationCollection : BaseCollection<ProcessAssociation>
    {
    }
}
