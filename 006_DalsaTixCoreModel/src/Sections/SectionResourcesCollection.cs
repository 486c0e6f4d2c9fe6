using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Sections
{
    // @@PROTOGEN Collection<SectionResources>
    /// <summary>
    /// A collection of SectionResources
    /// </summary>
    [Serializable]
    [CollectionDataContract]
    public class SectionResourcesCollection : BaseCollection<SectionResources>
    {
    }
}
