/*
 * Data contract carrying the arguments of a document request: the site, list and parent categories
 * that locate it, its relative path and name, where to save it, and flags for checkout and capture
 * storage. No property is initialized, so unset ones stay null or false.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Integration;

namespace DalsaTix.Integration.Model.SharePoint
{
    [DataContract]
    public class GetDocumentInput
    {
        [DataMember]
        public IntegrationSite Site { get; set; }

        [DataMember]
        public IntegrationEventCategory List { get; set; }

        [DataMember]
        public IntegrationEventCategoryCollection ParentCategories { get; set; }

        [DataMember]
        public string RelativePath { get; set; }

        [DataMember]
        public string DocumentName { get; set; }

        [DataMember]
        public string DocumentSavePath { get; set; }

        [DataMember]
        public bool Checkout { get; set; }

        [DataMember]
        public string MappedGuid { get; set; }

        [DataMember]
        public bool StoreAsCaptureDocument { get; set; }
    }
}
