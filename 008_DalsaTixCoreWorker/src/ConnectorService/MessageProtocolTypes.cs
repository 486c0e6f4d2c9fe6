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
}
