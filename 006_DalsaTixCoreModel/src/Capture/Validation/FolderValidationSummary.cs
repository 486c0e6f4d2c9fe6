/*
 * Extends the folder model with validation data: the document types it holds, child summaries, a
 * results stream, text results and a data-layer folder. The thin-client copy constructor converts
 * the server summary tree recursively, wrapping each child summary and document type, so the
 * nested structure is built entirely from this class. Initialize creates the two collections for
 * the default and copy constructors and before deserialization. The stream-based constructor does
 * not call it.
 */
using Agility.Common.Validation;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.Validation
{
    /// <summary>
    /// Folder Validation summary
    /// </summary>
    [DataContract]
    public class FolderValidationSummary : Folder
    {
        #region Constructors

        public FolderValidationSummary() : base()
        {
            Initialize();
        }

        /// <summary>
        /// Initialize is not called here, so DocTypes and FolderValidationSummaries stay null after
        /// this overload.
        /// </summary>
        public FolderValidationSummary(Galtarix.CEBPM.ThinClient.DocumentServices.Folder folder, Stream validationResults, string textValidationResults = null) : base(folder, true)
        {
            this.ValidationResults = validationResults;
            this.TextValidationResults = textValidationResults;
        }

        /// <summary>
        /// A null argument is rejected through ArgumentValidator. includeDocDetails goes to the
        /// base and to every child, so one flag applies to the whole tree.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026", Justification = "OK here")]
        public FolderValidationSummary(Galtarix.CEBPM.ThinClient.DocumentServices.FolderValidationSummary folderValidationSummary, bool includeDocDetails = true) : base((Galtarix.CEBPM.ThinClient.DocumentServices.Folder)folderValidationSummary, includeDocDetails)
        {
            ArgumentValidator.ValidateForNotNull("folderValidationSummary", folderValidationSummary);


            // The collections must exist before the loops below add to them.
            Initialize();

            // Each child is converted by this same constructor, so the recursion goes as deep as
            // the folder tree.
            foreach (var summary in folderValidationSummary.FolderValidationSummaries)
            {
                var folderValidationSummary1 = new FolderValidationSummary(summary, includeDocDetails);
                this.FolderValidationSummaries.Add(folderValidationSummary1);
            }

            // One DocumentTypeIdentity is added per source document type, in order, with
            // duplicates kept.
            foreach (var docType in folderValidationSummary.DocumentTypes)
            {
                var document = new DocumentTypeIdentity(docType);
                this.DocTypes.Add(document);
            }


            this.ValidationResults = folderValidationSummary.ValidationResults;
            this.TextValidationResults = folderValidationSummary.TextValidationResults;
            this.DataLayerFolder = folderValidationSummary.DataLayerFolder;
        }

        #endregion Constructors

        #region Exposed properties

        [DataMember]
        public DocumentTypeIdentityCollection DocTypes { get; set; }

        /// <summary>
        /// No constructor here sets it, so it stays 0 unless assigned or deserialized.
        /// </summary>
        [DataMember]
        public int NoOfDocuments { get; set; }

        [DataMember]
        public FolderValidationSummaryCollection FolderValidationSummaries { get; set; }

        [DataMember]
        public Stream ValidationResults { get; set; }

        [DataMember]
        public string TextValidationResults { get; set; }

        [DataMember]
        public Galtarix.CEBPM.DataLayer.Api.IFolder DataLayerFolder { get; set; }

        #endregion

        private void Initialize()
        {
            this.FolderValidationSummaries = new FolderValidationSummaryCollection();
            this.DocTypes = new DocumentTypeIdentityCollection();

        }

        /// <summary>
        /// Data contract deserialization skips constructors, so the collections are created here
        /// before members are read; serialized values then replace them.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

    }
}
