/*
 * Describes the XML documents of the CCM integration, for XmlSerializer to write or read: an
 * output format list, key/value organizational metadata, a document pack of templates and results,
 * and an import request naming a correspondence, its template and recipients. Each field maps onto
 * one element or attribute, and elements are written in field declaration order. The first three
 * roots use Namespace="" so their elements are unqualified, while the import request types share
 * one target namespace.
 */
namespace DalsaTix.Core.Integration.CCM {
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class outputFormats {
        
        /// <summary>
        /// With no XmlArray wrapper, each entry is written as a repeated item element directly
        /// under outputFormats; a null array writes no item elements.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("item")]
        public outputFormatsItem[] item;
    }
    
    [System.SerializableAttribute()]
    public partial class outputFormatsItem {
        
        [System.Xml.Serialization.XmlElementAttribute("format")]
        public outputFormatsItemFormat[] format;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name;
    }
    
    [System.SerializableAttribute()]
    public partial class outputFormatsItemFormat {
        
        /// <summary>
        /// This bool attribute has no matching "Specified" member, so secure is always written, as
        /// false when never set, and a missing attribute reads back as false.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool secure;
        
        /// <summary>
        /// XmlText makes the format string the element's text content, with secure as an attribute
        /// on the same element.
        /// </summary>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value;
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class organizationalMetadata {
        
        [System.Xml.Serialization.XmlElementAttribute("metadata")]
        public organizationalMetadataMetadata[] metadata;
    }
    
    [System.SerializableAttribute()]
    public partial class organizationalMetadataMetadata {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string key;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string value;
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class documentPack {
        
        /// <summary>
        /// With no attribute, databackbone becomes a plain text child element, written before the
        /// item elements because it is declared first.
        /// </summary>
        public string databackbone;
        
        [System.Xml.Serialization.XmlElementAttribute("item")]
        public documentPackItem[] item;
    }
    
    [System.SerializableAttribute()]
    public partial class documentPackItem {
        
        /// <summary>
        /// The object field accepts only documentPackItemDocumentTemplate, written as a
        /// documentTemplate element; XmlSerializer throws when writing any other runtime type, and
        /// reading yields that class.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("documentTemplate", typeof(documentPackItemDocumentTemplate))]
        public object Item;
        
        [System.Xml.Serialization.XmlElementAttribute("result")]
        public documentPackItemDocument[] result;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name;
    }
    
    [System.SerializableAttribute()]
    public partial class documentPackItemDocumentTemplate {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name;
    }
    
    [System.SerializableAttribute()]
    public partial class documentPackItemDocument {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string format;
        
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value;
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.zalsania.com/cloud/v1", IsNullable=false)]
    public partial class ImportRequest {
        
        public string Reference;
        
        public ImportCorrespondence ImportCorrespondence;
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class ImportCorrespondence {
        
        public string Reference;
        
        public DocumentPackTemplate DocumentPackTemplate;
        
        public string Brand;
        
        /// <summary>
        /// XmlArrayItem produces a Recipients wrapper element with one Recipient child per entry,
        /// unlike the unwrapped item arrays of the namespace-less types.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("Recipient")]
        public Recipient[] Recipients;
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class DocumentPackTemplate {
        
        public string Name;
        
        public string Project;
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class Recipient {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Type;
    }
}
