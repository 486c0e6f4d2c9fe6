namespace DalsaTix.Core.Worker.ConnectorService
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public enum ConfirmMessageStatus
    {

        /// <remarks/>
        OK,

        /// <remarks/>
        DELAY,

        /// <remarks/>
        REJECT,

        /// <remarks/>
        AT_NEXT_NODE,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("ERROR")]
        Error,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public enum ConversionDetailsTypeImageCoding
    {

        /// <remarks/>
        ANY,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("T.6")]
        T6,

        /// <remarks/>
        JPEG,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("JPEG-GRAYSCALE")]
        JPEGGRAYSCALE,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public enum ConversionDetailsTypeScaleTo
    {

        /// <remarks/>
        DISABLED,

        /// <remarks/>
        LETTER,

        /// <remarks/>
        LEGAL,

        /// <remarks/>
        A3,

        /// <remarks/>
        A4,

        /// <remarks/>
        A5,
    }


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public enum ConversionOptionsTypeTciConverter
    {

        /// <remarks/>
        imgio,

        /// <remarks/>
        tcdc,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public enum ImageViewTypeFormat
    {

        /// <remarks/>
        TIFF,

        /// <remarks/>
        PDF,

        /// <remarks/>
        EML,

        /// <remarks/>
        EML_EXCLUDE_ATTACHMENTS,

        /// <remarks/>
        MSG,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public enum MessageEntryGeneralTypeTrigger
    {

        /// <remarks/>
        MESSAGE,

        /// <remarks/>
        DELIVERY_NOTIFICATION,

        /// <remarks/>
        NON_DELIVERY_NOTIFICATION,

        /// <remarks/>
        SENDING_COPY,

        /// <remarks/>
        MESSAGE_WAITING_ON,

        /// <remarks/>
        MESSAGE_WAITING_OFF,

        /// <remarks/>
        JOB_START,

        /// <remarks/>
        JOB_END,

        /// <remarks/>
        INBOUND_RELEASE,

        /// <remarks/>
        OUTBOUND_RELEASE,

        /// <remarks/>
        OTHER,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public enum RecMessageAttachmentTypeRank
    {

        /// <remarks/>
        ORIGINAL,

        /// <remarks/>
        ALTERNATIVE,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public enum RecipientTypeType
    {

        /// <remarks/>
        TO,

        /// <remarks/>
        CC,

        /// <remarks/>
        BCC,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public enum SelectTypeApplyTo
    {

        /// <remarks/>
        BODY,

        /// <remarks/>
        ATTACHMENT,

        /// <remarks/>
        ALL,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public enum SelectTypeRepresentationConvertTo
    {

        /// <remarks/>
        TIFF,

        /// <remarks/>
        PDF,

        /// <remarks/>
        TIFF_or_PDF,

        /// <remarks/>
        NULL,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public enum SelectTypeRepresentationRank
    {

        /// <remarks/>
        ORIGINAL,

        /// <remarks/>
        ALTERNATIVE,

        /// <remarks/>
        ANY,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public enum SelectTypeRepresentationType
    {

        /// <remarks/>
        TEXT,

        /// <remarks/>
        TCI,

        /// <remarks/>
        BINARY,

        /// <remarks/>
        BINARY_IMAGE,

        /// <remarks/>
        BINARY_nonIMAGE,

        /// <remarks/>
        nonBINARY,

        /// <remarks/>
        ROOT_XML,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public enum SendOptionsTypeDeliveryNotification
    {

        /// <remarks/>
        NO,

        /// <remarks/>
        POSITIVE,

        /// <remarks/>
        NEGATIVE,

        /// <remarks/>
        ALL,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public enum SendOptionsTypeFaxResolution
    {

        /// <remarks/>
        NORMAL,

        /// <remarks/>
        FINE,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public enum SendOptionsTypeSendingCopy
    {

        /// <remarks/>
        NO,

        /// <remarks/>
        FIRST,

        /// <remarks/>
        ALL,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public enum SendSimpleMessageDeliveryNotification
    {

        /// <remarks/>
        NO,

        /// <remarks/>
        POSITIVE,

        /// <remarks/>
        NEGATIVE,

        /// <remarks/>
        ALL,
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public enum DirectConfirmStatus
    {
        /// <remarks/>
        OK,

        /// <remarks/>
        DELAY,

        /// <remarks/>
        REJECT,
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public enum DirectConfirmResponseProcessed
    {
        /// <remarks/>
        YES,

        /// <remarks/>
        NO,

        /// <remarks/>
        NOTFOUND,

        /// <remarks/>
        UNKNOWN,
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public enum ConversionDetailsTypePDFACompliance
    {
        /// <remarks/>
        PDF,

        /// <remarks/>
        PDFA1a,

        /// <remarks/>
        PDFA1b,

        /// <remarks/>
        PDFA2a,

        /// <remarks/>
        PDFA2b,

        /// <remarks/>
        PDFA2u,

        /// <remarks/>
        PDFA3a,

        /// <remarks/>
        PDFA3b,

        /// <remarks/>
        PDFA3u,
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public enum CombinedViewTypeCombineOptionsCombineTo
    {
        /// <remarks/>
        PDF,
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public enum CombinedViewTypeCombineOptionsCombineOrder
    {
        /// <remarks/>
        AsReceived,

        /// <remarks/>
        BodyFirst,

        /// <remarks/>
        BodyLast,
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.topcall.com/2005/MicroWorkflows")]
    public enum SelectTypeRepresentationDisposition
    {
        /// <remarks/>
        ATTACHMENT,
    }
}
