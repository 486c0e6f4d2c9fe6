using System.Xml.Serialization;

namespace DalsaTix.Core.WcfDataService {
    #pragma warning disable 1591

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.DocumentModels.Configuration")]
    public class StateEngineServiceSettings : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int dBItemsSavePeriodInSecondsField;

        private bool dBItemsSavePeriodInSecondsFieldSpecified;

        private string executedPathField;

        private int keepLogIndaysField;

        private bool keepLogIndaysFieldSpecified;

        private string logFileNamePrefixField;

        private int queryExecutionTimeLimitInSecondsField;

        private bool queryExecutionTimeLimitInSecondsFieldSpecified;

        private int rowsCountLimitField;

        private bool rowsCountLimitFieldSpecified;

        private bool separateLogFilesField;

        private bool separateLogFilesFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int DBItemsSavePeriodInSeconds {
            get {
                return this.dBItemsSavePeriodInSecondsField;
            }
            set {
                this.dBItemsSavePeriodInSecondsField = value;
                this.RaisePropertyChanged("DBItemsSavePeriodInSeconds");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DBItemsSavePeriodInSecondsSpecified {
            get {
                return this.dBItemsSavePeriodInSecondsFieldSpecified;
            }
            set {
                this.dBItemsSavePeriodInSecondsFieldSpecified = value;
                this.RaisePropertyChanged("DBItemsSavePeriodInSecondsSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public string ExecutedPath {
            get {
                return this.executedPathField;
            }
            set {
                this.executedPathField = value;
                this.RaisePropertyChanged("ExecutedPath");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public int KeepLogIndays {
            get {
                return this.keepLogIndaysField;
            }
            set {
                this.keepLogIndaysField = value;
                this.RaisePropertyChanged("KeepLogIndays");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool KeepLogIndaysSpecified {
            get {
                return this.keepLogIndaysFieldSpecified;
            }
            set {
                this.keepLogIndaysFieldSpecified = value;
                this.RaisePropertyChanged("KeepLogIndaysSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=3)]
        public string LogFileNamePrefix {
            get {
                return this.logFileNamePrefixField;
            }
            set {
                this.logFileNamePrefixField = value;
                this.RaisePropertyChanged("LogFileNamePrefix");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public int QueryExecutionTimeLimitInSeconds {
            get {
                return this.queryExecutionTimeLimitInSecondsField;
            }
            set {
                this.queryExecutionTimeLimitInSecondsField = value;
                this.RaisePropertyChanged("QueryExecutionTimeLimitInSeconds");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool QueryExecutionTimeLimitInSecondsSpecified {
            get {
                return this.queryExecutionTimeLimitInSecondsFieldSpecified;
            }
            set {
                this.queryExecutionTimeLimitInSecondsFieldSpecified = value;
                this.RaisePropertyChanged("QueryExecutionTimeLimitInSecondsSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public int RowsCountLimit {
            get {
                return this.rowsCountLimitField;
            }
            set {
                this.rowsCountLimitField = value;
                this.RaisePropertyChanged("RowsCountLimit");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RowsCountLimitSpecified {
            get {
                return this.rowsCountLimitFieldSpecified;
            }
            set {
                this.rowsCountLimitFieldSpecified = value;
                this.RaisePropertyChanged("RowsCountLimitSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public bool SeparateLogFiles {
            get {
                return this.separateLogFilesField;
            }
            set {
                this.separateLogFilesField = value;
                this.RaisePropertyChanged("SeparateLogFiles");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SeparateLogFilesSpecified {
            get {
                return this.separateLogFilesFieldSpecified;
            }
            set {
                this.separateLogFilesFieldSpecified = value;
                this.RaisePropertyChanged("SeparateLogFilesSpecified");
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

    #pragma warning restore 1591
}
