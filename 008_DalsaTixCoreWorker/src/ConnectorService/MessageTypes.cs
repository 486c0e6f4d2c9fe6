namespace DalsaTix.Core.Worker.ConnectorService
{
    using System;
    using System.Xml.Serialization;

    // The elements and types of the message connector's "tsl" interface that the proxies
    // (tsl1PortTypeClient, tsl1Service) carry, with the members the callers use.

    /// <remarks/>
    [Serializable]
    [XmlType(Namespace = "http://www.topcall.com/XMLSchema/2004/tn")]
    public class base64Binary : System.Web.Services.Protocols.SoapHeader
    {
        /// <remarks/>
        [XmlText]
        public string[] Text { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.topcall.com/XMLSchema/2004/tn")]
    [XmlRoot(Namespace = "http://www.topcall.com/XMLSchema/2004/tn", IsNullable = false)]
    public class ok
    {
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.topcall.com/XMLSchema/2004/tn")]
    [XmlRoot(Namespace = "http://www.topcall.com/XMLSchema/2004/tn", IsNullable = false)]
    public class result
    {
        /// <remarks/>
        [XmlText]
        public string Value { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public class GetInterfaceProperties
    {
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public class InterfaceProperties
    {
        /// <remarks/>
        [XmlElement("SupportedFunction")]
        public string[] SupportedFunctions { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public class OpenRequest
    {
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public class SendSimpleMessage
    {
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public class SendMessage
    {
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public class SendMessageResponse
    {
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public class ReceiveMessage
    {
    }

    /// <remarks/>
    [Serializable]
    [XmlType(Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public class ReceiveRequest
    {
    }

    /// <remarks/>
    [Serializable]
    [XmlType(Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public class TextMessage
    {
    }

    /// <remarks/>
    [Serializable]
    [XmlType(Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public class PdfMessage
    {
    }

    /// <remarks/>
    [Serializable]
    [XmlType(Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public class Notification
    {
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public class ConfirmMessage
    {
        /// <remarks/>
        [XmlElement(DataType = "base64Binary", Order = 0)]
        public byte[] Correlation { get; set; }

        /// <remarks/>
        [XmlElement(Order = 1)]
        public ConfirmMessageStatus Status { get; set; }

        /// <remarks/>
        [XmlElement(Order = 2)]
        public string Note { get; set; }

        /// <remarks/>
        [XmlElement(Order = 3)]
        public FolderExportType FolderExport { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public class ViewMessage
    {
        /// <remarks/>
        [XmlElement(DataType = "base64Binary", Order = 0)]
        public byte[] Correlation { get; set; }

        /// <remarks/>
        [XmlElement("Select", Order = 1)]
        public SelectType[] Select { get; set; }

        /// <remarks/>
        [XmlElement(Order = 2)]
        public SelectOptionsType SelectOptions { get; set; }

        /// <remarks/>
        [XmlElement("ImageView", Order = 3)]
        public ImageViewType[] ImageView { get; set; }

        /// <remarks/>
        [XmlElement("CombinedView", Order = 4)]
        public CombinedViewType[] CombinedView { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public class ViewMessageResponse
    {
        /// <remarks/>
        [XmlElement(Order = 0)]
        public MessageEntryType MessageEntry { get; set; }

        /// <remarks/>
        [XmlElement(Order = 1)]
        public MessageHeaderType MessageHeader { get; set; }

        /// <remarks/>
        [XmlArray(Order = 2)]
        public RecMessageAttachmentType[] SelectedContent { get; set; }

        /// <remarks/>
        [XmlElement("ImageView", Order = 3)]
        public ImageViewResponseType[] ImageView { get; set; }

        /// <remarks/>
        [XmlElement(Order = 4)]
        public RecMessageAttachmentType CombinedContent { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public class TrackMessage
    {
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public class TrackMessageResponse
    {
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public class GetMessageEntry
    {
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public class CancelMessage
    {
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public class ReactivateMessage
    {
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public class TestFolderExport
    {
        /// <remarks/>
        public FolderExportType FolderExport { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public class ReceiveMessageResponseImageView
    {
    }

    /// <remarks/>
    [Serializable]
    [XmlType(Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public class RecMessageAttachmentType
    {
        /// <remarks/>
        [XmlElement(Order = 0)]
        public string HierarchicalPosition { get; set; }

        /// <remarks/>
        [XmlElement(Order = 1)]
        public string ContentType { get; set; }

        /// <remarks/>
        [XmlElement(Order = 2)]
        public string ContentDisposition { get; set; }

        /// <remarks/>
        [XmlElement(Order = 3)]
        public string BinaryFileName { get; set; }

        /// <remarks/>
        [XmlElement(Order = 4)]
        public string LongFileName { get; set; }

        /// <remarks/>
        [XmlElement(Order = 5)]
        public string ConvertTo { get; set; }

        /// <remarks/>
        [XmlElement(Order = 6)]
        public string Application { get; set; }

        /// <remarks/>
        [XmlElement(Order = 7)]
        public string TextContent { get; set; }

        /// <remarks/>
        [XmlElement(DataType = "base64Binary", Order = 8)]
        public byte[] BinaryContent { get; set; }

        /// <remarks/>
        [XmlElement(Order = 9)]
        public BinaryReferenceType BinaryReference { get; set; }

        /// <remarks/>
        [XmlElement(Order = 10)]
        public System.Xml.XmlElement StructuredContent { get; set; }

        /// <remarks/>
        [XmlElement("ExtensionField", Order = 11)]
        public ExtensionFieldType[] ExtensionField { get; set; }

        /// <remarks/>
        [XmlElement(Order = 12)]
        public string faultstring { get; set; }
        /// <remarks/>
        [XmlElement(Order = 13)]
        public string ExtractedFromFile { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public class ExtensionType
    {
        /// <remarks/>
        [XmlElement(Order = 0)]
        public string ImportFolder { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public class ExtensionFieldType
    {
        /// <remarks/>
        [XmlElement(Order = 0)]
        public string Name { get; set; }

        /// <remarks/>
        [XmlElement(Order = 1)]
        public string Value { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public class RecipientType
    {
        /// <remarks/>
        [XmlElement("Address", Order = 0)]
        public RecipientTypeAddress[] Address { get; set; }

        /// <remarks/>
        [XmlElement(Order = 1)]
        public string Name { get; set; }

        /// <remarks/>
        [XmlElement(Order = 2)]
        public string Correlation1 { get; set; }

        /// <remarks/>
        [XmlElement(Order = 3)]
        public string Correlation2 { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public RecipientTypeType Type { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public class RecipientTypeAddress
    {
        /// <remarks/>
        [XmlElement(Order = 0)]
        public string Service { get; set; }

        /// <remarks/>
        [XmlElement(Order = 1)]
        public string Number { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public class MessageEntryDeliveryType
    {
        /// <remarks/>
        [XmlElement(Order = 0)]
        public string Type { get; set; }

        /// <remarks/>
        [XmlElement(Order = 1)]
        public int Priority { get; set; }

        /// <remarks/>
        [XmlElement(Order = 2)]
        public bool SuspectedDuplication { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public class MessageEntryStateType
    {
        /// <remarks/>
        [XmlElement(Order = 0)]
        public int OpenRetries { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public class MessageEntryRootXmlType
    {
    }

    /// <remarks/>
    [Serializable]
    [XmlType(Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public class ConversionDetailsType
    {
        /// <remarks/>
        [XmlElement(Order = 0)]
        public ConversionDetailsTypePDFACompliance PDFACompliance { get; set; }

        /// <remarks/>
        [XmlElement(Order = 1)]
        public int AttachSourceFile { get; set; }

        /// <remarks/>
        [XmlElement(Order = 2)]
        public int EnableALCConversion { get; set; }

        /// <remarks/>
        [XmlElement(Order = 3)]
        public int NormalizePdf { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public class ClientInfoType
    {
        /// <remarks/>
        [XmlElement(Order = 0)]
        public string Tenant { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public class DirectReceive
    {
        /// <remarks/>
        [XmlElement(Order = 0)]
        public ClientInfoType ClientInfo { get; set; }

        /// <remarks/>
        [XmlArray(Order = 1)]
        public object[] InputList { get; set; }

        /// <remarks/>
        [XmlElement("Select", Order = 2)]
        public SelectType[] Select { get; set; }

        /// <remarks/>
        [XmlElement(Order = 3)]
        public SelectOptionsType SelectOptions { get; set; }

        /// <remarks/>
        [XmlElement("ImageView", Order = 4)]
        public ImageViewType[] ImageView { get; set; }

        /// <remarks/>
        [XmlElement("CombinedView", Order = 5)]
        public CombinedViewType[] CombinedView { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public class DirectReceiveResponse
    {
        /// <remarks/>
        [XmlElement(Order = 0)]
        public int MessageFrom { get; set; }

        /// <remarks/>
        [XmlElement(Order = 1)]
        public MessageEntryType MessageEntry { get; set; }

        /// <remarks/>
        [XmlElement(Order = 2)]
        public MessageHeaderType MessageHeader { get; set; }

        /// <remarks/>
        [XmlArray(Order = 3)]
        public RecMessageAttachmentType[] SelectedContent { get; set; }

        /// <remarks/>
        [XmlElement("ImageView", Order = 4)]
        public ImageViewResponseType[] ImageView { get; set; }

        /// <remarks/>
        [XmlElement(Order = 5)]
        public RecMessageAttachmentType CombinedContent { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public class DirectConfirm
    {
        /// <remarks/>
        [XmlElement(Order = 0)]
        public ClientInfoType ClientInfo { get; set; }

        /// <remarks/>
        [XmlElement(DataType = "base64Binary", Order = 1)]
        public byte[] Correlation { get; set; }

        /// <remarks/>
        [XmlElement(Order = 2)]
        public DirectConfirmStatus Status { get; set; }

        /// <remarks/>
        [XmlElement(Order = 3)]
        public string Note { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public class DirectConfirmResponse
    {
        /// <remarks/>
        [XmlElement(Order = 0)]
        public DirectConfirmResponseProcessed Processed { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public class ReadBinaryContent
    {
        /// <remarks/>
        [XmlElement(Order = 0)]
        public string Correlation { get; set; }

        /// <remarks/>
        [XmlElement(Order = 1)]
        public string Position { get; set; }

        /// <remarks/>
        [XmlElement(Order = 2)]
        public string Length { get; set; }

        /// <remarks/>
        [XmlElement(Order = 3)]
        public int CloseReferenceAfterRead { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public class ReadBinaryContentResponse
    {
        /// <remarks/>
        [XmlElement(DataType = "base64Binary", Order = 0)]
        public byte[] BinaryContentPart { get; set; }

        /// <remarks/>
        [XmlElement(Order = 1)]
        public bool EndReached { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public class CloseBinaryReference
    {
        /// <remarks/>
        [XmlElement(Order = 0)]
        public string Correlation { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public class BinaryReferenceType
    {
        /// <remarks/>
        [XmlElement(Order = 0)]
        public string Correlation { get; set; }

        /// <remarks/>
        [XmlElement(Order = 1)]
        public string Size { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public class SelectOptionsType
    {
        /// <remarks/>
        [XmlElement(Order = 0)]
        public int ExtractEml { get; set; }

        /// <remarks/>
        [XmlElement(Order = 1)]
        public int ConvertMsgToEml { get; set; }

        /// <remarks/>
        [XmlElement(Order = 2)]
        public string ExtractFilesExtensionList { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public class CombinedViewType
    {
        /// <remarks/>
        [XmlElement("Select", Order = 0)]
        public SelectType[] Select { get; set; }

        /// <remarks/>
        [XmlElement(Order = 1)]
        public CombinedViewTypeCombineOptions CombineOptions { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public class ImageViewType
    {
        /// <remarks/>
        [XmlElement(Order = 0)]
        public ImageViewTypeFormat Format { get; set; }

        /// <remarks/>
        [XmlElement(Order = 1)]
        public int AcceptBinaryReference { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public class ImageViewResponseType
    {
        /// <remarks/>
        [XmlElement(Order = 0)]
        public RecMessageAttachmentType Attachment { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public class MessageHeaderType
    {
        /// <remarks/>
        [XmlElement("Recipient", Order = 0)]
        public RecipientType[] Recipient { get; set; }

        /// <remarks/>
        [XmlElement(Order = 1)]
        public SendOptionsType Options { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public class SendOptionsType
    {
        /// <remarks/>
        [XmlElement(Order = 0)]
        public DateTime SendTime { get; set; }

        /// <remarks/>
        [XmlIgnore]
        public bool SendTimeSpecified { get; set; }

        /// <remarks/>
        [XmlElement(Order = 1)]
        public int Priority { get; set; }

        /// <remarks/>
        [XmlIgnore]
        public bool PrioritySpecified { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public class CombinedViewTypeCombineOptions
    {
        /// <remarks/>
        [XmlElement(Order = 0)]
        public CombinedViewTypeCombineOptionsCombineTo CombineTo { get; set; }

        /// <remarks/>
        [XmlElement(Order = 1)]
        public CombinedViewTypeCombineOptionsCombineOrder CombineOrder { get; set; }

        /// <remarks/>
        [XmlElement(Order = 2)]
        public ConversionDetailsType ConversionDetails { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public class FolderExportType
    {
        /// <remarks/>
        [XmlElement(Order = 0)]
        public string PathPrefix { get; set; }

        /// <remarks/>
        [XmlElement(Order = 1)]
        public int ExportFlags { get; set; }
    }

    /// <summary>
    /// The bits of FolderExportType.ExportFlags: the formats a message is archived in (OR-ed).
    /// </summary>
    [Flags]
    public enum FolderExportFlagsType
    {
        /// <remarks/>
        None = 0,

        /// <remarks/>
        ExportAsSingleFile = 0x01,

        /// <remarks/>
        ExportAsEml = 0x02,

        /// <remarks/>
        ExportAsXml = 0x04,
    }

    /// <remarks/>
    public partial class SelectType
    {
        /// <remarks/>
        [XmlElement(Order = 3)]
        public int PreferAlternativeText { get; set; }
    }

    /// <remarks/>
    public partial class SelectTypeRepresentation
    {
        /// <remarks/>
        [XmlElement(Order = 5)]
        public SelectTypeRepresentationDisposition Disposition { get; set; }

        /// <remarks/>
        [XmlElement(Order = 6)]
        public int AcceptBinaryReference { get; set; }

        /// <remarks/>
        [XmlElement(Order = 7)]
        public int IncludeEmailHeader { get; set; }

        /// <remarks/>
        [XmlElement(Order = 8)]
        public long MinFileSize { get; set; }

        /// <remarks/>
        [XmlElement(Order = 9)]
        public long MaxFileSize { get; set; }
    }
}
