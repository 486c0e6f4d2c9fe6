/*
 * Holds the id and version of a document type variant and is marked for the Document and
 * FolderHierarchy serialization scenarios. It can copy itself and compare itself with another
 * identity by value.
 */
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Caching;

namespace Galtarix.CEBPM.DataLayer.Domain
{
    /// <summary>
    /// Identity (id and version) of the document type variant a document uses.
    /// </summary>
    [ObjectType(Models = SerializationScenario.Document | SerializationScenario.FolderHierarchy)]
    public class DocumentTypeVariantIdentity : IDocumentTypeVariantIdentity
    {
        [ObjectTypeMember]
        public string Id { get; set; }

        [ObjectTypeMember]
        public double Version { get; set; }

        internal DocumentTypeVariantIdentity Clone()
        {
            // Makes an independent copy, so changing the clone does not affect this instance.
            return new DocumentTypeVariantIdentity { Id = Id, Version = Version };
        }

        internal bool Equals(DocumentTypeVariantIdentity identity)
        {
            // Uses double.Equals rather than ==, so two NaN versions compare equal; a null
            // argument gives false.
            return identity != null && Id == identity.Id && Version.Equals(identity.Version);
        }
    }
}
