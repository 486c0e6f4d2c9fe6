using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Model.References.WebServices
{
    /// <summary>
    /// A definition of a collection of <see cref="RestfulServiceResponseMapping"/> objects.
    /// </summary>
    public class RestfulServiceResponseMappingCollection : BaseCollection<RestfulServiceResponseMapping>
    {

    }

    /// <summary>
    /// Encompasses all the information for a particular restful service call.
    /// </summary>
    [DataContract]
    public class RestfulServiceInfo
    {        
        /// <summary>
        /// The service's uniquely identifying category id.
        /// </summary>
        [DataMember]
        public string CategoryId { set; get; }

        /// <summary>
        /// The service's uniquely identifying guid id.
        /// </summary>
        [DataMember]
        public string WebServiceId { set; get; }

        /// <summary>
        /// The service's name.
        /// </summary>
        [DataMember]
        public string WebServiceName { set; get; }

        /// <summary>
        /// The service's http verb.
        /// </summary>
        [DataMember]
        public HttpVerb HttpVerb { get; set; }

        /// <summary>
        /// The service's uri.
        /// </summary>
        [DataMember]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public string Uri { get; set; }

        /// <summary>
        /// The request being sent to the service to process.
        /// </summary>
        [DataMember]
        public object Request { get; set; }

        /// <summary>
        /// The type of data contained in the Request property.
        /// </summary>
        [DataMember]
        public DataFormat RequestType { get; set; }

        /// <summary>
        /// Dictates if the job should be suspended when an error occurs.
        /// </summary>
        [DataMember]
        public bool SuspendJobOnError { get; set; }

        /// <summary>
        /// Describes how the request is to be sent to the service provider.
        /// </summary>
        [DataMember]
        public DocumentMappingType RequestMappingType { get; set; }

        /// <summary>
        /// Mime type used to transmit document content.
        /// </summary>
        [DataMember]
        public DocumentFileType RequestMimeType { get; set; }
    }
    
    /// <summary>
    /// A definition of a collection of <see cref="HttpHeader"/> objects.
    /// </summary>    
    public class HttpHeaderCollection : BaseCollection<HttpHeader>, IXmlConvertible
    {
        /// <summary>
        /// An empty collection, used by RestfulServiceDebugInfo so that header lists are never null
        /// after construction.
        /// </summary>
        public HttpHeaderCollection()
        {           
        }

        public HttpHeaderCollection(IEnumerable<HttpHeader> collection)
            : base(collection)
        {
        }

        /// <summary>
        /// Options are ignored. An empty collection still produces an empty HttpHeaders element.
        /// </summary>
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
            var childNodeHttpHeaders = existingXmlData.Document.CreateElement("HttpHeaders");
            foreach (var httpHeader in this)
            {
                // Each append re-parses the accumulated InnerXml, and the shared XmlData is
                // overwritten on every pass, so only its final value is meaningful.
                childNodeHttpHeaders.InnerXml += httpHeader.ConvertToXml(existingXmlData).Xml;
            }
            existingXmlData.Xml = childNodeHttpHeaders.OuterXml;
            return existingXmlData;
        }

        /// <summary>
        /// Headers are appended to this collection without duplicate checks and the method always
        /// returns null. A missing Name or Value child throws NullReferenceException.
        /// </summary>
        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", xmlData);
            // Only direct HttpHeader children of the given node are read, so the caller must
            // position the node on the HttpHeaders element.
            var childNodeHttpHeaders = xmlData.XmlNode.Select("HttpHeader");
            while (childNodeHttpHeaders.MoveNext())
            {
                var httpHeaderItem = new HttpHeader();

                var nodeName = childNodeHttpHeaders.Current.SelectSingleNode("Name");
                httpHeaderItem.Name = nodeName.Value;

                var nodeValue = childNodeHttpHeaders.Current.SelectSingleNode("Value");
                httpHeaderItem.Value = nodeValue.Value;

                Add(httpHeaderItem);
            }

            return null;
        }
    }

    /// <summary>
    /// The OpenAPIServiceSettings class represents the properties that are required to define the OpenAPI Web Service.    
    /// </summary>
    [DataContract]
    public class OpenAPIServiceSettings
    {
        /// <summary>
        /// The Definition path dictates the type of definition path the web service will be sent from.
        /// </summary>
        [DataMember]
        public OpenAPIDefinitionType DefinitionType { get; set; }

        /// <summary>
        /// Defines if the method name is auto-generated or user provided during import.
        /// </summary>        
        [DataMember]
        public MethodNameGenerationMode MethodNameGenerationMode { get; set; }        
    }

    /// <summary>
    /// A model class representing the debug information that comes along with a 
    /// request and response from a restful service.   
    /// </summary>
    [DataContract]
    public class RestfulServiceDebugInfo
    {
        /// <summary>
        /// Every member has a non-null starting value, so callers can append without checks.
        /// StatusCode starts at 0 until a response is recorded.
        /// </summary>
        public RestfulServiceDebugInfo()
        {
            RequestUrl = RequestData = ResponseData = string.Empty;
            RequestHeaders = new HttpHeaderCollection();
            ResponseHeaders = new HttpHeaderCollection();
        }
        
        /// <summary>
        /// Information about the actual Url that was used for the request.
        /// </summary>
        [DataMember]
        public string RequestUrl { get; set; }

        /// <summary>
        /// Information about the actual data that was used in the request.
        /// </summary>
        [DataMember]
        public string RequestData { get; set; }

        /// <summary>
        /// The data that was returned by the service provider.
        /// </summary>
        [DataMember]
        public string ResponseData { get; set; }

        /// <summary>
        /// Information about all HTTP headers that were used for the request.
        /// </summary>
        [DataMember]
        public HttpHeaderCollection RequestHeaders { get; set; }

        /// <summary>
        /// Information about all HTTP headers that were received as part of the response.
        /// </summary>
        [DataMember]
        public HttpHeaderCollection ResponseHeaders { get; set; }

        /// <summary>
        /// The HTTP status code that was received from the service provider.
        /// </summary>
        [DataMember]
        public short StatusCode { get; set; }
    }

    /// <summary>
    /// Defines WebServiceIdentityCollection class to hold the collection of WebService
    /// </summary>
    [CollectionDataContract]
    public class WebServiceIdentityCollection : BaseCollection<WebServiceIdentity>
    {
        #region public methods

        /// <summary>
        /// Add a WebServiceIdentity only if the item type doesn't already exist.
        /// </summary>
        /// <param name="webServiceIdentity">WebServiceIdentity to add to collection.</param>
        public void AddUniqueWebService(WebServiceIdentity webServiceIdentity)
        {
            // Matching is by Id only, with an ordinal comparison, and a null argument throws
            // NullReferenceException whenever the collection is not empty.
            if (Find(delegate (WebServiceIdentity tempWebServiceIdentity)
            { return tempWebServiceIdentity.Id == webServiceIdentity.Id; }) == null)
                Add(webServiceIdentity);
        }
        #endregion public methods
    }
}
