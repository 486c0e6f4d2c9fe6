using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Sections
{
    /// <summary>
    /// This class defines a collection of SectionEntities.
    /// </summary>
    [CollectionDataContract]
    public class SectionEntityCollection : BaseCollection<SectionEntity>
    {
    }
}
