/*
 * Wraps the message connector's tsl SOAP operations as blocking calls: each method passes its
 * single request object to SoapHttpClientProtocol.Invoke by operation name and casts the first
 * result to the response type. One instance carries the Url, the Timeout and the credentials
 * header, so callers set them before the first call and every operation sends them. All operations
 * post the SOAPAction "tsl" with literal, bare bodies, so only the request element's name tells
 * them apart on the wire.
 */
namespace DalsaTix.Core.Worker.ConnectorService
{
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    /// <summary>
    /// SOAP client of the message connector's "tsl" interface, for the callers that set the
    /// address (Url), the timeout and the licence credentials header on the client itself.
    /// </summary>
    [System.ComponentModel.DesignerCategory("code")]
    [WebServiceBinding(Name = "tsl1Binding", Namespace = "http://www.topcall.com/2005/solution.wsdl")]
    public class tsl1Service : SoapHttpClientProtocol
    {
        /// <remarks/>
        public base64Binary credentials { get; set; }

        /// <remarks/>
        [SoapHeader("credentials")]
        [SoapDocumentMethod("tsl", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("ReceiveMessageResponse", Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
        public ReceiveMessageResponse ReceiveMessage([XmlElement(Namespace = "http://www.topcall.com/2005/MicroWorkflows")] ReceiveMessage ReceiveMessage1)
        {
            // Invoke serializes ReceiveMessage1 as the body's only element and attaches
            // credentials as a SOAP header. A SOAP fault comes back as a SoapException and a
            // transport failure as a WebException, and neither is caught here.
            return (ReceiveMessageResponse)this.Invoke("ReceiveMessage", new object[] { ReceiveMessage1 })[0];
        }

        /// <remarks/>
        [SoapHeader("credentials")]
        [SoapDocumentMethod("tsl", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("ok", Namespace = "http://www.topcall.com/XMLSchema/2004/tn")]
        public ok ConfirmMessage([XmlElement(Namespace = "http://www.topcall.com/2005/MicroWorkflows")] ConfirmMessage ConfirmMessage1)
        {
            // The reply is the bare ok element of the tn schema namespace, not a MicroWorkflows
            // response type like those of the receive and view calls.
            return (ok)this.Invoke("ConfirmMessage", new object[] { ConfirmMessage1 })[0];
        }

        /// <remarks/>
        [SoapHeader("credentials")]
        [SoapDocumentMethod("tsl", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("ViewMessageResponse", Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
        public ViewMessageResponse ViewMessage([XmlElement(Namespace = "http://www.topcall.com/2005/MicroWorkflows")] ViewMessage ViewMessage1)
        {
            // Index 0 holds the single return value. Invoke puts the return value before any out
            // parameters, and these operations have none.
            return (ViewMessageResponse)this.Invoke("ViewMessage", new object[] { ViewMessage1 })[0];
        }

        /// <remarks/>
        [SoapHeader("credentials")]
        [SoapDocumentMethod("tsl", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("DirectReceiveResponse", Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
        public DirectReceiveResponse DirectReceive([XmlElement(Namespace = "http://www.topcall.com/2005/MicroWorkflows")] DirectReceive DirectReceive1)
        {
            // DirectReceive and DirectConfirm use their own request and response elements,
            // separate from ReceiveMessage and ConfirmMessage, but go through the same endpoint
            // and header.
            return (DirectReceiveResponse)this.Invoke("DirectReceive", new object[] { DirectReceive1 })[0];
        }

        /// <remarks/>
        [SoapHeader("credentials")]
        [SoapDocumentMethod("tsl", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("DirectConfirmResponse", Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
        public DirectConfirmResponse DirectConfirm([XmlElement(Namespace = "http://www.topcall.com/2005/MicroWorkflows")] DirectConfirm DirectConfirm1)
        {
            // Unlike ConfirmMessage, which gets a bare ok, this call returns a
            // DirectConfirmResponse element.
            return (DirectConfirmResponse)this.Invoke("DirectConfirm", new object[] { DirectConfirm1 })[0];
        }

        /// <remarks/>
        [SoapHeader("credentials")]
        [SoapDocumentMethod("tsl", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("ReadBinaryContentResponse", Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
        public ReadBinaryContentResponse ReadBinaryContent([XmlElement(Namespace = "http://www.topcall.com/2005/MicroWorkflows")] ReadBinaryContent ReadBinaryContent1)
        {
            // The chunked readers call this repeatedly on one reference and set
            // CloseReferenceAfterRead to NoMoreData only on the last read. Each chunk is a
            // separate HTTP request under the instance's Timeout.
            return (ReadBinaryContentResponse)this.Invoke("ReadBinaryContent", new object[] { ReadBinaryContent1 })[0];
        }

        /// <remarks/>
        [SoapHeader("credentials")]
        [SoapDocumentMethod("tsl", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("ok", Namespace = "http://www.topcall.com/XMLSchema/2004/tn")]
        public ok CloseBinaryReference([XmlElement(Namespace = "http://www.topcall.com/2005/MicroWorkflows")] CloseBinaryReference CloseBinaryReference1)
        {
            // Closes a binary reference with a request of its own, instead of through the
            // CloseReferenceAfterRead flag of a last read.
            return (ok)this.Invoke("CloseBinaryReference", new object[] { CloseBinaryReference1 })[0];
        }

        /// <remarks/>
        [SoapHeader("credentials")]
        [SoapDocumentMethod("tsl", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("InterfaceProperties", Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
        public InterfaceProperties GetInterfaceProperties([XmlElement(Namespace = "http://www.topcall.com/2005/MicroWorkflows")] GetInterfaceProperties GetInterfaceProperties1)
        {
            // The InterfaceProperties element itself is the reply, not a wrapper named after the
            // request.
            return (InterfaceProperties)this.Invoke("GetInterfaceProperties", new object[] { GetInterfaceProperties1 })[0];
        }

        /// <remarks/>
        [SoapHeader("credentials")]
        [SoapDocumentMethod("tsl", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("ok", Namespace = "http://www.topcall.com/XMLSchema/2004/tn")]
        public ok TestFolderExport([XmlElement(Namespace = "http://www.topcall.com/2005/MicroWorkflows")] TestFolderExport TestFolderExport1)
        {
            // A SOAP fault surfaces as an exception from Invoke, not as a different return value.
            return (ok)this.Invoke("TestFolderExport", new object[] { TestFolderExport1 })[0];
        }
    }
}
