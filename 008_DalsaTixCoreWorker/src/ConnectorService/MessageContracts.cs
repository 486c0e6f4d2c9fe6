/*
 * Defines the unwrapped SOAP request and reply messages for each operation. Each request class
 * puts a byte-array credentials value into a SOAP header and one operation element into the body.
 * Each reply class has no header and carries exactly one body element. Because IsWrapped is false,
 * no wrapper element surrounds the body member, so the member's element name and namespace are
 * exactly what goes on the wire. Credentials set on one input class do not carry over to another,
 * so every call's input needs its own.
 */
namespace DalsaTix.Core.Worker.ConnectorService
{
    using System.ServiceModel;

    // The request and reply messages of tsl1PortType: the credentials travel as a header, the
    // operation's element as the body.

    /// <remarks/>
    [MessageContract(IsWrapped = false)]
    public class GetInterfacePropertiesInput
    {
        /// <summary>
        /// No Name is given, so the header element takes the field name, credentials, in the tn
        /// namespace. Renaming this field renames the header the service receives.
        /// </summary>
        [MessageHeader(Namespace = "http://www.topcall.com/XMLSchema/2004/tn")]
        public byte[] credentials;

        /// <summary>
        /// The body element takes the field name, GetInterfaceProperties, in the MicroWorkflows
        /// namespace. Order 0 is the only position, since each message here has one body member.
        /// </summary>
        [MessageBodyMember(Namespace = "http://www.topcall.com/2005/MicroWorkflows", Order = 0)]
        public GetInterfaceProperties GetInterfaceProperties;
    }

    /// <remarks/>
    [MessageContract(IsWrapped = false)]
    public class GetInterfacePropertiesOutput
    {
        /// <summary>
        /// The reply is matched by the element name InterfaceProperties in the MicroWorkflows
        /// namespace, so the field name and namespace must stay in step with the service's reply.
        /// </summary>
        [MessageBodyMember(Namespace = "http://www.topcall.com/2005/MicroWorkflows", Order = 0)]
        public InterfaceProperties InterfaceProperties;
    }

    /// <remarks/>
    [MessageContract(IsWrapped = false)]
    public class openArchivePdfInput
    {
        [MessageHeader(Namespace = "http://www.topcall.com/XMLSchema/2004/tn")]
        public byte[] credentials;

        /// <summary>
        /// The element sent is named after the field, OpenArchiveMsgPdf, not after its type
        /// OpenRequest. Renaming the field changes the request element.
        /// </summary>
        [MessageBodyMember(Namespace = "http://www.topcall.com/2005/MicroWorkflows", Order = 0)]
        public OpenRequest OpenArchiveMsgPdf;
    }

    /// <remarks/>
    [MessageContract(IsWrapped = false)]
    public class openArchivePdfOutput
    {
        /// <summary>
        /// The reply body is a single PdfData element. As a byte array, its content travels as
        /// base64 text and is handed back as raw bytes.
        /// </summary>
        [MessageBodyMember(Namespace = "http://www.topcall.com/2005/MicroWorkflows", Order = 0)]
        public byte[] PdfData;
    }

    /// <remarks/>
    [MessageContract(IsWrapped = false)]
    public class SendSimpleMessageInput
    {
        /// <summary>
        /// Same header shape as every other input class here; it must be filled in again for this
        /// call.
        /// </summary>
        [MessageHeader(Namespace = "http://www.topcall.com/XMLSchema/2004/tn")]
        public byte[] credentials;

        [MessageBodyMember(Namespace = "http://www.topcall.com/2005/MicroWorkflows", Order = 0)]
        public SendSimpleMessage SendSimpleMessage;
    }

    /// <remarks/>
    [MessageContract(IsWrapped = false)]
    public class SendSimpleMessageOutput
    {
        /// <summary>
        /// Unlike most replies here, this ok element is in the tn namespace, which matches the
        /// XmlRoot namespace declared on the ok class.
        /// </summary>
        [MessageBodyMember(Namespace = "http://www.topcall.com/XMLSchema/2004/tn", Order = 0)]
        public ok ok;
    }

    /// <remarks/>
    [MessageContract(IsWrapped = false)]
    public class SendMessageInput
    {
        [MessageHeader(Namespace = "http://www.topcall.com/XMLSchema/2004/tn")]
        public byte[] credentials;

        [MessageBodyMember(Namespace = "http://www.topcall.com/2005/MicroWorkflows", Order = 0)]
        public SendMessage SendMessage;
    }

    /// <remarks/>
    [MessageContract(IsWrapped = false)]
    public class SendMessageOutput
    {
        /// <summary>
        /// SendMessageResponse is the whole reply body; with no wrapper, the body holds only this
        /// element.
        /// </summary>
        [MessageBodyMember(Namespace = "http://www.topcall.com/2005/MicroWorkflows", Order = 0)]
        public SendMessageResponse SendMessageResponse;
    }

