/*
 * Serializable integration event source: its categories, its identity, miscellaneous integration
 * data and the id of a folder.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration
{
    [DataContract]
    public class IntegrationEventSource
    {
        [DataMember]
        public IntegrationEventCategoryCollection EventCategories { get; set; }

        [DataMember]
        public IntegrationEventSourceIdentity Identity { get; set; }

        [DataMember]
        public IntegrationDataCollection EventMiscData { get; set; }

        [DataMember]
        public string FolderId { get; set; }
    }
}
