/*
 * Holds the connection settings of one web service: credentials, WCF and REST flags, endpoint,
 * HTTP headers, OAuth server, OpenAPI options, client certificate and external credential storage.
 * The object is written out either as a data contract or through ConvertToXml, which passes the
 * whole object to XmlConverter. ConvertFromXml finds each top-level settings element by XPath and
 * copies its child values onto this instance and onto a new local instance. It then deserializes
 * the full XML again to pick up the certificate and credential-storage members. The constructor
 * and the OnDeserializing handler both call Initialize, so both paths start from the same
 * defaults.
 */
namespace DalsaTix.Core.Model.References.WebServices
{
    using System;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Enumerations;
    using System.Xml.XPath;
    using DalsaTix.Common.Xml;
    using Agility.Common.Validation;
    using System.Diagnostics.CodeAnalysis;
    using OAuthServer;
    using System.Security.Cryptography.X509Certificates;
    using Authentication;
    using Variables;

    /// <summary>
    /// This class represents the WebService Settings Entity.
    /// </summary>
    [DataContract(Name = "WebServiceSettingsEntity", Namespace = NameSpaceConstants.SdkHttpSchema)]
    public class WebServiceSettingsEntity : IXmlConvertible
    {
        #region Constructor

        /// <summary>
        /// Initialize the object.
        /// </summary>
        public WebServiceSettingsEntity()
        {
            // Initialize runs before any property is set, so HttpHeaders and
            // CredentialsSecretNameVars are never null on a new object.
            Initialize();
        }

        #endregion

        #region Properties
        private bool wcfEnabled;
        private bool restfulWebService;
        private string userName = string.Empty;
        private string password = string.Empty;
        private string endpointUrl = string.Empty;
        /// <summary>
        /// Created by Initialize; ConvertFromXml passes this instance as the target of the header
        /// conversion, so it depends on the collection already existing.
        /// </summary>
        private HttpHeaderCollection httpHeaders;

        /// <summary>
        /// Gets or Sets the UserName.
        /// </summary>
        [DataMember(Name = "UserName", Order = 0, IsRequired = true)]
        public string UserName
        {
            get { return this.userName; }
            set { this.userName = value; }
        }

        /// <summary>
        /// Gets or Sets the password.
        /// </summary>
        [DataMember(Name = "Password", Order = 1, IsRequired = true)]
        public string Password
        {
            get { return this.password; }
            set { this.password = value; }
        }

        /// <summary>
        /// gets or sets the WCFEnabled.
        /// </summary>
        [DataMember(Name = "WcfEnabled", Order = 2, IsRequired = true)]
        public bool WcfEnabled
        {
            get { return this.wcfEnabled; }
            set { this.wcfEnabled = value; }
        }

        /// <summary>
        /// gets or sets the RestfulWebService.
        /// </summary>
        [DataMember(Name = "RestfulWebService", Order = 3, IsRequired = true)]
        public bool RestfulWebService
        {
            get { return this.restfulWebService; }
            set { this.restfulWebService = value; }
        }

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// gets or Sets the EndpointUrl.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "we need to port as it is, Hnece no changes are required.")]
        [DataMember(Name = "EndPointUrl", Order = 4, IsRequired = true)]
        public string EndPointUrl
        {
            get { return this.endpointUrl; }
            set { this.endpointUrl = value; }
        }

        /// <summary>
        /// gets or sets the HttpHeaders.
        /// </summary>
        [DataMember(Name = "HttpHeaders", Order = 5, IsRequired = false)]
        public HttpHeaderCollection HttpHeaders
        {
            get { return this.httpHeaders; }
            set { this.httpHeaders = value; }
        }

        /// <summary>
        /// gets or sets the OAuthServerIdentity
        /// </summary>
        [DataMember(Name = "OAuthServerIdentity", Order = 6, IsRequired = false)]
        public OAuthServerIdentity OAuthServerIdentity { get; set; }

        /// <summary>
        /// gets or sets the OpenAPIEnabled
        /// </summary>
        [DataMember(Name = "OpenAPIEnabled", Order = 7, IsRequired = false)]
        public bool OpenAPIEnabled { get; set; }

        /// <summary>
        /// gets or sets the OpenAPIServiceSettings
        /// </summary>
        [DataMember(Name = "OpenAPIServiceSettings", Order = 8, IsRequired = false)]
        public OpenAPIServiceSettings OpenAPIServiceSettings { get; set; }

