using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.References.WebServices
{
    /// <summary>
    /// Summary description for RestfulServiceInputData
    /// </summary>
    [DataContract]
    public class RestfulServiceInputData
    {
        public RestfulServiceInputData()
        {
            Initialize();
        }

        /// <summary>
        /// Gets or sets the request parameters and headers.
        /// </summary>
        /// <value>The request parameters and headers.</value>
        [DataMember]
        public RestfulWebServiceInputCollection RequestParametersAndHeaders { get; set; }

        /// <summary>
        /// The restful web service information.
        /// </summary>
        [DataMember]
        public RestfulServiceInfo RestfulService { get; set; }

        /// <summary>
        /// The restful web service response mapping information.
        /// </summary>
        [DataMember]
        public RestfulServiceResponseMappingCollection ResponseMappings { get; set; }

        /// <summary>
        /// The restful web service response headers.
        /// </summary>
        [DataMember]
        public HttpHeaderCollection ResponseHeaders { get; set; }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public virtual void Dispose()
        {
        }

        /// <summary>
        /// Each call replaces all three collections with new empty ones, discarding any earlier
        /// contents. RestfulService is not set and stays null until assigned.
        /// </summary>
        void Initialize()
        {
            RequestParametersAndHeaders = new RestfulWebServiceInputCollection();
            ResponseMappings = new RestfulServiceResponseMappingCollection();
            ResponseHeaders = new HttpHeaderCollection();
        }

        /// <summary>
        /// The serializer skips the constructor, so the collections are recreated here first.
        /// Members present in the payload then overwrite them, and absent ones stay empty rather
        /// than null.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
