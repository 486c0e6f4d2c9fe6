/*
 * Defines the contracts for web service references: the reference with its identity and connection
 * settings, a search filter, and the result of a RESTful call together with the path/value
 * expressions it carries. Each class converts to and from a core model counterpart.
 * WebServiceReference calls into WebServiceReferenceIdentity, CategoryIdentity, ResourceIdentity
 * and WebServiceSettings. WebServiceSettings in turn calls into header, OAuth server, OpenAPI,
 * certificate and variable contracts. ConvertToCoreModel always builds a new core object.
 * ConvertFromCoreModel overwrites this instance, and in WebServiceReference, WebServiceSettings
 * and RestfulServiceOutput it replaces a nested object only when the core value is present, so an
 * earlier nested value survives a missing one. RestfulServiceExpression, RestfulServiceOutput and
 * WebServiceReference raise PropertyChanged from property setters.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using Agility.Common.Validation;
using Agility.Sdk.Model.Authentication;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.OAuthServer;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Variables;

namespace Agility.Sdk.Model.References.WebServices
{
    [CollectionDataContract(Name = "RestfulServiceExpressionCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RestfulServiceExpressionCollection : BaseCollection<RestfulServiceExpression, DalsaTix.Core.Model.References.WebServices.RestfulServiceExpression>
    {
    }

    [DataContract(Name = "RestfulServiceExpression", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RestfulServiceExpression: IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.References.WebServices.RestfulServiceExpression>
    {
        private string path;
        /// <summary>
        /// Because Value is typed object, the data contract serializer writes the contract of
        /// whatever runtime type it holds, and that type must be one the serializer knows.
        /// </summary>
        private object expressionValue;

        public event PropertyChangedEventHandler PropertyChanged;
      
        /// <summary>
        /// The path of the property inside the serialized object.
        /// </summary>
        [DataMember(Name = "Path", Order = 0)]
        public string Path
        {
            get
            {
                return this.path;
            }
            set
            {
                // There is no equality check, so every assignment raises PropertyChanged for Path,
                // including one that assigns the same string again.
                this.path = value;
                this.OnPropertyChanged("Path");
            }
        }

        /// <summary>
        /// The value to be processed by the expression.
        /// </summary>
        [DataMember(Name = "Value", Order = 1)]
        public object Value
        {
            get
            {
                return this.expressionValue;
            }
            set
            {
                this.expressionValue = value;
                this.OnPropertyChanged("Value");
            }
        }

        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Value is assigned by reference, so a mutable object stored in Value is shared by the SDK
        /// and core objects after conversion.
        /// </summary>
        public DalsaTix.Core.Model.References.WebServices.RestfulServiceExpression ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.References.WebServices.RestfulServiceExpression
            {
                Path = this.Path,
                Value = this.Value
            };
        }

        /// <summary>
        /// Both assignments go through the property setters, so one call raises PropertyChanged
        /// twice: first for Path, then for Value.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.References.WebServices.RestfulServiceExpression coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Path = coreModelObject.Path;
            this.Value = coreModelObject.Value;
        }

        private void OnPropertyChanged(string propertyName)
        {
            // The delegate is copied to a local before the null test. The test and the call then
            // use the same invocation list even if a handler is removed on another thread between
            // them.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            
            if (handler != null)
            {
                PropertyChangedEventArgs pceArgs = new PropertyChangedEventArgs(propertyName);
                handler(this, pceArgs);
            }

        }
    }

    [DataContract(Name = "RestfulServiceOutput", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RestfulServiceOutput : IExtensibleDataObject,  ICoreModelConvertible<DalsaTix.Core.Model.References.WebServices.RestfulWebServiceOutput>
    {
        private string response;
        private short errorCode;

        public event PropertyChangedEventHandler PropertyChanged;
      
        [DataMember(Name = "Response", Order = 0)]
        public string Response
        {
            get
            {
                return this.response;
            }
            set
            {
                this.response = value;
                // Response and ErrorCode notify on every assignment, including the two made by
                // ConvertFromCoreModel.
                this.OnPropertyChanged("Response");
            }
        }

        [DataMember(Name = "ErrorCode", Order = 1)]
        public short ErrorCode
        {
            get
            {
                return this.errorCode;
            }
            set
            {
                this.errorCode = value;
                this.OnPropertyChanged("ErrorCode");
            }
        }

        /// <summary>
        /// RestfulServiceExpression objects used to move data into and out of our objects.
        /// </summary>
        [DataMember(Name = "Expressions", Order = 3)]
        public RestfulServiceExpressionCollection Expressions { get; set; }

        /// <summary>
        /// The Order values run 0, 1, 3, 4 with no 2. The serializer only sorts members by Order,
        /// so only their relative order affects the wire format.
        /// </summary>
        [DataMember(Name = "RestfulServiceDebugInfo", Order = 4, IsRequired = false)]
        public RestfulServiceDebugInfo RestfulServiceDebugInfo { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converted expressions are appended to the RestExpressions collection of the new core
        /// object rather than assigned. That collection must therefore already exist on a freshly
        /// built core output.
        /// </summary>
        public DalsaTix.Core.Model.References.WebServices.RestfulWebServiceOutput ConvertToCoreModel()
        {
            var restfulWebServiceOutputCoreObj = new DalsaTix.Core.Model.References.WebServices.RestfulWebServiceOutput
            {
                Response = this.Response, ErrorCode = this.ErrorCode
            };
            
            // A null Expressions adds nothing. RestfulServiceDebugInfo below is likewise left
            // unset on the core object when it is null.
            if (this.Expressions != null)
            {
                foreach (var restExpression in this.Expressions.ConvertToCoreModel())
                {
                    restfulWebServiceOutputCoreObj.RestExpressions.Add(restExpression);
                }
            }

            if (this.RestfulServiceDebugInfo != null)
            {
                restfulWebServiceOutputCoreObj.RestfulServiceDebugInfo = this.RestfulServiceDebugInfo.ConvertToCoreModel();
            }

            return restfulWebServiceOutputCoreObj;
        }

        /// <summary>
        /// Converts a core model RestfulWebServiceOutput object into a RestfulServiceOutput object.
        /// </summary>
        /// <param name="coreModelObject">RestfulWebServiceOutput object to convert from</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.References.WebServices.RestfulWebServiceOutput coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Response = coreModelObject.Response;
            this.ErrorCode = coreModelObject.ErrorCode;

            // An empty core list is treated like a null one: Expressions is left untouched, so a
            // reused instance keeps its earlier expressions and a new instance keeps null. A list
            // with 2 entries gets a new collection filled from those 2 core expressions.
            if (coreModelObject.RestExpressions != null && coreModelObject.RestExpressions.Count > 0)
            {
                this.Expressions = new RestfulServiceExpressionCollection();
                this.Expressions.ConvertFromCoreModel(coreModelObject.RestExpressions);
            }

            if (coreModelObject.RestfulServiceDebugInfo != null)
            {
                // A new debug info object is created rather than filling the existing one. Other
                // holders of the previous object are therefore not affected.
                this.RestfulServiceDebugInfo = new RestfulServiceDebugInfo();              
                this.RestfulServiceDebugInfo.ConvertFromCoreModel(coreModelObject.RestfulServiceDebugInfo);
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
          
            if (handler != null)
            {
                PropertyChangedEventArgs pceArgs = new PropertyChangedEventArgs(propertyName);
                handler(this, pceArgs);
            }
        }
    }

    /// <summary>
    /// This class provides a webservice filter
    /// </summary>
    [DataContract(Name = "WebServiceReferenceFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WebServiceReferenceFilter: IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.References.WebServices.WebServiceReferenceFilter>
    {
       /// <summary>
       /// Constructor
       /// </summary>
        public WebServiceReferenceFilter()
        {
            // ConvertFromCoreModel dereferences CategoryIdentity without a null check. It is
            // therefore created here, and assigning null to it makes that conversion throw.
            this.CategoryIdentity = new CategoryIdentity();
            // SearchText starts empty, so a new filter sends an empty string rather than null.
            // ConvertFromCoreModel can still set it to null.
            this.SearchText = string.Empty;
        }

        /// <summary>
        /// Gets the SearchText
        /// </summary>
        [DataMember(Name = "SearchText", Order = 1, IsRequired = false)]
        public string SearchText { get; set; }

        /// <summary>
        /// Gets the CategoryIdentity
        /// </summary>
        [DataMember(Name = "CategoryIdentity", Order = 2, IsRequired = false)]
        public CategoryIdentity CategoryIdentity { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// The ?? fallback keeps this conversion working after CategoryIdentity has been set to
        /// null. The core filter then gets a converted default category identity.
        /// </summary>
        public DalsaTix.Core.Model.References.WebServices.WebServiceReferenceFilter ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.References.WebServices.WebServiceReferenceFilter
            {
                SearchText = this.SearchText,
                CategoryIdentity = (this.CategoryIdentity ?? new CategoryIdentity()).ConvertToCoreModel()
            };
        }

        public void ConvertFromCoreModel(
            DalsaTix.Core.Model.References.WebServices.WebServiceReferenceFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.SearchText = coreModelObject.SearchText;
            // CategoryIdentity is filled in place, so any other holder of the same instance sees
            // the new values as well.
            this.CategoryIdentity.ConvertFromCoreModel(coreModelObject.CategoryIdentity);
        }
    }

    [DataContract(Name = "WebServiceSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WebServiceSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.References.WebServices.WebServiceSettingsEntity>
    {
        /// <summary>
        /// User name
        /// </summary>
        [DataMember(Name = "UserName", Order = 1, IsRequired = false)]
        public string UserName { get; set; }
        /// <summary>
        /// Password
        /// </summary>
        [DataMember(Name = "Password", Order = 2, IsRequired = false)]
        public string Password { get; set; }
        [DataMember(Name = "WcfEnabled", Order = 3, IsRequired = false)]
        public bool WcfEnabled { get; set; }

        [DataMember(Name = "RestfulWebService", Order = 4, IsRequired = false)]
        public bool RestfulWebService { get; set; }

        /// <summary>
        /// Both EndPointUrl and EndUrl read and write this single backing field.
        /// </summary>
        private Uri endPointUrl;
        /// <summary>
        /// XmlIgnore hides the Uri from XmlSerializer, while DataMember keeps it in data contract
        /// serialization. Under XmlSerializer the endpoint travels through EndUrl as a string.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        [DataMember(Name = "EndPointUrl", Order = 5, IsRequired = false)]
        public Uri EndPointUrl
        {
            get
            {
                return this.endPointUrl;
            }
            set
            {
                this.endPointUrl = value;
            }
        }

        /// <summary>
        /// EndUrl is not a data member. Its getter returns null when no endpoint is set. Its setter
        /// always builds a new Uri, so assigning null throws ArgumentNullException and a relative
        /// or malformed string throws UriFormatException; it cannot be used to clear the endpoint.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "This is required")]
        public string EndUrl
        {
            get
            {
                if (this.EndPointUrl != null)
                {
                    return this.EndPointUrl.ToString();
                }
                return null;
            }
            set
            {
                this.EndPointUrl = new Uri(value);
            }
        }

        [DataMember(Name = "HttpHeaders", Order = 8, IsRequired = false)]
        public HttpHeaderCollection HttpHeaders { get; set; }

        /// <summary>
        /// OAuth Server details
        /// </summary>
        [DataMember(Name = "OAuthServerIdentity", Order = 9, IsRequired = false)]
        public OAuthServerIdentity OAuthServerIdentity { get; set; }

        [DataMember(Name = "OpenAPIEnabled", Order = 10, IsRequired = false)]
        public bool OpenAPIEnabled { get; set; }

        [DataMember(Name = "OpenAPIServiceSettings", Order = 11, IsRequired = false)]
        public OpenAPIServiceSettings OpenAPIServiceSettings { get; set; }

        [DataMember(Name = "UseClientCertificate", Order = 12, IsRequired = false)]
        public bool UseClientCertificate { get; set; }

        [DataMember(Name = "ClientCertificate", Order = 13, IsRequired = false)]
        public CertificateSettings ClientCertificate { get; set; }

        [DataMember(Name = "CredentialsExternalStorage", Order = 14, IsRequired = false)]
        public bool CredentialsExternalStorage { get; set; }

        [DataMember(Name = "CredentialsSecretNameVars", Order = 15, IsRequired = false)]
        public JobVariableCollection CredentialsSecretNameVars { get; set; }
        [DataMember(Name = "PasswordChanged", Order = 16, IsRequired = false)]
        public bool PasswordChanged { get; set; }

        
        /// <summary>
        /// When set to true, prevents the Expect: 100-continue header from being added to outbound SOAP requests which may cause issues when the SOAP service does not support it. 
        /// </summary>
        [DataMember(Name = "RemoveExpect100ContinueHeader", Order = 17, IsRequired = false)]
        public bool RemoveExpect100ContinueHeader { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Scalar flags are copied first. Each nested object is converted only when it is present,
        /// so a null nested value leaves the matching core property as the new core object had it.
        /// </summary>
        public DalsaTix.Core.Model.References.WebServices.WebServiceSettingsEntity ConvertToCoreModel()
        {
            var result = new DalsaTix.Core.Model.References.WebServices.WebServiceSettingsEntity();
            result.UserName = this.UserName;
            result.Password = this.Password;
            result.WcfEnabled = this.WcfEnabled;
            result.RestfulWebService = this.RestfulWebService;
            result.OpenAPIEnabled = this.OpenAPIEnabled;
            result.PasswordChanged = this.PasswordChanged;

            if (this.EndPointUrl != null)
            {
                // The core model takes the endpoint as a string in escaped absolute form.
                // AbsoluteUri needs an absolute Uri, so a relative Uri assigned directly to
                // EndPointUrl throws InvalidOperationException here.
                result.EndPointUrl = this.EndPointUrl.AbsoluteUri;
            }

            if (this.HttpHeaders != null)
            {
                // Headers are added to the HttpHeaders collection that the new core object already
                // holds, not assigned as a new collection.
                foreach (var httpHeader in this.HttpHeaders.ConvertToCoreModel())
                {
                    result.HttpHeaders.Add(httpHeader);
                }
            }

            if (this.OAuthServerIdentity != null)
            {
                result.OAuthServerIdentity = this.OAuthServerIdentity.ConvertToCoreModel();
            }

            // OpenAPI settings are sent only when OpenAPIEnabled is true. With the flag false and
            // settings present, the core OpenAPIServiceSettings stays unset while OpenAPIEnabled
            // is still copied. ConvertFromCoreModel has no such condition, so settings read from
            // the core model are kept even when the flag is false.
            if (this.OpenAPIServiceSettings != null && result.OpenAPIEnabled) 
            {
                result.OpenAPIServiceSettings = this.OpenAPIServiceSettings.ConvertToCoreModel();
            }

            // The flag and the certificate are independent: UseClientCertificate is copied whether
            // or not ClientCertificate is present.
            result.UseClientCertificate = this.UseClientCertificate;
            if (this.ClientCertificate != null)
            {
                result.ClientCertificate = this.ClientCertificate.ConvertToCoreModel();
            }

            result.CredentialsExternalStorage = this.CredentialsExternalStorage;
            if (this.CredentialsSecretNameVars != null)
            {
                // The variables are written into the core object's existing
                // CredentialsSecretNameVars collection through ConvertCollectionToCoreModel rather
                // than assigned.
                this.CredentialsSecretNameVars.ConvertCollectionToCoreModel(result.CredentialsSecretNameVars);
            }

            result.RemoveExpect100ContinueHeader = this.RemoveExpect100ContinueHeader;
            return result;
        }

        /// <summary>
        /// Nested contracts are replaced only when the core value is non-null, and EndPointUrl only
        /// when the core string is non-empty. An empty or null core URL therefore leaves the
        /// current EndPointUrl in place instead of clearing it.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.References.WebServices.WebServiceSettingsEntity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.UserName = coreModelObject.UserName;
            this.Password = coreModelObject.Password;
            this.WcfEnabled = coreModelObject.WcfEnabled;
            this.RestfulWebService = coreModelObject.RestfulWebService;
            this.OpenAPIEnabled = coreModelObject.OpenAPIEnabled;
            this.PasswordChanged = coreModelObject.PasswordChanged;

            if (!string.IsNullOrEmpty(coreModelObject.EndPointUrl))
            {
                // new Uri requires an absolute, well-formed string; otherwise UriFormatException
                // is thrown after the earlier fields have already been assigned.
                this.EndPointUrl = new Uri(coreModelObject.EndPointUrl);
            }

            if (coreModelObject.HttpHeaders != null)
            {
                // A present but empty core header collection still replaces HttpHeaders with a
                // new, empty collection. RestfulServiceOutput.Expressions, by contrast, is
                // replaced only when its core list has entries.
                this.HttpHeaders = new HttpHeaderCollection();
                this.HttpHeaders.ConvertFromCoreModel(coreModelObject.HttpHeaders);
            }

            if (coreModelObject.OAuthServerIdentity != null)
            {
                this.OAuthServerIdentity = new OAuthServerIdentity();
                this.OAuthServerIdentity.ConvertFromCoreModel(coreModelObject.OAuthServerIdentity);
            }

            if (coreModelObject.OpenAPIServiceSettings != null)
            {
                // No OpenAPIEnabled check is made here, unlike in ConvertToCoreModel.
                this.OpenAPIServiceSettings = new OpenAPIServiceSettings();
                this.OpenAPIServiceSettings.ConvertFromCoreModel(coreModelObject.OpenAPIServiceSettings);
            }

            this.UseClientCertificate = coreModelObject.UseClientCertificate;
            if (coreModelObject.ClientCertificate != null)
            {
                this.ClientCertificate = new CertificateSettings();
                this.ClientCertificate.ConvertFromCoreModel(coreModelObject.ClientCertificate);
            }

            this.CredentialsExternalStorage = coreModelObject.CredentialsExternalStorage;
            if (coreModelObject.CredentialsSecretNameVars != null)
            {
                // A new collection replaces any previous one, so variables from an earlier
                // conversion are dropped whenever the core value is present.
                this.CredentialsSecretNameVars = new JobVariableCollection();
                this.CredentialsSecretNameVars.ConvertFromCoreModel(coreModelObject.CredentialsSecretNameVars);
            }
            this.RemoveExpect100ContinueHeader = coreModelObject.RemoveExpect100ContinueHeader;
        }
    }

    /// <summary>
    /// This class provides a webservice
    /// </summary>
    [DataContract(Name = "WebServiceReference", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WebServiceReference : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.References.WebServices.WebService>
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets the webservice identity
        /// </summary>
        [DataMember(Name = "WebServiceIdentity", Order = 1, IsRequired = false)]
        public WebServiceReferenceIdentity WebServiceReferenceIdentity { get; set; }

        private CategoryIdentity categoryIdentity;
        /// <summary>
        /// Gets the webservice category
        /// </summary>
        [DataMember(Name = "CategoryIdentity", Order = 2, IsRequired = false)]
        public CategoryIdentity CategoryIdentity
        {
            get
            {
                return this.categoryIdentity;
            }
            set
            {
                this.categoryIdentity = value;
                // The event reports the property name CategoryIdentity.
                this.OnPropertyChanged("CategoryIdentity");
            }
        }

        /// <summary>
        /// Gets the UR of the Web Service
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        [DataMember(Name = "Url", Order = 3, IsRequired = false)]
        public Uri Url { get; set; }

        /// <summary>
        /// ServiceUrl is a string view of Url with no null check. Reading it while Url is null
        /// throws NullReferenceException, and because ConvertToCoreModel reads it, Url must be set
        /// before conversion. The setter needs an absolute, well-formed string.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "This is required")]
        public string ServiceUrl
        {
            get
            {
                return this.Url.ToString();
            }
            set
            {
                this.Url = new Uri(value);
            }
        }

        /// <summary>
        /// Gets the proxy DLL name
        /// </summary>
        [DataMember(Name = "ProxyDllName", Order = 4, IsRequired = false)]
        public string ProxyDllName { get; set; }

        /// <summary>
        /// Provides information about the resource that last modified this webservice.
        /// </summary>
        [DataMember(Name = "LastModifiedResource", Order = 6, IsRequired = false)]
        public ResourceIdentity LastModifiedResource { get; set; }

        /// <summary>
        /// Provides the last modified date
        /// </summary>
        [DataMember(Name = "LastModifiedDate", Order = 7, IsRequired = false)]
        public DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Gets the webservice settings
        /// </summary>
        [DataMember(Name = "WebServiceSettingsEntity", Order = 8)]
        public WebServiceSettings WebServiceSettings { get; set; }

        [DataMember(Name = "OverwriteExisting", Order = 9)]
        public bool OverwriteExisting { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// WebServiceReferenceIdentity, CategoryIdentity, Url and WebServiceSettings are
        /// dereferenced without null checks, so all four must be set before calling this. Only
        /// LastModifiedResource may be null, in which case the core property is left unset.
        /// </summary>
        public DalsaTix.Core.Model.References.WebServices.WebService ConvertToCoreModel()
        {
            var result = new DalsaTix.Core.Model.References.WebServices.WebService();
            result.WebServiceIdentity = this.WebServiceReferenceIdentity.ConvertToCoreModel();
            result.CategoryIdentity = this.CategoryIdentity.ConvertToCoreModel();
            result.Url = this.Url;
            // Both forms are sent: Url as the Uri object and ServiceUrl as the string that
            // Uri.ToString produces from it.
            result.ServiceUrl = this.ServiceUrl;
            result.ProxyDllName = this.ProxyDllName;
            if (this.LastModifiedResource != null)
            {
                result.LastModifiedResource = this.LastModifiedResource.ConvertToCoreModel();
            }
            result.LastModifiedDate = this.LastModifiedDate;
            result.WebServiceSettingsEntity = this.WebServiceSettings.ConvertToCoreModel();
            result.OverwriteExisting = this.OverwriteExisting;
            return result;
        }

        /// <summary>
        /// Identity, category, last-modified resource and settings are replaced with new instances
        /// only when the core value is non-null. Otherwise the values already on this instance are
        /// kept.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.References.WebServices.WebService coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.WebServiceIdentity != null)
            {
                this.WebServiceReferenceIdentity = new WebServiceReferenceIdentity();
                this.WebServiceReferenceIdentity.ConvertFromCoreModel(coreModelObject.WebServiceIdentity);
            }
            if (coreModelObject.CategoryIdentity != null)
            {
                // The setter raises PropertyChanged before the next line fills the new object. A
                // handler that reads CategoryIdentity at that moment therefore sees an unfilled
                // default instance.
                this.CategoryIdentity = new CategoryIdentity();
                this.CategoryIdentity.ConvertFromCoreModel(coreModelObject.CategoryIdentity);
            }
            
            // Url is copied even when it is null. Reading ServiceUrl, or calling
            // ConvertToCoreModel, after that throws.
            this.Url = coreModelObject.Url;
            this.ProxyDllName = coreModelObject.ProxyDllName;
            if (coreModelObject.LastModifiedResource != null)
            {
                this.LastModifiedResource = new ResourceIdentity();
                this.LastModifiedResource.ConvertFromCoreModel(coreModelObject.LastModifiedResource);
            }
            this.LastModifiedDate = coreModelObject.LastModifiedDate;
            if (coreModelObject.WebServiceSettingsEntity != null)
            {
                this.WebServiceSettings = new WebServiceSettings();
                this.WebServiceSettings.ConvertFromCoreModel(coreModelObject.WebServiceSettingsEntity);
            }
            // OverwriteExisting is copied as a plain flag. No setter here raises PropertyChanged
            // except CategoryIdentity.
            this.OverwriteExisting = coreModelObject.OverwriteExisting;
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs pceArgs = new PropertyChangedEventArgs(propertyName);
                handler(this, pceArgs);
            }
        }
    }

    /// <summary>
    /// This class provides a webservice collection
    /// </summary>
    [CollectionDataContract(Name = "WebServiceReferenceCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]

    public class WebServiceReferenceCollection : BaseCollection<WebServiceReference, DalsaTix.Core.Model.References.WebServices.WebService>
    {
    }

    /// <summary>
    /// This class provides a webservice identity
    /// </summary>
    [DataContract(Name = "WebServiceReferenceIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WebServiceReferenceIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.References.WebServices.WebServiceIdentity>
    {

        /// <summary>
        /// Gets the webservice id
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets the webservice name
        /// </summary>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// The name of the assembly most recently loaded by this webservice. This is useful for SDK scripts as they can properly detect what assembly version was last updated.
        /// </summary>
        [DataMember(Name = "LatestProxyDllName", Order = 3, IsRequired = false)]
        public string LatestProxyDllName { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// This class has no constructor defaults, unlike RecentItemIdentity. A new instance
        /// therefore converts with null Id, Name and LatestProxyDllName.
        /// </summary>
        public DalsaTix.Core.Model.References.WebServices.WebServiceIdentity ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.References.WebServices.WebServiceIdentity
            {
                Id = this.Id, 
                Name = this.Name, 
                LatestProxyDllName = this.LatestProxyDllName
            };
        }

        /// <summary>
        /// All three strings are overwritten, including with nulls from the core object.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.References.WebServices.WebServiceIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
            this.LatestProxyDllName = coreModelObject.LatestProxyDllName;
        }

    }
}
