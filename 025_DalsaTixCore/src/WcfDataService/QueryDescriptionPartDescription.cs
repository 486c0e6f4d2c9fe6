namespace DalsaTix.Core.WcfDataService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="QueryDescription.PartDescription", Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.EngineStorageSchema" +
        ".ExternalData")]
    [System.SerializableAttribute()]
    public class QueryDescriptionPartDescription : object, System.ComponentModel.INotifyPropertyChanged {

        private string commentsField;

        private string groupIdField;

        private bool isCustomField;

        private bool isCustomFieldSpecified;

        private bool isUseTopField;

        private bool isUseTopFieldSpecified;

        private string queryField;

        private string[] tablesField;

        private int topField;

        private bool topFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public string Comments {
            get {
                return this.commentsField;
            }
            set {
                this.commentsField = value;
                this.RaisePropertyChanged("Comments");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public string GroupId {
            get {
                return this.groupIdField;
            }
            set {
                this.groupIdField = value;
                this.RaisePropertyChanged("GroupId");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public bool IsCustom {
            get {
                return this.isCustomField;
            }
            set {
                this.isCustomField = value;
                this.RaisePropertyChanged("IsCustom");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsCustomSpecified {
            get {
                return this.isCustomFieldSpecified;
            }
            set {
                this.isCustomFieldSpecified = value;
                this.RaisePropertyChanged("IsCustomSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public bool IsUseTop {
            get {
                return this.isUseTopField;
            }
            set {
                this.isUseTopField = value;
                this.RaisePropertyChanged("IsUseTop");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsUseTopSpecified {
            get {
                return this.isUseTopFieldSpecified;
            }
            set {
                this.isUseTopFieldSpecified = value;
                this.RaisePropertyChanged("IsUseTopSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=4)]
        public string Query {
            get {
                return this.queryField;
            }
            set {
                this.queryField = value;
                this.RaisePropertyChanged("Query");
            }
        }

        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=5)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.microsoft.com/2003/10/Serialization/Arrays")]
        public string[] Tables {
            get {
                return this.tablesField;
            }
            set {
                this.tablesField = value;
                this.RaisePropertyChanged("Tables");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public int Top {
            get {
                return this.topField;
            }
            set {
                this.topField = value;
                this.RaisePropertyChanged("Top");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TopSpecified {
            get {
                return this.topFieldSpecified;
            }
            set {
                this.topFieldSpecified = value;
                this.RaisePropertyChanged("TopSpecified");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
