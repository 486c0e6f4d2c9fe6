/*
 * Copies an IPA capture document into a new APA document. CreateDocument first collects the page
 * images and creates the document with a fixed document type and no runtime fields. It then uses
 * the returned document id to upload the original source file, if the source document has one.
 * Pages and source file are fetched through the same KtaContext, and the source bytes are buffered
 * in memory before upload.
 */
namespace Galtarix.ApAgility.IpaIntegration
{
    using System.Diagnostics;
    using System.IO;
    using Agility.Sdk.Model.Capture;
    using Galtarix.ApAgility.Kta;

    public class ApDocumentCreator
    {
        private readonly KtaContext ktaContext;

        public ApDocumentCreator(KtaContext ktaContext)
        {
            this.ktaContext = ktaContext;
        }

        public string CreateDocument(Document ipaDocument)
        {
            TraceSource.TraceEvent(TraceEventType.Verbose, 0, "Creating APA document");
            var apaDocumentData = new DocumentDataInput
            {
                DocumentTypeIdentity = this.GetApDocumentTypeId(),
                RuntimeFields = new RuntimeFieldCollection(),
                PageDataList = this.GetDocumentPages(ipaDocument),
            };

            var apaDocumentId = this.ktaContext.CreateDocument(apaDocumentData);
            TraceSource.TraceEvent(TraceEventType.Verbose, 0, "APA Document ID: " + apaDocumentId.DocumentId);

            // The source file is attached only after creation because UpdateSourceFile needs the
            // new document id; a missing file only logs a warning, and the document id is still
            // returned.
            var sourceFile = this.GetDocumentFile(ipaDocument.Id);
            if (sourceFile != null)
            {
                var source = new DocumentSourceFile()
                {
                    MimeType = ipaDocument.MimeType,
                    SourceFile = new System.IO.MemoryStream(sourceFile),
                };
                this.ktaContext.UpdateSourceFile(apaDocumentId.DocumentId, source);
                TraceSource.TraceEvent(TraceEventType.Verbose, 0, "Source file created. Size: " + sourceFile.Length + ", mime-type: " + ipaDocument.MimeType);
            }
            else
            {
                TraceSource.TraceEvent(TraceEventType.Warning, 0, "IPA document " + ipaDocument.Id + " doesn't have the source file");
            }
            return apaDocumentId.DocumentId;
        }

        /// <summary>
        /// Copies the stream from its current position into a byte array; the caller still owns and
        /// disposes the source stream.
        /// </summary>
        private static byte[] GetDataFromStream(Stream stream)
        {
            using (var data = new MemoryStream())
            {
                stream.CopyTo(data);
                return data.ToArray();
            }
        }

        private byte[] GetDocumentFile(string ipaDocumentId)
        {
            // A using statement accepts a null resource, so a missing file reaches the null check
            // below instead of failing on dispose.
            using (var sourceFileStream = this.ktaContext.GetDocumentFile(ipaDocumentId, null))
            {
                return sourceFileStream == null ? null : GetDataFromStream(sourceFileStream);
            }
        }

        private PageDataCollection GetDocumentPages(Document ipaDocument)
        {
            var data = new PageDataCollection();
            // Page order follows ipaDocument.Pages; pages whose image lookup returns null are
            // dropped, so the APA document can have fewer pages than the source, or none at all.
            foreach (var page in ipaDocument.Pages)
            {
                var apaPage = new PageData();
                var image = this.ktaContext.GetImage(page.ImageId, -1, -1, null);
                if (image != null)
                {
                    apaPage.Data = image.Image;
                    apaPage.MimeType = image.MimeType;
                    // The zero fallback only feeds the log message; a null Image is still stored
                    // on the page.
                    var imageSize = image.Image?.Length ?? 0;
                    TraceSource.TraceEvent(TraceEventType.Verbose, 0, "Adding page. Image size " + imageSize + ", mime-type: " + image.MimeType);
                    data.Add(apaPage);
                }
            }

            return data;
        }

        private DocumentTypeIdentity GetApDocumentTypeId()
        {
            return new DocumentTypeIdentity()
            {
                Id = "09EE5BD9977D46BAB4DCC76BDB6D6E87",
            };
        }

        private static readonly TraceSource TraceSource = new System.Diagnostics.TraceSource("Galtarix.ApAgility.IpaIntegration");
    }
}
