/*
 * Defines the message types for a cloud service: two data contract types, an empty request info
 * and a fault that carries an error code and a message, and XmlSerializer types for a letterbook
 * that lists templates by name and a document pack template whose named items each hold an import
 * document flag and a document template.
 */
namespace DalsaTix.Core.Integration.CCM.ServiceReferences {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class requestinfo {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class DorvivioFaultV1 {
        
        /// <summary>
        /// With EmitDefaultValue set to false, a null errorcode is left out of the serialized fault
        /// instead of being written empty, and Order 0 puts it ahead of message.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string errorcode;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string message;
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class letterbook {
        
        /// <summary>
        /// Each "template" child element is read into a letterbookTemplateType and kept in this
        /// object array in document order.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("template", typeof(letterbookTemplateType))]
        public object[] Items;
    }
    
    [System.SerializableAttribute()]
    public partial class letterbookTemplateType {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name;
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class documentPackTemplate {
        
        [System.Xml.Serialization.XmlElementAttribute("item")]
        public documentPackTemplateItem[] item;
    }
    
    [System.SerializableAttribute()]
    public partial class documentPackTemplateItem {
        
        public documentPackTemplateItemImportDocument importDocument;
        
        public object documentTemplate;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name;
    }
    
    [System.SerializableAttribute()]
    public partial class documentPackTemplateItemImportDocument {
        
        /// <summary>
        /// Being a plain bool, required reads as false when the attribute is absent.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool required;
    }
}
