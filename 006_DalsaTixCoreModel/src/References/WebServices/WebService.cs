namespace DalsaTix.Core.Model.References.WebServices
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    using Categories;
    using Resources;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Common.Xml;
    using Agility.Common.Validation;
    using Processes;
    using File = System.IO.File;
    using Convert = System.Convert;
    using DalsaTix.Common.Security;
    using DalsaTix.Core.Model.Processes;

    /// <summary>
    /// This class represents a WebService.
    /// </summary>
    [DataContract(Name = "WebService", Namespace = NameSpaceConstants.SdkHttpSchema)]
    public class WebService
    {
        #region Members

        /// <summary>
        /// Kept separately from Url so that ServiceUrl can be carried as a plain string in
        /// serialization while Url stays a Uri.
        /// </summary>
        private string serviceUrl = string.Empty;
        #endregion

        #region Constructor

        /// <summary>
        /// Default constructor.
        /// </summary>
        public WebService()
        {
            // Every new instance gets a fresh generated Id; callers that load an existing service
            // must overwrite it.
            Initialize();
        }

        /// <summary>
        /// Initialize the object.
        /// </summary>
        private void Initialize()
        {
            this.WebServiceIdentity = new WebServiceIdentity();
            // Initialize also runs from OnDeserializing, so an id missing from the incoming data
            // still ends up with a new generated value instead of null.
            this.WebServiceIdentity.Id = BinaryConverter.GenerateGuid();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the web service identity.
        /// </summary>
        [DataMember]
        public WebServiceIdentity WebServiceIdentity { get; set; }

        /// <summary>
        /// Gets or sets the category identity of the web service.
        /// </summary>
        [DataMember(Name = "CategoryIdentity", Order = 1, IsRequired = true)]
        public CategoryIdentity CategoryIdentity { get; set; }

        /// <summary>
        /// Gets or sets the URL.
        /// </summary>
        [DataMember(Name = "Url", Order = 2, IsRequired = true)]
        [XmlIgnore]
        public Uri Url { get; set; }

        /// <summary>
        /// Gets or sets the webservice proxy DLL name.
        /// </summary>
        [DataMember(Name = "ProxyDllName", Order = 3, IsRequired = true)]
        public string ProxyDllName { get; set; }

        /// <summary>
        /// Gets or sets the webservice settings.
        /// </summary>
        [DataMember(Name = "WebServiceSettings", Order = 4, IsRequired = true)]
        public string WebServiceSettings { get; set; }

        /// <summary>
        /// Gets or sets the last modified resource.
        /// </summary>
        [DataMember(Name = "LastModifiedResource", Order = 5, IsRequired = true)]
        public ResourceIdentity LastModifiedResource { get; set; }

        /// <summary>
        /// Gets or sets the last modified date.
        /// </summary>
        [DataMember(Name = "LastModifiedDate", Order = 6, IsRequired = true)]
        public DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to overwrite the existing
        /// WebService on import.
        /// </summary>
        [DataMember(Name = "OverwriteExisting", Order = 7)]
        public bool OverwriteExisting { get; set; }

        /// <summary>
        /// Gets or sets the web service settings entity.
        /// </summary>
        [DataMember(Name = "WebServiceSettingsEntity", Order = 8)]
        public WebServiceSettingsEntity WebServiceSettingsEntity { get; set; }


        /// <summary>
        /// Gets or sets the URL.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "This is required as the XML seralization of the class is failing for Uri")]
        [DataMember]
        public string ServiceUrl
        {
            get
            {
                // A stored string takes priority; only when it is empty does the getter fall back
                // to Url, so the two values can differ if Url is changed after ServiceUrl is set.
                if (string.IsNullOrEmpty(serviceUrl) && Url != null)
                {
                    return Url.ToString();
                }
                else
                {
                    return serviceUrl;
                }
            }
            set
            {
                serviceUrl = value;
                // Url is filled only when it is still null, so an existing Url is never replaced;
                // a malformed string throws UriFormatException from the Uri constructor.
                if ((string.IsNullOrEmpty(value) == false) && Url == null)
                {
                    Url = new Uri(serviceUrl);
                }
            }
        }

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// This method is responsible for converting to xml.
        /// </summary>
        /// <param name="xmlData">The xml data.</param>
        /// <param name="options">Options to convert</param>
        /// <returns>
        /// This method returns XmlData.
        /// </returns>
        public XmlData ConvertToXml(XmlData xmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("XmlData", xmlData);
            // A direct cast: options must be null or a ProcessExportOptions, otherwise
            // InvalidCastException is thrown.
            ProcessExportOptions processOptions = (ProcessExportOptions)options;
            System.Xml.XmlElement webServiceDetailsElement = xmlData.Document.CreateElement("webservicedetails");

            System.Xml.XmlElement webServiceIdElement = xmlData.Document.CreateElement("webserviceid");
            webServiceIdElement.InnerText = this.WebServiceIdentity.Id;
            webServiceDetailsElement.AppendChild(webServiceIdElement);

            System.Xml.XmlElement categoryIdElement = xmlData.Document.CreateElement("categoryid");
            // CategoryIdentity must be set before export, or this line throws
            // NullReferenceException.
            categoryIdElement.InnerText = CategoryIdentity.Id;
            webServiceDetailsElement.AppendChild(categoryIdElement);


            System.Xml.XmlElement webServiceNameElement = xmlData.Document.CreateElement("name");
            webServiceNameElement.InnerText = this.WebServiceIdentity.Name;
            webServiceDetailsElement.AppendChild(webServiceNameElement);

            System.Xml.XmlElement webServiceUrlElement = xmlData.Document.CreateElement("url");
            // A null Url becomes an empty string, which ConvertFromXml in the collection cannot
            // parse back into a Uri.
            webServiceUrlElement.InnerText = Convert.ToString(this.Url, CultureInfo.InvariantCulture);
            webServiceDetailsElement.AppendChild(webServiceUrlElement);


            System.Xml.XmlElement webServiceProxyNameElement = xmlData.Document.CreateElement("webserviceproxydllname");
            webServiceProxyNameElement.InnerText = ProxyDllName;
            webServiceDetailsElement.AppendChild(webServiceProxyNameElement);

            System.Xml.XmlElement webServiceSettings = xmlData.Document.CreateElement("webservicesettingxml");
            // Setting InnerText escapes the settings XML, so it is stored as text and must be
            // parsed again on import.
            webServiceSettings.InnerText = WebServiceSettings;
            webServiceDetailsElement.AppendChild(webServiceSettings);
            // Header names are exported only for document processing; they are parsed again from
            // the settings string rather than taken from WebServiceSettingsEntity.
            if (processOptions != null && processOptions.ProcessDocument)
            {
                WebServiceSettingsEntity webServiceSettingEntity = new WebServiceSettingsEntity();
                XmlData webServiceSettings1 = new XmlData(WebServiceSettings);
                webServiceSettingEntity.ConvertFromXml(webServiceSettings1, null);
                if (webServiceSettingEntity != null && webServiceSettingEntity.HttpHeaders.Count > 0)
                {
                    System.Xml.XmlElement headers = xmlData.Document.CreateElement("customheaders");
                    foreach (HttpHeader httpHeader in webServiceSettingEntity.HttpHeaders)
                    {
                        System.Xml.XmlElement header = xmlData.Document.CreateElement("customheader");
                        System.Xml.XmlElement headerName = xmlData.Document.CreateElement("name");
                        // Only the header name is written; header values are left out of this
                        // list.
                        headerName.InnerText = Convert.ToString(httpHeader.Name, CultureInfo.InvariantCulture);
                        header.AppendChild(headerName);
                        headers.AppendChild(header);
                    }
                    webServiceDetailsElement.AppendChild(headers);
                }
            }

            // The passed XmlData is both read for its Document and overwritten, so its former Xml
            // content is lost.
            xmlData.Xml = webServiceDetailsElement.OuterXml;
            return xmlData;
        }

        /// <summary>
        /// This method encrypts the password.
        /// </summary>
        /// <param name="webServiceSettings">webserviceSettings</param>
        /// <param name="securityKey">securityKey</param>
        /// <returns>encrypted Password</returns>
        public string EncryptPassword(WebServiceSettingsEntity webServiceSettings, string securityKey)
        {
            string encryptedPassword = string.Empty;
            // A null settings object or an empty password gives an empty string rather than an
            // exception.
            if (webServiceSettings != null && string.IsNullOrEmpty(webServiceSettings.Password) == false)
            {
                // A fixed salt is used, so the same password and key always produce the same
                // ciphertext, and DecryptPassword must use the same salt.
                string saltValue = PasswordEncryption.GetAesSaltValue("<PASSWORD_SALT>");
                encryptedPassword = PasswordEncryption.EncryptPassword(webServiceSettings.Password, saltValue, securityKey);
            }
            return encryptedPassword;

        }

        /// <summary>
        /// This method decrypts the password.
        /// </summary>
        /// <param name="webServiceSettings">webServiceSettings</param>
        /// <param name="securityKey">requires path to the file that contains the secret key</param>
        /// <returns>Decrypted Password</returns>
        public string DecryptPassword(WebServiceSettingsEntity webServiceSettings, string securityKey)
        {
            string decryptedPassword = string.Empty;
            // Password is expected to hold the value that EncryptPassword produced with the same
            // key.
            if (webServiceSettings != null && string.IsNullOrEmpty(webServiceSettings.Password) == false)
            {
                string saltValue = PasswordEncryption.GetAesSaltValue("<PASSWORD_SALT>");
                decryptedPassword = PasswordEncryption.DecryptPassword(webServiceSettings.Password, saltValue, securityKey);
            }
            return decryptedPassword;
        }
        #endregion

        #region Deserialization Handlers

        /// <summary>
        /// On deserializing method.
        /// </summary>
        /// <param name="context">The streaming context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Data contract deserialization skips constructors, so this supplies a non-null
            // identity before members are read.
            Initialize();
        }

        #endregion
    }
}
