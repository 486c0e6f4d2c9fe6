/*
 * Declares the REST operations for editing and fetching documents: page delete, split, order,
 * rotate, redact and annotate, document attributes and notes, merge, upload, download and EDoc
 * retrieval. Every operation except UploadFile takes the session ID from the sessionid query
 * parameter. Download and GetEDoc set SessionHandling on the custom operation attribute and differ
 * only in SupportsCaching. The other operations use the attribute with its defaults.
 */
using Galtarix.DORDALIX.DataModel.WCF;
using Galtarix.DORDALIX.DataModel.WCF.Content;
using Galtarix.DORDALIX.DataModel.WCF.Thinclient;
using Galtarix.DORDALIX.WCF;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Galtarix.DORDALIX.Services.Contracts.ThinClient
{
    [ServiceContract(Name = "IDocumentService", Namespace = "http://www.galtarix.com/DORDALIX/")]
    public interface IDocumentService
    {
        /// <summary>
        /// The page ID comes from the path and binds to pageID regardless of case. With no format
        /// set, WebInvoke uses XML, its default, for the request and response.
        /// </summary>
        [WebInvoke(Method = "DELETE", UriTemplate = "/page/{pageid}/?sessionid={sessionID}")]
        [OperationContract]
        [DORDALIXOperation]
        GenericResponse DeletePage(string sessionID, string pageID);

        [WebInvoke(Method = "POST", UriTemplate = "/page/split/?sessionid={sessionID}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        [DORDALIXOperation]
        GenericResponse SplitPages(string sessionID, PageSplitRequest pageSplitRequest);

        [WebInvoke(Method = "POST", UriTemplate = "/page/order/?sessionid={sessionID}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        [DORDALIXOperation]
        GenericResponse OrderPages(string sessionID, PageOrderRequest pageOrderRequest);

        [WebInvoke(Method = "PUT", UriTemplate = "/page/rotate/?sessionid={sessionID}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        [DORDALIXOperation]
        GenericResponse RotatePage(string sessionID, PageRotateRequest request);

        [WebInvoke(Method = "PUT", UriTemplate = "/page/redact/?sessionid={sessionID}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        [DORDALIXOperation]
        GenericResponse RedactPage(string sessionID, PageRedactRequest request);

        [WebInvoke(Method = "PUT", UriTemplate = "/page/annotate/?sessionid={sessionID}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        [DORDALIXOperation]
        GenericResponse AnnotatePage(string sessionID, PageAnnotateRequest request);

        /// <summary>
        /// The bare body style with a Stream parameter hands the unparsed upload body to the
        /// method. The explicit Name fixes the operation name as UploadFile.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "/upload/", BodyStyle = WebMessageBodyStyle.Bare)]
        [OperationContract(Name = "UploadFile")]
        [DORDALIXOperation]
        Stream UploadFile(Stream stuff);

        /// <summary>
        /// Only RequestFormat is set to JSON here, so the body is read as JSON while the
        /// GenericResponse is written in the default XML.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "/setdocumentattributes/?sessionid={sessionID}", RequestFormat = WebMessageFormat.Json)]
        [OperationContract]
        [DORDALIXOperation]
        GenericResponse SetDocumentAttributes(string sessionID, DocumentAttributesRequest request);

        [WebInvoke(Method = "GET", UriTemplate = "/document/getnote/{documentid}?sessionid={sessionID}")]
        [OperationContract]
        [DORDALIXOperation]
        GenericResponse GetDocumentNote(string sessionID, string documentID);

        /// <summary>
        /// Returns a raw Stream, so the response body is whatever bytes the implementation writes.
        /// </summary>
        [WebGet(UriTemplate = "/download?transactionid={transactionid}&sessionid={sessionID}")]
        [OperationContract]
        [DORDALIXOperation(SessionHandling = true, SupportsCaching = true)]
        Stream Download(string sessionID, string transactionID);

        [WebInvoke(Method = "PUT", UriTemplate = "/merge/?sessionid={sessionID}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        [DORDALIXOperation]
        GenericResponse Merge(string sessionID, DocumentMergeRequest request);

        /// <summary>
        /// isDownload is converted from its query string text to a bool. The parameter order
        /// differs from the query order, which does no harm because template variables bind by
        /// name.
        /// </summary>
        [WebGet(UriTemplate = "/edoc?isDownload={isDownload}&transactionid={transactionid}&documentid={documentid}&pageid={pageid}&sessionid={sessionID}")]
        [OperationContract]
        [DORDALIXOperation(SessionHandling = true, SupportsCaching = false)]
        Stream GetEDoc(bool isDownload, string sessionID, string transactionID, string documentID, string pageID);
    }
}
