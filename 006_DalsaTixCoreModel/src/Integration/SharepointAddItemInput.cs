/*
 * The data-contract input for adding an item to SharePoint. It carries the integration site, the
 * source event category with its parent categories, a relative path, the source document and its
 * metadata. Flags control check-in, declaring the item as a record, overwriting and unique
 * identifier mapping.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration
{
    [DataContract]
    public class SharepointAddItemInput
    {
        [DataMember]
        public IntegrationSiteIdentity IntegrationSiteIdentity { get; set; }

        [DataMember]
        public IntegrationEventCategory SourceEventCategory { get; set; }

        [DataMember]
        public IntegrationEventCategoryCollection ParentCategories { get; set; }

        [DataMember]
        public string SourceRelativePath { get; set; }

        [DataMember]
        public SourceDocument SourceDocument { get; set; }

        [DataMember]
        public IntegrationDataCollection Metadata { get; set; }

        [DataMember]
        public bool CheckInDocument { get; set; }

        [DataMember]
        public bool DeclareAsRecord { get; set; }

        [DataMember]
        public bool Overwrite { get; set; }

        [DataMember]
        public bool UniqueIdentifierMapped { get; set; }

        /// <summary>
        /// Held as a plain string, not as the RetentionLabel type of the same name.
        /// </summary>
        [DataMember]
        public string RetentionLabel { get; set; }
    }
}
