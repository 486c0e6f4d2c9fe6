using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Sections
{
    /// <summary>
    /// This class defines a collection of SectionColumnEntity.
    /// </summary>
    [CollectionDataContract]
    public class SectionColumnEntityCollection : BaseCollection<SectionColumnEntity>
    {
    }
}