        /// <summary>
        /// Gets or sets UseClientCertificate.
        /// </summary>
        [DataMember(Name = "UseClientCertificate", Order = 9, IsRequired = false)]
        public bool UseClientCertificate { get; set; }

        /// <summary>
        /// Gets or sets ClientCertificate
        /// </summary>
        [DataMember(Name = "ClientCertificate", Order = 10, IsRequired = false)]
        public CertificateSettings ClientCertificate { get; set; }

        /// <summary>
        /// Gets or sets CredentialsExternalStorage.
        /// </summary>
        [DataMember(Name = "CredentialsExternalStorage", Order = 11, IsRequired = false)]
        public bool CredentialsExternalStorage { get; set; }

        /// <summary>
        /// Gets or sets CredentialsSecretNameVars.
        /// </summary>
        [DataMember(Name = "CredentialsSecretNameVars", Order = 12, IsRequired = false)]
        public JobVariableCollection CredentialsSecretNameVars { get; set; }

        /// <summary>
        /// Gets or sets PasswordChanged.
        /// </summary>
        [DataMember(Name = "PasswordChanged", Order = 13, IsRequired = false)]
        public bool PasswordChanged { get; set; }

        /// <summary>
        /// Gets or sets RemoveExpect100ContinueHeader.
        /// </summary>
        [DataMember(Name = "RemoveExpect100ContinueHeader", Order = 14, IsRequired = false)]
        public bool RemoveExpect100ContinueHeader { get; set; }

        #endregion

