using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Sections
{
    /// <summary>
    /// This class defines a collection of SectionFieldEntity objects.
    /// </summary>
    [CollectionDataContract]
    public class SectionFieldEntityCollection : BaseCollection<SectionFieldEntity>
    {
    }
}
