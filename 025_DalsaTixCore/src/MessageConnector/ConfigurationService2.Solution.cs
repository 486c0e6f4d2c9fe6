// Client proxy for the message connector's configuration service, continued: reading and saving
// the solution configuration, written from the import integration service that calls it. The
// configuration sections travel as XML elements (Security, General, Email, ...).
namespace DalsaTix.Core.ConfigurationService2
{
    using System.Xml;

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class ReadSolutionConfig
    {
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class ReadSolutionConfigResp
    {
        /// <remarks/>
        public ReadSolutionConfigRespSolutionInfo SolutionInfo { get; set; }

        /// <remarks/>
        public ReadSolutionConfigRespSolutionConfig SolutionConfig { get; set; }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class ReadSolutionConfigRespSolutionInfo
    {
        /// <remarks/>
        public string Version { get; set; }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class ReadSolutionConfigRespSolutionConfig
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public XmlElement[] Any { get; set; }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class SaveSolutionConfig
    {
        /// <remarks/>
        public SaveSolutionConfigSolutionConfig SolutionConfig { get; set; }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class SaveSolutionConfigSolutionConfig
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public XmlElement[] Any { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SolutionVersion { get; set; }
    }

    public partial class configService
    {
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("credentials")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("config", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("ReadSolutionConfigResp", Namespace = "")]
        public ReadSolutionConfigResp ReadSolutionConfig([System.Xml.Serialization.XmlElementAttribute("ReadSolutionConfig", Namespace = "")] ReadSolutionConfig readSolutionConfig)
        {
            // Invoke serializes the request as the SOAP body and adds the credentials property as
            // a header. With Bare parameter style and Literal use, the ReadSolutionConfig object
            // is itself the body element, named ReadSolutionConfig with an empty namespace. The
            // SOAP action "config" is shared with SaveSolutionConfig and EnableFeatures, so the
            // service can tell these calls apart only by the name of the body element. A SOAP
            // fault or transport error is thrown from Invoke and never reaches the cast below.
            object[] results = this.Invoke("ReadSolutionConfig", new object[] { readSolutionConfig });
            // results[0] holds the return value read from the ReadSolutionConfigResp element. Its
            // SolutionConfig keeps every section as an unmapped XmlElement in Any, so sections
            // this proxy has no class for can still be handed back to SaveSolutionConfig as they
            // came.
            return (ReadSolutionConfigResp)results[0];
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("credentials")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("config", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public void SaveSolutionConfig([System.Xml.Serialization.XmlElementAttribute("SaveSolutionConfig", Namespace = "")] SaveSolutionConfig saveSolutionConfig)
        {
            // The method returns nothing, so the results array is dropped, and success means only
            // that no exception was thrown. The version goes out as the SolutionVersion attribute
            // of SolutionConfig, while the read reply carries it as the separate
            // SolutionInfo.Version element.
            this.Invoke("SaveSolutionConfig", new object[] { saveSolutionConfig });
        }
    }
}
