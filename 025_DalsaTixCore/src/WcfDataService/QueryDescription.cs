namespace DalsaTix.Core.WcfDataService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.EngineStorageSchema.ExternalD" +
        "ata")]
    [System.SerializableAttribute()]
    public class QueryDescription : object, System.ComponentModel.INotifyPropertyChanged {

        private QueryDescriptionPartDescription[] partDescriptionsField;

        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=0)]
        public QueryDescriptionPartDescription[] PartDescriptions {
            get {
                return this.partDescriptionsField;
            }
            set {
                this.partDescriptionsField = value;
                this.RaisePropertyChanged("PartDescriptions");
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
