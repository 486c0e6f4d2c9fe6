/*
 * A serializable data contract of four values: a category, search text, a resource identity and a
 * maintenance-access flag, sent together as one object.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.WorkQueueDefinitions
{
    [DataContract]
    public class WorkQueueDefinitionFilter
    {
        [DataMember]
        public CategoryIdentity Category { get; set; }

        [DataMember]
        public string SearchText { get; set; }

        [DataMember]
        public ResourceIdentity ResourceIdentity { get; set; }

        [DataMember]
        public bool ApplyMaintenanceAccess { get; set; }
    }
}
