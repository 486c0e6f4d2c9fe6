namespace DalsaTix.Core.WcfDataService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.DocumentModels.DBMappings")]
    [System.CLSCompliantAttribute(false)]
    [System.SerializableAttribute()]
    public class DBMapping : object, System.ComponentModel.INotifyPropertyChanged {

        private bool distinctField;

        private bool distinctFieldSpecified;

        private bool isTTField;

        private bool isTTFieldSpecified;

        private QueryDescription queryDescriptionField;

        private DBMappingSourceBase[] rootSourcesField;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public bool Distinct {
            get {
                return this.distinctField;
            }
            set {
                this.distinctField = value;
                this.RaisePropertyChanged("Distinct");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DistinctSpecified {
            get {
                return this.distinctFieldSpecified;
            }
            set {
                this.distinctFieldSpecified = value;
                this.RaisePropertyChanged("DistinctSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public bool IsTT {
            get {
                return this.isTTField;
            }
            set {
                this.isTTField = value;
                this.RaisePropertyChanged("IsTT");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsTTSpecified {
            get {
                return this.isTTFieldSpecified;
            }
            set {
                this.isTTFieldSpecified = value;
                this.RaisePropertyChanged("IsTTSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=2)]
        public QueryDescription QueryDescription {
            get {
                return this.queryDescriptionField;
            }
            set {
                this.queryDescriptionField = value;
                this.RaisePropertyChanged("QueryDescription");
            }
        }

        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=3)]
        public DBMappingSourceBase[] RootSources {
            get {
                return this.rootSourcesField;
            }
            set {
                this.rootSourcesField = value;
                this.RaisePropertyChanged("RootSources");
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
