/*
 * Exposes the browser-device endpoints in one service: a GET wildcard that serves static content,
 * POST pages that read the raw request body as a Stream and answer with a Stream, and a few typed
 * calls for configuration, scan job status, logging, submission and job folder checks. The
 * raw-stream operations skip message deserialization, so each implementation must parse its own
 * posted body. The typed calls exchange serialized request and response objects instead.
 */
using Galtarix.DORDALIX.DataModel.WCF;
using Galtarix.DORDALIX.DataModel.WCF.Devices;
using Galtarix.DORDALIX.WCF;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Galtarix.DORDALIX.Services.Contracts.BrowserDevice.Obrefen
{
    [ServiceContract(Name = "ObrefenService", Namespace = "http://www.galtarix.com/DORDALIX/")]
    public interface IObrefenService
    {

        /// <summary>
        /// The {*path} wildcard captures the rest of the request path, slashes included. The
        /// version and simulatorModel values come from the query string.
        /// </summary>
        [WebInvoke(Method = "GET", UriTemplate = "{*path}?version={version}&simulatorModel={simulatorModel}")]
        [OperationContract]
        Stream GetStaticContent(string path, string version, string simulatorModel);

        [WebInvoke(Method = "POST", UriTemplate = "/main.html")]
        [OperationContract]
        Stream Main(Stream requestStream);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "/indexFields.html")]
        Stream GetIndexFields(Stream requestStream);

        [WebInvoke(Method = "POST", UriTemplate = "/indexFieldValueList.html")]
        [OperationContract]
        Stream DisplayIndexFieldData(Stream requestStream);

        [WebInvoke(Method = "POST", UriTemplate = "/lookup.html")]
        [OperationContract]
        Stream DisplayLookupField(Stream requestStream);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "/scanSettings.html")]
        Stream DisplayScanSettings(Stream requestStream);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "/scan.html")]
        Stream ReadyToScan(Stream requestStream);

        [WebInvoke(Method = "POST", UriTemplate = "/scanInitiated.html")]
        [OperationContract]
        Stream CreateTransaction(Stream requestStream);

        [WebInvoke(Method = "POST", UriTemplate = "/logon.html")]
        [OperationContract]
        Stream Login(Stream requestStream);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "/scanHistory.html")]
        Stream DisplayScanHistory(Stream requestStream);


        /// <summary>
        /// Uses PUT to carry a DeviceConfigurationRequest body and returns the configuration as a
        /// typed response.
        /// </summary>
        [WebInvoke(Method = "PUT", UriTemplate = "/deviceconfiguration/")]
        [OperationContract]
        DeviceConfigurationResponse GetDeviceConfiguration(DeviceConfigurationRequest request);

        /// <summary>
        /// With the JSON response format, the bool reaches the caller as a bare true or false.
        /// </summary>
        [WebGet(UriTemplate = "/scanJobStatus/{scanJobID}/", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        bool GetScanJobStatus(string scanJobID);

        /// <summary>
        /// The message is taken from a path segment, so callers must URL-encode it, and it cannot
        /// carry unescaped slashes.
        /// </summary>
        [WebInvoke(Method = "GET", UriTemplate = "/logmessage/{message}")]
        [OperationContract]
        ResponseBase LogMessage(string message);

        /// <summary>
        /// With a raw Stream body, the other parameters must come from the URI. The template
        /// variable DeviceID binds to deviceId because template variable names are matched without
        /// regard to case.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "/submit/{scanJobID}/{DeviceID}")]
        Stream ObrefenHttpSubmit(string scanJobID, string deviceId, Stream request);

        [OperationContract]
        [WebInvoke(Method = "GET", UriTemplate = "/submit/{scanJobID}")]
        Stream ObrefenHttpSubmitWeb(string scanJobID);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "/displaypreview.html")]
        Stream DisplayPreview(Stream requestStream);

        [WebInvoke(Method = "GET", UriTemplate = "/getthumbnailimage/?path={path}")]
        Stream GetThumbnailImage(string path);

        [OperationContract]
        [WebGet(UriTemplate = "/jobfolderexist/{jobID}/", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        bool JobFolderExist(string jobID);
    }
}