        /// <summary>
        /// This method is responsible for converting from xml.
        /// </summary>
        /// <param name="xmlData">The existing xml data.</param>
        /// <param name="converterFilter">The converter filter.</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "converterFilter", Justification = "This is will remove once reviewed")]
        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            // A null xmlData throws here, before any property is changed.
            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);
            // XPath tolerates whitespace around a name test, so the trailing space still matches
            // root-level WebServiceSettingsEntity elements. If none match, the loop body never
            // runs and every property keeps its previous value.
            System.Xml.XPath.XPathNodeIterator xPathNodeWebService = xmlData.Document.CreateNavigator().Select("WebServiceSettingsEntity ");
            while (xPathNodeWebService.MoveNext())
            {
                WebServiceSettingsEntity webServiceSettingsEntity = new WebServiceSettingsEntity();

                // UserName, Password and RestfulWebService are read without a null check, so each
                // must be present; if one is missing, reading Value throws a
                // NullReferenceException.
                System.Xml.XPath.XPathNavigator xPathNavigatorUserName = xPathNodeWebService.Current.SelectSingleNode("UserName");
                webServiceSettingsEntity.UserName = xPathNavigatorUserName.Value;
                this.UserName = xPathNavigatorUserName.Value;
                System.Xml.XPath.XPathNavigator xPathNavigatorPassword = xPathNodeWebService.Current.SelectSingleNode("Password");
                webServiceSettingsEntity.Password = xPathNavigatorPassword.Value;
                this.Password = xPathNavigatorPassword.Value;
                // XPath is case-sensitive, so two spellings are checked in turn. If both
                // WCFEnabled and WcfEnabled are present, the later WcfEnabled value overwrites the
                // first.
                System.Xml.XPath.XPathNavigator xPathNavigatorWCFEnabled = xPathNodeWebService.Current.SelectSingleNode("WCFEnabled");
                if (xPathNavigatorWCFEnabled != null)
                {
                    webServiceSettingsEntity.WcfEnabled = xPathNavigatorWCFEnabled.ValueAsBoolean;
                    this.WcfEnabled = xPathNavigatorWCFEnabled.ValueAsBoolean;
                }
                System.Xml.XPath.XPathNavigator xPathNavigatorWCFEnabled_60 = xPathNodeWebService.Current.SelectSingleNode("WcfEnabled");
                if (xPathNavigatorWCFEnabled_60 != null)
                {
                    webServiceSettingsEntity.WcfEnabled = xPathNavigatorWCFEnabled_60.ValueAsBoolean;
                    this.WcfEnabled = xPathNavigatorWCFEnabled_60.ValueAsBoolean;
                }
                System.Xml.XPath.XPathNavigator xPathNavigatorRESTFulWebService = xPathNodeWebService.Current.SelectSingleNode("RestfulWebService");
                // ValueAsBoolean accepts only the XML Schema boolean forms true, false, 1 and 0;
                // any other text throws a FormatException.
                webServiceSettingsEntity.RestfulWebService = xPathNavigatorRESTFulWebService.ValueAsBoolean;
                this.RestfulWebService = xPathNavigatorRESTFulWebService.ValueAsBoolean;
                // Same two-spelling rule as for the WCF flag. EndPointURL is read first and
                // EndPointUrl second, so EndPointUrl wins when both appear. If neither appears,
                // the previous endpoint is kept.
                System.Xml.XPath.XPathNavigator xPathNavigatorEndPointUrl = xPathNodeWebService.Current.SelectSingleNode("EndPointURL");
                if (xPathNavigatorEndPointUrl != null)
                {
                    webServiceSettingsEntity.EndPointUrl = xPathNavigatorEndPointUrl.Value;
                    this.EndPointUrl = xPathNavigatorEndPointUrl.Value;
                }

                System.Xml.XPath.XPathNavigator xPathNavigatorEndPointUrl_83 = xPathNodeWebService.Current.SelectSingleNode("EndPointUrl");
                if (xPathNavigatorEndPointUrl_83 != null)
                {
                    webServiceSettingsEntity.EndPointUrl = xPathNavigatorEndPointUrl_83.Value;
                    this.EndPointUrl = xPathNavigatorEndPointUrl_83.Value;
                }

                System.Xml.XPath.XPathNavigator xPathNavigatorHttpHeaders = xPathNodeWebService.Current.SelectSingleNode("HttpHeaders");
                // An element's Value is the joined text of all its descendants. A headers element
                // whose children are all empty is therefore skipped, and the existing headers stay
                // unchanged.
                if (xPathNavigatorHttpHeaders != null && string.IsNullOrEmpty(xPathNavigatorHttpHeaders.Value) == false)
                {
                    // The headers are read into the existing HttpHeaders collection of this
                    // instance only; the local instance keeps its own empty collection.
                    XmlConverter.ConvertFromXml(new XmlData(xPathNavigatorHttpHeaders, xmlData), (IXmlConvertible)this.HttpHeaders, converterFilter);
                }

                System.Xml.XPath.XPathNavigator xPathNavigatorOAuthServerIdentity = xPathNodeWebService.Current.SelectSingleNode("OAuthServerIdentity");
                if (xPathNavigatorOAuthServerIdentity != null)
                {
                    // The identity is created lazily from whichever of Id or Name is present. If
                    // the OAuthServerIdentity element has neither child, null is assigned, which
                    // clears any earlier identity. If the element itself is absent, the old value
                    // is kept.
                    OAuthServerIdentity oAuthServerIdentity = null;
                    System.Xml.XPath.XPathNavigator xPathNavigatorOAuthId = xPathNavigatorOAuthServerIdentity.SelectSingleNode("Id");
                    if (xPathNavigatorOAuthId != null)
                    {
                        oAuthServerIdentity = new OAuthServerIdentity();
                        oAuthServerIdentity.Id = xPathNavigatorOAuthId.Value;
                    }

                    System.Xml.XPath.XPathNavigator xPathNavigatorOAuthName = xPathNavigatorOAuthServerIdentity.SelectSingleNode("Name");
                    if (xPathNavigatorOAuthName != null)
                    {
                        if (oAuthServerIdentity == null)
                        {
                            oAuthServerIdentity = new OAuthServerIdentity();
                        }
                        oAuthServerIdentity.Name = xPathNavigatorOAuthName.Value;
                    }

                    this.OAuthServerIdentity = oAuthServerIdentity;
                    webServiceSettingsEntity.OAuthServerIdentity = oAuthServerIdentity;
                }

                System.Xml.XPath.XPathNavigator xPathNavigatorOpenAPIEnabled = xPathNodeWebService.Current.SelectSingleNode("OpenAPIEnabled");
                if (xPathNavigatorOpenAPIEnabled != null)
                {
                    webServiceSettingsEntity.OpenAPIEnabled = xPathNavigatorOpenAPIEnabled.ValueAsBoolean;
                    this.OpenAPIEnabled = xPathNavigatorOpenAPIEnabled.ValueAsBoolean;
                    // When OpenAPIEnabled is true, OpenAPIServiceSettings must contain both
                    // DefinitionType and MethodNameGenerationMode. A missing node throws a
                    // NullReferenceException, and Enum.Parse throws an ArgumentException for a
                    // name not defined in the enum (the match is case-sensitive). The
                    // definitionType variable is reused to hold the second value.
                    if (this.OpenAPIEnabled)
                    {
                        OpenAPIServiceSettings openAPIServiceSettings = new OpenAPIServiceSettings();
                        string definitionType = xPathNodeWebService.Current.SelectSingleNode("OpenAPIServiceSettings").SelectSingleNode("DefinitionType").Value;
                        openAPIServiceSettings.DefinitionType = (OpenAPIDefinitionType)Enum.Parse(typeof(OpenAPIDefinitionType), definitionType);
                        definitionType = xPathNodeWebService.Current.SelectSingleNode("OpenAPIServiceSettings").SelectSingleNode("MethodNameGenerationMode").Value;
                        openAPIServiceSettings.MethodNameGenerationMode = (MethodNameGenerationMode)Enum.Parse(typeof(MethodNameGenerationMode), definitionType);
                        this.OpenAPIServiceSettings = openAPIServiceSettings;
                        webServiceSettingsEntity.OpenAPIServiceSettings = openAPIServiceSettings;
                    }
                }

                // The whole xmlData.Xml is deserialized again as a complete entity. Only the four
                // members below are taken from it, and only onto this instance. The result depends
                // on the serializer accepting the same document that the XPath reads used.
                var settings = XmlConverter.ConvertFromXml<WebServiceSettingsEntity>(xmlData.Xml);

                UseClientCertificate = settings.UseClientCertificate;
                ClientCertificate = settings.ClientCertificate;
                CredentialsExternalStorage = settings.CredentialsExternalStorage;
                CredentialsSecretNameVars = settings.CredentialsSecretNameVars;

                // If this element is missing, this instance is reset to false rather than left as
                // it was, unlike most optional elements above.
                System.Xml.XPath.XPathNavigator xPathNavigatorRemoveExpact100Continue = xPathNodeWebService.Current.SelectSingleNode("RemoveExpect100ContinueHeader");
                if (xPathNavigatorRemoveExpact100Continue != null)
                {
                    webServiceSettingsEntity.RemoveExpect100ContinueHeader = xPathNavigatorRemoveExpact100Continue.ValueAsBoolean;
                    this.RemoveExpect100ContinueHeader = xPathNavigatorRemoveExpact100Continue.ValueAsBoolean;
                }
                else
                    this.RemoveExpect100ContinueHeader = false;
            }
            // The method always returns null; callers read the parsed values from this instance.
            return null;
        }

        /// <summary>
        /// This method is responsible for converting to xml.
        /// </summary>
        /// <param name="existingXmlData">The xml data.</param>
        /// <param name="options">The options.</param>
        /// <returns>
        /// This method returns XmlData.
        /// </returns>
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            // Both arguments are ignored. The result is a new XmlData holding this object
            // serialized by XmlConverter, and the caller's existingXmlData is left as it was.
            var xmlstring = XmlConverter.ConvertToXml(this);

            XmlData data = new XmlData();
            data.Xml = xmlstring;
             return data;
        }

        /// <summary>
        /// This method supports the Product infrastructure and should not be used externally.
        /// </summary>
        private void Initialize()
        {
            // Strings start empty rather than null, so reading UserName, Password or EndPointUrl
            // on a fresh object gives an empty string. OAuthServerIdentity, OpenAPIServiceSettings
            // and ClientCertificate are not set here and start as null.
            this.userName = string.Empty;
            this.password = string.Empty;
            this.wcfEnabled = false;
            this.restfulWebService = false;
            this.endpointUrl = string.Empty;
            this.httpHeaders = new HttpHeaderCollection();
            this.CredentialsSecretNameVars = new JobVariableCollection();
            this.RemoveExpect100ContinueHeader = false;
        }
        #region Deserialization Handlers

        /// <summary>
        /// On deserializing method.
        /// </summary>
        /// <param name="context">The streaming context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // The data contract serializer does not call the constructor, so this handler provides
            // the same defaults. Members marked IsRequired = false that are absent from the
            // payload keep these defaults instead of being null.
            Initialize();
        }
        #endregion
    }
}
