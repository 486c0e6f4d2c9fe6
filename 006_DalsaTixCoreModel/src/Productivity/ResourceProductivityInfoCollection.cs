using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Productivity
{
    // @@PROTOGEN Collection<ResourceProductivityInfo>
    /// <summary>
    /// A collection of ResourceProductivityInfo
    /// </summary>
    [Serializable]
    [CollectionDataContract(Name = "ArrayOfResourceProductivityInfo", Namespace = "http://DalsaTix.Core.Model.Productivity/Entities/2008/06")]
    public class ResourceProductivityInfoCollection : BaseCollection<ResourceProductivityInfo>
    {
    }
}
