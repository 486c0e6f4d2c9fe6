using System.Xml.Serialization;


/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.galtarix.com/ccm/listLetterBooks")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.galtarix.com/ccm/listLetterBooks", IsNullable=false)]
public partial class letterbooks {
    
    private letterbooksLetterbook[] letterbookField;
    
    private byte versionField;
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("letterbook")]
    public letterbooksLetterbook[] letterbook {
        get {
            return this.letterbookField;
        }
        set {
            this.letterbookField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public byte version {
        get {
            return this.versionField;
        }
        set {
            this.versionField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.galtarix.com/ccm/listLetterBooks")]
public partial class letterbooksLetterbook {
    
    private string descriptionField;
    
    private string nameField;
    
    /// <remarks/>
    public string description {
        get {
            return this.descriptionField;
        }
        set {
            this.descriptionField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string name {
        get {
            return this.nameField;
        }
        set {
            this.nameField = value;
        }
    }
}
