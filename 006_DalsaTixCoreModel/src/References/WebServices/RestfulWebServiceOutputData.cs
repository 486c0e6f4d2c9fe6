using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.References.WebServices
{
    [DataContract]
    public class RestfulWebServiceOutputData
    {
        public RestfulWebServiceOutputData()
        {
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the response mappings.
        /// </summary>
        /// <value>The response mappings.</value>
        [DataMember]
        public StringCollection ResponseMappings { get; set; }

        /// <summary>
        /// Gets or sets the response headers.
        /// </summary>
        /// <value>The response headers.</value>
        [DataMember]
        public HttpHeaderCollection ResponseHeaders { get; set; }

        /// <summary>
        /// Gets or sets the web response status code.
        /// </summary>
        /// <value>The web response status code.</value>
        [DataMember]
        public Int16 StatusCode { get; set; }

        /// <summary>
        /// Gets or sets the restful service debug info.
        /// </summary>
        /// <value>The restful service debug info.</value>
        [DataMember]
        public RestfulServiceDebugInfo RestfulServiceDebugInfo { get; set; }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public virtual void Dispose()
        {
        }

        /// <summary>
        /// Debug info and both collections start non-null, so readers need no null checks after
        /// construction or after a payload that omits them. StatusCode stays 0 until set.
        /// </summary>
        void Initialize()
        {
            this.RestfulServiceDebugInfo = new Model.References.WebServices.RestfulServiceDebugInfo();
            this.ResponseHeaders = new HttpHeaderCollection();
            this.ResponseMappings = new StringCollection();
        }

        /// <summary>
        /// Constructors do not run during deserialization, so this restores the non-null defaults
        /// before payload members are applied.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
