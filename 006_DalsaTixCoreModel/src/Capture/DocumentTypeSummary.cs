/*
 * Summarizes one document type for transfer: an identity plus optional classification-group and
 * document-group identities. The second constructor builds the identity from a document-services
 * DocumentType by copying its Id, Name and Version. The two group members are never set here, so
 * they stay null unless a caller or the payload assigns them.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    [DataContract]
    public class DocumentTypeSummary
    {
        #region C'tor(s)

        public DocumentTypeSummary()
        {
            Initialize();
        }

        public DocumentTypeSummary(Galtarix.CEBPM.ThinClient.DocumentServices.DocumentType documentType)
        {
            // The source is checked before any of its members are read, so a null argument is
            // stopped here rather than failing later inside the property copies.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("Document Type", documentType);

            Initialize();

            // A fresh identity object is created on each call, so this summary never shares an
            // identity instance with the source DocumentType.
            Identity = new DocumentTypeIdentity();
            Identity.Id = documentType.Id;
            Identity.Name = documentType.Name;
            Identity.Version = documentType.Version;
        }

        #endregion

        [DataMember]
        public DocumentTypeIdentity Identity { get; set; }

        [DataMember]
        public ClassificationGroupIdentity ClassificationGroup { get; set; }

        [DataMember]
        public DocumentGroupIdentity DocumentGroup { get; set; }

        // Note Bene: this must be the last method in this class (after all fields)!
        #region Initialization

        private void Initialize()
        {

        }

        /// <summary>
        /// Deserialization skips constructors, so Identity comes only from the payload on this path
        /// and stays null if the payload omits it.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion

    }
}
