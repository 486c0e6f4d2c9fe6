namespace DalsaTix.Core.Worker.ConnectorService {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obdera.com/2005/MicroWorkflows")]
    public partial class SelectType : object, System.ComponentModel.INotifyPropertyChanged {
        
        private SelectTypeApplyTo applyToField;
        
        private bool applyToFieldSpecified;
        
        private string embeddedMessageCoverField;
        
        private SelectTypeRepresentation[] representationField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public SelectTypeApplyTo ApplyTo {
            get {
                return this.applyToField;
            }
            set {
                this.applyToField = value;
                this.RaisePropertyChanged("ApplyTo");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ApplyToSpecified {
            get {
                return this.applyToFieldSpecified;
            }
            set {
                this.applyToFieldSpecified = value;
                this.RaisePropertyChanged("ApplyToSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString", Order=1)]
        public string EmbeddedMessageCover {
            get {
                return this.embeddedMessageCoverField;
            }
            set {
                this.embeddedMessageCoverField = value;
                this.RaisePropertyChanged("EmbeddedMessageCover");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Representation", Order=2)]
        public SelectTypeRepresentation[] Representation {
            get {
                return this.representationField;
            }
            set {
                this.representationField = value;
                this.RaisePropertyChanged("Representation");
            }
        }

        /// <remarks/>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <remarks/>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.obdera.com/2005/MicroWorkflows")]
    public partial class SelectTypeRepresentation : object, System.ComponentModel.INotifyPropertyChanged {
        
        private SelectTypeRepresentationRank rankField;
        
        private bool rankFieldSpecified;
        
        private SelectTypeRepresentationType typeField;
        
        private bool typeFieldSpecified;
        
        private string extensionField;
        
        private SelectTypeRepresentationConvertTo convertToField;
        
        private bool convertToFieldSpecified;
        
        private ConversionDetailsType conversionDetailsField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public SelectTypeRepresentationRank Rank {
            get {
                return this.rankField;
            }
            set {
                this.rankField = value;
                this.RaisePropertyChanged("Rank");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RankSpecified {
            get {
                return this.rankFieldSpecified;
            }
            set {
                this.rankFieldSpecified = value;
                this.RaisePropertyChanged("RankSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public SelectTypeRepresentationType Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
                this.RaisePropertyChanged("Type");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TypeSpecified {
            get {
                return this.typeFieldSpecified;
            }
            set {
                this.typeFieldSpecified = value;
                this.RaisePropertyChanged("TypeSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString", Order=2)]
        public string Extension {
            get {
                return this.extensionField;
            }
            set {
                this.extensionField = value;
                this.RaisePropertyChanged("Extension");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public SelectTypeRepresentationConvertTo ConvertTo {
            get {
                return this.convertToField;
            }
            set {
                this.convertToField = value;
                this.RaisePropertyChanged("ConvertTo");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ConvertToSpecified {
            get {
                return this.convertToFieldSpecified;
            }
            set {
                this.convertToFieldSpecified = value;
                this.RaisePropertyChanged("ConvertToSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public ConversionDetailsType ConversionDetails {
            get {
                return this.conversionDetailsField;
            }
            set {
                this.conversionDetailsField = value;
                this.RaisePropertyChanged("ConversionDetails");
            }
        }

        /// <remarks/>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <remarks/>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
