/*
 * Maps document operations onto the server's REST endpoints through one IntegrationServerCaller:
 * reading the first page's file, creating, updating, deleting and fetching documents, and moving
 * them through version control. Adding and updating share a page-upload helper that posts a new
 * page or replaces an existing page's file. AddDocument reads the new id from the Location header
 * before any page upload or version-control call, because every later step is addressed by that
 * id.
 */
using System;
using System.Globalization;
using System.IO;
using DalsaTix.Core.Integration.PerceptiveContent.Utilities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration.PerceptiveContent;
using DalsaTix.Core.Model.Integration.PerceptiveContent.API;

namespace DalsaTix.Core.Integration.PerceptiveContent.IntegrationServerWrapper
{
    /// <summary>
    /// Wraps the repository's document endpoints. Every call goes through the one shared caller, so
    /// any custom header added here travels on that caller's next request only.
    /// </summary>
    public class DocumentManager
    {
        private IntegrationServerCaller caller;

        public DocumentManager(IntegrationServerCaller caller)
        {
            this.caller = caller;
        }

        /// <summary>
        /// Only the first page is downloaded. A document with no pages gives an empty
        /// PerceptivePageData rather than null.
        /// </summary>
        public PerceptivePageData GetDocument(string documentId)
        {
            var returnDocument = new PerceptivePageData();
            var page = GetFirstPage(documentId);
            if (page != null)
            {
                returnDocument = GetPageData(documentId, page);
            }

            return returnDocument;
        }

        /// <summary>
        /// Checks the document out with empty comments and version number. AddDocument calls this
        /// only after AddDocToVersionControl.
        /// </summary>
        public void CheckoutDocument(string documentId)
        {
            var documentCheckoutInfo = new DocumentCheckoutInfo { Comments = string.Empty, VersionNumber = string.Empty };
            var urlPath = string.Format(CultureInfo.InvariantCulture, "/v1/document/{0}/versionControl/checkOut", documentId);
            this.caller.MakeRequest(MethodType.Post, urlPath, customUrlParams: null, data: documentCheckoutInfo);
        }

        /// <summary>
        /// Places the document under version control without keeping history, using empty comments
        /// and version number.
        /// </summary>
        public void AddDocToVersionControl(string documentId)
        {
            var documentAddToVersionControl = new DocumentAddToVersionControl { Comments = string.Empty, KeepHistory = false, VersionNumber = string.Empty };
            var urlPath = string.Format(CultureInfo.InvariantCulture, "/v1/document/{0}/versionControl/add", documentId);
            this.caller.MakeRequest(MethodType.Post, urlPath, customUrlParams: null, data: documentAddToVersionControl);
        }

        /// <summary>
        /// Checks the document in with empty comments; the overload below lets the caller supply
        /// the check-in body.
        /// </summary>
        public void CheckInDocument(string documentId)
        {
            var documentCheckIn = new DocumentCheckIn { Comments = string.Empty };
            var urlPath = string.Format(CultureInfo.InvariantCulture, "/v1/document/{0}/versionControl/checkIn", documentId);
            var response = this.caller.MakeRequest(MethodType.Post, urlPath, customUrlParams: null, data: documentCheckIn);
        }

        /// <summary>
        /// The file is uploaded first, and then the document object is always sent with a PUT, so
        /// null or empty contents update only the properties. With contents, the first page's file
        /// is replaced; if there is no page, pageId stays empty and a new page is posted instead.
        /// </summary>
        public void UpdateDocument(string documentId, string fileName, PerceptiveDocument document, byte[] contents)
        {
            var pageId = string.Empty;
            if (contents != null && contents.Length > 0)
            {
                var page = GetFirstPage(documentId);
                if (page != null)
                {
                    pageId = page.Id;
                }

                this.SavePageToDocument(contents, fileName, documentId, pageId);
            }

            var urlPath = string.Format(CultureInfo.InvariantCulture, "v1/document/{0}", documentId);
            var integrationServerResponse = this.caller.MakeRequest(MethodType.Put, urlPath, customUrlParams: null, data: document);
        }

        public void UndoCheckoutDocument(string documentId)
        {
            // Sets a JSON content type on the caller even though this POST sends no body.
            this.caller.AddCustomHeader("Content-Type", "application/json");
            var urlPath = string.Format(CultureInfo.InvariantCulture, "/v1/document/{0}/versionControl/undoCheckOut", documentId);
            this.caller.MakeRequest(MethodType.Post, urlPath, customUrlParams: null, data: null);
        }

        /// <summary>
        /// Returns only the new document id. versionInfo decides which version-control calls follow
        /// the optional page upload.
        /// </summary>
        public AddDocumentResult AddDocument(PerceptiveDocument perceptiveDocument, byte[] data, string fileName, PerceptiveDocumentVersioningState versionInfo, bool overwrite)
        {
            var addDocumentResult = new AddDocumentResult();
            IntegrationServerResponse<SerializedResponse> response = null;

            // With overwrite, the same POST carries action=REPLACE as a query string; otherwise a
            // plain create is requested.
            if (overwrite)
            {
                response = this.caller.MakeRequest(MethodType.Post, "/v1/document?action=REPLACE", customUrlParams: null, data: perceptiveDocument);
            }
            else
            {
                response = this.caller.MakeRequest(MethodType.Post, "/v1/document", customUrlParams: null, data: perceptiveDocument);
            }

            // The server reports the new document's address in the Location header, and the id is
            // the text after its last slash.
            var documentId = response.GetResponseHeader("Location");
            addDocumentResult.PerceptiveContentDocumentId = ReadDocumentIdFromLocation(documentId);

            // Null or empty data creates the document without pages. A new document has no page id
            // yet, so the page is always posted as new.
            if (data != null && data.Length > 0)
            {
                SavePageToDocument(data, fileName, addDocumentResult.PerceptiveContentDocumentId, string.Empty);
            }

            switch (versionInfo)
            {
                // A CheckedIn request is met by adding to version control, checking out and then
                // checking in, in that order. Checkout needs the document to be under version control first.
                case PerceptiveDocumentVersioningState.CheckedIn:
                    this.AddDocToVersionControl(addDocumentResult.PerceptiveContentDocumentId);
                    this.CheckoutDocument(addDocumentResult.PerceptiveContentDocumentId);
                    this.CheckInDocument(addDocumentResult.PerceptiveContentDocumentId);
                    break;

                // The document is only added to version control and is not checked out.
                case PerceptiveDocumentVersioningState.InVersionControl:
                    this.AddDocToVersionControl(addDocumentResult.PerceptiveContentDocumentId);
                    break;
                    // Do not add to VC if option Not in VC selection from ASC and Not Yet in VC options are selected
            }

            return addDocumentResult;
        }

