// Client proxy for the message connector's configuration service ("<connector url>/soap/master"),
// written from its callers (the WSDL is not in the tree): the licence header and EnableFeatures,
// in the form of the albin service proxy (TestingService2).
namespace DalsaTix.Core.ConfigurationService2
{
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.w3.org/2001/XMLSchema")]
    [System.Xml.Serialization.XmlRootAttribute("credentials", Namespace = "http://www.topcall.com/XMLSchema/2004/tn", IsNullable = false)]
    public class base64Binary : System.Web.Services.Protocols.SoapHeader
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string[] Text { get; set; }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class EnableFeatures
    {
        /// <remarks/>
        public int Features { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FeaturesSpecified { get; set; }
    }

    /// <remarks/>
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name = "configBinding", Namespace = "http://www.obdera.com/2005/solution.wsdl")]
    public partial class configService : System.Web.Services.Protocols.SoapHttpClientProtocol
    {
        /// <remarks/>
        public base64Binary credentials { get; set; }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("credentials")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("config", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public void EnableFeatures([System.Xml.Serialization.XmlElementAttribute("EnableFeatures", Namespace = "")] EnableFeatures enableFeatures)
        {
            // The credentials property goes out as the SOAP header: an element named credentials
            // whose Text strings are written as its text content. In the body, XmlSerializer
            // writes the Features element only when FeaturesSpecified is true, because a bool
            // property named after a member plus Specified controls whether that member is
            // emitted. A caller that sets Features but leaves FeaturesSpecified false therefore
            // sends an empty EnableFeatures element. Features is an int, so with FeaturesSpecified
            // true a value of 0 is sent as 0, which differs from the element being absent. Because
            // this is a void call, any SOAP fault surfaces as an exception from Invoke.
            this.Invoke("EnableFeatures", new object[] { enableFeatures });
        }
    }
}

namespace DalsaTix.Core.ConfigurationService
{
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.w3.org/2001/XMLSchema")]
    [System.Xml.Serialization.XmlRootAttribute("credentials", Namespace = "http://www.topcall.com/XMLSchema/2004/tn", IsNullable = false)]
    public class base64Binary : System.Web.Services.Protocols.SoapHeader
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string[] Text { get; set; }
    }
}