    /// <remarks/>
    [MessageContract(IsWrapped = false)]
    public class ReceiveMessageInput
    {
        [MessageHeader(Namespace = "http://www.topcall.com/XMLSchema/2004/tn")]
        public byte[] credentials;

        [MessageBodyMember(Namespace = "http://www.topcall.com/2005/MicroWorkflows", Order = 0)]
        public ReceiveMessage ReceiveMessage;
    }

    /// <remarks/>
    [MessageContract(IsWrapped = false)]
    public class ReceiveMessageOutput
    {
        [MessageBodyMember(Namespace = "http://www.topcall.com/2005/MicroWorkflows", Order = 0)]
        public ReceiveMessageResponse ReceiveMessageResponse;
    }

    /// <remarks/>
    [MessageContract(IsWrapped = false)]
    public class receiveTextInput
    {
        [MessageHeader(Namespace = "http://www.topcall.com/XMLSchema/2004/tn")]
        public byte[] credentials;

        /// <summary>
        /// The ReceiveRequest type is also sent under ReceivePdfMessage and ReceiveNotification.
        /// This field name alone tells the text-receive request apart on the wire.
        /// </summary>
        [MessageBodyMember(Namespace = "http://www.topcall.com/2005/MicroWorkflows", Order = 0)]
        public ReceiveRequest ReceiveTextMessage;
    }

    /// <remarks/>
    [MessageContract(IsWrapped = false)]
    public class receiveTextOutput
    {
        /// <summary>
        /// The reply element TextMessage shares its name with its type, unlike the request element
        /// above it.
        /// </summary>
        [MessageBodyMember(Namespace = "http://www.topcall.com/2005/MicroWorkflows", Order = 0)]
        public TextMessage TextMessage;
    }

    /// <remarks/>
    [MessageContract(IsWrapped = false)]
    public class receivePdfInput
    {
        [MessageHeader(Namespace = "http://www.topcall.com/XMLSchema/2004/tn")]
        public byte[] credentials;

        /// <summary>
        /// Same ReceiveRequest type as the text and notification inputs; only the element name
        /// ReceivePdfMessage differs.
        /// </summary>
        [MessageBodyMember(Namespace = "http://www.topcall.com/2005/MicroWorkflows", Order = 0)]
        public ReceiveRequest ReceivePdfMessage;
    }

    /// <remarks/>
    [MessageContract(IsWrapped = false)]
    public class receivePdfOutput
    {
        [MessageBodyMember(Namespace = "http://www.topcall.com/2005/MicroWorkflows", Order = 0)]
        public PdfMessage PdfMessage;
    }

    /// <remarks/>
    [MessageContract(IsWrapped = false)]
    public class ReceiveNotificationInput
    {
        [MessageHeader(Namespace = "http://www.topcall.com/XMLSchema/2004/tn")]
        public byte[] credentials;

        /// <summary>
        /// Element name ReceiveNotification with a ReceiveRequest body, the third use of that type
        /// under a different name.
        /// </summary>
        [MessageBodyMember(Namespace = "http://www.topcall.com/2005/MicroWorkflows", Order = 0)]
        public ReceiveRequest ReceiveNotification;
    }

    /// <remarks/>
    [MessageContract(IsWrapped = false)]
    public class ReceiveNotificationOutput
    {
        [MessageBodyMember(Namespace = "http://www.topcall.com/2005/MicroWorkflows", Order = 0)]
        public Notification Notification;
    }

    /// <remarks/>
    [MessageContract(IsWrapped = false)]
    public class ConfirmMessageInput
    {
        [MessageHeader(Namespace = "http://www.topcall.com/XMLSchema/2004/tn")]
        public byte[] credentials;

        /// <summary>
        /// ConfirmMessage carries Correlation, Status, Note and FolderExport in that fixed order,
        /// as set by its own XmlElement Order values.
        /// </summary>
        [MessageBodyMember(Namespace = "http://www.topcall.com/2005/MicroWorkflows", Order = 0)]
        public ConfirmMessage ConfirmMessage;
    }

    /// <remarks/>
    [MessageContract(IsWrapped = false)]
    public class ConfirmMessageOutput
    {
        /// <summary>
        /// The confirmation reply is an empty ok element in the tn namespace, so it carries no data
        /// beyond the fact that the call returned.
        /// </summary>
        [MessageBodyMember(Namespace = "http://www.topcall.com/XMLSchema/2004/tn", Order = 0)]
        public ok ok;
    }

    /// <remarks/>
    [MessageContract(IsWrapped = false)]
    public class ViewMessageInput
    {
        [MessageHeader(Namespace = "http://www.topcall.com/XMLSchema/2004/tn")]
        public byte[] credentials;

