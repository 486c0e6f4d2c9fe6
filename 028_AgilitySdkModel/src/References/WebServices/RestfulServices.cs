#define CODE_ANALYSIS

using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.References.WebServices;
using Agility.Sdk.Model.Server;
using CoreEnumerations = DalsaTix.Core.Model.Enumerations;
using System;
using System.Linq;
using System.ComponentModel;
using Agility.Common.Validation;
namespace Agility.Sdk.Model.References.WebServices
{
    #region RestfulServiceInfo

    /// <summary>
    /// The RestFul service info sdk container
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "RestfulServiceInfo")]
    public class RestfulServiceInfo : IExtensibleDataObject, Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.References.WebServices.RestfulServiceInfo>
    {
        /// <summary>
        /// Gets or sets the Category Id.
        /// </summary>
        /// <value>The Category Id.</value>
        [DataMember(IsRequired = false, Name = "CategoryId", Order = 0)]
        public string CategoryId { get; set; }

        /// <summary>
        /// Gets or sets the Web Service id.
        /// </summary>
        /// <value>The Web Service id.</value>
        [DataMember(IsRequired = false, Name = "WebServiceId", Order = 1)]
        public string WebServiceId { get; set; }

        /// <summary>
        /// Gets or sets the Uri.
        /// </summary>
        /// <value>The Uri.</value>
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "Uri property cannot be serialized by XmlSerializer")]
        [DataMember(IsRequired = false, Name = "Uri", Order = 2)]
        public string Uri { get; set; }

        /// <summary>
        /// Gets or sets the HttpVerb.
        /// </summary>
        /// <value>The HttpVerb.</value>
        [DataMember(IsRequired = false, Name = "HttpVerb", Order = 3)]
        public short HttpVerb { get; set; }

        /// <summary>
        /// Gets or sets the Http Request.
        /// </summary>
        /// <value>The Http Request.</value>
        [DataMember(IsRequired = false, Name = "Request", Order = 4)]
        public string Request { get; set; }

        /// <summary>
        /// Gets or sets the Http Request Type.
        /// </summary>
        /// <value>The Http Request Type.</value>
        [DataMember(IsRequired = false, Name = "RequestType", Order = 5)]
        public short RequestType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [suspend job on error].
        /// </summary>
        /// <value><c>true</c> if [suspend job on error ]; otherwise, <c>false</c>.</value>
        [DataMember(IsRequired = false, Name = "SuspendJobOnError", Order = 6)]
        public bool SuspendJobOnError { get; set; }

        /// <summary>
        /// Gets or sets the Web Service name.
        /// </summary>
        /// <value>The Web Service name.</value>
        [DataMember(IsRequired = false, Name = "WebServiceName", Order = 7)]
        public string WebServiceName { get; set; }
        
        /// <summary>
        /// Gets or sets the request mapping type.
        /// </summary>
        /// <value>The request mapping type.</value>
        [DataMember(IsRequired = false, Name = "RequestMappingType", Order = 8)]
        public short RequestMappingType { get; set; }
        
        /// <summary>
        /// Gets or sets the request mime type.
        /// </summary>
        /// <value>The request mime type.</value>
        [DataMember(IsRequired = false, Name = "RequestMimeType",Order = 9)]
        public short RequestMimeType { get; set; }

        /// <summary>
        /// Gets or sets the structure that contains extra data.
        /// </summary>
        /// <value>The extra data.</value>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>Returns a new instance of <see cref="DalsaTix.Core.Model.References.WebServices.RestfulServiceInfo"/> class.</returns>
        public DalsaTix.Core.Model.References.WebServices.RestfulServiceInfo ConvertToCoreModel()
        {
            // Each short is cast straight to the core enum. No check is made that the number names
            // a defined member, so a value of 42 sent by a client arrives as (DocumentFileType)42
            // even if no member has that value. A new core object is returned on every call, and
            // nothing links it back to this instance.
            return new DalsaTix.Core.Model.References.WebServices.RestfulServiceInfo
            {
                CategoryId = this.CategoryId,
                HttpVerb = (DalsaTix.Core.Model.Enumerations.HttpVerb)this.HttpVerb,
                Request = this.Request,
                RequestType = (CoreEnumerations.DataFormat)this.RequestType,
                SuspendJobOnError = this.SuspendJobOnError,
                Uri = this.Uri,
                WebServiceId = this.WebServiceId,
                WebServiceName = this.WebServiceName,
                RequestMappingType = (DalsaTix.Core.Model.Enumerations.DocumentMappingType)this.RequestMappingType,
                RequestMimeType = (DalsaTix.Core.Model.Enumerations.DocumentFileType)this.RequestMimeType,
            };
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.References.WebServices.RestfulServiceInfo coreModelObject)
        {
            // The argument is checked before any member is written. If the check stops the call,
            // this object is left as it was.
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

            this.CategoryId = coreModelObject.CategoryId;
            // The reverse casts carry the enum's numeric value into a short unchanged. A member
            // outside the short range would not fit the wire field, so core enum values must stay
            // within it.
            this.HttpVerb = (short)coreModelObject.HttpVerb;
            // Request is read through ToString(), so the string form of the core value is stored.
            // The opposite direction assigns the string directly.
            this.Request = coreModelObject.Request?.ToString();
            this.RequestType = (short)coreModelObject.RequestType;
            this.SuspendJobOnError = coreModelObject.SuspendJobOnError;
            this.Uri = coreModelObject.Uri;
            this.WebServiceId = coreModelObject.WebServiceId;
            this.WebServiceName = coreModelObject.WebServiceName;
            this.RequestMappingType = (short)coreModelObject.RequestMappingType;
            this.RequestMimeType = (short)coreModelObject.RequestMimeType;
        }
    }
    #endregion

    #region RestfulServiceDebugInfo

    /// <summary>
    /// The RestFul service debug info sdk container
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "RestfulServiceDebugInfo")]
    public class RestfulServiceDebugInfo : IExtensibleDataObject, Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.References.WebServices.RestfulServiceDebugInfo>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RestfulServiceDebugInfo"/> class.
        /// </summary>
        public RestfulServiceDebugInfo()
        {
            // The defaults here apply only to objects built with new. The data contract serializer
            // creates instances without running constructors. After deserialization, these members
            // hold only what the message carried, and a header collection missing from the message
            // stays null.
            this.RequestData = this.ResponseData = string.Empty;
            this.RequestHeaders = new HttpHeaderCollection();
            this.ResponseHeaders = new HttpHeaderCollection();
        }

        /// <summary>
        /// Gets or sets the request URL.
        /// </summary>
        /// <value>The request URL.</value>
        [DataMember(IsRequired = false, Name = "RequestUrl", Order = 0)]
        public string RequestUrl { get; set; }

        /// <summary>
        /// Gets or sets the request data.
        /// </summary>
        /// <value>The request data.</value>
        [DataMember(IsRequired = false, Name = "RequestData", Order = 1)]
        public string RequestData { get; set; }

        /// <summary>
        /// Gets or sets the response data.
        /// </summary>
        /// <value>The response data.</value>
        [DataMember(IsRequired = false, Name = "ResponseData", Order = 2)]
        public string ResponseData { get; set; }

        /// <summary>
        /// Gets or sets the request headers.
        /// </summary>
        /// <value>The request headers.</value>
        [DataMember(IsRequired = false, Name = "RequestHeaders", Order = 3)]
        public HttpHeaderCollection RequestHeaders { get; set; }

        /// <summary>
        /// Gets or sets the response headers.
        /// </summary>
        /// <value>The response headers.</value>
        [DataMember(IsRequired = false, Name = "ResponseHeaders", Order = 4)]
        public HttpHeaderCollection ResponseHeaders { get; set; }

        /// <summary>
        /// Gets or sets the response status code.
        /// </summary>
        /// <value>The response status code.</value>
        [DataMember(IsRequired = false, Name = "StatusCode", Order = 5)]
        public short StatusCode { get; set; }

        /// <summary>
        /// Gets or sets the structure that contains extra data.
        /// </summary>
        /// <value>The extra data.</value>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>Returns a new instance of <see cref="DalsaTix.Core.Model.References.WebServices.RestfulServiceDebugInfo"/> class.</returns>
        public DalsaTix.Core.Model.References.WebServices.RestfulServiceDebugInfo ConvertToCoreModel()
        {
            DalsaTix.Core.Model.References.WebServices.RestfulServiceDebugInfo result = new DalsaTix.Core.Model.References.WebServices.RestfulServiceDebugInfo();
            result.ResponseData = this.ResponseData;
            result.RequestData = this.RequestData;
            result.RequestUrl = this.RequestUrl;
            // A null SDK header collection, as left by deserialization of a message without it,
            // is skipped. The headers are written into the collections the new core object
            // already exposes; those collections are not replaced.
            this.RequestHeaders?.ConvertCollectionToCoreModel(result.RequestHeaders);
            this.ResponseHeaders?.ConvertCollectionToCoreModel(result.ResponseHeaders);
            // StatusCode needs no cast, unlike the enum-typed members.
            result.StatusCode = this.StatusCode;
            
            return result;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.References.WebServices.RestfulServiceDebugInfo coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

            this.ResponseData = coreModelObject.ResponseData;
            this.RequestData = coreModelObject.RequestData;
            this.RequestUrl = coreModelObject.RequestUrl;
            // StatusCode is assigned without a cast in both directions. A core value can only be
            // assigned implicitly to a short if it is itself short-sized, so both sides share the
            // same range.
            this.StatusCode = coreModelObject.StatusCode;
            // This relies on the header collections created in this class's constructor, which
            // runs because the object was built with new.
            this.RequestHeaders.ConvertFromCoreModel(coreModelObject.RequestHeaders);
            this.ResponseHeaders.ConvertFromCoreModel(coreModelObject.ResponseHeaders);
        }
    }
    #endregion

    #region RestfulServiceInputData

    /// <summary>
    /// The sdk container for the RestfulService invocation data.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "RestfulServiceInputData")]
    public class RestfulServiceInputData : IExtensibleDataObject, Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.References.WebServices.RestfulServiceInputData>
    {
        /// <summary>
        /// Gets or sets the web service input parameters.
        /// </summary>
        /// <value>The web service input parameters.</value>
        [DataMember(IsRequired = false, Name = "RequestParamtersAndHeaders", Order = 0)]
        public RestfulServiceInputCollection RequestParametersAndHeaders { get; set; }

        /// <summary>
        /// Gets or sets the web service information.
        /// </summary>
        /// <value>The web service information.</value>
        [DataMember(IsRequired = false, Name = "RestfulService", Order = 1)]
        public RestfulServiceInfo RestfulService { get; set; }

        /// <summary>
        /// Gets or sets the response mappings.
        /// </summary>
        /// <value>The response mappings.</value>
        [DataMember(IsRequired = false, Name = "ResponseMappings", Order = 2)]
        public RestfulServiceResponseMappingCollection ResponseMappings { get; set; }

        /// <summary>
        /// Gets or sets the response headers.
        /// </summary>
        /// <value>The web service output headers.</value>
        [DataMember(IsRequired = false, Name = "ResponseHeaders", Order = 3)]
        public HttpHeaderCollection ResponseHeaders { get; set; }

        /// <summary>
        /// Gets or sets the structure that contains extra data.
        /// </summary>
        /// <value>The extra data.</value>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>Returns a new instance of <see cref="DalsaTix.Core.Model.References.WebServices.RestfulServiceInputData"/> class.</returns>
        public DalsaTix.Core.Model.References.WebServices.RestfulServiceInputData ConvertToCoreModel()
        {
            // A null SDK collection is skipped, so the core member keeps whatever the core
            // constructor gave it. A non-null but empty collection still produces a new, empty
            // core collection.
            var coreObject = new DalsaTix.Core.Model.References.WebServices.RestfulServiceInputData();

            if(RequestParametersAndHeaders != null)
            {
                // A new core collection replaces the one the core constructor may have created,
                // and each converted element is added in order.
                coreObject.RequestParametersAndHeaders = new DalsaTix.Core.Model.References.WebServices.RestfulWebServiceInputCollection();
                foreach (var requestParam in RequestParametersAndHeaders.ConvertToCoreModel())
                {
                    coreObject.RequestParametersAndHeaders.Add(requestParam);
                }
            }

            if(ResponseHeaders != null)
            {
                coreObject.ResponseHeaders = new DalsaTix.Core.Model.References.WebServices.HttpHeaderCollection();
                foreach (var responseHeader in ResponseHeaders.ConvertToCoreModel())
                {
                    coreObject.ResponseHeaders.Add(responseHeader);
                }
            }
            
            if(ResponseMappings != null)
            {
                coreObject.ResponseMappings = new DalsaTix.Core.Model.References.WebServices.RestfulServiceResponseMappingCollection();
                foreach (var output in ResponseMappings.ConvertToCoreModel())
                {
                    coreObject.ResponseMappings.Add(output);
                }
            }

            // RestfulService is converted through RestfulServiceInfo, so only the members that
            // class carries reach the core object.
            if (RestfulService != null)
            {
                coreObject.RestfulService = RestfulService.ConvertToCoreModel();
            }

            return coreObject;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.References.WebServices.RestfulServiceInputData coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

            // A null core member is skipped without clearing the matching member here, so a value
            // left on this instance from earlier use survives. Each non-null member gets a fresh
            // SDK collection or object; an existing one is never updated in place.
            if (coreModelObject.RequestParametersAndHeaders != null)
            {
                this.RequestParametersAndHeaders = new RestfulServiceInputCollection();
                this.RequestParametersAndHeaders.ConvertFromCoreModel(coreModelObject.RequestParametersAndHeaders);
            }

            if (coreModelObject.ResponseHeaders != null)
            {
                this.ResponseHeaders = new HttpHeaderCollection();
                this.ResponseHeaders.ConvertFromCoreModel(coreModelObject.ResponseHeaders);
            }

            if (coreModelObject.RestfulService != null)
            {
                // A fresh info object is created, replacing any existing one; it is not updated in
                // place.
                this.RestfulService = new RestfulServiceInfo();
                this.RestfulService.ConvertFromCoreModel(coreModelObject.RestfulService);
            }

            if (coreModelObject.ResponseMappings != null)
            {
                this.ResponseMappings = new RestfulServiceResponseMappingCollection();
                this.ResponseMappings.ConvertFromCoreModel(coreModelObject.ResponseMappings);
            }
        }
    }
    #endregion

    #region RestfulServiceOutputData

    /// <summary>
    /// The sdk container for the RestfulService invocation result data.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "RestfulServiceOutputData")]
    public class RestfulServiceOutputData : IExtensibleDataObject, Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.References.WebServices.RestfulWebServiceOutputData>
    {
        /// <summary>
        /// Gets or sets the response mappings.
        /// </summary>
        /// <value>The response mappings.</value>
        [DataMember(IsRequired = false, Name = "ResponseMappings", Order = 0)]
        public StringCollection ResponseMappings { get; set; }

        /// <summary>
        /// Gets or sets the response headers.
        /// </summary>
        /// <value>The response headers.</value>
        [DataMember(IsRequired = false, Name = "ResponseHeaders", Order = 1)]
        public HttpHeaderCollection ResponseHeaders { get; set; }

        /// <summary>
        /// Gets or sets the HTTP Status code.
        /// </summary>
        /// <value>The status code.</value>
        [DataMember(IsRequired = false, Name = "StatusCode", Order = 2)]
        public short StatusCode { get; set; }
        /// <summary>
        /// Gets or sets the RestfulService debug information.
        /// </summary>
        /// <value>The RestfulService debug information.</value>
        [DataMember(IsRequired = false, Name = "RestfulServiceDebugInfo", Order = 3)]
        public RestfulServiceDebugInfo RestfulServiceDebugInfo { get; set; }

        /// <summary>
        /// Gets or sets the structure that contains extra data.
        /// </summary>
        /// <value>The extra data.</value>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>Returns a new instance of <see cref="DalsaTix.Core.Model.References.WebServices.RestfulWebServiceOutputData"/> class.</returns>
        public DalsaTix.Core.Model.References.WebServices.RestfulWebServiceOutputData ConvertToCoreModel()
        {
            // Each optional member is converted only when present. A null here leaves the core
            // member as the core constructor set it.
            var result = new DalsaTix.Core.Model.References.WebServices.RestfulWebServiceOutputData();
            result.StatusCode = this.StatusCode;
            if (ResponseMappings != null)
            {
                // Strings are appended to the list the new core object already exposes, so nothing
                // here creates result.ResponseMappings.
                ResponseMappings.ForEach(x => result.ResponseMappings.Add(x));
            }
            if (this.ResponseHeaders != null)
            {
                // The headers are written into the core object's existing collection instead of
                // being assigned.
                this.ResponseHeaders.ConvertCollectionToCoreModel(result.ResponseHeaders);
            }
            if (this.RestfulServiceDebugInfo != null)
            {
                // The debug info is converted into a separate core object that this output then
                // holds.
                result.RestfulServiceDebugInfo = this.RestfulServiceDebugInfo.ConvertToCoreModel();
            }

            return result;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.References.WebServices.RestfulWebServiceOutputData coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

            this.StatusCode = coreModelObject.StatusCode;
            if (coreModelObject.ResponseHeaders != null)
            {
                this.ResponseHeaders = new HttpHeaderCollection();
                this.ResponseHeaders.ConvertFromCoreModel(coreModelObject.ResponseHeaders);
            }
            if (coreModelObject.ResponseMappings != null)
            {
                this.ResponseMappings = new StringCollection();
                // The lambda reads the ResponseMappings property, so the collection must be
                // assigned on the line above before the loop runs.
                coreModelObject.ResponseMappings.ForEach(x => ResponseMappings.Add(x));
            }
            if (coreModelObject.RestfulServiceDebugInfo != null)
            {
                // A new debug container is created before converting, so its constructor supplies
                // non-null header collections for the conversion below.
                this.RestfulServiceDebugInfo = new RestfulServiceDebugInfo();
                this.RestfulServiceDebugInfo.ConvertFromCoreModel(coreModelObject.RestfulServiceDebugInfo);
            }
        }
    }
    #endregion

    #region RestfulServiceResponseMapping

    /// <summary>
    /// The RestFul service ResponseMapping sdk container
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "RestfulServiceResponseMapping")]
    public class RestfulServiceResponseMapping : IExtensibleDataObject, Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.References.WebServices.RestfulServiceResponseMapping>
    {
        /// <summary>
        /// Gets or sets the status from.
        /// </summary>
        /// <value>The status from.</value>
        [DataMember(Name = "StatusFrom", Order = 0)]
        public short StatusFrom { get; set; }

        /// <summary>
        /// Gets or sets the status to.
        /// </summary>
        /// <value>The status to.</value>
        [DataMember(Name = "StatusTo", Order = 1)]
        public short StatusTo { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        [DataMember(Name = "Description", Order = 2)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the response mapping type.
        /// </summary>
        /// <value>The response mapping type.</value>
        [DataMember(Name = "ResponseMappingType", Order = 3)]
        public short ResponseMappingType { get; set; }

        
        /// <summary>
        /// Gets or sets the Response Variable.
        /// </summary>
        /// <value>The RestfulService Response Variable.</value>
        [DataMember(Name = "ResponseVariable", Order = 4)]
        public string ResponseVariable { get; set; }


        
        /// <summary>
        /// Gets or sets the response expression.
        /// </summary>
        /// <value>The response expression.</value>
        [DataMember(Name = "ResponseExpressions", Order = 5)]
        public RestfulServiceExpressionCollection ResponseExpressions { get; set; }


        
        /// <summary>
        /// Gets or sets the response variable mapping type.
        /// </summary>
        /// <value>The response variable mapping type.</value>
        [DataMember(Name = "ResponseVariableMappingType", Order = 6)]
        public short ResponseVariableMappingType { get; set; }

        /// <summary>
        /// Gets or sets the structure that contains extra data.
        /// </summary>
        /// <value>The extra data.</value>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>Returns a new instance of <see cref="DalsaTix.Core.Model.References.WebServices.RestfulServiceResponseMapping"/> class.</returns>
        public DalsaTix.Core.Model.References.WebServices.RestfulServiceResponseMapping ConvertToCoreModel()
        {
            DalsaTix.Core.Model.References.WebServices.RestfulServiceResponseMapping result = new DalsaTix.Core.Model.References.WebServices.RestfulServiceResponseMapping();
            result.StatusFrom = this.StatusFrom;
            result.StatusTo = this.StatusTo;
            result.Description = this.Description;
            result.ResponseMappingType = (DalsaTix.Core.Model.Enumerations.ResponseMappingType)this.ResponseMappingType;
            // ResponseMappingType and ResponseVariableMappingType map to different enum types.
            // Because a short casts to either without complaint, the compiler would not catch the
            // two being swapped.
            result.ResponseVariableMappingType = (DalsaTix.Core.Model.Enumerations.DocumentMappingType)this.ResponseVariableMappingType;
            result.ResponseVariable = this.ResponseVariable;
            if(ResponseExpressions != null)
            {
                foreach (var response in ResponseExpressions.ConvertToCoreModel())
                {
                    result.ResponseExpressions.Add(response);
                }
            }
            return result;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.References.WebServices.RestfulServiceResponseMapping coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

            this.StatusFrom = coreModelObject.StatusFrom;
            this.StatusTo = coreModelObject.StatusTo;
            this.Description = coreModelObject.Description;
            this.ResponseMappingType = (short)coreModelObject.ResponseMappingType;
            // The casts mirror those in ConvertToCoreModel and must pair each member with the same
            // enum as there.
            this.ResponseVariableMappingType = (short)coreModelObject.ResponseVariableMappingType;
            this.ResponseVariable = coreModelObject.ResponseVariable;
            // An empty core list is handled like a missing one: ResponseExpressions is not created
            // and keeps whatever it held before. ConvertToCoreModel treats a null
            // ResponseExpressions as nothing to add, so after a round trip an empty list and an
            // absent list cannot be told apart.
            if (coreModelObject.ResponseExpressions!=null && coreModelObject.ResponseExpressions.Count > 0)
            {
                this.ResponseExpressions = new RestfulServiceExpressionCollection();
                this.ResponseExpressions.ConvertFromCoreModel(coreModelObject.ResponseExpressions);
            }
        }
    }
    #endregion

    #region RestfulServiceResponseMappingCollection

    /// <summary>
    /// RestfulService ResponseMappingCollection sdk container
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "RestfulServiceResponseMappingCollection")]
    public class RestfulServiceResponseMappingCollection : BaseCollection<RestfulServiceResponseMapping, DalsaTix.Core.Model.References.WebServices.RestfulServiceResponseMapping>
    { }
    #endregion

    #region WebServiceReferenceIdentityCollection

    /// <summary>
    /// The Web Service Reference Identity collection sdk container.
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "WebServiceReferenceCollection")]
    public class WebServiceReferenceIdentityCollection : BaseCollection<WebServiceReferenceIdentity, DalsaTix.Core.Model.References.WebServices.WebServiceIdentity>
    { }
    #endregion

    #region RestfulServiceInputCollection

    /// <summary>
    /// RestfulService input collection sdk container
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "RestfulServiceInputCollection")]
    public class RestfulServiceInputCollection : BaseCollection<RestfulServiceInput, DalsaTix.Core.Model.References.WebServices.RestfulWebServiceInput>
    { }

    #endregion

    #region RestfulServiceInput

    /// <summary>
    /// The RestFul service input sdk container
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "RestfulServiceInput")]
    public class RestfulServiceInput : IExtensibleDataObject, Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.References.WebServices.RestfulWebServiceInput>
    {
        /// <summary>
        /// Only Name, WebServiceType and Value have backing fields and raise PropertyChanged.
        /// IsHeader, JsonWebSignature and CustomHeaderType are auto-properties and change without
        /// notification.
        /// </summary>
        private string name;
        private short webServiceType;
        /// <summary>
        /// Value is typed as object, so the data contract serializer writes its runtime type. It
        /// can only handle types it already knows, such as primitives or types registered as known
        /// types on the contract.
        /// </summary>
        private object valueField;

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [DataMember(IsRequired = false, Name = "Name", Order = 0)]
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
                this.OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Gets or sets the WebServiceType.
        /// </summary>
        /// <value>The WebServiceType.</value>
        [DataMember(IsRequired = false, Name = "WebServiceType", Order = 1)]
        public short WebServiceType
        {
            get
            {
                return this.webServiceType;
            }
            set
            {
                this.webServiceType = value;
                this.OnPropertyChanged("WebServiceType");
            }
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        [DataMember(IsRequired = false, Name = "Value", Order = 2)]
        public object Value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
                this.OnPropertyChanged("Value");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [header].
        /// </summary>
        /// <value><c>true</c> if this instance is header; otherwise, <c>false</c>.</value>
        [DataMember(IsRequired = false, Name = "IsHeader", Order = 3)]
        public bool IsHeader { get; set; }

        /// <summary>
        /// Gets or sets the json web signature.
        /// </summary>
        /// <value>The json web signature.</value>
        [DataMember(IsRequired = false, Name = "JsonWebSignature", Order = 4)]
        public JsonWebSignature JsonWebSignature { get; set; }

        /// <summary>
        /// Gets or sets the custom header type.
        /// </summary>
        /// <value>The custom header type.</value>
        [DataMember(IsRequired = false, Name = "CustomHeaderType", Order = 5)]
        public short CustomHeaderType { get; set; }

        /// <summary>
        /// Gets or sets the structure that contains extra data.
        /// </summary>
        /// <value>The extra data.</value>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>Returns a new instance of <see cref="DalsaTix.Core.Model.References.WebServices.RestfulWebServiceInput"/> class.</returns>
        public DalsaTix.Core.Model.References.WebServices.RestfulWebServiceInput ConvertToCoreModel()
        {
            var result = new DalsaTix.Core.Model.References.WebServices.RestfulWebServiceInput();
            result.Name = this.Name;
            // The Value reference is assigned as is, so the SDK and core objects share the same
            // instance rather than copies. A mutable value changed through one is seen through the
            // other.
            result.Value = this.Value;
            result.WebServiceType = this.WebServiceType;
            result.IsHeader = this.IsHeader;
            if (this.JsonWebSignature != null)
            {
                result.JsonWebSignature = this.JsonWebSignature.ConvertToCoreModel();
            }
            // CustomHeaderType is cast without range checks, the same as the other short-to-enum
            // conversions.
            result.CustomHeaderType = (DalsaTix.Core.Model.Enumerations.CustomHeaderType)this.CustomHeaderType;
            return result;
        }

        /// <summary>
        /// Converts from core model object
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.References.WebServices.RestfulWebServiceInput coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

            // These three assignments go through the notifying setters, so subscribers get one
            // PropertyChanged per member during conversion. IsHeader, JsonWebSignature and
            // CustomHeaderType change silently.
            this.Name = coreModelObject.Name;
            // As in ConvertToCoreModel, the object reference is shared with the core model, not
            // cloned.
            this.Value = coreModelObject.Value;
            this.WebServiceType = coreModelObject.WebServiceType;
            this.IsHeader = coreModelObject.IsHeader;
            if (coreModelObject.JsonWebSignature != null)
            {
                // A fresh signature object is created before converting. When the core signature
                // is null, any signature already on this instance is left in place.
                this.JsonWebSignature = new JsonWebSignature();
                this.JsonWebSignature.ConvertFromCoreModel(coreModelObject.JsonWebSignature);
            }
            this.CustomHeaderType = (short)coreModelObject.CustomHeaderType;
        }

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        private void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first. If another thread removes the last
            // subscriber between the null check and the call, the call still uses the delegate
            // that was checked and is not made through a null field.
            PropertyChangedEventHandler handler = this.PropertyChanged;

            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
    #endregion

    #region RestfulService

    /// <summary>
    /// The RestfulService sdk container
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "RestfulService")]
    public class RestfulService : IExtensibleDataObject, Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.References.WebServices.RestfulWebService>
    {
        /// <summary>
        /// Only the members with backing fields raise PropertyChanged. WebServiceName keeps a field
        /// but its setter does not notify, and the mapping and mime type members are
        /// auto-properties.
        /// </summary>
        private string categoryId;
        private string webServiceId;
        private string webServiceName;
        private string uri;
        private short httpVerb;
        private string request;
        private short requestType;
        private bool suspendJobOnError;

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the Category Id.
        /// </summary>
        /// <value>The Category Id.</value>
        [DataMember(IsRequired = false, Name = "CategoryId", Order = 0)]
        public string CategoryId
        {
            get
            {
                return this.categoryId;
            }
            set
            {
                this.categoryId = value;
                this.OnPropertyChanged("CategoryId");
            }
        }

        /// <summary>
        /// Gets or sets the Web Service id.
        /// </summary>
        /// <value>The Web Service id.</value>
        [DataMember(IsRequired = false, Name = "WebServiceId", Order = 1)]
        public string WebServiceId
        {
            get
            {
                return this.webServiceId;
            }
            set
            {
                this.webServiceId = value;
                this.OnPropertyChanged("WebServiceId");
            }
        }

        /// <summary>
        /// Gets or sets the Uri.
        /// </summary>
        /// <value>The Uri.</value>
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "Uri property cannot be serialized by XmlSerializer")]
        [DataMember(IsRequired = false, Name = "Uri", Order = 2)]
        public string Uri
        {
            get
            {
                return uri;
            }
            set
            {
                uri = value;
                this.OnPropertyChanged("Uri");
            }
        }

        /// <summary>
        /// Gets or sets the HttpVerb.
        /// </summary>
        /// <value>The HttpVerb.</value>
        [DataMember(IsRequired = false, Name = "HttpVerb", Order = 3)]
        public short HttpVerb
        {
            get
            {
                return this.httpVerb;
            }
            set
            {
                this.httpVerb = value;
                this.OnPropertyChanged("HttpVerb");
            }
        }

        /// <summary>
        /// Gets or sets the Http Request.
        /// </summary>
        /// <value>The Http Request.</value>
        [DataMember(IsRequired = false, Name = "Request", Order = 4)]
        public string Request
        {
            get
            {
                return this.request;
            }
            set
            {
                this.request = value;
                this.OnPropertyChanged("Request");
            }
        }

        /// <summary>
        /// Gets or sets the Http Request Type.
        /// </summary>
        /// <value>The Http Request Type.</value>
        [DataMember(IsRequired = false, Name = "RequestType", Order = 5)]
        public short RequestType
        {
            get
            {
                return this.requestType;
            }
            set
            {
                this.requestType = value;
                this.OnPropertyChanged("RequestType");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [suspend job on error].
        /// </summary>
        /// <value><c>true</c> if [suspend job on error ]; otherwise, <c>false</c>.</value>
        [DataMember(IsRequired = false, Name = "SuspendJobOnError", Order = 6)]
        public bool SuspendJobOnError
        {
            get
            {
                return this.suspendJobOnError;
            }
            set
            {
                this.suspendJobOnError = value;
                this.OnPropertyChanged("SuspendJobOnError");
            }
        }

        /// <summary>
        /// Gets or sets the Web Service name.
        /// </summary>
        /// <value>The Web Service name.</value>
        [DataMember(IsRequired = false, Name = "WebServiceName", Order = 7)]
        public string WebServiceName
        {
            get
            {
                return this.webServiceName;
            }
            set
            {
                // This setter stores the value without raising PropertyChanged, so bound listeners
                // are not told of a name change.
                this.webServiceName = value;
            }
        }

        /// <summary>
        /// Gets or sets the request mapping type.
        /// </summary>
        /// <value>The request mapping type.</value>
        [DataMember(IsRequired = false, Name = "RequestMappingType", Order = 8)]
        public short RequestMappingType { get; set; }
        /// <summary>
        /// Gets or sets the response mapping type.
        /// </summary>
        /// <value>The response mapping type.</value>
        [DataMember(IsRequired = false, Name = "ResponseMappingType", Order = 9)]
        public short ResponseMappingType { get; set; }
        /// <summary>
        /// Gets or sets the request mime type.
        /// </summary>
        /// <value>The request mime type.</value>
        [DataMember(IsRequired = false, Name = "RequestMimeType", Order = 10)]
        public short RequestMimeType { get; set; }
        /// <summary>
        /// Gets or sets the response mime type.
        /// </summary>
        /// <value>The response mime type.</value>
        [DataMember(IsRequired = false, Name = "ResponseMimeType", Order = 11)]
        public short ResponseMimeType { get; set; }
        /// <summary>
        /// Gets or sets the structure that contains extra data.
        /// </summary>
        /// <value>The extra data.</value>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>Returns a new instance of <see cref="DalsaTix.Core.Model.References.WebServices.RestfulWebService"/> class.</returns>
        public DalsaTix.Core.Model.References.WebServices.RestfulWebService ConvertToCoreModel()
        {
            // This maps the response mapping and mime types as well, which RestfulServiceInfo does
            // not carry. Adding a member to one class does not add it to the other.
            return new DalsaTix.Core.Model.References.WebServices.RestfulWebService
            {
                CategoryId = this.CategoryId,
                HttpVerb = (DalsaTix.Core.Model.Enumerations.HttpVerb)this.HttpVerb,
                Request = this.Request,
                RequestType = (CoreEnumerations.DataFormat)this.RequestType,
                SuspendJobOnError = this.SuspendJobOnError,
                Uri = this.Uri,
                WebServiceId = this.WebServiceId,
                WebServiceName = this.WebServiceName,
                RequestMappingType = (DalsaTix.Core.Model.Enumerations.DocumentMappingType)this.RequestMappingType,
                ResponseMappingType = (DalsaTix.Core.Model.Enumerations.DocumentMappingType)this.ResponseMappingType,
                RequestMimeType = (DalsaTix.Core.Model.Enumerations.DocumentFileType)this.RequestMimeType,
                ResponseMimeType = (DalsaTix.Core.Model.Enumerations.DocumentFileType)this.ResponseMimeType,
            };
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.References.WebServices.RestfulWebService coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

            // Every setter except WebServiceName and the four type members raises PropertyChanged.
            // Converting therefore fires a notification for each of those members in this order.
            this.CategoryId = coreModelObject.CategoryId;
            this.HttpVerb = (short)coreModelObject.HttpVerb;
            // The string form of the core Request is stored, as in RestfulServiceInfo.
            this.Request = coreModelObject.Request?.ToString();
            this.RequestType = (short)coreModelObject.RequestType;
            this.SuspendJobOnError = coreModelObject.SuspendJobOnError;
            this.Uri = coreModelObject.Uri;
            this.WebServiceId = coreModelObject.WebServiceId;
            this.WebServiceName = coreModelObject.WebServiceName;
            this.RequestMappingType = (short)coreModelObject.RequestMappingType;
            this.ResponseMappingType = (short)coreModelObject.ResponseMappingType;
            this.RequestMimeType = (short)coreModelObject.RequestMimeType;
            this.ResponseMimeType = (short)coreModelObject.ResponseMimeType;
        }

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        private void OnPropertyChanged(string propertyName)
        {
            // The event is read into a local so the null check and the call act on the same
            // delegate even if subscribers change concurrently.
            PropertyChangedEventHandler handler = this.PropertyChanged;

            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
    #endregion
}
