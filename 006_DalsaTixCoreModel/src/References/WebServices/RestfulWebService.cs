namespace DalsaTix.Core.Model.References.WebServices
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    using Enumerations;

    /// <summary>
    ///  This class represents the webservice.
    /// </summary>
    [DataContract]
    public class RestfulWebService
    {
        #region Properties

        /// <summary>
        /// Gets or sets the Category Id.
        /// </summary>
        [DataMember]
        public string CategoryId { get; set; }

        /// <summary>
        /// Gets or sets the webservice id.
        /// </summary>
        [DataMember]
        public string WebServiceId { get; set; }

        /// <summary>
        /// Gets or sets the webservice name.
        /// </summary>
        [DataMember]
        public string WebServiceName { get; set; }

        /// <summary>
        /// Gets or sets the HttpVerbType.
        /// </summary>
        [DataMember]
        public HttpVerb HttpVerb { get; set; }

        /// <summary>
        /// Gets or sets the webservice URL.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [DataMember]
        public string Uri { get; set; }

        /// <summary>
        /// Gets or sets the web service's Request.
        /// </summary>
        [DataMember]
        public object Request { get; set; }

        /// <summary>
        /// Gets or sets the webservice's Request Content Type.
        /// </summary>
        [DataMember]
        public DataFormat RequestType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the Suspend Job On Error checkbox is selected.
        /// </summary>
        [DataMember]
        public bool SuspendJobOnError { get; set; }

        /// <summary>
        /// Gets or sets the webservice's Request Document Mapping Type.
        /// </summary>
        [DataMember]
        public DocumentMappingType RequestMappingType { get; set; }

        /// <summary>
        /// Gets or sets the webservice's Response Document Mapping Type.
        /// </summary>
        [DataMember]
        public DocumentMappingType ResponseMappingType { get; set; }

        /// <summary>
        /// Gets or sets the request Document MimeType.
        /// </summary>
        [DataMember]
        public DocumentFileType RequestMimeType { get; set; }

        /// <summary>
        /// Gets or sets the response Document MimeType.
        /// </summary>
        [DataMember]
        public DocumentFileType ResponseMimeType { get; set; }

        /// <summary>
        /// This Converts RestfulServiceInfo to Restful Webservice.
        /// </summary>
        /// <param name="restfulServiceInfo"> The corresponding info to be converted</param>
        public void ConvertFromRestfulServiceInfo(RestfulServiceInfo restfulServiceInfo)
        {
            // Only request-side fields are copied; ResponseMappingType and ResponseMimeType keep
            // their current values.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("restfulServiceInfo", restfulServiceInfo);
            this.WebServiceId = restfulServiceInfo.WebServiceId;
            this.WebServiceName = restfulServiceInfo.WebServiceName;
            this.CategoryId = restfulServiceInfo.CategoryId;
            this.Uri = restfulServiceInfo.Uri;
            this.RequestMimeType = restfulServiceInfo.RequestMimeType;
            this.RequestMappingType = restfulServiceInfo.RequestMappingType;
            this.RequestType = restfulServiceInfo.RequestType;
            // The request object is shared by reference, not copied, so later changes through
            // either object are seen by both.
            this.Request = restfulServiceInfo.Request;
            this.SuspendJobOnError = restfulServiceInfo.SuspendJobOnError;
            // All other fields are overwritten even when the source holds null or default values.
            this.HttpVerb = restfulServiceInfo.HttpVerb; 
        }
        #endregion
    }
}