        /// <summary>
        /// ViewMessage's Select, ImageView and CombinedView are arrays, so a single request can ask
        /// for several views at once.
        /// </summary>
        [MessageBodyMember(Namespace = "http://www.topcall.com/2005/MicroWorkflows", Order = 0)]
        public ViewMessage ViewMessage;
    }

    /// <remarks/>
    [MessageContract(IsWrapped = false)]
    public class ViewMessageOutput
    {
        /// <summary>
        /// ViewMessageResponse returns the entry, the header and the selected, image and combined
        /// content in one body element.
        /// </summary>
        [MessageBodyMember(Namespace = "http://www.topcall.com/2005/MicroWorkflows", Order = 0)]
        public ViewMessageResponse ViewMessageResponse;
    }

    /// <remarks/>
    [MessageContract(IsWrapped = false)]
    public class TrackMessageInput
    {
        [MessageHeader(Namespace = "http://www.topcall.com/XMLSchema/2004/tn")]
        public byte[] credentials;

        [MessageBodyMember(Namespace = "http://www.topcall.com/2005/MicroWorkflows", Order = 0)]
        public TrackMessage TrackMessage;
    }

    /// <remarks/>
    [MessageContract(IsWrapped = false)]
    public class TrackMessageOutput
    {
        [MessageBodyMember(Namespace = "http://www.topcall.com/2005/MicroWorkflows", Order = 0)]
        public TrackMessageResponse TrackMessageResponse;
    }

    /// <remarks/>
    [MessageContract(IsWrapped = false)]
    public class GetMessageEntryInput
    {
        [MessageHeader(Namespace = "http://www.topcall.com/XMLSchema/2004/tn")]
        public byte[] credentials;

        [MessageBodyMember(Namespace = "http://www.topcall.com/2005/MicroWorkflows", Order = 0)]
        public GetMessageEntry GetMessageEntry;
    }

    /// <remarks/>
    [MessageContract(IsWrapped = false)]
    public class GetMessageEntryOutput
    {
        /// <summary>
        /// The element name comes from the field, MessageEntry, while its type is MessageEntryType.
        /// </summary>
        [MessageBodyMember(Namespace = "http://www.topcall.com/2005/MicroWorkflows", Order = 0)]
        public MessageEntryType MessageEntry;
    }

    /// <remarks/>
    [MessageContract(IsWrapped = false)]
    public class CancelMessageInput
    {
        [MessageHeader(Namespace = "http://www.topcall.com/XMLSchema/2004/tn")]
        public byte[] credentials;

        [MessageBodyMember(Namespace = "http://www.topcall.com/2005/MicroWorkflows", Order = 0)]
        public CancelMessage CancelMessage;
    }

    /// <remarks/>
    [MessageContract(IsWrapped = false)]
    public class CancelMessageOutput
    {
        /// <summary>
        /// The cancel reply, like the confirm reply, is an empty ok element in the tn namespace.
        /// </summary>
        [MessageBodyMember(Namespace = "http://www.topcall.com/XMLSchema/2004/tn", Order = 0)]
        public ok ok;
    }

    /// <remarks/>
    [MessageContract(IsWrapped = false)]
    public class ReactivateMessageInput
    {
        [MessageHeader(Namespace = "http://www.topcall.com/XMLSchema/2004/tn")]
        public byte[] credentials;

        [MessageBodyMember(Namespace = "http://www.topcall.com/2005/MicroWorkflows", Order = 0)]
        public ReactivateMessage ReactivateMessage;
    }

    /// <remarks/>
    [MessageContract(IsWrapped = false)]
    public class ReactivateMessageOutput
    {
        /// <summary>
        /// The reactivate reply uses the same empty ok element in the tn namespace.
        /// </summary>
        [MessageBodyMember(Namespace = "http://www.topcall.com/XMLSchema/2004/tn", Order = 0)]
        public ok ok;
    }

    /// <remarks/>
    [MessageContract(IsWrapped = false)]
    public class TestFolderExportInput
    {
        [MessageHeader(Namespace = "http://www.topcall.com/XMLSchema/2004/tn")]
        public byte[] credentials;

        /// <summary>
        /// TestFolderExport wraps one FolderExportType, whose ExportFlags holds OR-ed
        /// FolderExportFlagsType bits, such as 0x01 | 0x04 = 5 for single file plus XML.
        /// </summary>
        [MessageBodyMember(Namespace = "http://www.topcall.com/2005/MicroWorkflows", Order = 0)]
        public TestFolderExport TestFolderExport;
    }

    /// <remarks/>
    [MessageContract(IsWrapped = false)]
    public class TestFolderExportOutput
    {
        /// <summary>
        /// The folder-export test reply is an empty ok element in the tn namespace, matching the
        /// other ok replies.
        /// </summary>
        [MessageBodyMember(Namespace = "http://www.topcall.com/XMLSchema/2004/tn", Order = 0)]
        public ok ok;
    }
}