        /// <summary>
        /// Uses the same endpoint as the overload above, but the comments and other fields come
        /// from documentCheckIn.
        /// </summary>
        public void CheckInDocument(string documentId, DocumentCheckIn documentCheckIn)
        {
            var urlPath = string.Format(CultureInfo.InvariantCulture, "/v1/document/{0}/versionControl/checkIn", documentId);
            var integrationServerResponse = this.caller.MakeRequest(MethodType.Post, urlPath, customUrlParams: null, data: documentCheckIn);
        }

        /// <summary>
        /// Returns the deserialized body from the version 2 endpoint unchanged.
        /// </summary>
        public PerceptiveDocument GetDocumentForUpdate(string documentId)
        {
            var perceptiveDocumentUrl = string.Format(CultureInfo.InvariantCulture, "/v2/document/{0}", documentId);
            var reponse = this.caller.MakeRequest<PerceptiveDocument>(MethodType.Get, perceptiveDocumentUrl, customUrlParams: null, data: null);
            return reponse.Response;
        }

        public void DeleteDocument(string documentId)
        {
            var urlPath = string.Format(CultureInfo.InvariantCulture, "v1/document/{0}", documentId);
            var integrationServerResponse = this.caller.MakeRequest(MethodType.Delete, urlPath, customUrlParams: null, data: null);
        }

        /// <summary>
        /// The name and size headers are set on the caller before the request. The size is the
        /// stream length, so 2048 bytes of data send a size of 2048. The stream is disposed when
        /// this method returns, so MakeRequest has to finish reading it first.
        /// </summary>
        private void SavePageToDocument(byte[] data, string fileName, string documentId, string pageId)
        {
            using (var memoryStream = new MemoryStream(data))
            {
                this.caller.AddCustomHeader("X-IntegrationServer-Resource-Name", fileName);
                this.caller.AddCustomHeader("X-IntegrationServer-File-Size", memoryStream.Length.ToString(CultureInfo.InvariantCulture));

                // A null, empty or whitespace page id picks a POST to the page collection; any
                // other value picks a PUT to that page's file.
                if (string.IsNullOrWhiteSpace(pageId))
                {
                    var path = string.Format(CultureInfo.InvariantCulture, "v1/document/{0}/page", documentId);
                    this.caller.MakeRequest(MethodType.Post, path, customUrlParams: null, data: memoryStream);
                }
                else
                {
                    var path = string.Format(CultureInfo.InvariantCulture, "/v1/document/{0}/page/{1}/file", documentId, pageId);
                    this.caller.MakeRequest(MethodType.Put, path, customUrlParams: null, data: memoryStream);
                }
            }
        }

        /// <summary>
        /// Returns the first entry of the page list, or null when the response, its body or its
        /// list is missing or empty. Callers treat null as meaning the document has no page.
        /// </summary>
        private Page GetFirstPage(string documentId)
        {
            var getPagesUrl = string.Format(CultureInfo.InvariantCulture, "v1/document/{0}/page", documentId);
            var response = this.caller.MakeRequest<DocumentPages>(MethodType.Get, getPagesUrl, customUrlParams: null, data: null);
            if (response != null && response.Response != null && response.Response.Pages != null && response.Response.Pages.Count > 0)
            {
                return response.Response.Pages[0];
            }

            return null;
        }

        private PerceptivePageData GetPageData(string documentId, Page page)
        {
            var returnDocument = new PerceptivePageData();

            // "v2/document/{documentId}/page/{pageId}/file"
            var pageFileUrl = string.Format(CultureInfo.InvariantCulture, "v2/document/{0}/page/{1}/file", documentId, page.Id);
            // Asks for raw bytes so that the response's BinaryData holds the file contents.
            this.caller.AddCustomHeader("Accept", "application/octet-stream");

            var response = this.caller.MakeRequest<SerializedResponse>(MethodType.Get, pageFileUrl, customUrlParams: null, data: null);

            if (response != null)
            {
                // The extension comes from the page record, while the file name drops its
                // extension: a page named report.pdf gives the FileName report.
                returnDocument.Data = response.BinaryData;
                returnDocument.Extension = page.Extension;
                returnDocument.FileName = Path.GetFileNameWithoutExtension(page.Name);
            }

            return returnDocument;
        }

        /// <summary>
        /// Takes everything after the last slash: for /v1/document/ABC the last slash is at index
        /// 12, plus one is 13, giving ABC. A location without a slash gives -1 + 1 = 0, so the
        /// whole string comes back.
        /// </summary>
        private string ReadDocumentIdFromLocation(string location)
        {
            var lastSlash = location.LastIndexOf("/", StringComparison.OrdinalIgnoreCase) + 1;
            return location.Substring(lastSlash, location.Length - lastSlash);
        }
    }
}
