/*
 * Serializable list of document identities that also holds a last-accessed date and time.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace DalsaTix.Core.Model.Capture
{
    [CollectionDataContract]
    public class RetentionDocumentCollection : BaseCollection<DocumentIdentity>
    {
        [DataMember]
        public DateTime LastAccessedDate { get; set; }
    }
}
